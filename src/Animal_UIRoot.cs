/*
 * Runs the betting-screen UI for a fifteen-spot animal game: it keeps each spot's stake for the
 * current round, checks new chips against the player's displayed score and the per-spot limits in
 * the shared data, and updates the labels. Awake picks the shared-data source and Start resets all
 * labels, arrays and panels. After that, button callbacks change the stakes, and each bet action
 * ends by asking the Animal3d component on the main camera to send the bet message. Update turns a
 * held spot button into one repeated bet, and several toggles show or hide the bet, history, score
 * and auto-bet panels.
 */
using UnityEngine;
using UnityNetwork;
using UnityEngine.UI;

public class Animal_UIRoot : MonoBehaviour
{
	//	押注位置
	public const int MAX_BET_POINT = 15;

	//	大玩家下注的需要的条件
	public const int MAX_BIG_POINT = 3;

	//	历史记录
	public const int MAX_HISTORY = 21;

	//	游戏中总人数显示个数 8个
	public const int MAX_PLAY = 8;


	//小窗口左右移动
	Vector3[] planePath = new Vector3[2];
	/// <summary>
	/// Countdown label; Start hides its parent object so the timer area is invisible until other
	/// code enables it.
	/// </summary>
	public UILabel showEndTime;
	public GameObject showBetPlane;
	[HideInInspector]
	public string[] show_hiddenPlane = new string[2];
	public UISprite showBetPlaneSp;
	[HideInInspector]
	public bool bShowPlane = false;
	public Vector3 planeFrom;
	public Vector3 planeTo;

	//	赔率
	public UILabel[] multiLabel;

	//	分数
	public UILabel[] scoreLabel;

	//	总得分
	public UILabel[] totalLabel;

	//押注分数
	public GameObject[] playBetButton = new GameObject[MAX_BET_POINT];//15灰色控件
	/// <summary>
	/// Index into betIndexObj of the selected chip; the selected chip's button is kept disabled so
	/// that it stands out as the active one.
	/// </summary>
	int betIndex;
	public UIButton[] betIndexObj;

	[HideInInspector]
	public int[] play_3d_betPoint_curr = new int[MAX_BET_POINT];
	[HideInInspector]
	public int[] play_3d_betPoint_temp = new int[MAX_BET_POINT];
	[HideInInspector]
	public int[] totalBetScore = new int[MAX_BET_POINT];
	/// <summary>
	/// Amount one spot press adds; Start replaces the initial 5 with 10 to match the chip it
	/// selects.
	/// </summary>
	int betIndexValue = 5;

	public UILabel playId;
	public UILabel userScore;
	public UILabel userOnline;

	//自动押注功能
	public GameObject ob_showAutoOp;

	//结算窗口
	public GameObject showWinPlane;
	[HideInInspector]
	public bool bShowWinPlane = false;
	public Animal_winPlane animal_winPlane;

	//历史记录
	[HideInInspector]
	public bool bShowHistory = false;
	public GameObject mc_historyObj;
	public UISprite[] historyChildObj = new UISprite[MAX_HISTORY];
	public UISprite[] historyChildObjType = new UISprite[MAX_HISTORY];
	public UISprite[] historyChildObjLuck = new UISprite[MAX_HISTORY];
	public UISprite[] historyChildObjBig = new UISprite[MAX_HISTORY];
	public UIAtlas historyAtlas;
	[HideInInspector]
	public string[] historySprite;
	[HideInInspector]
	public string[] history_zxh = new string[3];
	[HideInInspector]
	public string[] history_tongSe = new string[3];
	[HideInInspector]
	public string[] history_tongLei = new string[4];
	[HideInInspector]
	public string[] history_huanGuan = new string[12];
	[HideInInspector]
	public string[] history_songDeng = new string[11];
	[HideInInspector]
	public string[] history_big = new string[3];
	[HideInInspector]
	public int[] historyResult = new int[MAX_HISTORY];
	[HideInInspector]
	public int[] historyType = new int[MAX_HISTORY];
	[HideInInspector]
	public int[] history_zhx = new int[MAX_HISTORY];
	bool bHistoryPlane;
	public Vector3 historyFrom;
	public Vector3 historyTo;

