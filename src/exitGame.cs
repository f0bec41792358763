using UnityEngine;
using UnityNetwork;

/// <summary>
/// The scene every game leaves through: it takes the player back to the table hall.
/// </summary>
public class exitGame : MonoBehaviour {

	void Start () {
		Application.LoadLevel (playShareData.FISH_HALL_FROG);
	}
}
