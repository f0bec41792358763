/*
 * While the object exists, it listens for LibAlg.onLogin. After a login it requests the table
 * status, waits 0.1 s, then calls SendSetSitDown with 0.
 */
using UnityEngine;
using System.Collections;
using GARSARA.Net;

namespace GARSARA.Poker
{ 
public class NetworkTest : MonoBehaviour {

	// Use this for initialization
	 void Awake()
        {
            LibAlg.onLogin += OnLogin;
	}

	void Start () {
	
	}
	
	void Update () {

    }

    void OnDestroy()
    {
        // Removes the handler added in Awake, so a destroyed object is no longer called back.
        LibAlg.onLogin -= OnLogin;
    }

    void OnLogin()
    {
        StartCoroutine(CSitDown());
    }

    IEnumerator CSitDown()
    {
        LibAlg.SendGetTableStatus();
        // Puts a 0.1 s gap between the table-status request and the sit-down request.
        yield return new WaitForSeconds(0.1f);
        LibAlg.SendSetSitDown(0);
        Sit();
    }

    void Sit()
    {
    }
}

}