	//领取筹码
	public GameObject go_getScore;
	public UILabel value_coin;
	public UILabel value_score;
	public button_chat button_chats;
	public UILabel systemmessage;
	public GameObject nextGame;

	//show players
	public UISprite[] playHead = new UISprite[MAX_PLAY];
	public UILabel[] playName = new UILabel[MAX_PLAY];

	//atlas
	public UIAtlas publicAtlas;
	public Material publicMaterial;
	public UIAtlas animalAtlas;
	public Material animalMaterial;

	UnityNetwork.playShareData shareDate;
	ChatClient cclient;
	/// <summary>
	/// Located lazily through the "MainCamera" tag the first time any handler needs it, then
	/// reused.
	/// </summary>
	Animal3d mainCode;

	//button press
	float[] currentTime = new float[MAX_BET_POINT];
	bool[] tempBetPress = new bool[MAX_BET_POINT];
	float deltaTime = 0.4f;

	//特殊中奖
	public GameObject rotate_zxh;
	public UISprite[] showWinHead = new UISprite[12];


	/// <summary>
	/// In normal mode the shared data comes from the ChatClient on the object tagged "NetMessage";
	/// with DEBUG_GAME it comes from the local singleton instead, so the screen can run without the
	/// network object.
	/// </summary>
	void Awake()
	{
		if ( !UnityNetwork.playShareData.DEBUG_GAME )
		{
			GameObject nmObj = GameObject.FindGameObjectWithTag( "NetMessage" );
			if ( nmObj == null )
			{
				Debug.LogError( "获得网络消息对象错误" );
			}
			cclient = nmObj.GetComponent< ChatClient >();
			shareDate = cclient._chatMgr.shareData;
		}
		else {
			shareDate = UnityNetwork.playShareData.getInstance();
		}
		animal_winPlane = showWinPlane.GetComponent< Animal_winPlane >();
		showWinPlane.SetActive( false );
	}

