/*
 * Central scene hub that other components reach through its static instance. Each property
 * forwards to another component's static instance, and the hub also starts the wait-to-play
 * button, resets a round and shows call or rob prompts with a countdown.
 */
using UnityEngine;

public class DDZ_Root : MonoBehaviour
{
	public static DDZ_Root instance;

	public DDZ_PokerControl pokerControl{get{return DDZ_PokerControl.instance;}}
	public DDZ_Button button{get{return DDZ_Button.instance;}}
	public DDZ_Data data{get{return DDZ_Data.instance;}}
	public DDZ_Assets ass{get{return DDZ_Assets.instance;}}
	public DDZ_PlayerHint playerHint{get{return DDZ_PlayerHint.instance;}}
	public DDZ_LocalDrive drive{get{return DDZ_LocalDrive.instance;}}
	public DDZ_Info info{get{return DDZ_Info.instance;}}
	public DDZ_AnimEffect animEffect{get{return DDZ_AnimEffect.instance;}}
	public DDZ_Sound sound{get{return DDZ_Sound.instance;}}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Shows the waiting button one second after start.
		Invoke("WaitStart",1);//等待房间信息初始化
	}
	//等待开始游戏
	public void WaitStart()
	{
		button.ShowPlayButton(DDZ_Button.playButtonState.waitStart);
	}

	public void OnExitClick()
	{
		// Loads the exit scene only when it is not already loaded.
		if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_EXIT_GAME)
		{
			Application.LoadLevel(UnityNetwork.playShareData.FISH_EXIT_GAME);
		}
	}
	//复位
	public void Reset()
	{
		data.Reset();
		pokerControl.Reset();
		playerHint.ClearAllHint();
		button.HideButton();
	}
	//叫地主
	public void JiaoDiZhuRe(int posi,int time)
	{
		// Seat 1 is the local player, 2 the right seat and 3 the left; with qiangDiZhuTime 0 the
		// call button is shown, otherwise the rob button.
		if(posi == 1)//我的玩家id ，以此为参照
		{
			playerHint.StartDownTime(time,DDZ_PlayerHint.DownTimePosiT.MyQiangDiZi,null);
			if(data.qiangDiZhuTime == 0)
			{
				button.ShowPlayButton(DDZ_Button.playButtonState.JiaoDiZhu);
			}
			else
			{
				button.ShowPlayButton(DDZ_Button.playButtonState.qiangdizhu);
			}
		}
		else if(posi == 2)
		{
			playerHint.StartDownTime(time,DDZ_PlayerHint.DownTimePosiT.right,null);
		}
		else if(posi == 3)
		{
			playerHint.StartDownTime(time,DDZ_PlayerHint.DownTimePosiT.left,null);
		}
	}
	
}
