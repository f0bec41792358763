using UnityEngine;
using UnityNetwork;

/// <summary>
/// Five-in-a-row's link to the game server. Each id goes both ways; the fields after the id:
/// sent: 1509 game, table, seat (sit down); 1501 bet (ready); 1503 x, y (a stone); 1505 (concede);
/// 1506 (offer a draw); 1507 agree 1/0 (answer an offer); 28 game, table (leave the table).
/// got: 1509 seat, name, score, minBet, maxBet (a player at the table, name "" when gone);
/// 1501 seat, ok 1/0 (ready, or refused for too little score); 1502 blackSeat, bet, turn seconds
/// (start, black plays first); 1503 x, y, isBlack 1/0; 1504 bet (five in a row, the board tells
/// who won); 1505 and 1510 win 1/0, bet (concede, turn timeout); 1506 (rival offers a draw);
/// 1507 agree 1/0; 1508 (draw).
/// </summary>
public class WZQ_Network : MonoBehaviour
{
	public static WZQ_Network instance;
	//准备倒计时，时间到离开桌子
	private int readyTime = 60;
	private playShareData shareDate;
	private WZQ_Root root{get{return WZQ_Root.instance;}}
	private WZQ_Hint hint{get{return WZQ_Hint.instance;}}

	void Awake()
	{
		instance = this;
		shareDate = playShareData.getInstance();
		Messenger.AddListener<NetBitStream>("WZQ_realdy", OnReady);
		Messenger.AddListener<NetBitStream>("WZQ_start", OnStart);
		Messenger.AddListener<NetBitStream>("WZQ_DownChessPosi", OnDownChess);
		Messenger.AddListener<NetBitStream>("WZQ_GameEnd", OnGameEnd);
		Messenger.AddListener<NetBitStream>("WZQ_GiveLoes", OnGiveLoes);
		Messenger.AddListener<NetBitStream>("WZQ_RequestPeace", OnRequestPeace);
		Messenger.AddListener<NetBitStream>("WZQ_DealtPeace", OnDealPeace);
		Messenger.AddListener<NetBitStream>("WZQ_HeJu", OnHeJu);
		Messenger.AddListener<NetBitStream>("WZQ_PlayerInTable", OnPlayerInTable);
		Messenger.AddListener<NetBitStream>("WZQ_PlayTimeOut", OnTimeOut);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<NetBitStream>("WZQ_realdy", OnReady);
		Messenger.RemoveListener<NetBitStream>("WZQ_start", OnStart);
		Messenger.RemoveListener<NetBitStream>("WZQ_DownChessPosi", OnDownChess);
		Messenger.RemoveListener<NetBitStream>("WZQ_GameEnd", OnGameEnd);
		Messenger.RemoveListener<NetBitStream>("WZQ_GiveLoes", OnGiveLoes);
		Messenger.RemoveListener<NetBitStream>("WZQ_RequestPeace", OnRequestPeace);
		Messenger.RemoveListener<NetBitStream>("WZQ_DealtPeace", OnDealPeace);
		Messenger.RemoveListener<NetBitStream>("WZQ_HeJu", OnHeJu);
		Messenger.RemoveListener<NetBitStream>("WZQ_PlayerInTable", OnPlayerInTable);
		Messenger.RemoveListener<NetBitStream>("WZQ_PlayTimeOut", OnTimeOut);
	}

