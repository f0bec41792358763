/*
 * Binds the fishing game's on-screen controls to the main game object and the shared player data.
 * Button handlers change bet, fire mode, target lock, fire speed and the score panel. They then
 * update sprites and labels and forward requests through fishMain. Update repeats bet steps while
 * a bet button is held, and runs an idle countdown that sends a timeout message and later exits.
 * shareDate comes from the chat client's manager outside debug mode, and from the playShareData
 * singleton otherwise; fMain is looked up lazily by the MainCamera tag in most handlers.
 */
using UnityEngine;
using UnityNetwork;

public class fishMainUI : MonoBehaviour
{
	/// <summary>
	/// Number of hold-to-repeat bet buttons: slot 0 is bet up and slot 1 is bet down, indexing
	/// currentTimes and tempBetPress.
	/// </summary>
	public const int MAX_BET_POINT = 2;

	private GameObject UIRoot_obj;

	private fishMain fMain;


	private playShareData shareDate;

	private ChatClient cclient;

	public UIAtlas spriteAtlas;

	[HideInInspector]
	public string[] spriteAtlasString;

	public UISprite buttonLock;

	public UISprite buttonAuto;

	public UIButton spriteLock;

	public UIButton spriteAuto;

	public UISprite buttonFastSlow;
	
	public UIButton spriteFastSlow;

	public GameObject go_getScore;

	public UILabel value_coin;

	public UILabel value_score;

	private bool hiddenGuiButton;

	public button_chat button_chats;

	public GameObject[] ui_button;

	public UILabel showNetMessage;

	public GameObject showMultis;

	public UILabel systemmessage;

	public UILabel outGameMessage;

	[HideInInspector]
	public float m_outGameTime;

	/// <summary>
	/// Idle limit in seconds, compared with Time.time differences in Update.
	/// </summary>
	private int OUTGAME_TIME = 60;

	public TweenPosition tween_button_back;

	public GameObject tween_button_a;

	public GameObject tween_button_b;

	/// <summary>
	/// Time.time of the last repeat step per bet slot; pressing resets it, so the first repeat
	/// comes only after deltaTime.
	/// </summary>
	private float[] currentTimes = new float[MAX_BET_POINT];

	private bool[] tempBetPress = new bool[MAX_BET_POINT];

	/// <summary>
	/// Seconds between repeated bet steps while a button is held.
	/// </summary>
	private float deltaTime = 0.1f;

	private void Awake()
	{

		m_outGameTime = Time.time;
	}

	private void Start()
	{
		// Unity runs OnEnable before Start, so shareDate already holds the singleton here; outside
		// debug mode it is replaced by the chat client's shared data.
		if (!playShareData.DEBUG_GAME)
		{
			GameObject netMessageObj = GameObject.FindGameObjectWithTag("NetMessage");
			if (netMessageObj == null)
			{
				Debug.LogError("获得网络消息对象错误");
			}
			this.cclient = netMessageObj.GetComponent<ChatClient>();
			this.shareDate = this.cclient._chatMgr.shareData;
		}
		if (this.shareDate == null)
		{
			this.shareDate = playShareData.getInstance();
		}
		showMultis.SetActive(false);
		this.tween_button_a.SetActive(true);
		this.tween_button_b.SetActive(false);
	}

	private void OnEnable()
	{
		if (this.shareDate == null)
		{
			this.shareDate = playShareData.getInstance();
		}
		// Depends on a UIROOT-tagged object with children named getScore and chatPlane/netMessage;
		// the root's rotation is reset each time this component is enabled.
		this.UIRoot_obj = GameObject.FindGameObjectWithTag("UIROOT");
		this.UIRoot_obj.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		this.go_getScore = this.UIRoot_obj.transform.FindChild("getScore").gameObject;
		this.showNetMessage = this.UIRoot_obj.transform.FindChild("chatPlane").transform.FindChild("netMessage").GetComponent<UILabel>();
		this.spriteAtlasString = new string[]
		{
			"锁定",
			"解锁",
			"手动发炮",
			"自动发炮",
			"快炮",
			"慢1"
		};
		this.buttonLock.spriteName = this.spriteAtlasString[1];
		this.buttonAuto.spriteName = this.spriteAtlasString[2];
		this.spriteLock.normalSprite = this.spriteAtlasString[1];
		this.spriteAuto.normalSprite = this.spriteAtlasString[2];
		this.buttonFastSlow.spriteName = this.spriteAtlasString[4];
		this.spriteFastSlow.normalSprite = this.spriteAtlasString[4];
		// These assignments come after the ones above, so the lock button ends on entry 0.
		this.buttonLock.spriteName = this.spriteAtlasString[0];
		this.spriteLock.normalSprite = this.spriteAtlasString[0];
		this.value_coin = this.go_getScore.transform.FindChild("value_coin").GetComponent<UILabel>();
		this.value_score = this.go_getScore.transform.FindChild("value_score").GetComponent<UILabel>();
		// The score panel starts hidden with the coin label filled and the score label empty.
		this.value_coin.text = this.shareDate.play_score.ToString();
		this.value_score.text = string.Empty;
		this.go_getScore.SetActive(false);
		this.systemmessage.text = string.Empty;
		this.outGameMessage.text = string.Empty;
	}

