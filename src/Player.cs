/*
 * Base seat for the player types. It holds the hand, the chosen cards, and the turn and bid flags,
 * and it fetches the game, table, sound and effect singletons in Start. Subclasses override the
 * virtual hooks. The base pass and isQiangdizhu update the flags, then hand control back to
 * GameManager_joker.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MusicManager = PRIRAVIO.PRIRAVIO_MusicManager;

public class Player : MonoBehaviour
{

	bool isReadToPlay;
	public bool isSelfTurn;
	public bool isDizhu;
	public List<PokerCard> cardsList;
	public List<PokerCard> choosenCardList;
	public string playerName;
	public int playerIndex;
	public int playerScore;
	public Image headPotImage;
	public Text nameText;
	public Transform timeCountPos;
	public Transform cardsParentObj;

	/// <summary>判断上次出牌是否是该玩家过，用户优先出牌判断</summary>
	public bool isPass = true;

	public GameManager_joker gmManager;
	public MusicManager msManager;
	public PokerTable ptManager;
	public EffectManager efManager;

	public bool IsReadToPlay {
		get {
			return isReadToPlay;
		}
		// Every assignment, even of an unchanged value, asks GameManager_joker.instance whether a
		// new round should start.
		set {
			isReadToPlay = value;
			GameManager_joker.instance.shouldStartNewRound ();
		}
	}
	// Use this for initialization
	public virtual void Start ()
	{
		// Reads the static instances, so they must already be set when Start runs.
		gmManager = GameManager_joker.instance;
		msManager = MusicManager.instance;
		ptManager = PokerTable.instance;
		efManager = EffectManager.instance;
	}

	public virtual void prepareNewRound ()
	{
	}

	public virtual void startNewRound ()
	{
		// Destroys the card objects of the old hand before replacing the list, then frees unused
		// assets and forces a garbage collection.
		for (int i = 0; i < cardsList.Count; i++) {
			Destroy (cardsList [i].gameObject);
		}
		cardsList = new List<PokerCard> ();
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	public virtual void refreshCardsView ()
	{
	}

	public virtual void startPlay ()
	{
	}

	public virtual void endPlay ()
	{
	}

	public virtual void myTurn ()
	{
		isSelfTurn = true;
	}

	public virtual void dropCard ()
	{
		isSelfTurn = false;
	}

	public virtual void pass ()
	{
		// Marks and counts the pass and moves to the next seat, then shows the pass text and plays
		// its sound.
		isPass = true;
		isSelfTurn = false;
		GameManager_joker.instance.addPassCount ();
		GameManager_joker.instance.nextPersonTurn ();
		PokerTable.instance.showEffect ("不要");
		MusicManager.instance.playEffectMusic ("pass", false);
	}

	public virtual void QuitRoom ()
	{
		GameManager_joker.instance.QuitRoom (this);
	}

	public virtual void dropTimeOut ()
	{
		isSelfTurn = false;
	}

	public virtual void addChoosenCard (PokerCard card)
	{
		// Created on demand and kept free of duplicates, since the same card may be chosen again.
		if (choosenCardList == null) {
			choosenCardList = new List<PokerCard> ();
		}
		if (!choosenCardList.Contains (card)) {
			choosenCardList.Add (card);
		}
	}

	public virtual void myTurnToQiangdizhu ()
	{
	}

	public virtual void QiangdizhuTimeOut ()
	{
	}

	public virtual void isQiangdizhu (bool _isDizhu)
	{
		isDizhu = _isDizhu;
		if (_isDizhu) {
			PokerTable.instance.showEffect ("抢地主");
			MusicManager.instance.playEffectMusic ("qiangdizhu", false);
		} else {
			PokerTable.instance.showEffect ("不抢");
			MusicManager.instance.playEffectMusic ("buqiang", false);
		}
		// Whatever the answer, bidding moves on to the next seat.
		GameManager_joker.instance.nextPersonQiangDizhu ();
	}

	public virtual void removeChoosenCard (PokerCard card)
	{
		if (choosenCardList != null && choosenCardList.Contains (card)) {
			choosenCardList.Remove (card);
		}
	}

	public virtual void addCard (PokerCard card)
	{
		cardsList.Add (card);
		card.transform.SetParent (cardsParentObj);
		card.transform.localScale = Vector3.one;
		refreshCardsView ();
	}

	public void removeCard (PokerCard card)
	{
		if (cardsList.Contains (card)) {
			cardsList.Remove (card);
		}
	}

	/// <summary>
	/// Returns the first card with the given compare value, or null when none matches.
	/// </summary>
	public PokerCard isListContainsCompareValue (List<PokerCard> pokerList, int compareValue)
	{
		foreach (PokerCard card in pokerList) {
			if (card.cardCompareValue == compareValue) {
				return card;
			}
		}
		return null;
	}
}
