/*
 * Destroys this GameObject after the delay passed to destroyAfterSeconds, scheduled with Unity's
 * Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyAfterTime : MonoBehaviour 
{
	public Image image;


	void Start ()
	{
		image = GetComponent<Image> ();
	}

	public void destroyAfterSeconds(float seconds)
	{
		// Invoke finds the method by this exact name string.
		Invoke ("DetroySelf", seconds);
	}

	private void DetroySelf()
	{
		Destroy (gameObject); 
	}



}