	void Start()
	{
		//坐下，服务器回 1509 后等待准备
		root.data.mySeat = shareDate.play_currentSeat;
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_IN_TABLE, shareDate.play_currentGame, shareDate.play_currentTable, shareDate.play_currentSeat);
	}

	private void Send(int id, params int[] values)
	{
		NetBitStream stream = new NetBitStream();
		stream.WriteInt(id);
		foreach (int value in values)
		{
			stream.WriteInt(value);
		}
		stream.EncodeHeader();
		ChatClient.GetSingleton()._chatMgr.Send(stream);
	}

	#region 发送
	public void WaitReadyClick()
	{
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_REALDY, root.data.GetBet());
	}
	public void SendMyDownChessInfo(int x, int y)
	{
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_DOWNCHESS, x, y);
	}
	public void send_WZQ_GiveLoes()
	{
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_GIVELOES);
	}
	public void send_WZQ_RequestPeace()
	{
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_REQUEST_PEACE);
	}
	public void send_WZQ_DealPeace(bool agree)
	{
		Send((int)MessageIdentifiers.ID.ID_SEND_GET_WZQ_DEAL_PEACE, agree ? 1 : 0);
	}
	public void sendExitGameMessage()
	{
		Send((int)NetCommand.CS_SM_LEAVEFROMTABLE, shareDate.play_currentGame, shareDate.play_currentTable);
		Application.LoadLevel(playShareData.FISH_EXIT_GAME);
	}
	#endregion

	/// <summary>
	/// Back to the ready state: the bet opens, the ready button and its countdown, which leaves the table at 0.
	/// </summary>
	public void WaitReady(bool isReady)
	{
		root.data.isReady = isReady;
		root.gameState = WZQ_Root.GameState.BeforeGame;
		root.btn.isUsingBet = true;
		hint.WaitReady();
		root.info.ReadyTimeDown(sendExitGameMessage, readyTime);
	}

	//轮到谁下子；每轮自己可以求和一次
	private void Turn(bool isMy)
	{
		root.board.SetPlayChess(isMy);
		root.info.SetPlayDownTime(isMy, root.data.playChessDownTime);
		if (isMy)
		{
			root.data.isPeace = true;
		}
	}

	private void End(bool isWin, int score, WZQ_Hint.WinType winType)
	{
		root.info.StopTimeDown();
		hint.ShowWinLoesHint(isWin, score, winType);
		root.data.DealWinLose(isWin);
	}

	#region 接收
	void OnPlayerInTable(NetBitStream stream)
	{
		int seat, score, minBet, maxBet;
		string name;
		stream.ReadInt(out seat);
		stream.ReadString(out name);
		stream.ReadInt(out score);
		stream.ReadInt(out minBet);
		stream.ReadInt(out maxBet);
		if (seat == root.data.mySeat)
		{
			root.data.myName = name;
			root.data.myScore = score;
			root.data.minBet = minBet;
			root.data.maxBet = maxBet;
			root.info.SetBetInputLength(maxBet.ToString().Length);
			root.data.SetBet(minBet);
			WaitReady(false);
		}
		else
		{
			root.data.rivalName = name;
			root.data.rivalScore = score;
			if (name == string.Empty)
			{
				root.info.SetRivalReadyActive(false);
			}
		}
		root.info.UpdateNameScore();
	}

	void OnReady(NetBitStream stream)
	{
		int seat, ok;
		stream.ReadInt(out seat);
		stream.ReadInt(out ok);
		if (seat != root.data.mySeat)
		{
			root.info.SetRivalReadyActive(true);
		}
		else if (ok == 0)
		{
			root.btn.ShowBetLackScore(hint.WaitReady);
		}
		else
		{
			root.data.isReady = true;
			root.btn.isUsingBet = false;
			hint.WaitMate();
		}
	}

	void OnStart(NetBitStream stream)
	{
		int blackSeat, bet, time;
		stream.ReadInt(out blackSeat);
		stream.ReadInt(out bet);
		stream.ReadInt(out time);
		bool isBlack = blackSeat == root.data.mySeat;
		root.info.SetMyUseChess(isBlack);
		root.data.bet = bet;
		root.info.UpdateBet();
		root.data.playChessDownTime = time;
		root.gameState = WZQ_Root.GameState.Playing;
		hint.StartPlayGame();
		Turn(isBlack);
	}

	void OnDownChess(NetBitStream stream)
	{
		int x, y, isBlack;
		stream.ReadInt(out x);
		stream.ReadInt(out y);
		stream.ReadInt(out isBlack);
		root.board.AddChess(x, y, isBlack == 1);
		root.board.CheckWin();
		if (!root.board.isEnd)
		{
			Turn((isBlack == 1) != (root.myChessColor == 1));
		}
	}

	void OnGameEnd(NetBitStream stream)
	{
		int score;
		stream.ReadInt(out score);
		root.info.StopTimeDown();
		// The winning line blinks before the notice shows.
		hint.ShowWinLoesHint(root.data.isWin, score, 1.5f);
		root.data.DealWinLose(root.data.isWin);
	}

	void OnGiveLoes(NetBitStream stream)
	{
		int win, score;
		stream.ReadInt(out win);
		stream.ReadInt(out score);
		End(win == 1, score, WZQ_Hint.WinType.giveLoes);
	}

	void OnTimeOut(NetBitStream stream)
	{
		int win, score;
		stream.ReadInt(out win);
		stream.ReadInt(out score);
		End(win == 1, score, WZQ_Hint.WinType.timeOut);
	}

	void OnRequestPeace(NetBitStream stream)
	{
		root.btn.ShowRivalPeace();
	}

	void OnDealPeace(NetBitStream stream)
	{
		int agree;
		stream.ReadInt(out agree);
		if (agree == 0)
		{
			root.btn.ShowRivalDisagreePeace();
		}
	}

	void OnHeJu(NetBitStream stream)
	{
		root.info.StopTimeDown();
		hint.ShowPeace();
	}
	#endregion
}
