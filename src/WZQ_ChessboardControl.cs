/*
 * Runs a 15×15 five-in-a-row board. It builds one collider per cell, turns press and move
 * callbacks into a preview stone, and sends the chosen cell over the network; confirmed stones
 * arrive through AddChess. Cells are keyed by the id y*15+x. chessposition holds each cell's
 * color, Chess holds the stone objects, and the parallel lists X and Y keep placement order.
 * CheckWin scans every placed stone in four directions, and a successful scan leaves the five
 * winning ids in lineWinPosi for DoWin to flash. ChessReser clears all of this state.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class WZQ_ChessboardControl : MonoBehaviour {
	// 实例化
	public static WZQ_ChessboardControl instance;
	private UIGrid grid;
	//棋盘坐标
	private Dictionary<int, Vector2> boardPois;
	//棋盘上棋子状态  0:没子  1：黑  2：白
	private Dictionary<int, int> chessposition;
	//棋盘上棋子
	private Dictionary<int, GameObject> Chess;
	//是否是黑色
	private bool isBlackDown;
	/// <summary>
	/// True from the press that creates the preview stone until the call that sends or drops it, so
	/// only one preview exists at a time.
	/// </summary>
	private bool isDownMove;
	//光环
	private GameObject chessHalo;
	/// <summary>
	/// Set on a win or a draw and cleared by ChessReser; while true, board input is ignored.
	/// </summary>
	public bool isEnd;

	/// <summary>
	/// Five cell ids of the last line scanned by ChechL; meaningful only right after it returns
	/// true.
	/// </summary>
	private int[] lineWinPosi;
	/// <summary>
	/// Cell under the preview stone, updated on each move so the ending call knows which cell to
	/// send.
	/// </summary>
	private int _x, _y;
	private enum ChechPlusType
	{
		NoPlus = 0,
		Plus = 1,
		Minus = 2

	}

	//棋盘数据 棋盘数据储存
	private List<int> X, Y;
	private GameObject nowChessSpr;
	private int lineCount = 15;
	/// <summary>
	/// Maps (x,y) to cell id y*15+x, e.g. (3,2) gives 33.
	/// </summary>
	private int[,] boardId = new int[15, 15];
	/// <summary>
	/// Spacing between lines in local units; cell (3,2) sits at (122.4, -81.6), with y growing
	/// downward.
	/// </summary>
	private float distance = 40.8f;
    private WZQ_GmeAsset ass
    {
        get { return WZQ_GmeAsset.instance; }
    }
    private WZQ_Root root
    {
        get { return WZQ_Root.instance; }
    }
    private WZQ_Sound sound
    {
        get { return WZQ_Sound.instance; }
    }
    private WZQ_Hint hint
    {
        get { return WZQ_Hint.instance; }
    }

    // 实例化
    private void Awake()
    {
		instance = this;
		
	}
    // 开始
    private void Start()
	{
		chessHalo = transform.Find("ChessHalo").gameObject;
		grid = transform.Find("ChessGrid").GetComponent<UIGrid>();
		//initialization 初始化
		Initialize();
		// Colliders stay hidden until SetPlayChess(true).
		SetPlayChess(false);
	}

	public void SetPlayChess(bool isPlay)
	{
		grid.gameObject.SetActive(isPlay);
	}
	private void Initialize()
	{
		lineWinPosi = new int[5];
		boardPois = new Dictionary<int, Vector2>();
		chessposition = new Dictionary<int, int>();
		Chess = new Dictionary<int, GameObject>();
		X = new List<int>();
		Y = new List<int>();
		for (int y = 0; y < lineCount; y++)
		{
			for (int x = 0; x < lineCount; x++)
			{
				boardId[x, y] = y * lineCount + x;
				boardPois.Add(boardId[x, y],  new Vector2(x * distance, y *-distance));
				chessposition.Add(boardId[x, y], 0);
				GameObject go = Instantiate(ass.boradCollider);
				go.transform.SetParent(grid.transform);
                go.transform.localScale = Vector3.one;
				go.GetComponent<WZQ_BoradCollider>().Initialize(OnBoradCollider, x, y);
			}
		}
		grid.repositionNow = true;
	}

	/// <summary>
	/// A press on a cell creates the preview, calls without a press move it, and a press with
	/// negative coordinates ends the drag; the stone itself only appears later through AddChess.
	/// </summary>
	private void OnBoradCollider(int x, int y, bool isDown)
	{
		if(isDown && x >= 0 && y >= 0 && !isDownMove && !isEnd)
		{
			_x = x;
			_y = y;
			nowChessSpr = Instantiate(ass.chessSprite);
			// The preview uses the local player's color, 1 being black.
			nowChessSpr.GetComponent<UISprite>().spriteName = root.myChessColor == 1 ? "黑棋子2" : "白棋子2";
			nowChessSpr.transform.SetParent(transform);
            nowChessSpr.transform.localScale = Vector3.one;
            nowChessSpr.transform.localPosition = boardPois[boardId[x, y]];
			isDownMove = true;
        }else if(!isDown && x >=0 && y >=0 && isDownMove && !isEnd)
		{
			_x = x;
			_y = y;
			nowChessSpr.transform.localPosition = boardPois[boardId[x, y]];
		}else if(isDown && x < 0 && y < 0 && isDownMove && !isEnd)
		{
			Destroy(nowChessSpr);
			// Only an empty cell is sent; an occupied one just drops the preview.
			if (chessposition[boardId[_x, _y]] == 0)
			{
				root.net.SendMyDownChessInfo(_x, _y);
			}
				
			nowChessSpr = null;
			isDownMove = false;
		}
	}
	//添加棋子
	public void AddChess(int x, int y,bool isBlack)
	{
		GameObject go = Instantiate(ass.chessSprite);
		go.GetComponent<UISprite>().spriteName = isBlack ? "黑棋子" : "白棋子";
		go.transform.SetParent(transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = boardPois[boardId[x, y]];
        // The halo marks the latest stone; CheckWin and ChessReser hide it.
        if (!chessHalo.activeInHierarchy)
		{
			chessHalo.SetActive(true);
		}
		chessHalo.transform.position = go.transform.position;
		// 1 is black and 2 is white; ChechL compares these codes.
		chessposition[boardId[x, y]] = isBlack ? 1 : 2;
		// Index i in both X and Y is the i-th stone placed.
		X.Add(x);
		Y.Add(y);
		// A second stone on one cell still updates color and lists, but Chess keeps the first
		// object.
		if(!Chess.ContainsKey(boardId[x, y]))
		{
			Chess.Add(boardId[x, y], go);
		}else
		{
			Debug.Log("下子位置上有子");
		}
		sound.PlaySoundEffect(WZQ_Sound.SoundEffect.give);
	}

	public void CreateChess(bool isBlack)
	{

	}
	//判读输赢
	public void CheckWin()
	{
		int _x = 0;
		int _y = 0;
		chessHalo.SetActive(false);
		// Checks only look forward from each stone, so a line is found from its end stone; a row
		// from x=4 to x=8 is found at x=4 by checking x+1 to x+4.
		for (int i = 0; i < X.Count; i++)
		{
			_x = X[i];
			_y = Y[i];
			if (ChechHorP(chessposition, _x, _y))
			{
				Debug.Log("赢横加" + chessposition[boardId[_x, _y]]);
				DoWin(chessposition[boardId[_x, _y]] == 1);
				break;
			}
			else if (ChechVerP(chessposition, _x, _y))
			{
				Debug.Log("赢竖加" + chessposition[boardId[_x, _y]]);
				DoWin(chessposition[boardId[_x, _y]] == 1);
				break;
			}
			else if (ChechRT(chessposition, _x, _y))
			{
				Debug.Log("赢左上" + chessposition[boardId[_x, _y]]);
				DoWin(chessposition[boardId[_x, _y]] == 1);
				isEnd = true;
				break;
			}
			else if (ChechRD(chessposition, _x, _y))
			{
				Debug.Log("赢右下" + chessposition[boardId[_x, _y]]);
				DoWin(chessposition[boardId[_x, _y]] == 1);
				break;
			}
			
		}
		// With no winner, a full board of 225 stones is a draw.
		if(isEnd == false && Chess.Count >= lineCount * lineCount)
		{
			hint.ShowPeace();
			SetPlayChess(false);
			root.gameState = WZQ_Root.GameState.EndGame;
			isEnd = true;
		}
	}

	public void DoWin(bool winColorIsBlack)
	{
		// The local player wins when the winning color matches its own.
		root.data.isWin = winColorIsBlack == (root.myChessColor == 1);
		// Each stone fades from alpha 0 to 1 and back in 0.3 s steps, five loops: the first four
		// here, the fifth below.
		for (int i = 0; i < lineWinPosi.Length-1; i++)
		{
			UISprite spr = Chess[lineWinPosi[i]].GetComponent<UISprite>();
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 0);
			Tweener t = DOTween.ToAlpha(() =>spr.color, (p) =>spr.color = p, 1, 0.3f);
			t.loops = 5;
			t.loopType = LoopType.Yoyo;
		}
		UISprite s = Chess[lineWinPosi[4]].GetComponent<UISprite>();
		s.color = new Color(s.color.r, s.color.g, s.color.b, 0);
		Tweener tt = DOTween.ToAlpha(() => s.color, (p) => s.color = p, 1, 0.3f);
		tt.loops = 5;
		tt.loopType = LoopType.Yoyo;
        isEnd = true;
	}
	#region 判读输赢

	//横加
	private bool ChechHorP(Dictionary<int, int> _chessposition, int x, int y)
	{

		return ChechL(_chessposition, x, y, ChechPlusType.Plus, ChechPlusType.NoPlus);

	}
	//竖加
	private bool ChechVerP(Dictionary<int, int> chessposition, int x, int y)
	{
		return ChechL(chessposition, x, y, ChechPlusType.NoPlus, ChechPlusType.Plus);
	}
	//左上
	private bool ChechRT(Dictionary<int, int> chessposition, int x, int y)
	{
		return ChechL(chessposition, x, y, ChechPlusType.Plus, ChechPlusType.Plus);
	}
	//右下
	private bool ChechRD(Dictionary<int, int> chessposition, int x, int y)
	{
		return ChechL(chessposition, x, y, ChechPlusType.Plus, ChechPlusType.Minus);
	}
	/// <summary>
	/// Steps four cells from (x,y), each axis fixed, rising or falling by its type, and returns
	/// true only if every cell is on the board and has the color of (x,y).
	/// </summary>
	private bool ChechL(Dictionary<int, int> chessposition,int x ,int y, ChechPlusType xPlusType, ChechPlusType yPlusType)
	{
		int _x = 0;
		int _y = 0;
		// Recording the start first means a success leaves all five ids in line order.
		lineWinPosi[0] = boardId[x, y];
		for (int i = 1;i < 5; i++)
		{
			switch (xPlusType)
			{
				case ChechPlusType.NoPlus:
					_x = x;
					break;
				case ChechPlusType.Plus:
					_x = x + i;
					break;
				case ChechPlusType.Minus:
					_x = x - i;
					break;
			}
			switch (yPlusType)
			{
				case ChechPlusType.NoPlus:
					_y = y;
					break;
				case ChechPlusType.Plus:
					_y = y + i;
					break;
				case ChechPlusType.Minus:
					_y = y - i;
					break;
			}

			// Leaving the board counts as a miss, so a line touching an edge is found from its
			// other end.
			if (_x < lineCount && _x >= 0 && _y < lineCount && _y >= 0)
			{
				if (chessposition[boardId[x, y]] != chessposition[boardId[_x, _y]])
				{

					return false;
				}

				lineWinPosi[i] = boardId[_x, _y];
			}
			else
			{
				return false;
			}
		}
		return true;
	}
	#endregion


	//清空棋盘
	public void ChessReser()
	{
		foreach (KeyValuePair<int, GameObject> item in Chess)
		{
			Destroy(item.Value);
		}
		Chess.Clear();
		for (int i = 0; i < lineCount; i++)
		{
			for (int j = 0; j < lineCount; j++)
			{
				chessposition[boardId[j, i]] = 0;
			}
		}
		// ChessGrid and ChessHalo are the two children kept; any extra child is a leftover stone.
		if(transform.childCount > 2)
		{
			StartCoroutine(DestroyAllChess());
		}
		isDownMove = false;
		isEnd = false;
		chessHalo.SetActive(false);
		X.Clear();
		Y.Clear();
	}

	private IEnumerator DestroyAllChess()
	{
		// Waits one frame so the objects destroyed above are gone before the children are counted
		// again.
		yield return null;
		if(transform.childCount > 2)
		{
			for (int i = 0;i < transform.childCount; i++)
			{
				Transform go = transform.GetChild(i);
				if(go.name != "ChessGrid" && go.name != "ChessHalo")
				{
					Destroy(go.gameObject);
				}
			}
		}
	}
}
