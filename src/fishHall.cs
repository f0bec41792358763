/*
 * Runs the table-selection lobby for the game stored in shared data. Most games get a scrolled row
 * of seat panels, one per table. Two games get a single paged table view with eight seat markers
 * instead. Start lays out the panels and starts GetDeskList; that coroutine loads table settings
 * over HTTP, connects to the game server if needed, and asks for the seat list through
 * sendToServerMsg. Handlers registered with Messenger in Awake then rewrite the shared play_seat
 * and table_info lists and repaint the view. Picking a free seat stores the table and seat and
 * loads the loading scene; OnDisable destroys the panels and removes the handlers.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;
using System.Collections;
using System.Collections.Generic;

public class fishHall : MonoBehaviour
{
	private const int INIT_SEAT = 0;
	/// <summary>
	/// Horizontal spacing in local units for the panels Start finds in the scene; panel i sits at x
	/// = i * 900, so the third panel (i = 2) starts at 1800 before the wrap component repositions
	/// it.
	/// </summary>
	private const int INIT_HIGH = 900;
	
	/// <summary>
	/// Rebuilt on every GetDeskList run to carry the account, game id and token fields of the POST.
	/// </summary>
	private WWWForm form;


	public UIAtlas hallAtlas;
	
	/// <summary>
	/// Set only when DEBUG_GAME is off. OnDisable checks it for null to decide whether the
	/// Messenger handlers added in Awake must be removed.
	/// </summary>
	private ChatClient cclient = null;

	/// <summary>
	/// Shared per-player state. Its play_seat (occupied seats) and table_info (per-table settings)
	/// lists are read and rewritten by nearly every handler below.
	/// </summary>
	private playShareData shareDate = null;
	
	public UILabel userID;
	public UILabel userScore;
	public UILabel userOnline;
	
	private AsyncOperation mAsync;

	/// <summary>
	/// Becomes true once the first seat-list reply has been applied; until then both buttonClick
	/// and clickSixLion ignore seat clicks, so a seat cannot be taken before occupancy is known.
	/// </summary>
	public bool bGetTableMessage = false;
	/// <summary>
	/// onclck returns at once while this is true; Start clears it.
	/// </summary>
	public bool bDealOnClickMessage = false;

	public int setAll = 0;

	/// <summary>
	/// Running count of panels, used to name and place new panels. Start sets it to the child
	/// count, addCorssSet adds one per panel created and redCorssSet subtracts one per panel
	/// destroyed.
	/// </summary>
	public int index = 0;
	
	/// <summary>
	/// Parent of all seat panels, found by tag; it carries the UIWrapContent, and its own parent
	/// carries the UIScrollView.
	/// </summary>
	private GameObject corssSetFather;

	private UIWrapContent uiWrap;
	private UIScrollView uiView;

	/// <summary>
	/// Panel prefabs: six-seat, eight-seat, and the variant used for GAME_FISH_WZQ; each is loaded
	/// from Resources when not assigned in the Inspector.
	/// </summary>
	public GameObject corssSetObj;
	public GameObject corssSetObj2;
	public GameObject corssSetObj_five;
	
	/// <summary>
	/// Seat panels in table order: entry k shows table k + 1, which is why handlers compare
	/// table_id - 1 or playset_nm - 1 with a list index.
	/// </summary>
	ArrayList corssSetList = new ArrayList();
	updateSeat tableSeats = null;

	/// <summary>
	/// Scale given to each new panel. The six-seat branch of addCorssSet rewrites it per prefab
	/// (0.9 for the GAME_FISH_WZQ panel), and the eight-seat branch uses whatever value was last
	/// stored.
	/// </summary>
	private Vector3 corssScale = new Vector3 (1.0f, 1.0f, 1.0f);
	private Vector3 m_screenpos;
	private bool m_bTouchMove = false;
	/// <summary>
	/// Swipe length as a fraction of screen width, set on touch end and consumed once by the next
	/// scroll-bar move while m_bTouchMove is set.
	/// </summary>
	private float precent;


	public UIButton currentSoundBt;
	/// <summary>
	/// Sprite names: index 0 and 1 are the sound button off and on, indices 2 to 9 are per-game
	/// logos chosen in Start.
	/// </summary>
	[HideInInspector]
	public string[] soundAtlasString;

	public UISprite logoSprite;

	public UILabel warnMessage;


	public UIScrollBar playScrollBar;
	/// <summary>
	/// Scroll-bar step for one button press; a swipe moves scrollBarTemp * precent instead.
	/// </summary>
	public float scrollBarTemp = 0.1f;


	/// <summary>
	/// Eight seat buttons of the paged table view and, in parallel, their occupancy markers; seat
	/// position p (1..8) maps to element p - 1.
	/// </summary>
	public GameObject[] sixLionPlay = new GameObject[8];
	public GameObject[] sixLionChild = new GameObject[8];

	[HideInInspector]
	public bool showSixLion = false;

	public GameObject sixLionTable;

	public TweenPosition line_center;
	public TweenPosition line_left;
	public TweenPosition line_right;
	public TweenScale line_back;

	public UILabel sixLionName;
	public UILabel sixLionMax;
	public UILabel sixLionMin;
	public UILabel sixLionAdd;
	public UILabel sixLionScale;

	[HideInInspector]
	public int iCurrentIndex = 0;

	public UISprite hall_in;
	public UISprite hall_left;
	public UISprite hall_right;

	public UIButton hall_leftBT;
	public UIButton hall_rightBT;

	/// <summary>
	/// Resolves the shared data and subscribes handlers before any Start runs, so messages that
	/// arrive while the scene starts are not lost.
	/// </summary>
	void Awake ()
	{
		if (!playShareData.DEBUG_GAME) 
		{
			GameObject objj = GameObject.FindGameObjectWithTag("NetMessage");
			
			if (objj == null) 
			{
				Debug.LogError("获得网络消息对象错误");
			}
			
			// The network object must exist in the scene with the NetMessage tag; its ChatClient
			// supplies both the sender and the shared data instance.
			cclient = objj.GetComponent<ChatClient> ();

			Messenger.AddListener<NetBitStream> ("selectGameDispatch", updateAllMessage);
			Messenger.AddListener<NetBitStream> ("tableDispatch", updateTableMessage);
			Messenger.AddListener<NetBitStream> ("tableInfoDispatch", updateTableInfoMessage);
			Messenger.AddListener<NetBitStream> ("publicMessage",   updatePublicMessage);
			Messenger.AddListener<NetBitStream> ("fishInitMessage",   getEnterFishInitMessage);
			Messenger.AddListener<NetBitStream> ("getPlayCountMessage",   getPlayCountMessage);
			Messenger.AddListener<NetBitStream> ("playGetOneScoreMessage", playGetOneScoreMessage);
			Messenger.AddListener<NetBitStream> ("playSystemWarningMessage", playSystemWarningMessage);
			Messenger.AddListener<NetBitStream> ("enterGameErrorMessage", enterGameErrorMessage);
			// The login channel carries an int connection status instead of a stream; see
			// updateLoginMessage.
			Messenger.AddListener<int> ("loginDispatch", updateLoginMessage);
			
			shareDate = cclient._chatMgr.shareData;
		} else {
			shareDate = playShareData.getInstance();
		}

		if (!playShareData.TEST_GAME) 
		{
			// A fresh lobby visit starts with no table chosen.
			shareDate.play_currentTable = 0;
			bGetTableMessage = false;

			soundAtlasString = new string[10]
			{
				"login_btn3_2_2",
				"login_btn3_1_2",
				"金蟾捕鱼",
				"渔乐圈",
				"3D宝马",
				"单挑",
				"牛牛",
				"摇钱树",
				"xingyun",
				"摇钱树地贴"
			};
			
			GameObject obj =  GameObject.FindGameObjectWithTag("MusicMngr");
			
			
			if(obj ==null)
			{
				// The music manager is created from Resources when no tagged instance exists, so
				// the sound button below always has a volume to read.
				obj = (GameObject)Instantiate(Resources.Load("MusicMngr"),transform.position,transform.rotation);
			}
			
			// A volume above zero shows the "on" sprite (index 1); zero shows "off" (index 0),
			// matching onChangeSound.
			if( obj.GetComponent<MusicMngr>().volumes > 0.0f)
			{
				currentSoundBt.normalSprite = soundAtlasString[1];
			}
			else
			{
				currentSoundBt.normalSprite = soundAtlasString[0];
			}
		}
	}
	
	void Start ()
	{
		// The paged view and all its markers start hidden; the per-game branch further down
		// re-shows the view for the two games that use it.
		sixLionTable.SetActive(false);
		showSixLion = false;
		for (int i = 0; i < sixLionPlay.Length; ++i)
		{
			sixLionPlay[i].SetActive(false);
			sixLionChild[i].SetActive(false);
		}
		if (shareDate == null) 
		{
			shareDate = playShareData.getInstance();
		}
		if (!playShareData.TEST_GAME) 
		{
			corssSetList =  new ArrayList();

			corssSetFather = GameObject.FindGameObjectWithTag("All_corssSet");
			if (corssSetFather == null) 
			{
				Debug.Log("hall 大厅找不到装载座位的父节点 corssSetFather child count");
			}
			else
			{
				Debug.Log("corssSetFather child count" + corssSetFather.transform.childCount);
			}

			index = corssSetFather.transform.childCount ;

			uiWrap = corssSetFather.GetComponent<UIWrapContent>();
			uiView = corssSetFather.transform.parent.GetComponent<UIScrollView>();

			string corssObjName = string.Empty;

			// Scene children must be named corssSet0, corssSet1, … in order, since each is looked
			// up by that name and added to corssSetList at its index.
			for (int i = 0; i < corssSetFather.transform.childCount; ++i)
			{
				corssObjName = "corssSet" + i;

				GameObject corssObj = corssSetFather.transform.FindChild(corssObjName).gameObject;

				corssSetList.Add(corssObj);


				corssObj.transform.localPosition = new Vector3(i * INIT_HIGH,0 ,0);

				corssObj.SetActive(true);

				tableSeats = corssObj.GetComponent<updateSeat>();

				// Each game id also has a variant offset by 100, which this class treats the same
				// as the base id everywhere; the one-on-one game uses eight seats per panel, the
				// others six.
				if (shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
				{
					tableSeats.setIndex(this,i,shareDate.play_currentGame,8);
				}
				else
				{
					tableSeats.setIndex(this,i,shareDate.play_currentGame,6);
				}
			}
			
			// Scroll back to the start so the first table is visible before any panels are added.
			playScrollBar.value = 0.0f;
			uiView.ResetPosition();

			MusicMngr.GetSingleton().PlayGameBackMusic(MusicMngr.MUSIC_BG_MUSIC.GAME_BG_hall);
			
			// Runs until the HTTP request's first yield, then resumes later; its table_info
			// additions therefore happen after the lists are cleared at the end of Start.
			StartCoroutine(GetDeskList());

			userOnline.text = shareDate.play_onLine_count.ToString();
			userScore.text = shareDate.play_score.ToString();

			bDealOnClickMessage = false;

			if (corssSetObj == null) 
			{
				corssSetObj = Resources.Load("AllPrefab/hall/corssSet") as GameObject;
			}

			if (corssSetObj2 == null) 
			{
				corssSetObj2 = Resources.Load("AllPrefab/hall/corssSet2") as GameObject;
			}
			if (corssSetObj_five == null) 
			{
				corssSetObj_five = Resources.Load("AllPrefab/hall/corssSet_2") as GameObject;
			}
			userID.text = shareDate.play_funs_name;
			userScore.text = shareDate.play_score.ToString();
			userOnline.text = shareDate.play_onLine_count .ToString();
		}

		// Picks the logo for the current game; games without a logo entry get a null sprite name.
		if (shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN + 100) 
		{
			Debug.Log("进入金蟾捕鱼游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[2];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN + 100) 
		{
			Debug.Log("进入娱乐圈游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[3];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE + 100) 
		{
			Debug.Log("进入3D宝马游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[4];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100) 
		{
			Debug.Log("进入单挑游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[5];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_CATTLE || shareDate.play_currentGame == playShareData.GAME_FISH_CATTLE + 100) 
		{
			Debug.Log("进入牛牛游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[6];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareDate.play_currentGame == playShareData.GAME_FISH_MONEY_TREE + 100) 
		{
			Debug.Log("进入摇钱树游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[7];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100) 
		{
			Debug.Log("进入幸运六狮游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[8];

			// This game, and the one in the GAME_FISH_MARGIN branch, uses the paged eight-seat
			// table view, so it is shown here with its own arrow and entry sprites.
			sixLionTable.SetActive(true);

			hall_in.spriteName = "hall_out";
			hall_in.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1);
			hall_left.spriteName = "hall_left";
			hall_right.spriteName = "hall_right";
			hall_leftBT = hall_left.gameObject.transform.GetComponent<UIButton>();
			hall_leftBT.normalSprite = "hall_left";
			hall_rightBT = hall_right.gameObject.transform.GetComponent<UIButton>();
			hall_rightBT.normalSprite = "hall_right";
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_NMW || shareDate.play_currentGame == playShareData.GAME_FISH_NMW + 100) 
		{
			Debug.Log("进入牛魔王游戏。。。。。");
			logoSprite.spriteName = soundAtlasString[9];
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_SHARK || shareDate.play_currentGame == playShareData.GAME_FISH_SHARK + 100) 
		{
			Debug.Log("进入一键十二鲨游戏。。。。。");
			logoSprite.spriteName = null;
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100) 
		{
			Debug.Log("进入水浒传游戏。。。。。");
			logoSprite.spriteName = null;

			sixLionTable.SetActive(true);

			hall_in.spriteName = "hall_out2";
			hall_in.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1);
			hall_left.spriteName = "hall_left2";
			hall_right.spriteName = "hall_right2";
			hall_leftBT = hall_left.gameObject.transform.GetComponent<UIButton>();
			hall_leftBT.normalSprite = "hall_left2";
			hall_rightBT = hall_right.gameObject.transform.GetComponent<UIButton>();
			hall_rightBT.normalSprite = "hall_right2";
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS || shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS + 100) 
		{
			Debug.Log("进入斗地主游戏。。。。。");
			logoSprite.spriteName = null;
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_ATT || shareDate.play_currentGame == playShareData.GAME_FISH_ATT + 100) 
		{
			Debug.Log("进入牌机游戏。。。。。");
			logoSprite.spriteName = null;
		}
		else
		{
			logoSprite.spriteName = null;
		}


		// The seat and table lists are emptied so data from an earlier lobby visit does not mark
		// seats or tables; GetDeskList and the network replies refill them.
		shareDate = playShareData.getInstance();
		shareDate.play_seat.Clear();
		shareDate.table_info.Clear();

		warnMessage.text = string.Empty;
	}

	/// <summary>
	/// Wire format: an int flag then a string. Flag 1 shows the string as the warning; any other
	/// value clears it.
	/// </summary>
	void playSystemWarningMessage(NetBitStream stream)
	{
		int iOn = 0;
		string szMessage = string.Empty;
		
		stream.ReadInt(out iOn);
		stream.ReadString(out szMessage);
		
		if(iOn == 1)
		{
			warnMessage.text = szMessage;
		}
		else
		{
			warnMessage.text = string.Empty;
		}
	}

	/// <summary>
	/// Destroys every panel; after each Remove the later entries shift down by one, so the index
	/// steps back to revisit the same slot.
	/// </summary>
	void OnDisable ()
	{
		for (int i = 0; i < corssSetList.Count; ++i)
		{
			GameObject obj = corssSetList[i] as GameObject;
			if (obj != null) 
			{
				Destroy(obj);
				corssSetList.Remove(obj);
				obj = null;
				--i;
			}
		}

		// Handlers are removed only when cclient was set, which is exactly the case in which Awake
		// added them.
		if (!playShareData.TEST_GAME) {
			MusicMngr.GetSingleton().StopGameBackMusic();
			
			if (cclient != null) 
			{
				Messenger.RemoveListener<NetBitStream> ("selectGameDispatch", updateAllMessage);
				Messenger.RemoveListener<NetBitStream> ("tableDispatch", updateTableMessage);
				Messenger.RemoveListener<NetBitStream> ("tableInfoDispatch", updateTableInfoMessage);
				Messenger.RemoveListener<NetBitStream> ("publicMessage",   updatePublicMessage);
				Messenger.RemoveListener<NetBitStream> ("fishInitMessage",   getEnterFishInitMessage);
				Messenger.RemoveListener<NetBitStream> ("getPlayCountMessage",   getPlayCountMessage);
				Messenger.RemoveListener<NetBitStream> ("playGetOneScoreMessage", playGetOneScoreMessage);
				Messenger.RemoveListener<NetBitStream> ("playSystemWarningMessage", playSystemWarningMessage);
				Messenger.RemoveListener<NetBitStream> ("enterGameErrorMessage", enterGameErrorMessage);
				Messenger.RemoveListener<int> ("loginDispatch", updateLoginMessage);
			}
		}
		
		Resources.UnloadUnusedAssets();
		
		GC.Collect();
	}
	
	/// <summary>
	/// Per frame: allows a pending scene activation, handles back/home and a key shortcut, and
	/// turns a single-finger swipe into a scroll-bar move.
	/// </summary>
	void Update ()
	{
		// Unity holds an async load's progress at 0.9 while activation is off, so reaching 0.9
		// means the scene is ready to be switched in.
		if (mAsync != null && mAsync.progress >= 0.9f) 
		{
			mAsync.allowSceneActivation = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Home)) 
		{
			onExit();
		}

		// The A key re-requests the seat list from the game server.
		if(Input.GetKeyDown(KeyCode.A))
		{
			sendToServerMsg();
		}
		
		// Only one-finger gestures count; the start point is stored when the touch begins and
		// compared with the point where it ends.
		if(Input.touchCount == 1)
		{
			if(Input.touches[0].phase == TouchPhase.Began)
			{
				m_screenpos = Input.touches[0].position;
				
				return;
			}
			
			
			if(Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled)
			{
				
				m_bTouchMove = true;
				
				Vector2  m_touchPos = Input.touches[0].position;

				// The larger of the horizontal and vertical distances decides the axis. Example:
				// start (800, 300), end (200, 320), width 1280: dx 600 beats dy 20, precent = 600
				// / 1280 ≈ 0.47, and since the finger moved left, moveScrollBarRight adds 0.1 *
				// 0.47 ≈ 0.047.
				if(Mathf.Abs(m_screenpos.x - m_touchPos.x) > Mathf.Abs(m_screenpos.y - m_touchPos.y))
				{
					precent =  Mathf.Abs(m_screenpos.x - m_touchPos.x)/Screen.width;

					if(m_screenpos.x > m_touchPos.x)
					{
						moveScrollBarRight();
					}
					else
					{
						moveScrollBarLeft();
					}
				}
				else
				{
					// Vertical swipes are scaled by screen width as well; a finger moving down the
					// screen (start y above end y) scrolls right, one moving up scrolls left.
					precent =  Mathf.Abs(m_screenpos.y - m_touchPos.y)/Screen.width;

					if(m_screenpos.y > m_touchPos.y)
					{
						moveScrollBarRight();
					}
					else
					{
						moveScrollBarLeft();
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the panel row for a table count. All listed panels are destroyed first, then one
	/// panel per missing table is created. Example: Start found 3 panels, so index is 3;
	/// addCorssSet(5) destroys those 3, index drops to 0, childCount becomes 0, and 5 panels
	/// numbered 0..4 are made at x = 0, 500, …, 2000.
	/// </summary>
	void addCorssSet (int seatCount)
	{
		if (shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || 
		    shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100 ||
		    shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION ||
		    shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100 ||
		    shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN ||
		    shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100
		    ) 
		{
			Debug.Log(seatCount + "个桌子，需要的座位数量" + seatCount * 8);
			// Seat totals are used only to compare with the panels left; the number created is
			// (seats - remaining panel seats) / 8, which is simply tables minus remaining
			// children.
			seatCount *= 8;

			redCorssSet();

			int corssSeatCount = corssSetFather.transform.childCount * 8;

			// When more children remain than tables are needed, nothing is created and the extras
			// stay.
			if (seatCount >= corssSeatCount) {
				int iCount = (seatCount - corssSeatCount) / 8;

				if (corssSetObj2 == null) {
					corssSetObj2 = Resources.Load ("AllPrefab/hall/corssSet2") as GameObject;
				}

				for (int i = 0; i < iCount; ++i) {
					GameObject obj = Instantiate (corssSetObj2) as GameObject;
					
					if (obj != null) {
						obj.transform.parent = corssSetFather.transform;
						obj.transform.localScale = corssScale;
						obj.transform.localPosition = new Vector3 (index * 500, 400, 0);
						obj.transform.name = "corssSett" + index;
						corssSetList.Add (obj);
						obj.SetActive (true);

						tableSeats = obj.GetComponent<updateSeat> ();
						tableSeats.setIndex (this, index, shareDate.play_currentGame, 8);
						index++;
					}
				}
			}
		} else {
			Debug.Log(seatCount + "个桌子，需要的座位数量" + seatCount * 6);
			seatCount *= 6;
			
			redCorssSet();
			
			int corssSeatCount = corssSetFather.transform.childCount * 6;
			
			if (seatCount >= corssSeatCount) {
				int iCount = (seatCount - corssSeatCount) / 6;
				
				if (corssSetObj == null) 
				{
					corssSetObj = Resources.Load("AllPrefab/hall/corssSet") as GameObject;
				}
				
				for (int i = 0; i < iCount; ++i)
				{
					GameObject obj;

					// The GAME_FISH_WZQ panel prefab is drawn at 0.9 scale, the standard six-seat
					// prefab at full scale.
					if (shareDate.play_currentGame == playShareData.GAME_FISH_WZQ || shareDate.play_currentGame == playShareData.GAME_FISH_WZQ + 100) 
					{
						obj = Instantiate(corssSetObj_five) as GameObject;

						corssScale = new Vector3(0.9f, 0.9f, 1.0f);
					}
					else
					{
						obj = Instantiate(corssSetObj) as GameObject;
						
						corssScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
					
					if (obj != null) 
					{
						obj.transform.parent = corssSetFather.transform;
						obj.transform.localScale = corssScale;
						obj.transform.localPosition = new Vector3(index * 500,400 ,0);
						obj.transform.name = "corssSet" + index;
						corssSetList.Add(obj);
						obj.SetActive(true);

						tableSeats = obj.GetComponent<updateSeat>();
						tableSeats.setIndex(this,index,shareDate.play_currentGame,6);
						index++;
					}
				}
			}
		}

		// The positions set above are provisional: UIWrapContent re-sorts its children, and the
		// view is reset so the row starts at its beginning.
		uiWrap.SortBasedOnScrollMovement();
		uiView.ResetPosition();
	}

	/// <summary>
	/// Opens the paged table view by playing its four tweens forward; the entry sprite is reset to
	/// normal size from the 1.5 set in Start.
	/// </summary>
	public void showSixLionTable()
	{
		showSixLion = true;

		sixLionTable.SetActive(true);

		hall_in.gameObject.transform.localScale = new Vector3(1f,1f,1);

		line_center.PlayForward();
		line_left.PlayForward();
		line_right.PlayForward();
		line_back.PlayForward();
	}

	/// <summary>
	/// Closes the paged view by playing the tweens backward; the markers are updated in
	/// backSixLionTableEnd.
	/// </summary>
	void backSixLionTable()
	{
		showSixLion = false;

		line_center.PlayReverse();
		line_left.PlayReverse();
		line_right.PlayReverse();
		line_back.PlayReverse();
	}

	/// <summary>
	/// Must run after the tweens finish: when the view is open it shows all eight seat buttons,
	/// otherwise it hides them, and in both cases it then marks the seats of the shown table.
	/// Example: iCurrentIndex 2 and a seat with playset_nm 3, playset_pos 5 turns on
	/// sixLionChild[4].
	/// </summary>
	public void backSixLionTableEnd()
	{
		if (showSixLion) 
		{
			for (int k = 0; k < sixLionPlay.Length; ++k)
			{
				sixLionPlay[k].SetActive(true);
				sixLionChild[k].SetActive(false);
			}
		}
		else
		{
			for (int k = 0; k < sixLionPlay.Length; ++k)
			{
				sixLionPlay[k].SetActive(false);
				sixLionChild[k].SetActive(false);
			}
		}

		for (int j = 0; j < shareDate.play_seat.Count; ++j)
		{
			PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[j];
			
			if (iCurrentIndex + 1 == playSet.playset_nm)
			{
				if (playSet.playset_pos > 0)
				{
					sixLionChild[playSet.playset_pos - 1].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Walks the list from the end so removals never shift entries still to be visited. Each panel
	/// is unparented before Destroy because Destroy only takes effect at frame end; without this,
	/// childCount in addCorssSet would still count the doomed panels.
	/// </summary>
	void redCorssSet ()
	{
		int count = corssSetList.Count;
		
		if (count > 0) {
			for (int i = count - 1; i >= 0; --i) {
				GameObject obj = (GameObject)corssSetList [i];
				obj.transform.parent = null;
				Destroy (obj);
				corssSetList.Remove (obj);
				index--;
			}
		}
		
		uiWrap.SortBasedOnScrollMovement ();
	}
	
	/// <summary>
	/// First press closes the paged table view; only a press while it is closed clears the chosen
	/// table and loads the game-select scene.
	/// </summary>
	public void onExit ()
	{
		if (showSixLion) 
		{
			backSixLionTable();
			return;
		}

		hallAtlas = null;
		shareDate.play_currentTable = 0;
		Debug.Log("退出鱼机游戏。进入选择游戏。。。。");
		if (Application.loadedLevelName != playShareData.FISH_SELECT) {
			Application.LoadLevel(playShareData.FISH_SELECT);
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Seat-list reply. Wire format: int table id, int seat count, then per seat table number, seat
	/// position, gold, name and an int flag. Entries for that table id are dropped before the new
	/// seats are appended, and the view is repainted.
	/// </summary>
	void updateTableMessage (NetBitStream stream)
	{
		for (int k = 0; k < sixLionPlay.Length; ++k)
		{
			sixLionChild[k].SetActive(false);
		}
		int iOn = 0;
		int gold = 0;
		int id = 0;

		if (!playShareData.DEBUG_GAME)
		{
			stream.ReadInt(out id);
			Debug.Log("----------------------updateTableMessage-----------------------" + id);
			
			if(shareDate.play_currentGame != playShareData.GAME_FISH_LUCK_LION && 
			   shareDate.play_currentGame != playShareData.GAME_FISH_LUCK_LION + 100 &&
			   shareDate.play_currentGame != playShareData.GAME_FISH_MARGIN && 
			   shareDate.play_currentGame != playShareData.GAME_FISH_MARGIN + 100)
			{
				for (int i = 0; i < shareDate.play_seat.Count; ++i)
				{
					PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
					
					// The table id must fall in 1..corssSetList.Count; that panel's buttons are
					// reset and the stale seat removed, with the index stepping back after each
					// Remove.
					if (playSet.playset_nm == id && id > 0 && id <= corssSetList.Count) 
					{
						GameObject obj = (GameObject)corssSetList [id-1];
						
						updateSeat upSeat = obj.GetComponent<updateSeat> ();
						
						upSeat.initButtonState ();
						
						shareDate.play_seat.Remove(playSet);
						--i;
					}
				}
			}
			else
			{
				// Paged mode: markers are cleared and the labels refreshed for the shown table,
				// then stale seats for the table id are dropped.
				for (int i = 0; i < shareDate.table_info.Count; ++i)
				{
					
					if (i < sixLionChild.Length)
					{
						sixLionChild[i].SetActive(false);
					}
					PLAY_TABLE_INFO tble_info = (PLAY_TABLE_INFO)shareDate.table_info[i];
					
					if (iCurrentIndex == tble_info.table_id - 1)
					{
						sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
						sixLionMax.text = "最大押注:" + tble_info.m_iMaxBet;
						sixLionMin.text = "最小押注:" + tble_info.m_iMinBet;
						sixLionAdd.text = "增加比例:" + tble_info.m_iAddPlus;
						sixLionScale.text = "取分比例:" + tble_info.m_iTransScore;
					}
				}

				for (int i = 0; i < shareDate.play_seat.Count; ++i)
				{
					PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
					
					if (playSet.playset_nm == id) 
					{
						shareDate.play_seat.Remove(playSet);
						--i;
					}
				}
			}

			// The count goes straight into shared data and bounds the loop that follows.
			stream.ReadInt(out shareDate.play_playFishCount);

			for (int i = 0; i < shareDate.play_playFishCount; ++i)
			{
				PLAY_SET playSet = new PLAY_SET();
				
				stream.ReadInt(out playSet.playset_nm);
				stream.ReadInt(out playSet.playset_pos);

				Debug.Log(playSet.playset_id + "号玩家在" + playSet.playset_nm + "号桌子的" + 
				          playSet.playset_pos + "号位置");
				
				// Gold and the trailing flag are read only so the stream stays aligned for the
				// next seat; they are not stored.
				stream.ReadInt(out gold);
				stream.ReadString(out playSet.niName);
				
				stream.ReadInt(out iOn);
				
				shareDate.play_seat.Add(playSet);
			}

			if(shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || 
			   shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100)
			{
				for (int i = 0; i < shareDate.play_seat.Count; ++i)
				{
					PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
					
					if (iCurrentIndex + 1 == playSet.playset_nm)
					{
						if (playSet.playset_pos > 0)
						{
							sixLionChild[playSet.playset_pos - 1].SetActive(true);
						}
					}
				}
			}
			else if(shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || 
			        shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100)
			{
				for (int i = 0; i < shareDate.play_seat.Count; ++i)
				{
					PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
					
					if (iCurrentIndex + 1 == playSet.playset_nm)
					{
						if (playSet.playset_pos > 0)
						{
							sixLionChild[playSet.playset_pos - 1].SetActive(true);
						}
					}
				}
			}
			else
			{
				// Panel mode: each panel k is reset, then given the seats whose table number is k
				// + 1 and the settings whose table_id is k + 1; the one-on-one game passes true to
				// initInfo.
				for (int i = 0; i < corssSetList.Count; ++i)
				{
					GameObject obj = (GameObject)corssSetList[i];
					
					updateSeat upSeat = obj.GetComponent<updateSeat>();
					
					upSeat.initButtonState();
					
					for (int j = 0; j < shareDate.play_seat.Count; ++j)
					{
						PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[j];
						
						if (playSet.playset_nm - 1 == i)
						{
							upSeat.setButtonState(playSet.playset_nm-1,playSet.playset_pos,playSet.niName);
						}
					}
					
					for (int k = 0; k < shareDate.table_info.Count; ++k)
					{
						PLAY_TABLE_INFO table_info = (PLAY_TABLE_INFO)shareDate.table_info[k];
						
						if (obj != null && table_info.table_id - 1 == i) 
						{
							if(shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
								upSeat.initInfo(table_info, true);
							else
								upSeat.initInfo(table_info, false);
						}
					}
				}
			}
		
			
		
			// From here on seat clicks are accepted.
			bGetTableMessage = true;

			userID.text = shareDate.play_funs_name;
			userScore.text = shareDate.play_score.ToString();
			userOnline.text = shareDate.play_onLine_count.ToString();
		}
	}

	/// <summary>
	/// Table-settings message: eight ints in the fixed order table id, min bet, max bet, add, max
	/// king, bet time, transfer scale, hong. An entry is added only when no entry with the same
	/// table_id exists, so the first settings seen for a table are the ones kept.
	/// </summary>
	void updateTableInfoMessage (NetBitStream stream)
	{
		PLAY_TABLE_INFO info = new PLAY_TABLE_INFO();
		info.table_id = 0;
		info.m_iMinBet = 0;
		info.m_iMaxBet = 0;
		info.m_iAddPlus = 0;
		info.m_iMaxKing = 0;
		info.m_iBetTime = 0;
		info.m_iTransScore = 0;
		info.m_iHong = 0;
		
		Debug.Log("----------------------updateTableInfoMessage-----------------------");
		stream.ReadInt(out info.table_id);
		stream.ReadInt(out info.m_iMinBet);
		stream.ReadInt(out info.m_iMaxBet);
		stream.ReadInt(out info.m_iAddPlus);
		stream.ReadInt(out info.m_iMaxKing);
		stream.ReadInt(out info.m_iBetTime);
		stream.ReadInt(out info.m_iTransScore);
		stream.ReadInt(out info.m_iHong);
		
		Debug.Log("table_id--" + info.table_id + "m_iMinBet--" + info.m_iMinBet + "m_iMaxBet--" + info.m_iMaxBet + 
		          "m_iAddPlus--" + info.m_iAddPlus + "m_iMaxKing--" + info.m_iMaxKing + "m_iBetTime--" + info.m_iBetTime + 
		          "m_iTransScore--" + info.m_iTransScore + "m_iHong--" + info.m_iHong);
		
		bool exist = false;

		if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || 
		    shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100) 
		{
			for (int i = 0; i < shareDate.table_info.Count; ++i)
			{
				PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[i];
				
				if (tb.table_id == info.table_id) {
					exist = true;
				}
			}
			
			if (!exist) {
				shareDate.table_info.Add (info);
			}

			// Paged mode refreshes the labels only when the stored table is the one on screen.
			for (int i = 0; i < shareDate.table_info.Count; ++i)
			{
				PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[i];
				
				if (iCurrentIndex + 1 == tb.table_id)
				{
					sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
					sixLionMax.text = "最大押注:" + tb.m_iMaxBet;
					sixLionMin.text = "最小押注:" + tb.m_iMinBet;
					sixLionAdd.text = "增加比例:" + tb.m_iAddPlus;
					sixLionScale.text = "取分比例:" + tb.m_iTransScore;
				}
			}
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || 
		         shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100) 
		{
			for (int i = 0; i < shareDate.table_info.Count; ++i)
			{
				PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[i];
				
				if (tb.table_id == info.table_id) {
					exist = true;
				}
			}

			if (!exist) {
				shareDate.table_info.Add (info);
			}

			for (int i = 0; i < shareDate.table_info.Count; ++i)
			{
				PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[i];
				
				if (iCurrentIndex + 1 == tb.table_id)
				{
					sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
					sixLionMax.text = "最大押注:" + tb.m_iMaxBet;
					sixLionMin.text = "最小押注:" + tb.m_iMinBet;
					sixLionAdd.text = "增加比例:" + tb.m_iAddPlus;
					sixLionScale.text = "取分比例:" + tb.m_iTransScore;
				}
			}
		}
		else
		{
			for (int i = 0; i < shareDate.table_info.Count; ++i)
			{
				PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[i];
				
				if (tb.table_id == info.table_id) {
					exist = true;
				}
			}

			if (!exist) {
				shareDate.table_info.Add (info);

				// Panel mode applies new settings to panel table_id - 1, and only if that panel is
				// active.
				for (int j = 0; j < corssSetList.Count; ++j) {
					GameObject obj = (GameObject)corssSetList [j];
					if (obj != null && obj.activeSelf && info.table_id - 1 == j) {
						updateSeat upSeat = obj.GetComponent<updateSeat> ();
						if(shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
							upSeat.initInfo (info, true);
						else
							upSeat.initInfo (info, false);
					}
				}
			}
		}

	}

	/// <summary>
	/// Steps the paged view one table back, wrapping from the first table to the last; with
	/// play_setCount 5, index 0 becomes 4 and the label reads table 5.
	/// </summary>
	public void sixLionLeft()
	{
		for (int k = 0; k < sixLionPlay.Length; ++k)
		{
			sixLionChild[k].SetActive(false);
		}

		iCurrentIndex --;
		if (iCurrentIndex < 0) 
		{
			iCurrentIndex = shareDate.play_setCount - 1;
		}

		for (int i = 0; i < shareDate.table_info.Count; ++i)
		{
			PLAY_TABLE_INFO tble_info = (PLAY_TABLE_INFO)shareDate.table_info[i];
			
			if (iCurrentIndex + 1 == tble_info.table_id)
			{
				sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
				sixLionMax.text = "最大押注:" + tble_info.m_iMaxBet;
				sixLionMin.text = "最小押注:" + tble_info.m_iMinBet;
				sixLionAdd.text = "增加比例:" + tble_info.m_iAddPlus;
				sixLionScale.text = "取分比例:" + tble_info.m_iTransScore;
			}

			// The seat markers are set inside the table loop, so when table_info is empty no seat
			// is marked; positions outside 1..8 are logged instead of indexing the marker array.
			for (int j = 0; j < shareDate.play_seat.Count; ++j)
			{
				PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[j];
				
				if (playSet.playset_nm - 1 == iCurrentIndex)
				{
					if (playSet.playset_pos > 0 && playSet.playset_pos <= sixLionPlay.Length)
					{
					sixLionChild[playSet.playset_pos - 1].SetActive(true);
					}
					else if (playSet.playset_pos > 0)
					{
						Debug.Log(playSet.playset_id + "号玩家在" + playSet.playset_nm + "号桌子的" + 
						          playSet.playset_pos + "号位置");
						Debug.LogError("第" + (iCurrentIndex + 1) + "桌" + "错误的位置" + j);
					}
				}
			}
		}
	}

	/// <summary>
	/// Steps one table forward, wrapping past play_setCount - 1 back to the first table; the marker
	/// and label refresh is the same as in sixLionLeft.
	/// </summary>
	public void sixLionRight()
	{
		for (int k = 0; k < sixLionPlay.Length; ++k)
		{
			sixLionChild[k].SetActive(false);
		}

		iCurrentIndex ++;
		if (iCurrentIndex > shareDate.play_setCount - 1) 
		{
			iCurrentIndex = 0;
		}

		for (int i = 0; i < shareDate.table_info.Count; ++i)
		{
			PLAY_TABLE_INFO tble_info = (PLAY_TABLE_INFO)shareDate.table_info[i];
			
			if (iCurrentIndex + 1 == tble_info.table_id)
			{
				sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
				sixLionMax.text = "最大押注:" + tble_info.m_iMaxBet;
				sixLionMin.text = "最小押注:" + tble_info.m_iMinBet;
				sixLionAdd.text = "增加比例:" + tble_info.m_iAddPlus;
				sixLionScale.text = "取分比例:" + tble_info.m_iTransScore;
			}

			for (int j = 0; j < shareDate.play_seat.Count; ++j)
			{
				PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[j];
				
				if (playSet.playset_nm - 1 == iCurrentIndex)
				{
					if (playSet.playset_pos > 0)
					{
						if (playSet.playset_pos <= sixLionPlay.Length)
						{
							sixLionChild[playSet.playset_pos - 1].SetActive(true);
						}
						else
						{
							Debug.Log(playSet.playset_id + "号玩家在" + playSet.playset_nm + "号桌子的" + 
							          playSet.playset_pos + "号位置");
							Debug.LogError("第" + (iCurrentIndex + 1) + "桌" + "错误的位置" + j);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each of the eight seat buttons calls clickSixLion with its own one-based seat position.
	/// </summary>
	public void sixLionButtonClick1()
	{
		clickSixLion(1);
	}
	
	public void sixLionButtonClick2()
	{
		clickSixLion(2);
	}
	
	public void sixLionButtonClick3()
	{
		clickSixLion(3);
	}
	
	public void sixLionButtonClick4()
	{
		clickSixLion(4);
	}
	
	public void sixLionButtonClick5()
	{
		clickSixLion(5);
	}
	
	public void sixLionButtonClick6()
	{
		clickSixLion(6);
	}
	
	public void sixLionButtonClick7()
	{
		clickSixLion(7);
	}
	
	public void sixLionButtonClick8()
	{
		clickSixLion(8);
	}
	
	/// <summary>
	/// A seat is taken only when its marker is off, the seat list has arrived, and no seat entry
	/// has the same table and position; the table number passed on is iCurrentIndex + 1.
	/// </summary>
	void clickSixLion(int id)
	{
		if (sixLionChild[id - 1].activeSelf)
		{
			return;
		}

		if (!bGetTableMessage)
		{
			return;
		}
		
		for (int i = 0; i < shareDate.play_seat.Count; ++i)
		{
			PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
			
			if (playSet.playset_nm == iCurrentIndex + 1 && playSet.playset_pos == id) 
			{
				return;
			}
		}
		
		onclck(iCurrentIndex + 1,id);
	}

	/// <summary>
	/// Game-info message: int flag, table count, people per table, online count. Paged games close
	/// their table view; the others rebuild the panel row to the new table count.
	/// </summary>
	void updateAllMessage (NetBitStream stream)
	{
		int iOn = 0;
		Debug.Log("----------------------updateAllMessage-----------------------");
		if (!playShareData.DEBUG_GAME)
		{
			if (shareDate == null) 
			{
				shareDate = playShareData.getInstance();
			}
			
			stream.ReadInt(out iOn);
			
			
			stream.ReadInt (out shareDate.play_setCount);
			stream.ReadInt (out shareDate.play_setPeople);
			stream.ReadInt (out shareDate.play_onLine_count);

			if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || 
			    shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100)
			{
				backSixLionTable();
			}
			else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || 
			         shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100)
			{
				backSixLionTable();
			}
			else
			{
				addCorssSet (shareDate.play_setCount);
			}

			userID.text = shareDate.play_funs_name;
			userScore.text = shareDate.play_score.ToString();
			userOnline.text = shareDate.play_onLine_count.ToString();
		}
		else
		{
			// Debug builds have no server, so fixed placeholder values fill the labels.
			userID.text = "10000";
			userScore.text = "0";
			userOnline.text = "0";
		}
	}

	/// <summary>
	/// Public notice: two ints, a notice id and a value; only id 1 is handled, and its value is the
	/// online player count.
	/// </summary>
	public void updatePublicMessage (NetBitStream stream)
	{
		Debug.Log("----------------------updatePublicMessage-----------------------");
		if (!playShareData.DEBUG_GAME)
		{
			if (shareDate == null) 
			{
				shareDate = playShareData.getInstance();
			}
			
			stream.ReadInt(out shareDate.play_public_message_id);
			stream.ReadInt (out shareDate.play_public_message);
			
			if (shareDate.play_public_message_id == 1)
			{
				shareDate.play_onLine_count = shareDate.play_public_message;
				userOnline.text = shareDate.play_onLine_count.ToString();
			}
		}
	}
	
	/// <summary>
	/// Reads the bet range, bet step and end time for the game about to be entered, and starts the
	/// current bet at the minimum.
	/// </summary>
	void getEnterFishInitMessage (NetBitStream stream)
	{
		int iOn = 0;
		stream.ReadInt (out iOn);
		
		stream.ReadInt (out shareDate.play_betMin);
		stream.ReadInt (out shareDate.play_betMax);
		stream.ReadInt (out shareDate.play_betPlus);
		stream.ReadInt(out shareDate.play_outFishEndTime);

		shareDate.play_bet = shareDate.play_betMin;
	}

	/// <summary>
	/// Stores the chosen table and seat in shared data, then sets GAME_LOAD_GAME to the game's
	/// number (1..15) and loads the loading scene. A game id not listed stores the choice but loads
	/// nothing.
	/// </summary>
	public void onclck (int tableId, int seatID)
	{
		if (bDealOnClickMessage)
		{
			return;
		} 
		
		shareDate.play_currentTable = tableId;
		shareDate.play_currentSeat = seatID;
		
		if (shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN || shareDate.play_currentGame == playShareData.GAME_FISH_JINCHAN + 100 ) 
		{
			Debug.Log("进入金蟾捕鱼游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 1;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN || shareDate.play_currentGame == playShareData.GAME_FISH_YULEQUAN + 100) 
		{
			Debug.Log("进入娱乐圈游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 2;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE || shareDate.play_currentGame == playShareData.GAME_FISH_3dHORSE + 100) 
		{
			Debug.Log("进入3D宝马游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 3;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100) 
		{
			Debug.Log("进入单挑游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 4;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_CATTLE || shareDate.play_currentGame == playShareData.GAME_FISH_CATTLE + 100) 
		{
			Debug.Log("进入牛牛游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 5;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_MONEY_TREE || shareDate.play_currentGame == playShareData.GAME_FISH_MONEY_TREE + 100) 
		{
			Debug.Log("进入摇钱树游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 6;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100) 
		{
			Debug.Log("进入六狮游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 7;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_NMW || shareDate.play_currentGame == playShareData.GAME_FISH_NMW + 100) 
		{
			Debug.Log("进入牛魔王游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 8;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_SHARK || shareDate.play_currentGame == playShareData.GAME_FISH_SHARK + 100) 
		{
			Debug.Log("进入一键十二鲨游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 9;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100) 
		{
			Debug.Log("进入水浒传游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 10;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS || shareDate.play_currentGame == playShareData.GAME_FISH_LANDLORDS + 100) 
		{
			Debug.Log("进入斗地主游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 11;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_ATT || shareDate.play_currentGame == playShareData.GAME_FISH_ATT + 100) 
		{
			Debug.Log("进入牌机游戏。。。。。");
			playShareData.GAME_LOAD_GAME = 12;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_HUNDRED || shareDate.play_currentGame == playShareData.GAME_FISH_HUNDRED + 100) 
		{
			Debug.Log("进入百人牛牛。。。。。");
			playShareData.GAME_LOAD_GAME = 13;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_YLWQ || shareDate.play_currentGame == playShareData.GAME_FISH_YLWQ + 100) 
		{
			Debug.Log("进入娱乐无穷。。。。。");
			playShareData.GAME_LOAD_GAME = 14;
			sendTableMessage ();
		}
		else if (shareDate.play_currentGame == playShareData.GAME_FISH_WZQ || shareDate.play_currentGame == playShareData.GAME_FISH_WZQ + 100) 
		{
			Debug.Log("进入五子棋。。。。。");
			playShareData.GAME_LOAD_GAME = 15;
			sendTableMessage ();
		}
	}
	
	/// <summary>
	/// No network message is sent here: it logs the choice and loads the loadProgress scene,
	/// leaving the table and seat in shared data.
	/// </summary>
	private void sendTableMessage ()
	{
		Debug.Log ("hall 大厅 调用 sendTableMessage 函数 ");
		Debug.Log ("当前玩家选择的桌子号" + shareDate.play_currentTable + "座位号" + shareDate.play_currentSeat);
		
		Application.LoadLevel("loadProgress");
	}

	/// <summary>
	/// The button's fishHallButton gives the table number (seatIndex) and seat (btnsIndex); clicks
	/// before the first seat list or on an occupied seat are ignored.
	/// </summary>
	public void buttonClick (GameObject  button)
	{
		fishHallButton btn = button.GetComponent<fishHallButton>();
		
		if (!bGetTableMessage)
		{
			return;
		}
		
		for (int i = 0; i < shareDate.play_seat.Count; ++i)
		{
			PLAY_SET playSet = (PLAY_SET)shareDate.play_seat[i];
			
			if (playSet.playset_nm == btn.seatIndex && playSet.playset_pos == btn.btnsIndex) 
			{
				return;
			}
		}
		
		onclck(btn.seatIndex,btn.btnsIndex);
	}
	
	/// <summary>
	/// Sends two messages, both carrying the current game id: a select-game request, then a request
	/// for the lobby's seat list. Needs cclient, which is only set outside debug mode.
	/// </summary>
	public void sendGetHallTableMessage()
	{
		if (shareDate == null) 
		{
			shareDate = playShareData.getInstance();
		}
		
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_GET_SELECT_GAME);
			
			stream.WriteInt (shareDate.play_currentGame);
			
			stream.EncodeHeader();
			
			cclient._chatMgr.Send (stream);
		}
		
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_SEND_GET_HLL_PLAY_TABLE);
			
			stream.WriteInt (shareDate.play_currentGame);
			
			stream.EncodeHeader();
			
			cclient._chatMgr.Send (stream);
		}
	}
	
	/// <summary>
	/// Request with an id and no body; the reply is handled by getPlayCountMessage.
	/// </summary>
	public void sendGetPlayCountMessage()
	{
		if (shareDate == null) 
		{
			shareDate = playShareData.getInstance();
		}
		
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_SEND_GET_ALL_PLAY_COUNT);
			
			
			stream.EncodeHeader();
			
			cclient._chatMgr.Send (stream);
		}
	}
	
	/// <summary>
	/// Reply body: online count, the player's score and a display score, all stored in shared data;
	/// only the first two are shown.
	/// </summary>
	void getPlayCountMessage (NetBitStream stream)
	{
		Debug.Log ("---------getPlayCountMessage-------------更新玩家在线人数-----------------------");
		stream.ReadInt (out shareDate.play_onLine_count);
		stream.ReadInt (out shareDate.play_score);

		stream.ReadInt(out shareDate.game_show_score);
		
		userOnline.text = shareDate.play_onLine_count.ToString ();
		userScore.text = shareDate.play_score.ToString ();
	}
	
	/// <summary>
	/// The score replaces the stored score; the trailing string is read to consume it but not
	/// shown.
	/// </summary>
	void playGetOneScoreMessage(NetBitStream stream)
	{
		int score = 0;
		string szMessage = string.Empty;
		stream.ReadInt(out score);
		stream.ReadString(out szMessage);
		
		shareDate.play_score = score;
		
		userScore.text = shareDate.play_score.ToString();
	}
	
	void sendMessageGetPlayScore()
	{
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_SEND_ONE_PLAY_SCORE);
			
			stream.EncodeHeader();
			
			if (cclient != null) 
				cclient._chatMgr.Send (stream);
		}
	}
	
	/// <summary>
	/// Toggles music between 0 and 1 volume and swaps the button sprite to match the new state.
	/// </summary>
	public void onChangeSound()
	{
		if (MusicMngr.GetSingleton().volumes > 0.0f) {
			MusicMngr.GetSingleton().SetGameMusicVolume(0.0f);
			currentSoundBt.normalSprite = soundAtlasString[0];
		}
		else
		{
			MusicMngr.GetSingleton().SetGameMusicVolume(1.0f);
			currentSoundBt.normalSprite = soundAtlasString[1];
		}
	}

	/// <summary>
	/// Moves the scroll bar one step toward the start; a pending swipe uses the scaled step once
	/// and clears the flag. Example: value 0.5 with a button press becomes 0.4; at 0 it stays at 0.
	/// </summary>
	public void moveScrollBarLeft()
	{
		if (playScrollBar == null) 
		{
			return ;
		}
		
		if (playScrollBar.value > 0.0f)
		{
			if(m_bTouchMove)
			{
				m_bTouchMove= false;
				playScrollBar.value -= scrollBarTemp * precent;
			}
			else
			{
				playScrollBar.value -= scrollBarTemp;
			}
		}
		else
		{
			playScrollBar.value = 0.0f;
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}
	
	/// <summary>
	/// Mirror of moveScrollBarLeft toward the end, stopping at 1.
	/// </summary>
	public void moveScrollBarRight()
	{
		if (playScrollBar == null) 
		{
			return ;
		}
		
		if (playScrollBar.value < 1.0f)
		{
			if(m_bTouchMove)
			{
				m_bTouchMove= false;
				playScrollBar.value += scrollBarTemp * precent;
			}
			else
			{
				playScrollBar.value +=  scrollBarTemp;
			}
		}
		else
		{
			playScrollBar.value =1.0f;
		}
		MusicMngr.GetSingleton().playButtonMusic(MusicMngr.BUTTON_MUSIC.selectGame);
	}
	
	/// <summary>
	/// POSTs account, game id and token to the shared server's GetDeskList path. On success it
	/// stores the game server address, connects if not yet connected, records the online count, and
	/// stores each desk's settings. It then lays out the tables and requests the seat list.
	/// </summary>
	IEnumerator GetDeskList ()
	{
		string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/GetDeskList";
		
		form = new WWWForm();
		
		form.AddField("acc", shareDate.play_ID);
		form.AddField("gameId", shareDate.play_currentGame);
		form.AddField("token", shareDate.token);
		
		WWW getData = new WWW(urlLogin,form);
		yield return getData;
		if (getData.error != null)
		{
			Debug.Log(getData.error);
		} else 
		{
			string res = getData.text;
			JsonData jd = JsonMapper.ToObject(res);
			
			Debug.Log(jd["result"]);
			
			// The result field must be a string; any value other than Success is treated as a
			// failure with a reason.
			if ((string)jd["result"] == "Success")
			{
				string gameIp = jd["ip"].ToString();
				string gamePort = jd["port"].ToString();
				shareDate.GameIP = gameIp;
				shareDate.GamePort = gamePort;
				// Connects only once; when the connection is accepted, updateLoginMessage also
				// sends the seat-list request.
				if(!ChatClient.GetSingleton()._chatMgr.connectToServer)
				{
					ChatClient.GetSingleton().connect(shareDate.GameIP,shareDate.GamePort);
				}


				JsonData deskList = jd["deskList"];
				int players = int.Parse(jd["players"].ToString());
				int maxPlayer = int.Parse(jd["maxPlayer"].ToString());
				
				int count = deskList.Count;
				shareDate.play_onLine_count = players;
				userOnline.text = players.ToString();
				Debug.Log ("桌子数量"+ count);
				for (int i=0; i<count; ++i) {
					// Each desk's values are parsed from JSON text; scale maps to m_iTransScore,
					// limit to m_iHong, bossBet to m_iMaxKing and addBet to m_iAddPlus.
					int id = int.Parse(deskList[i]["id"].ToString());
					int minBet = int.Parse(deskList[i]["minBet"].ToString());
					int maxBet = int.Parse(deskList[i]["maxBet"].ToString());
					int addBet = int.Parse(deskList[i]["addBet"].ToString());
					int bossBet = int.Parse(deskList[i]["bossBet"].ToString());
					int betTime = int.Parse(deskList[i]["betTime"].ToString());
					int scale = int.Parse(deskList[i]["scale"].ToString());
					int limit = int.Parse(deskList[i]["limit"].ToString());
					
					PLAY_TABLE_INFO info = new PLAY_TABLE_INFO();
					info.table_id = 0;
					info.m_iMinBet = 0;
					info.m_iMaxBet = 0;
					info.m_iAddPlus = 0;
					info.m_iMaxKing = 0;
					info.m_iBetTime = 0;
					info.m_iTransScore = 0;
					info.m_iHong = 0;
					
					Debug.Log("----------------------updateTableInfoMessage-----------------------");
					
					info.table_id = id;
					info.m_iMinBet = minBet;
					info.m_iMaxBet = maxBet;
					info.m_iAddPlus = addBet;
					info.m_iMaxKing = bossBet;
					info.m_iBetTime = betTime;
					info.m_iTransScore = scale;
					info.m_iHong = limit;
					
					bool exist = false;
					
					if (shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || 
					    shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100) 
					{
						for (int j = 0; j < shareDate.table_info.Count; ++j)
						{
							PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[j];
							
							if (tb.table_id == info.table_id) {
								exist = true;
							}
						}
						
						if (!exist) {
							shareDate.table_info.Add (info);
						}

						for (int j = 0; j < shareDate.table_info.Count; ++j)
						{
							PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[j];
							
							if (iCurrentIndex + 1 == tb.table_id)
							{
								sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
								sixLionMax.text = "最大押注:" + tb.m_iMaxBet;
								sixLionMin.text = "最小押注:" + tb.m_iMinBet;
								sixLionAdd.text = "增加比例:" + tb.m_iAddPlus;
								sixLionScale.text = "取分比例:" + tb.m_iTransScore;
							}
						}
					}
					else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || 
					         shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100) 
					{
						for (int j = 0; j < shareDate.table_info.Count; ++j)
						{
							PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[j];
							
							if (tb.table_id == info.table_id) {
								exist = true;
							}
						}
						
						if (!exist) {
							shareDate.table_info.Add (info);
						}

						for (int j = 0; j < shareDate.table_info.Count; ++j)
						{
							PLAY_TABLE_INFO tb = (PLAY_TABLE_INFO)shareDate.table_info[j];
							
							if (iCurrentIndex + 1 == tb.table_id)
							{
								sixLionName.text = "第" + (iCurrentIndex + 1) + "桌";
								sixLionMax.text = "最大押注:" + tb.m_iMaxBet;
								sixLionMin.text = "最小押注:" + tb.m_iMinBet;
								sixLionAdd.text = "增加比例:" + tb.m_iAddPlus;
								sixLionScale.text = "取分比例:" + tb.m_iTransScore;
							}
						}
					}
					else
					{
						for (int j = 0; j < shareDate.table_info.Count; ++j)
						{
							PLAY_TABLE_INFO table_info = (PLAY_TABLE_INFO)shareDate.table_info[j];
							
							if (table_info.table_id == info.table_id)
							{
								exist = true;
							}
						}
						
						// In panel mode this applies settings to panels that exist now;
						// addCorssSet below rebuilds them, and the new panels get their settings
						// when updateTableMessage walks table_info.
						if (!exist)
						{
							shareDate.table_info.Add(info);

							for (int k = 0; k < corssSetList.Count; ++k)
							{
								GameObject obj = (GameObject)corssSetList[k];
								if (obj != null && obj.activeSelf && info.table_id - 1 == k)
								{
									updateSeat upSeat = obj.GetComponent<updateSeat>();
									
									if(shareDate.play_currentGame == playShareData.GAME_FISH_PERSON || shareDate.play_currentGame == playShareData.GAME_FISH_PERSON + 100)
										upSeat.initInfo(info, true);
									else
										upSeat.initInfo(info, false);
								}
							}
						}
					}
				}
				
				if(shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION || 
				   shareDate.play_currentGame == playShareData.GAME_FISH_LUCK_LION + 100)
				{
					backSixLionTable();
				}
				else if (shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN || 
				         shareDate.play_currentGame == playShareData.GAME_FISH_MARGIN + 100)
				{
					backSixLionTable();
				}
				else
				{
					addCorssSet (count);
				}
				// Requests the seat list for the tables just loaded.
				sendToServerMsg();
			}
			else
			{
				// The reason must be numeric text, since it is parsed as an int; reason 5 sends
				// the player back to login with the login-error flag set.
				string failMsg = (string)jd["reason"];
				Debug.Log("退出失败" + failMsg);
				if (int.Parse(failMsg) == 5 && Application.loadedLevelName != playShareData.FISH_LOGIN) {
					Application.LoadLevel (playShareData.FISH_LOGIN);
					shareDate.play_currentGame = 0;
					shareDate.play_has_login_error = 1;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Seat-list request: message id, game id, account, token and display name, sent through the
	/// chat client.
	/// </summary>
	public void sendToServerMsg()
	{
		if (shareDate == null) 
		{
			shareDate = playShareData.getInstance();
		}
		
		if (!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_SEND_GET_HLL_PLAY_TABLE);
			stream.WriteInt (shareDate.play_currentGame);
			stream.WriteString (shareDate.play_ID);
			stream.WriteString (shareDate.token);
			stream.WriteString (shareDate.play_funs_name);
			
			stream.EncodeHeader();
			cclient._chatMgr.Send (stream);
		}
	}
	
	/// <summary>
	/// Tracks the connection state on the shared chat manager; an accepted connection also requests
	/// the seat list right away.
	/// </summary>
	void updateLoginMessage(int ids)
	{
		switch (ids)
		{
		case (int)MessageIdentifiers.ID.CONNECTION_REQUEST_ACCEPTED:
			Debug.Log("----------------------链接服务器成功----------------------" + ids);
			ChatClient.GetSingleton()._chatMgr.connectToServer = true;
			sendToServerMsg();
			break;
		case (int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED:
			Debug.Log("----------------------链接服务器失败----------------------" + ids);
			ChatClient.GetSingleton()._chatMgr.connectToServer = false;
			break;
		case (int)MessageIdentifiers.ID.CONNECTION_LOST:
			Debug.Log("----------------------链接服务器失败----------------------" + ids);
			ChatClient.GetSingleton()._chatMgr.connectToServer = false;
			break;
		}
	}

	/// <summary>
	/// Body is one int; value 2 returns to the login scene, flags a login error, clears the current
	/// game and disconnects the chat client.
	/// </summary>
	public void enterGameErrorMessage(NetBitStream stream)
	{
		int iOn = 0;
		
		stream.ReadInt (out iOn);
		Debug.Log("获得进入游戏失败的消息" + iOn);

		if (iOn == 2)
		{
			if (Application.loadedLevelName != playShareData.FISH_LOGIN) 
			{
				Application.LoadLevel (playShareData.FISH_LOGIN);
				shareDate.play_currentGame = 0;
				shareDate.play_has_login_error = 1;

				if (cclient != null)
				{
					cclient._chatMgr.client.Disconnect(0);
				}
			}
		}
	}
}
