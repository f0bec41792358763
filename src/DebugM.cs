/*
 * Passes a message on to Unity's console through Debug.Log.
 */
using UnityEngine;

public static class DebugM
{
	public static void debug(string message)
	{
		Debug.Log(message);
	}
}
