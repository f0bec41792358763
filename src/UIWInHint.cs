/*
 * Shows a winning-hand sprite: Awake stores this as the static instance and hides the object.
 * ShowHint picks a sprite by hand type, sizes it to its atlas entry and shrinks it from 1.3 to
 * normal scale over 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;
using GARSARA.Poker;

/// <summary>
/// UI winin hint.
/// </summary>
public class UIWInHint : MonoBehaviour {

	public static UIWInHint instance;

	private UISprite spr;

	private string[] sprName = {
		"win一条", "win两对", "win三条", "win顺子", "win同花", "win葫芦", "win四条", "win四条", "win同花顺", "win五条", "win同花大顺", "win五条"
	};

	// Use this for initialization
	void Awake() {
		instance = this;
		gameObject.SetActive (false);
		spr = GetComponent<UISprite>();
	}

	public void ShowHint(CardType type) {
		spr.gameObject.SetActive (true);
		// CardType values are offset by one, so value 1 picks the first name; the twelve names
		// cover values 1 to 12.
		spr.spriteName = sprName [(int)type - 1];
		spr.height = spr.GetAtlasSprite ().height;
		spr.width = spr.GetAtlasSprite ().width;

		transform.localScale = Vector3.one * 1.3f;
		transform.DOScale (Vector3.one, 0.3f).SetEase (Ease.InQuart);
	}

	public void Hide() {
		spr.gameObject.SetActive (false);
	}
}
