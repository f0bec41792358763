using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Runs the card table: deals the 54 cards to the three seats and keeps 3 bottom cards, runs the
/// bidding, the turns with their timer and the passes, and ends the round when a hand is empty.
/// A new round starts when every seat is ready.
/// </summary>
public class GameManager_joker : MonoBehaviour
{
	public static GameManager_joker instance;

	/// <summary>The seats in turn order; seat 2 is the local player.</summary>
	public Player[] players;
	public GameObject pokerCardPrefab;
	/// <summary>Card faces by id: suit * 13 + rank for 3 up to 2, then 52 the small and 53 the big joker.</summary>
	public Sprite[] cardSprites;
	public Text timeLeftText;
	/// <summary>Holds the children "Text", "OkBtn" and "CancelBtn".</summary>
	public GameObject warningWindow;
	/// <summary>Seconds a seat has for its play.</summary>
	public int dropTime = 20;

	[HideInInspector]
	public bool isMousePreesing;
	[HideInInspector]
	public int passCount;
	[HideInInspector]
	public PokerCard[] lastDropCards;
	[HideInInspector]
	public int lastDropCompareValue;
	[HideInInspector]
	public DropCardKind lastDriopKind;
	[HideInInspector]
	public Player lastDropPlayer;

	static string[] symbols = { "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "2" };
	List<PokerCard> bottomCards = new List<PokerCard> ();
	int turnIndex;
	int qiangdizhuIndex;
	int qiangdizhuCount;
	Player dizhu;
	float timeLeft;
	TimeOutDelegate timeOut;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		for (int i = 0; i < players.Length; i++) {
			players [i].prepareNewRound ();
		}
	}

	void Update ()
	{
		// Cards are chosen only while the left button is held (PokerCard.SetIsChosen).
		isMousePreesing = Input.GetMouseButton (0);
		if (timeOut != null) {
			timeLeft -= Time.deltaTime;
			timeLeftText.text = "" + Mathf.CeilToInt (timeLeft);
			if (timeLeft <= 0) {
				TimeOutDelegate call = timeOut;
				hideTimeLeft ();
				call ();
			}
		}
	}

	public void shouldStartNewRound ()
	{
		for (int i = 0; i < players.Length; i++) {
			if (!players [i].IsReadToPlay) {
				return;
			}
		}
		startNewRound ();
	}

	void startNewRound ()
	{
		hideTimeLeft ();
		PokerTable.instance.startNewRound ();
		for (int i = 0; i < PokerTable.instance.showCards.Length; i++) {
			PokerTable.instance.showCards [i].SetActive (false);
		}
		passCount = 0;
		lastDriopKind = DropCardKind._NoDrop;
		lastDropPlayer = null;
		for (int i = 0; i < players.Length; i++) {
			players [i].startNewRound ();
		}
		List<PokerCard> cards = new List<PokerCard> ();
		for (int i = 0; i < 54; i++) {
			cards.Add (createCard (i));
		}
		for (int i = 0; i < cards.Count; i++) {
			int j = Random.Range (i, cards.Count);
			PokerCard card = cards [i];
			cards [i] = cards [j];
			cards [j] = card;
		}
		for (int i = 0; i < 51; i++) {
			dealCard (players [i % players.Length], cards [i]);
		}
		bottomCards = cards.GetRange (51, 3);
		// Seat 0 bids first; each seat bids once.
		dizhu = null;
		qiangdizhuCount = 0;
		qiangdizhuIndex = 0;
		players [qiangdizhuIndex].myTurnToQiangdizhu ();
	}

	PokerCard createCard (int id)
	{
		GameObject cardObject = (GameObject)Instantiate (pokerCardPrefab, transform);
		PokerCard card = cardObject.GetComponent<PokerCard> ();
		card.cardNumber = id;
		if (id < 52) {
			card.cardKind = id / 13;
			// The 2 is 16, a gap above the A's 14, so it never joins a run.
			card.cardCompareValue = id % 13 == 12 ? 16 : id % 13 + 3;
			card.cardSymbol = symbols [id % 13];
		} else {
			// The jokers are 17 and 19, so they never make a run or a pair.
			card.cardKind = 4;
			card.cardCompareValue = id == 52 ? 17 : 19;
			card.cardSymbol = id == 52 ? "小王" : "大王";
		}
		card.texture = cardSprites [id];
		cardObject.GetComponent<Image> ().sprite = card.texture;
		cardObject.name = card.texture.name;
		return card;
	}

