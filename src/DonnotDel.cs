/*
 * Instantiates the netGameObject prefab once and keeps it across scene loads; the static startOnce
 * flag stops later instances from duplicating it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;

public class DonnotDel : MonoBehaviour
{
	
	public static bool startOnce = false;
	//单例网络管理类
	public GameObject netGameObject;
	GameObject clone;
	void Start ()
	{
		if (!startOnce) {
			clone= Instantiate(netGameObject);		
			DontDestroyOnLoad(clone);
			startOnce = true;
		}
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
