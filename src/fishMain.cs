using UnityEngine;
using UnityNetwork;

/// <summary>
/// The fish table on the main camera: it takes the player's seat (27), sends the bet (34), takes
/// and stores score (205 and 207, answered on 204 and 206), tells the server of an idle player
/// (10001) and leaves (23). fishMainUI drives it from the buttons.
/// </summary>
public class fishMain : MonoBehaviour
{
	[HideInInspector]
	public Camera mainCamera;

	public fishPlay[] tPlay;

	// The seat of this player in tPlay.
	[HideInInspector]
	public int iCurrentPlay;

	// A bet from this value up shows the big cannon.
	public int changeCannonScore1 = 100;

	[HideInInspector]
	public bool bAutoFire;

	// Fast fire; the fire-rate button starts on its fast sprite.
	[HideInInspector]
	public bool bFastSlow = true;

	// Lock mode: a double click locks the point under the mouse.
	[HideInInspector]
	public bool bAcanAllFire;

	// The idle notice went to the server; cleared when the player acts.
	[HideInInspector]
	public bool sendOnceMsg;

	// 1 when the table exits idle players (the last value of message 27).
	[HideInInspector]
	public int exitEndTime;

	private playShareData shareDate;

	private ChatClient cclient;

	private fishMainUI mainUI;

	private void Awake()
	{
		this.mainCamera = base.GetComponent<Camera>();
	}

	private void Start()
	{
		this.shareDate = playShareData.getInstance();
		this.mainUI = FindObjectOfType<fishMainUI>();
		this.iCurrentPlay = this.shareDate.play_currentSeat - 1;
		MusicMngr.GetSingleton().playFishBackMusic();
		if (!playShareData.DEBUG_GAME)
		{
			this.cclient = GameObject.FindGameObjectWithTag("NetMessage").GetComponent<ChatClient>();
			Messenger.AddListener<NetBitStream>("fishInitMessage", this.getFishInitMessage);
			Messenger.AddListener<NetBitStream>("otherPlayBetMessage", this.getPlayBetMessage);
			Messenger.AddListener<NetBitStream>("playGetgetWarehouseMessage", this.getWareScoreMessage);
			Messenger.AddListener<NetBitStream>("playGetSaveWarehouseMessage", this.getWareScoreMessage);
			Messenger.AddListener<NetBitStream>("playSystemWarningMessage", this.mainUI.playSystemWarningMessage);
			// Takes the seat chosen in the hall.
			this.send((int)MessageIdentifiers.ID.ID_SEND_ENTER_FISH, this.shareDate.play_currentGame, this.shareDate.play_currentTable, this.shareDate.play_currentSeat);
		}
	}

	private void OnDestroy()
	{
		if (this.cclient != null)
		{
			Messenger.RemoveListener<NetBitStream>("fishInitMessage", this.getFishInitMessage);
			Messenger.RemoveListener<NetBitStream>("otherPlayBetMessage", this.getPlayBetMessage);
			Messenger.RemoveListener<NetBitStream>("playGetgetWarehouseMessage", this.getWareScoreMessage);
			Messenger.RemoveListener<NetBitStream>("playGetSaveWarehouseMessage", this.getWareScoreMessage);
			Messenger.RemoveListener<NetBitStream>("playSystemWarningMessage", this.mainUI.playSystemWarningMessage);
		}
	}

	private void Update()
	{
		// An auto-firing cannon keeps the player in the game.
		if (this.bAutoFire)
		{
			this.playAct();
		}
	}

	/// <summary>
	/// Takes the carried score into the game.
	/// </summary>
	public void sendGetWareScore205()
	{
		this.playAct();
		this.send((int)MessageIdentifiers.ID.ID_SEND_GET_WAREHOUSE_SCORE);
	}

	/// <summary>
	/// Stores the game score back.
	/// </summary>
	public void sendGetWareScore207()
	{
		this.playAct();
		this.send((int)MessageIdentifiers.ID.ID_SEND_SAVE_WAREHOUSE_SCORE);
	}

	public void sendPlayChangeBet(int bet)
	{
		this.playAct();
		this.send((int)MessageIdentifiers.ID.ID_SEND_ADD_CANNON, bet);
	}

	public void sendOutTimeExitMsg()
	{
		this.send((int)MessageIdentifiers.ID.ID_SEND_GET_SIT_OUT_TIME);
	}

	public void exitLogint()
	{
		this.send((int)MessageIdentifiers.ID.ID_SEND_PLAY_EXIT_GAME);
		Application.LoadLevel(playShareData.FISH_EXIT_GAME);
	}

	/// <summary>
	/// Turns this player's cannon to the point.
	/// </summary>
	public void autoLockFishPos(Vector3 pos)
	{
		this.playAct();
		Transform cannon = this.tPlay[this.iCurrentPlay].cannon.transform;
		Vector3 to = pos - cannon.position;
		cannon.rotation = Quaternion.Euler(0f, 0f, -Mathf.Atan2(to.x, to.y) * Mathf.Rad2Deg);
	}

	/// <summary>
	/// The player acted: the idle time starts again and its countdown goes.
	/// </summary>
	private void playAct()
	{
		this.mainUI.m_outGameTime = Time.time;
		this.mainUI.showOutGameMessage(-1);
		this.sendOnceMsg = false;
	}

	private void send(int id, params int[] values)
	{
		if (playShareData.DEBUG_GAME)
		{
			return;
		}
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(id);
		foreach (int value in values)
		{
			stream.WriteInt(value);
		}
		stream.EncodeHeader();
		this.cclient._chatMgr.Send(stream);
	}

	/// <summary>
	/// int iOn (0: the seat is refused), int betMin, int betMax, int betPlus, int outFishEndTime.
	/// </summary>
	private void getFishInitMessage(NetBitStream stream)
	{
		int iOn = 0;
		stream.ReadInt(out iOn);
		stream.ReadInt(out this.shareDate.play_betMin);
		stream.ReadInt(out this.shareDate.play_betMax);
		stream.ReadInt(out this.shareDate.play_betPlus);
		stream.ReadInt(out this.shareDate.play_outFishEndTime);
		if (iOn == 0)
		{
			this.exitLogint();
			return;
		}
		this.exitEndTime = this.shareDate.play_outFishEndTime;
		this.shareDate.play_bet = this.shareDate.play_betMin;
		this.tPlay[this.iCurrentPlay].m_iBet = this.shareDate.play_bet;
		this.mainUI.getPlayChangeBetMessage(this.iCurrentPlay, this.shareDate.play_bet);
	}

	/// <summary>
	/// int seat (from 0), int bet: the bet of this player or of another at the table.
	/// </summary>
	private void getPlayBetMessage(NetBitStream stream)
	{
		int playId = 0;
		int bet = 0;
		stream.ReadInt(out playId);
		stream.ReadInt(out bet);
		this.mainUI.getPlayChangeBetMessage(playId, bet);
	}

	/// <summary>
	/// int play_score, int game_show_score: the score after a take (204) or a store (206).
	/// </summary>
	private void getWareScoreMessage(NetBitStream stream)
	{
		stream.ReadInt(out this.shareDate.play_score);
		stream.ReadInt(out this.shareDate.game_show_score);
		this.mainUI.value_coin.text = this.shareDate.play_score.ToString();
		this.mainUI.value_score.text = this.shareDate.game_show_score.ToString();
	}
}