	// Use this for initialization
	void Start()
	{
		// With TEST_GAME set, none of the reset below happens and Init is not called from here.
		if ( !UnityNetwork.playShareData.TEST_GAME )
		{
			shareDate.play_win = 0;
			//游戏的显示信息 --> 最开始的情况处理--
			for ( int i = 0; i < MAX_BET_POINT; i++ )
			{
				this.play_3d_betPoint_curr[ i ] = 0;//当前玩家押分情况清零
				this.play_3d_betPoint_temp[ i ] = 0;//临时存储押分为零
				scoreLabel[ i ].text = play_3d_betPoint_curr[ i ].ToString();
				totalLabel[ i ].text = play_3d_betPoint_temp[ i ].ToString();
				multiLabel[ i ].text = "0";
			}
			// Picks the 10 chip (index 1) as the default and disables its button, so betIndexObj
			// must hold at least two buttons.
			this.betIndex = 1;
			this.betIndexValue = 10;
			betIndexObj[ betIndex ].isEnabled = false;//默认情况下 10
			if ( !UnityNetwork.playShareData.DEBUG_GAME )
			{
				playId.text = shareDate.play_funs_name;
				userScore.text = shareDate.game_show_score.ToString();
				userOnline.text = shareDate.play_onLine_count.ToString();
			}
			else {
				// Debug mode writes placeholder values into the shared data itself, not just the
				// labels, so later bet checks use a score of 10000.
				shareDate.play_ID = "10000";
				shareDate.game_show_score = 10000;
				shareDate.play_onLine_count = 10000;
				playId.text = shareDate.play_funs_name;
				userScore.text = shareDate.game_show_score.ToString();
				userOnline.text = shareDate.play_onLine_count.ToString();
			}

			//设置历史记录
			this.historySprite = new string[MAX_BIG_POINT + 9];
			this.historySprite[ 2 ] = "ptkj_tz_2";
			this.historySprite[ 0 ] = "ptkj_tz_1";
			this.historySprite[ 1 ] = "tskj_tz_2";
			this.historySprite[ 5 ] = "ptkj_sz_1";
			this.historySprite[ 3 ] = "tskj_hz_6";
			this.historySprite[ 4 ] = "tskj_hz_4";
			this.historySprite[ 8 ] = "ptkj_xm_1";
			this.historySprite[ 6 ] = "ptkj_xm_2";
			this.historySprite[ 7 ] = "ptkj_xm_3";
			this.historySprite[ 11 ] = "ptkj_hz_1";
			this.historySprite[ 9 ] = "ptkj_hz_3";
			this.historySprite[ 10 ] = "ptkj_sz_3";

			this.history_zxh[ 0 ] = "闲";
			this.history_zxh[ 1 ] = "和";
			this.history_zxh[ 2 ] = "庄";

			this.history_tongSe[ 0 ] = "tskj_tn_3";
			this.history_tongSe[ 1 ] = "tskj_ts_3";
			this.history_tongSe[ 2 ] = "tskj_tn_1";

			this.history_tongLei[ 3 ] = "tskj_tn_4";
			this.history_tongLei[ 2 ] = "tskj_ts_1";
			this.history_tongLei[ 1 ] = "tskj_tn_2";
			this.history_tongLei[ 0 ] = "tskj_ts_2";


			this.history_huanGuan[ 2 ] = "tskj_tz_6";
			this.history_huanGuan[ 0 ] = "tskj_tz_5";
			this.history_huanGuan[ 1 ] = "tskj_tz_4";

			this.history_huanGuan[ 5 ] = "tskj_sz_2";
			this.history_huanGuan[ 3 ] = "tskj_hz_3";
			this.history_huanGuan[ 4 ] = "tskj_hz_5";

			this.history_huanGuan[ 8 ] = "tskj_xm_6";
			this.history_huanGuan[ 6 ] = "tskj_xm_5";
			this.history_huanGuan[ 7 ] = "tskj_xm_3";

			this.history_huanGuan[ 11 ] = "tskj_hz_2";
			this.history_huanGuan[ 9 ] = "ptkj_hz_2";
			this.history_huanGuan[ 10 ] = "tskj_hz_1";

			this.history_songDeng = new string[ 11 ];
			this.history_songDeng[ 0 ] = "sdtbsz_4";
			this.history_songDeng[ 1 ] = "sdtbsz_11";
			this.history_songDeng[ 2 ] = "sdtbsz_6";
			this.history_songDeng[ 3 ] = "sdtbsz_10";
			this.history_songDeng[ 4 ] = "sdtbsz_5";
			this.history_songDeng[ 5 ] = "sdtbsz_7";
			this.history_songDeng[ 6 ] = "sdtbsz_9";
			this.history_songDeng[ 7 ] = "sdtbsz_8";
			this.history_songDeng[ 8 ] = "sdtbsz_1";
			this.history_songDeng[ 9 ] = "sdtbsz_3";
			this.history_songDeng[ 10 ] = "sdtbsz_2";

			this.history_big[ 0 ] = "JP";
			this.history_big[ 1 ] = "滚轮2";
			this.history_big[ 2 ] = "送灯";

			// Rebuilt with historyResult's length (21, the same as MAX_HISTORY), which drops any
			// inspector-assigned entries; the loop below fills it again.
			this.historyChildObjType = new UISprite[ this.historyResult.Length ];
			//显示面板
			this.show_hiddenPlane[ 0 ] = "展开押分面板";
			this.show_hiddenPlane[ 1 ] = "隐藏押分面板";
			this.bShowPlane = false;
			this.showBetPlane.transform.localPosition = this.planeFrom;
			this.showBetPlaneSp.spriteName = this.show_hiddenPlane[ 0 ];
			this.showEndTime.gameObject.transform.parent.gameObject.SetActive( false );

			string name = string.Empty;
			// Requires children named "head0" to "head20" under mc_historyObj, each with "type",
			// "luck" and "big" children; a missing child makes FindChild return null and the
			// GetComponent call throw.
			for ( int i = 0; i < MAX_HISTORY; i++ )
			{
				this.historyResult[ i ] = 0;
				name = "head" + i;
				this.historyChildObj[ i ] = this.mc_historyObj.transform.FindChild( name ).GetComponent< UISprite >();
				this.historyChildObj[ i ].spriteName = string.Empty;
				this.historyChildObjType[ i ] = this.historyChildObj[ i ].transform.FindChild( "type" ).GetComponent< UISprite >();
				this.historyChildObjType[ i ].spriteName = string.Empty;

				this.historyChildObjLuck[ i ] = this.historyChildObj[ i ].transform.FindChild( "luck" ).GetComponent< UISprite >();
				this.historyChildObjLuck[ i ].spriteName = string.Empty;

				this.historyChildObjBig[ i ] = this.historyChildObj[ i ].transform.FindChild( "big" ).GetComponent< UISprite >();
				this.historyChildObjBig[ i ].spriteName = string.Empty;
			}
			this.bShowHistory = false;
			this.mc_historyObj.SetActive( false );

			//自动押注
			this.ob_showAutoOp.SetActive( false );

			for ( int i = 0; i < MAX_BET_POINT; i++ )
			{
				this.tempBetPress[ i ] = false;
			}
			//领取流水
			this.value_coin = this.go_getScore.transform.FindChild( "value_coin" ).GetComponent< UILabel >();
			this.value_score = this.go_getScore.transform.FindChild( "value_score" ).GetComponent< UILabel >();
			this.value_coin.text = shareDate.play_score.ToString();
			this.value_score.text = string.Empty;
			this.go_getScore.SetActive( false );

			for ( int i = 0; i < MAX_PLAY; i++ )
			{
				this.playHead[ i ].transform.gameObject.SetActive( false );
				this.playName[ i ].text = string.Empty;
			}
			this.systemmessage.text = string.Empty;

			// Falls back to a direct child called "nextGame" only when no object was assigned.
			if ( nextGame == null )
			{
				nextGame = this.gameObject.transform.FindChild( "nextGame" ).gameObject;
			}
			this.Init();
		}
	}


