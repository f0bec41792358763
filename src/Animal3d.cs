using UnityEngine;
using UnityNetwork;
using GameCommon;
using System.Collections;

/// <summary>
/// Game root on the "MainCamera" object. It sits at the table, sends the bet table and the score
/// moves, and takes in the round messages: 100 start, 101 all bets, 34 another player's bet, 102
/// stop, 103 result, 104 history, 105 refused bet, 116 players, 36/204/206 scores. It fills
/// shareDate.animal_result and the play_3d_* fields, runs the wheel and its lights, shows the
/// result panel and the history.
/// </summary>
public class Animal3d : MonoBehaviour
{
	//	押注位置
	public const int MAX_BET_POINT = Animal_UIRoot.MAX_BET_POINT;

	//	押注时间内
	[HideInInspector]
	public bool canSendPlayBetMsg = false;
	//	收到本局开始消息
	[HideInInspector]
	public bool getServerStartMsg = false;
	//	结算显示中
	[HideInInspector]
	public bool bDealShowEnd = false;
	//	自动续压
	[HideInInspector]
	public bool bShowAutoOp = false;

	public Animal_UIRoot uiRoot;
	public AnimalManage animalManage;
	public AnimalBackColor backColor;
	public Animal_scroll luckScroll;
	public Animal_scroll2 zhxScroll;
	public Animal_winColor winColor;
	public All_sameAnimal sameAnimal;
	public All_single_caijin singleCaijin;
	public All_single_jp singleJp;

	//	转盘, 停下, 结算面板的时间
	public float spinTime = 6f;
	public float landTime = 2f;
	public float showTime = 5f;

	playShareData shareDate;
	ChatClient cclient;
	Coroutine dealShow;
	bool bSpin = false;
	float endTime;
	int showTimeLeft = -1;

	//	桌上玩家 座位号 名字
	int[] playSeat = new int[ Animal_UIRoot.MAX_PLAY ];
	string[] playNames = new string[ Animal_UIRoot.MAX_PLAY ];

	void Awake()
	{
		if ( !playShareData.DEBUG_GAME )
		{
			cclient = GameObject.FindGameObjectWithTag( "NetMessage" ).GetComponent< ChatClient >();
			shareDate = cclient._chatMgr.shareData;
			Messenger.AddListener< NetBitStream >( "gameStartMessage", gameStartMessage );
			Messenger.AddListener< NetBitStream >( "totalBetMessage", totalBetMessage );
			Messenger.AddListener< NetBitStream >( "otherPlayBetMessage", otherPlayBetMessage );
			Messenger.AddListener< NetBitStream >( "stopBetMessage", stopBetMessage );
			Messenger.AddListener< NetBitStream >( "gameResultMessage", gameResultMessage );
			Messenger.AddListener< NetBitStream >( "gameHistoryMessage", gameHistoryMessage );
			Messenger.AddListener< NetBitStream >( "faildBetMessage", faildBetMessage );
			Messenger.AddListener< NetBitStream >( "gameResultRoundTwoMessage", playHeadMessage );
			Messenger.AddListener< NetBitStream >( "getPlayCountMessage", getPlayCountMessage );
			Messenger.AddListener< NetBitStream >( "playGetgetWarehouseMessage", getWarehouseMessage );
			Messenger.AddListener< NetBitStream >( "playGetSaveWarehouseMessage", saveWarehouseMessage );
		}
		else {
			shareDate = playShareData.getInstance();
		}
	}

	void OnDestroy()
	{
		if ( cclient != null )
		{
			Messenger.RemoveListener< NetBitStream >( "gameStartMessage", gameStartMessage );
			Messenger.RemoveListener< NetBitStream >( "totalBetMessage", totalBetMessage );
			Messenger.RemoveListener< NetBitStream >( "otherPlayBetMessage", otherPlayBetMessage );
			Messenger.RemoveListener< NetBitStream >( "stopBetMessage", stopBetMessage );
			Messenger.RemoveListener< NetBitStream >( "gameResultMessage", gameResultMessage );
			Messenger.RemoveListener< NetBitStream >( "gameHistoryMessage", gameHistoryMessage );
			Messenger.RemoveListener< NetBitStream >( "faildBetMessage", faildBetMessage );
			Messenger.RemoveListener< NetBitStream >( "gameResultRoundTwoMessage", playHeadMessage );
			Messenger.RemoveListener< NetBitStream >( "getPlayCountMessage", getPlayCountMessage );
			Messenger.RemoveListener< NetBitStream >( "playGetgetWarehouseMessage", getWarehouseMessage );
			Messenger.RemoveListener< NetBitStream >( "playGetSaveWarehouseMessage", saveWarehouseMessage );
		}
	}