	public void button_getScore()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// The request is sent only when the player has a positive score; the click sound plays
		// either way.
		if (this.shareDate.play_score > 0)
		{
			this.fMain.sendGetWareScore205();
		}
	}

	public void button_saveScore()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		if (this.shareDate.game_show_score > 0)
		{
			this.fMain.sendGetWareScore207();
		}
	}

	/// <summary>
	/// Toggles the score panel, refreshing both labels only when opening it. Opening or closing
	/// both turn auto fire off and reset the auto button to its manual sprite.
	/// </summary>
	public void button_ShowScorePlane()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		if (this.go_getScore.activeSelf)
		{
			this.go_getScore.SetActive(false);
		}
		else
		{
			this.go_getScore.SetActive(true);
			this.value_coin.text = this.shareDate.play_score.ToString();
			this.value_score.text = this.shareDate.game_show_score.ToString();
		}

		this.fMain.bAutoFire=false;
		this.buttonAuto.spriteName = this.spriteAtlasString[2];
		this.spriteAuto.normalSprite = this.spriteAtlasString[2];
	}

	public void button_hiddenGuiButton()
	{
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// hiddenGuiButton starts false, matching Start showing tween_button_a; each press plays
		// the tween the other way and swaps which object is shown.
		if (this.hiddenGuiButton)
		{
			this.hiddenGuiButton = false;
			this.tween_button_back.PlayForward();
			this.tween_button_a.SetActive(true);
			this.tween_button_b.SetActive(false);
		}
		else
		{
			hiddenGuiButton = true;
			this.tween_button_back.PlayReverse();
			this.tween_button_a.SetActive(false);
			this.tween_button_b.SetActive(true);
		}
	}

	/// <summary>
	/// OnGUI can run several times per frame; the label is rewritten only while a positive ping
	/// time is known and is looked up again if it was lost.
	/// </summary>
	private void OnGUI()
	{
		if (playShareData.getInstance().ping_time > 0L)
		{
			if (this.showNetMessage == null)
			{
				this.showNetMessage = this.UIRoot_obj.transform.FindChild("chatPlane").transform.FindChild("netMessage").GetComponent<UILabel>();
			}
			this.showNetMessage.text = "网络延迟:" + playShareData.getInstance().ping_time.ToString() + "(毫秒)";
		}
	}

	/// <summary>
	/// Applies another player's bet change. The cannon is picked from the received value (at or
	/// above changeCannonScore1 gives 1, or 3 with m_engineFlag; below gives 0, or 2). Only the
	/// bullet value is then replaced by the minimum when it exceeds the maximum.
	/// </summary>
	public void getPlayChangeBetMessage(int playId, int betValue)
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		if (betValue >= this.fMain.changeCannonScore1)
		{
			if (!this.fMain.tPlay[playId].m_engineFlag)
			{
				this.fMain.tPlay[playId].changeCannon(1);
			}
			else
			{
				this.fMain.tPlay[playId].changeCannon(3);
			}
		}
		else if (!this.fMain.tPlay[playId].m_engineFlag)
		{
			this.fMain.tPlay[playId].changeCannon(0);
		}
		else
		{
			this.fMain.tPlay[playId].changeCannon(2);
		}
		if (betValue > this.shareDate.play_betMax)
		{
			betValue = this.shareDate.play_betMin;
		}
		this.fMain.tPlay[playId].updateBullet(betValue);
	}

	public void currentPlay_addPower()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// Bets cannot be changed while m_engineFlag is set, so the cannon choice below can only be
		// 0 or 1 here.
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
		{
			return;
		}
		this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet += this.shareDate.play_betPlus;
		// A step that overshoots the maximum by less than one step lands on the maximum; a full
		// step past wraps to the minimum. With min 10, max 100 and step 20: 90 becomes 110 and is
		// clamped to 100, while 100 becomes 120 and wraps to 10.
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet > this.shareDate.play_betMax && this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet < this.shareDate.play_betMax + this.shareDate.play_betPlus)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet = this.shareDate.play_betMax;
		}
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet > this.shareDate.play_betMax)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet = this.shareDate.play_betMin;
		}
		this.fMain.tPlay[this.fMain.iCurrentPlay].updateBullet(this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet);
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet >= this.fMain.changeCannonScore1)
		{
			if (!this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
			{
				this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(1);
			}
			else
			{
				this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(3);
			}
		}
		else if (!this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(0);
		}
		else
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(2);
		}
		// The new bet is sent after the local bullet and cannon are updated.
		this.fMain.sendPlayChangeBet(this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet);
	}
	
	public void currentPlay_exit()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		// The atlas reference is dropped before UnloadUnusedAssets so the atlas no longer counts
		// as used by this component.
		this.fMain.exitLogint();
		this.spriteAtlas = null;
		Resources.UnloadUnusedAssets();
	}

	public void currentPlay_decPower()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
		{
			return;
		}
		this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet -= this.shareDate.play_betPlus;
		// Lowering past the minimum by less than one step lands on the minimum; a full step or more
		// wraps to the maximum. With min 10 and step 20, a bet of 20 becomes 0 and is clamped to
		// 10, while 10 becomes -10, which is at most -10, so it wraps to max.
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet < this.shareDate.play_betMin && this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet > this.shareDate.play_betMin - this.shareDate.play_betPlus)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet = this.shareDate.play_betMin;
		}
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet < this.shareDate.play_betMin && this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet <= this.shareDate.play_betMin - this.shareDate.play_betPlus)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet = this.shareDate.play_betMax;
		}
		// Catches a bet that was already above the maximum before the step and sends it back to
		// the minimum.
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet > this.shareDate.play_betMax)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet = this.shareDate.play_betMin;
		}
		this.fMain.tPlay[this.fMain.iCurrentPlay].updateBullet(this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet);
		if (this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet >= this.fMain.changeCannonScore1)
		{
			if (!this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
			{
				this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(1);
			}
			else
			{
				this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(3);
			}
		}
		else if (!this.fMain.tPlay[this.fMain.iCurrentPlay].m_engineFlag)
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(0);
		}
		else
		{
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeCannon(2);
		}
		this.fMain.sendPlayChangeBet(this.fMain.tPlay[this.fMain.iCurrentPlay].m_iBet);
	}

	public void currentPlay_fastSlowButton()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// Flips bFastSlow, tells the current player's cannon, and shows entry 4 when fast is on
		// and entry 5 when it is off.
		if (this.fMain.bFastSlow)
		{
			this.fMain.bFastSlow = false;
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeFastSlowButton(this.fMain.bFastSlow);
			this.buttonFastSlow.spriteName = this.spriteAtlasString[5];
			this.spriteFastSlow.normalSprite = this.spriteAtlasString[5];
		}
		else
		{
			this.fMain.bFastSlow = true;
			this.fMain.tPlay[this.fMain.iCurrentPlay].changeFastSlowButton(this.fMain.bFastSlow);
			this.buttonFastSlow.spriteName = this.spriteAtlasString[4];
			this.spriteFastSlow.normalSprite = this.spriteAtlasString[4];
		}
	}

	public void currentPlay_locFish()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// bAcanAllFire gates currentPlay_doubleClick; the sprite shows entry 1 while it is on and
		// entry 0 while off.
		if (this.fMain.bAcanAllFire)
		{
			this.fMain.bAcanAllFire = false;
			this.buttonLock.spriteName = this.spriteAtlasString[0];
			this.spriteLock.normalSprite = this.spriteAtlasString[0];
		}
		else
		{
			this.fMain.bAcanAllFire = true;
			this.buttonLock.spriteName = this.spriteAtlasString[1];
			this.spriteLock.normalSprite = this.spriteAtlasString[1];
		}
	}

	public void currentPlay_autoFire()
	{
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.clickButton);
		// Entry 3 is shown while auto fire is on and entry 2 while it is off;
		// button_ShowScorePlane also forces it off.
		this.fMain.bAutoFire = !this.fMain.bAutoFire;
		if (this.fMain.bAutoFire)
		{
			this.buttonAuto.spriteName = this.spriteAtlasString[3];
			this.spriteAuto.normalSprite = this.spriteAtlasString[3];
		}
		else
		{
			this.buttonAuto.spriteName = this.spriteAtlasString[2];
			this.spriteAuto.normalSprite = this.spriteAtlasString[2];
		}
	}

	public void currentPlay_doubleClick()
	{
		Debug.Log("当前的玩家双击了");
		if (this.fMain == null)
		{
			this.fMain = GameObject.FindWithTag("MainCamera").GetComponent<fishMain>();
		}
		// Double-click targeting works only while lock mode is on. The mouse position is converted
		// to world space and z is zeroed before autoLockFishPos.
		if (!this.fMain.bAcanAllFire)
		{
			return;
		}
		Vector3 clickPos = this.fMain.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		clickPos = new Vector3(clickPos.x, clickPos.y, 0f);
		this.fMain.autoLockFishPos(clickPos);
	}

	/// <summary>
	/// Pressing only starts the timer; repeated steps come from Update until the matching release
	/// clears the flag.
	/// </summary>
	public void pressAddBetButton()
	{
		this.currentTimes[0] = Time.time;
		this.tempBetPress[0] = true;
	}

	public void releaseAddBetButton()
	{
		this.tempBetPress[0] = false;
	}

	public void pressDecBetButton()
	{
		this.currentTimes[1] = Time.time;
		this.tempBetPress[1] = true;
	}

	public void releaseDecBetButton()
	{
		this.tempBetPress[1] = false;
	}

	private void deal_betButton(int ID)
	{
		if (ID == 0)
		{
			this.currentPlay_addPower();
		}
		else if (ID == 1)
		{
			this.currentPlay_decPower();
		}
	}

	private void Update()
	{
		for (int i = 0; i < MAX_BET_POINT; i++)
		{
			// Each slot fires at most once per frame, and only after more than deltaTime has
			// passed since the press or the last step.
			if (this.tempBetPress[i] && Time.time - this.currentTimes[i] > this.deltaTime)
			{
				this.currentTimes[i] = Time.time;
				this.deal_betButton(i);
			}
		}

		// Branches are tested from the longest elapsed time down, so only one runs per frame. At
		// 55–56 s the timeout message is sent once, guarded by sendOnceMsg. From 56 s the
		// countdown shows 3, 2, 1, 0, and past 60 s exitLogint is called; both of these need
		// exitEndTime == 1. For example, 57.5 s elapsed is above 57 but not 58, so index 2 is
		// shown.
		if (Time.time - this.m_outGameTime > OUTGAME_TIME) {
			if (this.fMain.exitEndTime == 1) {
				this.fMain.exitLogint ();
			}

		} else if (Time.time - this.m_outGameTime > OUTGAME_TIME - 1) {
			if (this.fMain.exitEndTime == 1) {
				this.showOutGameMessage (0);
			}

		} else if (Time.time - this.m_outGameTime > OUTGAME_TIME - 2) {
			if (this.fMain.exitEndTime == 1) {
				this.showOutGameMessage (1);
			}

		} else if (Time.time - this.m_outGameTime > OUTGAME_TIME - 3) {
			if (this.fMain.exitEndTime == 1) {
				this.showOutGameMessage (2);
			}

		} else if (Time.time - this.m_outGameTime > OUTGAME_TIME - 4) {
			if (this.fMain.exitEndTime == 1) {
				this.showOutGameMessage (3);
			}

		} else if (Time.time - this.m_outGameTime > OUTGAME_TIME - 5) {
			if (this.fMain == null) {
				this.fMain = GameObject.FindWithTag ("MainCamera").GetComponent<fishMain> ();
			}
			if (!this.fMain.sendOnceMsg) {
				this.fMain.sendOnceMsg = true;
				this.fMain.sendOutTimeExitMsg ();
			}
		}
	}

	public void showMulti()
	{
		if (showMultis == null)
		{
			return;
		}
		if (showMultis.activeSelf)
		{
			showMultis.SetActive(false);
		}
		else
		{
			showMultis.SetActive(true);
		}
	}

	/// <summary>
	/// Reads an int flag and then a string, in that order, from the stream. A flag of 1 shows the
	/// string as the system message; any other value clears it.
	/// </summary>
	public void playSystemWarningMessage(NetBitStream stream)
	{
		int iOn = 0;
		string szMessage = string.Empty;
		stream.ReadInt(out iOn);
		stream.ReadString(out szMessage);
		if (iOn == 1)
		{
			this.systemmessage.text = szMessage;
		}
		else
		{
			this.systemmessage.text = string.Empty;
		}
	}

	public void showOutGameMessage(int index)
	{
		// Only indices 0 to 5 produce the countdown text with the index inserted; any other value
		// clears the label.
		if (index < 6 && index > -1)
		{
			outGameMessage.text = "由于你长时间未操作 将于" + index + "秒后退出游戏";
		}
		else
		{
			this.outGameMessage.text = string.Empty;
		}
	}
}
