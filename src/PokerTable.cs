/*
 * Shared table with a static instance set in Awake, the cards dropped this round, and a text for
 * short effect messages. ShowDropedCard moves played cards from a hand to the table, records them
 * in GameManager_joker and advances the turn. startNewRound destroys the dropped cards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PokerTable : MonoBehaviour
{
	public static PokerTable instance;

	public GameObject[] showCards;
	public Transform dropedCardsPerent;
	public Text effectText;
	public List<GameObject> dropedCardList;

	void Awake ()
	{
		instance = this;
		effectText = GetComponentInChildren <Text> ();
	}

	public void startNewRound ()
	{
		for (int i = 0; i < dropedCardList.Count; i++) {
			Destroy (dropedCardList [i]);
		}
		dropedCardList = new List<GameObject> ();
	}

	public void ShowDropedCard (PokerCard[] cards)
	{
		GameManager_joker.instance.passCount = 0;
		for (int i = 0; i < dropedCardsPerent.childCount; i++) {
			dropedCardsPerent.GetChild (i).gameObject.SetActive (false);
		}
		for (int i = 0; i < cards.Length; i++) {
			Transform tf = cards [i].transform;
			// Each card leaves its hand at once and is tweened over half a second. It joins
			// dropedCardsPerent and dropedCardList only when its tween completes.
			tf.SetParent (tf.parent.parent);
			DG.Tweening.ShortcutExtensions.DOMove (tf, dropedCardsPerent.position, 0.5f, true).OnComplete (() => {
				tf.SetParent (dropedCardsPerent);
				tf.FindChild ("CardBack").gameObject.SetActive (false);
				dropedCardList.Add (tf.gameObject);
			});

			cards [i].ownedPlayer.removeCard (cards [i]);
			if (cards [i].ownedPlayer.isDizhu) {
				tf.FindChild ("DizhuMark").gameObject.SetActive (true);
			}
			// The isDizhu mark is read before the owner is cleared.
			cards [i].ownedPlayer = null;
		}
		GameManager_joker.instance.lastDropCards = cards;
		GameManager_joker.instance.nextPersonTurn ();
	}

	public void showEffect (string effect)
	{
		effectText.gameObject.SetActive (true);
		effectText.text = effect;
		Transform tf = effectText.transform;
		// Shakes the text for one second, then hides it.
		tf.DOShakeScale (1, 0.5f, 10, 90).OnComplete (() => {
			tf.gameObject.SetActive (false);

		});
	}

	public void endPlay ()
	{

	}
}