	/// <summary>
	/// Drops these atlas and material references before UnloadUnusedAssets, so the assets can be
	/// freed if nothing else still holds them.
	/// </summary>
	void OnDisable()
	{
		this.publicAtlas = null;
		this.publicMaterial = null;
		this.animalAtlas = null;
		this.animalMaterial = null;

		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Clears the system message and hides the 12 win-head sprites; a null slot is filled from
	/// "showWinHead/Sprite{i}" the first time, so later calls reuse the cached sprites.
	/// </summary>
	public void Init()
	{

		this.systemmessage.text = string.Empty;
		//显示大富贵面板

		string showWinHeadName = string.Empty;
		for ( int i = 0; i < 12; i++ )
		{
			if ( showWinHead[ i ] == null )
			{
				showWinHeadName = "Sprite" + i;
				showWinHead[ i ] = this.gameObject.transform.FindChild( "showWinHead" ).FindChild( showWinHeadName ).GetComponent< UISprite >();
			}
			showWinHead[ i ].gameObject.SetActive( false );
		}
	}
	// Update is called once per frame
	void Update()
	{
		// Hold-to-repeat: pressBetButton stores the press time and sets the flag. Once the button
		// has been held for more than 0.4 s, one bet is placed and the flag is cleared. For
		// example, a press at t=2.0 fires on the first frame after t=2.4 and then stops until the
		// next press.
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			if ( this.tempBetPress[ i ] )
			{
				if ( Time.time - currentTime[ i ] > deltaTime )
				{
					this.currentTime[ i ] = Time.time;
					this.deal_betButton( i );
					this.tempBetPress[ i ] = false;
				}
			}
		}
	}
	public void betIndex_5()
	{
		MusicMngr.GetSingleton().playChange();
		// Re-enables the previously selected chip before disabling the new one, so exactly one
		// chip button stays disabled; the three handlers below work the same way for 10, 100 and
		// 1000.
		betIndexObj[ betIndex ].isEnabled = true;
		betIndex = 0;
		this.betIndexValue = 5;
		betIndexObj[ betIndex ].isEnabled = false;
	}
	public void betIndex_10()
	{
		MusicMngr.GetSingleton().playChange();
		betIndexObj[ betIndex ].isEnabled = true;
		betIndex = 1;
		this.betIndexValue = 10;
		betIndexObj[ betIndex ].isEnabled = false;
	}
	public void betIndex_100()
	{
		MusicMngr.GetSingleton().playChange();
		betIndexObj[ betIndex ].isEnabled = true;
		betIndex = 2;
		this.betIndexValue = 100;
		betIndexObj[ betIndex ].isEnabled = false;
	}
	public void betIndex_1000()
	{
		MusicMngr.GetSingleton().playChange();
		betIndexObj[ betIndex ].isEnabled = true;
		betIndex = 3;
		this.betIndexValue = 1000;
		betIndexObj[ betIndex ].isEnabled = false;
	}
	/// <summary>
	/// One wrapper per spot (0 to 14) so that each UI button can call deal_betButton without
	/// passing an argument.
	/// </summary>
	public void betButton_0()
	{
		this.deal_betButton( 0 );
	}
	public void betButton_1()
	{
		this.deal_betButton( 1 );
	}
	public void betButton_2()
	{
		this.deal_betButton( 2 );
	}
	public void betButton_3()
	{
		this.deal_betButton( 3 );
	}
	public void betButton_4()
	{
		this.deal_betButton( 4 );
	}
	public void betButton_5()
	{
		this.deal_betButton( 5 );
	}
	public void betButton_6()
	{
		this.deal_betButton( 6 );
	}
	public void betButton_7()
	{
		this.deal_betButton( 7 );
	}
	public void betButton_8()
	{
		this.deal_betButton( 8 );
	}
	public void betButton_9()
	{
		this.deal_betButton( 9 );
	}
	public void betButton_10()
	{
		this.deal_betButton( 10 );
	}
	public void betButton_11()
	{
		this.deal_betButton( 11 );
	}
	public void betButton_12()
	{
		this.deal_betButton( 12 );
	}
	public void betButton_13()
	{
		this.deal_betButton( 13 );
	}
	public void betButton_14()
	{
		this.deal_betButton( 14 );
	}
	/// <summary>
	/// Adds the selected chip to one spot, within two limits: the spot may not go above
	/// play_3d_maxBet, and the sum of all spots may not go above game_show_score. It returns
	/// silently unless Animal3d allows betting and has received the server's start message.
	/// </summary>
	void deal_betButton( int ID )
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		if ( !mainCode.canSendPlayBetMsg )
		{
			return;
		}
		if ( !mainCode.getServerStartMsg )
		{
			return;
		}
		// Sum of all stakes before this press, so game_show_score minus this value is the balance
		// still free; it hides the field with the same name.
		int totalBetScore = 0;
		for ( int k = 0; k < MAX_BET_POINT; k++ )
		{
			totalBetScore = totalBetScore + this.play_3d_betPoint_curr[ k ];
		}
		// First branch is taken when the full chip still fits under the spot cap. For example,
		// with a cap of 1000, a stake of 900 and a chip of 100, the total is exactly 1000, which
		// is allowed.
		if ( this.play_3d_betPoint_curr[ ID ] + this.betIndexValue <= shareDate.play_3d_maxBet )
		{
			if ( this.betIndexValue <= shareDate.game_show_score - totalBetScore )
			{
				this.play_3d_betPoint_curr[ ID ] = this.play_3d_betPoint_curr[ ID ] + betIndexValue;
				// An out-of-range value is logged but stays stored; only the label update is
				// skipped.
				if ( this.play_3d_betPoint_curr[ ID ] < 0 || this.play_3d_betPoint_curr[ ID ] > shareDate.play_3d_maxBet )
				{
					Debug.LogError( " 押注失败 玩家分数异常 " + this.play_3d_betPoint_curr[ ID ] );
				}
				else {
					this.scoreLabel[ ID ].text = this.play_3d_betPoint_curr[ ID ].ToString();

					//处理最低押注值
					if ( shareDate.play_3d_minBet <= ( shareDate.game_show_score - totalBetScore ) && this.play_3d_betPoint_curr[ ID ] < shareDate.play_3d_minBet )
					{
						//-- 1.0 不足的情况 统一为 以最低分数父数
						this.play_3d_betPoint_curr[ ID ] = shareDate.play_3d_minBet;
						this.scoreLabel[ ID ].text = this.play_3d_betPoint_curr[ ID ].ToString();
					}
				}
			}
			else {
				// Chip larger than the free balance: whatever balance is left goes on the spot
				// instead. For example, score 1000, bets 970 and a 100 chip put 30 on the spot.
				// With no balance left, nothing changes.
				if ( shareDate.game_show_score - totalBetScore > 0 )
				{
					this.play_3d_betPoint_curr[ ID ] = this.play_3d_betPoint_curr[ ID ] + ( shareDate.game_show_score - totalBetScore );
					if ( this.play_3d_betPoint_curr[ ID ] < 0 || this.play_3d_betPoint_curr[ ID ] > shareDate.play_3d_maxBet )
					{
						Debug.LogError( " 押注失败 玩家分数异常 " + this.play_3d_betPoint_curr[ ID ] );
					}
					else {
						this.scoreLabel[ ID ].text = this.play_3d_betPoint_curr[ ID ].ToString();

						//处理最低押注值
						if ( shareDate.play_3d_minBet <= ( shareDate.game_show_score - totalBetScore ) && this.play_3d_betPoint_curr[ ID ] < shareDate.play_3d_minBet )
						{
							//-- 1.0 不足的情况 统一为 以最低分数父数
							this.play_3d_betPoint_curr[ ID ] = shareDate.play_3d_minBet;
							this.scoreLabel[ ID ].text = this.play_3d_betPoint_curr[ ID ].ToString();
						}
					}
				}
			}
		}
		else {
			// Chip would pass the spot cap: the spot is filled up to the cap only if the free
			// balance covers the gap. For example, cap 1000, stake 950, chip 100 and free balance
			// 40 means the gap of 50 is not covered, so the stake stays at 950.
			if ( this.play_3d_betPoint_curr[ ID ] <= shareDate.play_3d_maxBet && ( shareDate.game_show_score - totalBetScore ) >= ( shareDate.play_3d_maxBet - this.play_3d_betPoint_curr[ ID ] ) )
			{
				this.play_3d_betPoint_curr[ ID ] = shareDate.play_3d_maxBet;
				if ( this.play_3d_betPoint_curr[ ID ] < 0 || this.play_3d_betPoint_curr[ ID ] > shareDate.play_3d_maxBet )
				{
					Debug.LogError( " 押注失败 玩家分数异常 " + this.play_3d_betPoint_curr[ ID ] );
				}
				else {
					this.scoreLabel[ ID ].text = this.play_3d_betPoint_curr[ ID ].ToString();
				}
			}
		}
		// Sent whenever the guards passed, even when no branch changed a stake.
		mainCode.sendBetMessage();

