using UnityEngine;

public class defineId : MonoBehaviour {

    /// <summary>
    /// Public so each button's id can be set per instance in the Inspector.
    /// </summary>
    public int buttonId ;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
