using UnityEngine;
using System.IO;

/// <summary>
/// Chat filter: each word of the list (StreamingAssets/FilterWord.txt, one a line) is replaced by
/// as many '*'.
/// </summary>
public class FilterWord : MonoBehaviour {

	string[] words = new string[0];

	void Awake () {
		string path = Application.streamingAssetsPath + "/FilterWord.txt";
		if (File.Exists (path)) {
			words = File.ReadAllLines (path);
		}
	}

	public string dealString(string message)
	{
		foreach (string word in words) {
			if (word != string.Empty) {
				message = message.Replace (word, new string ('*', word.Length));
			}
		}
		return message;
	}
}
