/*
 * A card on screen with its values and owner. It orders cards by cardCompareValue and lets the
 * seat at playerIndex 2 toggle it in or out of that seat's chosen list.
 */
using UnityEngine;
using System;

public class PokerCard : MonoBehaviour, IComparable<PokerCard>
{

	public bool isChosen;
	public Sprite texture;
	public int cardKind;
	public int cardNumber;
	public int cardCompareValue;
	public string cardSymbol;
	public Player ownedPlayer;

	// Use this for initialization
	void Start ()
	{

	}

	public void SetIsChosen ()
	{
		// Toggles only during the owner's turn, and only while GameManager_joker reports the mouse
		// as pressed.
		if (ownedPlayer == null || ownedPlayer.playerIndex != 2 || !GameManager_joker.instance.isMousePreesing || !ownedPlayer.isSelfTurn) {
			return;
		}
		isChosen = !isChosen;
		if (isChosen) {
			this.transform.localPosition += new Vector3 (0, 10, 0);
			ownedPlayer.addChoosenCard (this);
		} else {
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x, 0, this.transform.localPosition.z);
			ownedPlayer.removeChoosenCard (this);
		}
	}

	#region IComparable implementation
	public int CompareTo (PokerCard other)
	{
		// A null card sorts before any card.
		if (other == null) {
			return 1;
		}

		if (this.cardCompareValue > other.cardCompareValue) {
			return 1;
		} else if (this.cardCompareValue == other.cardCompareValue) {
			return 0;
		} else {
			return -1;
		}
	}
	#endregion
}
