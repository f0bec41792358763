using UnityEngine;

/// <summary>
/// Scene hub of five-in-a-row: exposes the other singletons, the round's state, the player's stone
/// colour and the sound switch.
/// </summary>
public class WZQ_Root : MonoBehaviour
{
	public static WZQ_Root instance;
	//声音开关，换场景时保留
	public static bool isPlaySound = true;

	public WZQ_Info info{get{return WZQ_Info.instance;}}
	public WZQ_Button btn{get{return WZQ_Button.instance;}}
	public WZQ_Data data{get{return WZQ_Data.instance;}}
	public WZQ_Network net{get{return WZQ_Network.instance;}}
	public WZQ_ChessboardControl board{get{return WZQ_ChessboardControl.instance;}}

	public enum GameState
	{
		BeforeGame,
		Playing,
		EndGame
	}
	public GameState gameState;
	//我的棋子颜色 1：黑  2：白
	public int myChessColor;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SetSoundPlay(isPlaySound);
	}

	//设置声音
	public void SetSoundPlay(bool isPlay)
	{
		isPlaySound = isPlay;
		WZQ_Sound.instance.UpdateSoundPlay();
		btn.SetSoundBtnIamge(isPlay);
	}
}