	void dealCard (Player player, PokerCard card)
	{
		card.ownedPlayer = player;
		// Only the local player's cards show their faces.
		card.transform.Find ("CardBack").gameObject.SetActive (player.playerIndex != 2);
		player.addCard (card);
	}

	public void nextPersonQiangDizhu ()
	{
		// A later bid takes the landlord from an earlier one.
		Player bidder = players [qiangdizhuIndex];
		if (bidder.isDizhu) {
			if (dizhu != null) {
				dizhu.isDizhu = false;
			}
			dizhu = bidder;
		}
		qiangdizhuCount++;
		if (qiangdizhuCount < players.Length) {
			qiangdizhuIndex = (qiangdizhuIndex + 1) % players.Length;
			players [qiangdizhuIndex].myTurnToQiangdizhu ();
			return;
		}
		hideTimeLeft ();
		if (dizhu == null) {
			// Nobody bid: the cards are dealt again.
			for (int i = 0; i < bottomCards.Count; i++) {
				Destroy (bottomCards [i].gameObject);
			}
			startNewRound ();
			return;
		}
		// The landlord takes the bottom cards, which the table shows, and leads.
		for (int i = 0; i < bottomCards.Count; i++) {
			PokerTable.instance.showCards [i].SetActive (true);
			PokerTable.instance.showCards [i].GetComponent<Image> ().sprite = bottomCards [i].texture;
			dealCard (dizhu, bottomCards [i]);
		}
		for (int i = 0; i < players.Length; i++) {
			players [i].startPlay ();
		}
		turnIndex = System.Array.IndexOf (players, dizhu);
		playerTurn ();
	}

	void playerTurn ()
	{
		Player player = players [turnIndex];
		showTimeLeft (dropTime, player.dropTimeOut, player.timeCountPos);
		player.myTurn ();
	}

	public void addPassCount ()
	{
		// After two passes in a row the last player leads again with nothing to beat.
		passCount++;
		if (passCount >= 2) {
			lastDriopKind = DropCardKind._NoDrop;
		}
	}

	public void nextPersonTurn ()
	{
		// The seat that has just played or passed; an empty hand ends the round.
		if (players [turnIndex].cardsList.Count == 0) {
			endPlay ();
			return;
		}
		turnIndex = (turnIndex + 1) % players.Length;
		playerTurn ();
	}

	void endPlay ()
	{
		hideTimeLeft ();
		for (int i = 0; i < players.Length; i++) {
			players [i].endPlay ();
		}
		PokerTable.instance.endPlay ();
	}

	public void QuitRoom (Player player)
	{
		// A seat that asks to leave is no longer ready; getting ready again starts the next round.
		player.IsReadToPlay = false;
	}

	/// <summary>Counts down secs at pos, then calls timeOutDelegate; a new count replaces the old one.</summary>
	public void showTimeLeft (int secs, TimeOutDelegate timeOutDelegate, Transform pos)
	{
		timeLeft = secs;
		timeOut = timeOutDelegate;
		timeLeftText.transform.SetParent (pos, false);
		timeLeftText.transform.localPosition = Vector3.zero;
		timeLeftText.text = "" + secs;
		timeLeftText.gameObject.SetActive (true);
	}

	void hideTimeLeft ()
	{
		timeOut = null;
		timeLeftText.gameObject.SetActive (false);
	}

	public void showWarningWindow (string text, WarningWindowCallBack ok, WarningWindowCallBack cancel)
	{
		Transform window = warningWindow.transform;
		window.Find ("Text").GetComponent<Text> ().text = text;
		Button okBtn = window.Find ("OkBtn").GetComponent<Button> ();
		Button cancelBtn = window.Find ("CancelBtn").GetComponent<Button> ();
		okBtn.onClick.RemoveAllListeners ();
		cancelBtn.onClick.RemoveAllListeners ();
		okBtn.onClick.AddListener (() => {
			warningWindow.SetActive (false);
			ok ();
		});
		cancelBtn.onClick.AddListener (() => {
			warningWindow.SetActive (false);
			cancel ();
		});
		warningWindow.SetActive (true);
	}
}