		//计算玩家剩余的分数
		totalBetScore = 0;
		// Recalculates the total after the change; a negative remainder is shown as 0 and logged
		// rather than displayed.
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			totalBetScore = totalBetScore + this.play_3d_betPoint_curr[ i ];
		}

		if ( ( shareDate.game_show_score - totalBetScore ) >= 0 )
		{
			this.userScore.text = ( shareDate.game_show_score - totalBetScore ).ToString();
			this.value_score.text = ( shareDate.game_show_score - totalBetScore ).ToString();
		}
		else {
			this.userScore.text = "0";
			this.value_score.text = "0";
			Debug.LogError( "玩家分数小于零" );
		}

		MusicMngr.GetSingleton().playButtonMusic( MusicMngr.BUTTON_MUSIC.clickButton );

	}
	//dispBetPlane
	public void dealShow_DispBetPlaneButton()
	{
		// bShowPlane follows the tween direction, so each click reverses the last move and swaps
		// the sprite to match the next action.
		if ( this.bShowPlane )
		{
			this.bShowPlane = false;
			this.showBetPlane.GetComponent< TweenPosition >().PlayReverse();
			this.showBetPlaneSp.spriteName = this.show_hiddenPlane[ 0 ];
		}
		else {
			this.bShowPlane = true;
			this.showBetPlane.GetComponent< TweenPosition >().PlayForward();
			this.showBetPlaneSp.spriteName = this.show_hiddenPlane[ 1 ];
		}
	}
	//operator
	public void operator_continue()
	{
		//续压

		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		int totalBetScore = 0;
		// Repeat-last-bet uses the same two guards as a normal bet.
		if ( !mainCode.canSendPlayBetMsg )
		{
			return;
		}

		if ( !mainCode.getServerStartMsg )
		{
			return;
		}
		for ( int k = 0; k < MAX_BET_POINT; k++ )
		{
			totalBetScore = totalBetScore + this.play_3d_betPoint_temp[ k ];
		}

		// When the previous total fits the score, every spot is overwritten, including spots the
		// player has already bet on this round.
		if ( totalBetScore <= shareDate.game_show_score )
		{
			for ( int z = 0; z < MAX_BET_POINT; z++ )
			{
				this.play_3d_betPoint_curr[ z ] = this.play_3d_betPoint_temp[ z ];
				if ( this.play_3d_betPoint_curr[ z ] < 0 || this.play_3d_betPoint_curr[ z ] > shareDate.play_3d_maxBet )
				{
					Debug.LogError( " 押注失败 玩家分数异常 " + this.play_3d_betPoint_curr[ z ] );
				}
				else {
					scoreLabel[ z ].text = this.play_3d_betPoint_curr[ z ].ToString();
				}
			}

			if ( ( shareDate.game_show_score - totalBetScore ) >= 0 )
			{
				this.userScore.text = ( shareDate.game_show_score - totalBetScore ).ToString();
				this.value_score.text = ( shareDate.game_show_score - totalBetScore ).ToString();
			}
			else {
				this.userScore.text = "0";
				this.value_score.text = "0";
				Debug.LogError( "玩家分数小于零" );
			}
		}
		else {
			//续压没剩下

			if ( shareDate.game_show_score > 0 )
			{
				// Partial repeat. Spots are taken in order and a spot is copied only if it plus
				// the current bets on all other spots still fits. For example, score 100, previous
				// 60/50/30 on empty spots gives 60/0/30. A skipped spot keeps its current value.
				for ( int q = 0; q < MAX_BET_POINT; q++ )
				{
					// Sum of current stakes on every spot except q, so q's own current stake is
					// not counted twice.
					int totalBet = 0;
					for ( int j = 0; j < MAX_BET_POINT; j++ )
					{
						totalBet = totalBet + ( j == q ? 0 : this.play_3d_betPoint_curr[ j ] );
					}
					if ( ( totalBet + this.play_3d_betPoint_temp[ q ] ) <= shareDate.game_show_score )
					{
						this.play_3d_betPoint_curr[ q ] = this.play_3d_betPoint_temp[ q ];
						if ( this.play_3d_betPoint_curr[ q ] < 0 || this.play_3d_betPoint_curr[ q ] > shareDate.play_3d_maxBet )
						{
							Debug.LogError( " 押注失败 玩家分数异常 " + this.play_3d_betPoint_curr[ q ] );
						}
						else {
							scoreLabel[ q ].text = this.play_3d_betPoint_curr[ q ].ToString();
						}
					}
				}

				totalBetScore = 0;
				for ( int z = 0; z < MAX_BET_POINT; z++ )
				{
					totalBetScore = totalBetScore + this.play_3d_betPoint_curr[ z ];
				}

				if ( ( shareDate.game_show_score - totalBetScore ) >= 0 )
				{
					this.userScore.text = ( shareDate.game_show_score - totalBetScore ).ToString();
					this.value_score.text = ( shareDate.game_show_score - totalBetScore ).ToString();
				}
				else {
					this.userScore.text = "0";
					this.value_score.text = "0";
					Debug.LogError( "玩家分数小于零" );
				}
			}
			else {
				// With a score of 0 nothing is copied, but the bet message below is still sent and
				// the change sound still plays.
				Debug.Log( "分数不够续压 请取分" );
			}

		}
		//续压发送消息
		mainCode.sendBetMessage();

		MusicMngr.GetSingleton().playChange();
	}
	/// <summary>
	/// Clears every spot and shows the full game_show_score as free again; the previous-round
	/// stakes in play_3d_betPoint_temp are left as they are.
	/// </summary>
	public void operator_cancel()
	{
		//取消
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		if ( !mainCode.canSendPlayBetMsg )
		{
			return;
		}
		if ( !mainCode.getServerStartMsg )
		{
			return;
		}
		this.userScore.text = shareDate.game_show_score.ToString();
		this.value_score.text = shareDate.game_show_score.ToString();
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			//清空当前押注分数--》按钮上面显示的分数
			this.play_3d_betPoint_curr[ i ] = 0;
			scoreLabel[ i ].text = this.play_3d_betPoint_curr[ i ].ToString();
		}

		MusicMngr.GetSingleton().playChange();

		mainCode.sendBetMessage();
	}
	/// <summary>
	/// The auto-repeat state lives on Animal3d.bShowAutoOp; this handler only flips it and shows or
	/// hides the matching panel.
	/// </summary>
	public void operator_person()
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		//自动续压
		MusicMngr.GetSingleton().playChange();
		if ( mainCode.bShowAutoOp )
		{
			mainCode.bShowAutoOp = false;
			this.ob_showAutoOp.SetActive( false );
		}
		else {
			mainCode.bShowAutoOp = true;
			this.ob_showAutoOp.SetActive( true );
		}
	}
	/// <summary>
	/// index must be 0 to 14, or the array access throws; Update does the actual repeat.
	/// </summary>
	public void pressBetButton( int index )
	{
		this.currentTime[ index ] = Time.time;
		this.tempBetPress[ index ] = true;
	}
	/// <summary>
	/// Clearing the flag before 0.4 s have passed cancels the pending repeat.
	/// </summary>
	public void releaseBetButton( int index )
	{
		this.tempBetPress[ index ] = false;
	}
	//领取筹码
	public void button_getScore()
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		mainCode.sendGetWareScore205();
	}
	//保存筹码
	public void button_saveScore()
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		// Sends request 207 only when the displayed score is positive.
		if ( shareDate.game_show_score > 0 )
		{
			mainCode.sendGetWareScore207();
		}
	}
	//退出
	public void button_exit()
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		mainCode.onExit();
	}

	//领取筹码---》显示界面
	public void button_ShowScorePlane()
	{
		if ( mainCode == null )
		{
			mainCode = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent< Animal3d >();
		}
		MusicMngr.GetSingleton().playChange();
		if ( this.go_getScore.activeSelf )
		{
			go_getScore.SetActive( false );
		}
		else {
			go_getScore.SetActive( true );
			this.value_coin.text = shareDate.play_score.ToString();
			//计算现有分数
			int totalBetScore = 0;
			for ( int k = 0; k < MAX_BET_POINT; k++ )
			{
				totalBetScore = totalBetScore + this.play_3d_betPoint_curr[ k ];
			}
			if ( shareDate.game_show_score >= 0 )
			{
				//是否处于结算状态
				if ( !mainCode.bDealShowEnd )
				{
					if ( ( shareDate.game_show_score - totalBetScore ) >= 0 )
					{
						this.userScore.text = ( shareDate.game_show_score - totalBetScore ).ToString();
						this.value_score.text = ( shareDate.game_show_score - totalBetScore ).ToString();
					}
					else {
						this.userScore.text = "0";
						this.value_score.text = "0";
						Debug.LogError( "玩家分数小于零" );
					}
				}
				else {
					if ( ( shareDate.game_show_score - shareDate.play_win ) >= 0 )
					{
						this.userScore.text = ( shareDate.game_show_score - shareDate.play_win ).ToString();
						this.value_score.text = ( shareDate.game_show_score - shareDate.play_win ).ToString();
					}
					else {
						this.userScore.text = "0";
						this.value_score.text = "0";
						Debug.LogError( "玩家分数小于零" );
					}
				}
			}
			else {
				Debug.LogError( "获得的玩家分数更新错误" );
				return;
			}
		}
	}
	/// <summary>
	/// Only toggles visibility; the history slots were filled and cleared in Start.
	/// </summary>
	public void button_showHistory()
	{
		if ( bShowHistory )
		{
			this.mc_historyObj.SetActive( false );
			bShowHistory = false;
		}
		else {
			this.mc_historyObj.SetActive( true );
			bShowHistory = true;
		}
	}
}