	/// <summary>
	/// Sits at the table the hall picked (27: game, table, seat) and asks for the scores (36). The
	/// round shows after the next start message.
	/// </summary>
	void Start()
	{
		uiRoot.nextGame.SetActive( true );
		sendMessage( 27, shareDate.play_currentGame, shareDate.play_currentTable, shareDate.play_currentSeat );
		sendMessage( (int)MessageIdentifiers.ID.ID_SEND_GET_ALL_PLAY_COUNT );
	}

	void Update()
	{
		//押注倒计时
		if ( canSendPlayBetMsg )
		{
			endTime -= Time.deltaTime;
			int left = Mathf.Max( 0, Mathf.CeilToInt( endTime ) );
			if ( left != showTimeLeft )
			{
				showTimeLeft = left;
				uiRoot.showEndTime.text = left.ToString();
				if ( left <= 5 )
				{
					Animal_music.GetSingleton().play_tickA();
				}
			}
		}
		if ( bSpin )
		{
			animalManage.transform.Rotate( 0, 360f * Time.deltaTime, 0 );
		}
	}

	/// <summary>
	/// The score still free to bet: during settlement the score less this round's win, otherwise
	/// the score less the bets on the table.
	/// </summary>
	int freeScore()
	{
		if ( bDealShowEnd )
		{
			return shareDate.game_show_score - shareDate.play_win;
		}
		int total = 0;
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			total = total + uiRoot.play_3d_betPoint_curr[ i ];
		}
		return shareDate.game_show_score - total;
	}

	void showScore()
	{
		int score = Mathf.Max( 0, freeScore() );
		uiRoot.userScore.text = score.ToString();
		uiRoot.value_score.text = score.ToString();
		uiRoot.value_coin.text = shareDate.play_score.ToString();
	}

	void sendMessage( int id, params int[] values )
	{
		if ( playShareData.DEBUG_GAME )
		{
			return;
		}
		NetBitStream stream = new NetBitStream();
		stream.WriteInt( id );
		for ( int i = 0; i < values.Length; i++ )
		{
			stream.WriteInt( values[ i ] );
		}
		stream.EncodeHeader();
		cclient._chatMgr.Send( stream );
	}

	//发送押注: 全部15个押注位置
	public void sendBetMessage()
	{
		sendMessage( (int)MessageIdentifiers.ID.ID_SEND_BET_INFO, uiRoot.play_3d_betPoint_curr );
	}

	//领取筹码
	public void sendGetWareScore205()
	{
		sendMessage( (int)MessageIdentifiers.ID.ID_SEND_GET_WAREHOUSE_SCORE );
	}

	//保存筹码
	public void sendGetWareScore207()
	{
		sendMessage( (int)MessageIdentifiers.ID.ID_SEND_SAVE_WAREHOUSE_SCORE );
	}

	//退出: 离开桌子, 回到大厅
	public void onExit()
	{
		sendMessage( (int)MessageIdentifiers.ID.ID_SEND_OUTER_TABLE );
		Application.LoadLevel( playShareData.FISH_EXIT_GAME );
	}

	/// <summary>
	/// 100: betting seconds left, min and max bet, caijin, then the multipliers of the 15 spots.
	/// A show still running ends first; with auto-bet on, last round's bets are placed again.
	/// </summary>
	void gameStartMessage( NetBitStream stream )
	{
		if ( bDealShowEnd )
		{
			endShow();
		}
		stream.ReadInt( out shareDate.play_3d_endTime );
		stream.ReadInt( out shareDate.play_3d_minBet );
		stream.ReadInt( out shareDate.play_3d_maxBet );
		stream.ReadInt( out shareDate.animal_result.animal3d_caiJing );
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			stream.ReadInt( out shareDate.animal_result.play_3d_animal[ i ] );
			uiRoot.multiLabel[ i ].text = shareDate.animal_result.play_3d_animal[ i ].ToString();
			shareDate.play_3d_betPoint[ i ] = 0;
			uiRoot.totalLabel[ i ].text = "0";
		}
		endTime = shareDate.play_3d_endTime;
		showTimeLeft = -1;
		getServerStartMsg = true;
		canSendPlayBetMsg = true;
		uiRoot.nextGame.SetActive( false );
		uiRoot.systemmessage.text = string.Empty;
		uiRoot.showEndTime.gameObject.transform.parent.gameObject.SetActive( true );
		showScore();
		Animal_music.GetSingleton().play_startYZ();
		Animal_music.GetSingleton().play_animalBack( 0 );
		if ( bShowAutoOp )
		{
			uiRoot.operator_continue();
		}
	}

	//101: 桌上每个押注位置的总押分
	void totalBetMessage( NetBitStream stream )
	{
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			stream.ReadInt( out shareDate.play_3d_betPoint[ i ] );
			uiRoot.totalLabel[ i ].text = shareDate.play_3d_betPoint[ i ].ToString();
		}
	}

	//34: 其他玩家的押分 (座位号, 总押分)
	void otherPlayBetMessage( NetBitStream stream )
	{
		int seat, bet;
		stream.ReadInt( out seat );
		stream.ReadInt( out bet );
		for ( int i = 0; i < Animal_UIRoot.MAX_PLAY; i++ )
		{
			if ( playNames[ i ] != null && playSeat[ i ] == seat )
			{
				uiRoot.playName[ i ].text = playNames[ i ] + " " + bet;
			}
		}
	}

	//116: 桌上玩家 (人数, 每人座位号和名字)
	void playHeadMessage( NetBitStream stream )
	{
		int count;
		stream.ReadInt( out count );
		for ( int i = 0; i < Animal_UIRoot.MAX_PLAY; i++ )
		{
			playNames[ i ] = null;
			if ( i < count )
			{
				stream.ReadInt( out playSeat[ i ] );
				stream.ReadString( out playNames[ i ] );
			}
			uiRoot.playHead[ i ].gameObject.SetActive( i < count );
			uiRoot.playName[ i ].text = i < count ? playNames[ i ] : string.Empty;
		}
	}

	//102: 停止押注
	void stopBetMessage( NetBitStream stream )
	{
		canSendPlayBetMsg = false;
		uiRoot.showEndTime.gameObject.transform.parent.gameObject.SetActive( false );
		Animal_music.GetSingleton().play_stopYZ();
	}

	/// <summary>
	/// 103: type, start position, result count, caijin, lucky count, 庄/和/闲 (0 闲, 1 和, 2 庄), JP
	/// multiplier, this player's win, the new score; then 12 each of turntable positions, colours,
	/// spots (0..11, -1 none) and multipliers. The score already holds the win; the screen adds it
	/// when the show ends.
	/// </summary>
	void gameResultMessage( NetBitStream stream )
	{
		stream.ReadInt( out shareDate.animal_result.animal3d_result_type );
		stream.ReadInt( out shareDate.animal_result.animal3d_start_pos );
		stream.ReadInt( out shareDate.animal_result.animal3d_result_length );
		stream.ReadInt( out shareDate.animal_result.animal3d_caiJing );
		stream.ReadInt( out shareDate.animal_result.animal3d_win_count );
		stream.ReadInt( out shareDate.animal_result.animal3d_type_zhx );
		stream.ReadInt( out shareDate.animal_result.animal3d_jp_multi );
		stream.ReadInt( out shareDate.animal_result.animal3d_win );
		stream.ReadInt( out shareDate.game_show_score );
		shareDate.play_win = shareDate.animal_result.animal3d_win;
		shareDate.play_3d_caiJing = shareDate.animal_result.animal3d_caiJing;
		for ( int i = 0; i < 12; i++ )
		{
			stream.ReadInt( out shareDate.animal_result.animal3d_result[ i ] );
		}
		for ( int i = 0; i < 12; i++ )
		{
			stream.ReadInt( out shareDate.animal_result.animal3d_color[ i ] );
		}
		for ( int i = 0; i < 12; i++ )
		{
			stream.ReadInt( out shareDate.animal_result.animal3d_showPos[ i ] );
		}
		for ( int i = 0; i < 12; i++ )
		{
			stream.ReadInt( out shareDate.animal_result.animal3d_multi[ i ] );
		}
		if ( bDealShowEnd )
		{
			endShow();
		}
		canSendPlayBetMsg = false;
		bDealShowEnd = true;
		dealShow = StartCoroutine( dealResult() );
	}

	/// <summary>
	/// The wheel turns for spinTime, stops on the result's animals, colours and badges, then the
	/// result panel shows for showTime.
	/// </summary>
	IEnumerator dealResult()
	{
		ANIMAL3D_RESULT result = shareDate.animal_result;
		int type = result.animal3d_result_type;

		//转盘
		Animal_music.GetSingleton().stop_animalBack();
		Animal_music.GetSingleton().play_platformSpin();
		animalManage.transform.localEulerAngles = new Vector3( 0, 15f * result.animal3d_start_pos, 0 );
		bSpin = true;
		backColor.setLightFlash();
		winColor.gameObject.SetActive( true );
		luckScroll.init();
		luckScroll.planeMove( result.animal3d_win_count, spinTime );
		zhxScroll.init();
		zhxScroll.planeMove( result.animal3d_type_zhx, spinTime );
		if ( type >= 7 )
		{
			sameAnimal.gameObject.SetActive( true );
			sameAnimal.show();
		}
		yield return new WaitForSeconds( spinTime );

		//停在开奖的动物上
		bSpin = false;
		animalManage.transform.localEulerAngles = new Vector3( 0, 15f * result.animal3d_result[ 0 ], 0 );
		for ( int i = 0; i < result.animal3d_result_length; i++ )
		{
			animalManage.setPlayAnimal( result.animal3d_result[ i ], ( AnimalColor )result.animal3d_color[ i ], result.animal3d_result_length == 1 );
		}
		backColor.setColor( result.animal3d_color[ 0 ] );
		winColor.disChangeColor( result.animal3d_color[ 0 ] );
		if ( type == 1 )
		{
			singleJp.setResult( result.animal3d_jp_multi );
			animalManage.showGoldSingle( result.animal3d_result[ 0 ] );
		}
		else if ( type == 2 )
		{
			singleCaijin.gameObject.SetActive( true );
			singleCaijin.showResult( result.animal3d_caiJing );
			animalManage.showGoldSingle( result.animal3d_result[ 0 ] );
		}
		else if ( type >= 7 )
		{
			sameAnimal.setResult( type - 7 );
			animalManage.showGoldAll( true );
		}
		Animal_music.GetSingleton().play_winZHX( result.animal3d_type_zhx );
		yield return new WaitForSeconds( landTime );

		//结算面板
		uiRoot.showWinPlane.SetActive( true );
		uiRoot.bShowWinPlane = true;
		uiRoot.animal_winPlane.showResult();
		if ( shareDate.play_win > 0 )
		{
			Animal_music.GetSingleton().play_coins();
		}
		yield return new WaitForSeconds( showTime );
		endShow();
	}

	/// <summary>
	/// Ends the show: the panel and the lights go, the win is added to the shown score, and this
	/// round's bets become last round's (for 续压) when there were any.
	/// </summary>
	void endShow()
	{
		if ( dealShow != null )
		{
			StopCoroutine( dealShow );
			dealShow = null;
		}
		bSpin = false;
		bDealShowEnd = false;
		getServerStartMsg = false;
		uiRoot.showWinPlane.SetActive( false );
		uiRoot.bShowWinPlane = false;
		Animal_music.GetSingleton().stop_coins();
		animalManage.reSetGame( false );
		animalManage.showGoldAll( false );
		backColor.reset();
		winColor.gameObject.SetActive( false );
		sameAnimal.gameObject.SetActive( false );
		singleCaijin.gameObject.SetActive( false );
		singleJp.close();
		luckScroll.init();
		zhxScroll.init();

		int total = 0;
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			total = total + uiRoot.play_3d_betPoint_curr[ i ];
		}
		for ( int i = 0; i < MAX_BET_POINT && total > 0; i++ )
		{
			uiRoot.play_3d_betPoint_temp[ i ] = uiRoot.play_3d_betPoint_curr[ i ];
			uiRoot.play_3d_betPoint_curr[ i ] = 0;
			uiRoot.scoreLabel[ i ].text = "0";
		}
		showScore();
	}

	/// <summary>
	/// 104: the count, then for each round, newest first: spot, type, 庄/和/闲 and result count.
	/// The head shows the animal (caijin, same colour and same kind have their own sprites), "type"
	/// the 庄/和/闲, "big" JP/caijin/送灯 and "luck" the 送灯 count.
	/// </summary>
	void gameHistoryMessage( NetBitStream stream )
	{
		int count;
		stream.ReadInt( out count );
		for ( int i = 0; i < Animal_UIRoot.MAX_HISTORY; i++ )
		{
			string head = string.Empty, zhx = string.Empty, luck = string.Empty, big = string.Empty;
			uiRoot.historyResult[ i ] = -1;
			if ( i < count )
			{
				int length;
				stream.ReadInt( out uiRoot.historyResult[ i ] );
				stream.ReadInt( out uiRoot.historyType[ i ] );
				stream.ReadInt( out uiRoot.history_zhx[ i ] );
				stream.ReadInt( out length );
				int type = uiRoot.historyType[ i ];
				if ( type >= 7 )
				{
					head = uiRoot.history_tongLei[ type - 7 ];
				}
				else if ( type >= 4 )
				{
					head = uiRoot.history_tongSe[ type - 4 ];
				}
				else if ( type == 2 )
				{
					head = uiRoot.history_huanGuan[ uiRoot.historyResult[ i ] ];
				}
				else {
					head = uiRoot.historySprite[ uiRoot.historyResult[ i ] ];
				}
				if ( type >= 1 && type <= 3 )
				{
					big = uiRoot.history_big[ type - 1 ];
				}
				if ( type == 3 )
				{
					luck = uiRoot.history_songDeng[ length - 2 ];
				}
				zhx = uiRoot.history_zxh[ uiRoot.history_zhx[ i ] ];
			}
			uiRoot.historyChildObj[ i ].spriteName = head;
			uiRoot.historyChildObjType[ i ].spriteName = zhx;
			uiRoot.historyChildObjLuck[ i ].spriteName = luck;
			uiRoot.historyChildObjBig[ i ].spriteName = big;
		}
	}

	/// <summary>
	/// 105: why (1 not betting time, 2 a spot outside min..max, 3 too little score), then the 15
	/// bets the server holds, which replace this round's.
	/// </summary>
	void faildBetMessage( NetBitStream stream )
	{
		int reason;
		stream.ReadInt( out reason );
		for ( int i = 0; i < MAX_BET_POINT; i++ )
		{
			stream.ReadInt( out uiRoot.play_3d_betPoint_curr[ i ] );
			uiRoot.scoreLabel[ i ].text = uiRoot.play_3d_betPoint_curr[ i ].ToString();
		}
		if ( reason == 1 )
		{
			uiRoot.systemmessage.text = "押注失败: 不在押注时间";
		}
		else if ( reason == 2 )
		{
			uiRoot.systemmessage.text = "押注失败: 押分不在 " + shareDate.play_3d_minBet + "-" + shareDate.play_3d_maxBet + " 之内";
		}
		else {
			uiRoot.systemmessage.text = "押注失败: 分数不够";
		}
		showScore();
	}

	//36: 在线人数, 筹码, 分数
	void getPlayCountMessage( NetBitStream stream )
	{
		stream.ReadInt( out shareDate.play_onLine_count );
		stream.ReadInt( out shareDate.play_score );
		stream.ReadInt( out shareDate.game_show_score );
		uiRoot.userOnline.text = shareDate.play_onLine_count.ToString();
		showScore();
	}

	//204: 领取筹码 (成功, 筹码, 分数)
	void getWarehouseMessage( NetBitStream stream )
	{
		if ( !readScores( stream ) )
		{
			uiRoot.systemmessage.text = "取分失败: 没有筹码";
		}
	}

	//206: 保存筹码 (成功, 筹码, 分数)
	void saveWarehouseMessage( NetBitStream stream )
	{
		if ( !readScores( stream ) )
		{
			uiRoot.systemmessage.text = "存分失败: 本局已押分";
		}
	}

	bool readScores( NetBitStream stream )
	{
		int ok;
		stream.ReadInt( out ok );
		stream.ReadInt( out shareDate.play_score );
		stream.ReadInt( out shareDate.game_show_score );
		showScore();
		return ok == 1;
	}
}
