using UnityEngine;

/// <summary>
/// Opens a scene named by SceneName.
/// </summary>
public static class LoadScene
{
	public static void LoadLevel(SceneName scene)
	{
		Application.LoadLevel(scene.ToString());
	}
}
