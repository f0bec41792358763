using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the table's effects ("bomb", "feiji", "liandui", "shunzi"): the child of that name shows
/// for showTime seconds.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public static EffectManager instance;
	public float showTime = 2;

	void Awake ()
	{
		instance = this;
	}

	public void PlayEffect (string effectName)
	{
		GameObject effect = transform.Find (effectName).gameObject;
		effect.SetActive (true);
		StartCoroutine (hideEffect (effect));
	}

	IEnumerator hideEffect (GameObject effect)
	{
		yield return new WaitForSeconds (showTime);
		effect.SetActive (false);
	}
}
