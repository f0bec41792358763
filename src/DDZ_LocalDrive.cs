using UnityEngine;
using System.Collections.Generic;
using DDZ;

/// <summary>
/// Local driver: runs a DDZ_CardDeal (seat 1 is this player, 2 the right AI, 3 the left AI) and
/// shows what it does through the scene's scripts. The model's card ids run 1..54, DDZ_Data's and
/// the sprites' 0..53, so ids are lowered by one on the way in.
/// </summary>
public class DDZ_LocalDrive : MonoBehaviour
{
	public static DDZ_LocalDrive instance;
	DDZ_Root root{get{return DDZ_Root.instance;}}

	DDZ_CardDeal deal;
	/// <summary>My turn is a free lead: there is nothing on the table to beat.</summary>
	bool isFreeChuPai;

	void Awake()
	{
		instance = this;
	}

	//开始游戏 每局一个新的牌桌
	public void StartPoker()
	{
		if (deal == null)
		{
			UnityNetwork.playShareData shareData = UnityNetwork.playShareData.getInstance();
			root.data.playerName[0] = shareData.play_funs_name;
			root.data.playerScore[0] = shareData.play_score;
		}
		deal = new DDZ_CardDeal(this);
		root.data.nowRate = 1;
		root.info.UpdateInfo();
		deal.GameStart();
	}

	/// <summary>
	/// Called back by DDZ_CardDeal.GameStart, so it must not call GameStart again.
	/// </summary>
	public void GameStart()
	{
		deal.DealPoker();
	}

	//发自己的牌
	public void DealPoker()
	{
		SetIDList(root.data.myPokerIDlist, deal.GetPokerList());
		root.pokerControl.CreateMyPoker();
	}

	//发别人的牌 pokerID为null时只显示牌背
	public void DealOtherPlayerPoker(int posi, int count, List<int> pokerID)
	{
		bool isRight = posi == 2;
		if (pokerID == null)
		{
			root.pokerControl.DealOppPoker(count, isRight);
		}
		else if (isRight)
		{
			root.data.rightMingPai = true;
			SetIDList(root.data.rightMingPaoPokerlist, pokerID);
			root.pokerControl.DealRightMingPai();
		}
		else
		{
			root.data.leftMingPai = true;
			SetIDList(root.data.leftMingPaoPokerlist, pokerID);
			root.pokerControl.DealleftMingPai();
		}
	}

	void SetIDList(List<int> list, IList<int> pokerID)
	{
		list.Clear();
		for (int i = 0; i < pokerID.Count; i++)
		{
			list.Add(pokerID[i] - 1);
		}
	}

	//轮到posi叫/抢地主
	public void StartQiangDiZhu(int posi, int time)
	{
		root.playerHint.HidePlayerHint(posi);
		root.JiaoDiZhuRe(posi, time);
	}

	//自己叫/抢地主
	public void QiangDiZhuClick(bool isQiang)
	{
		deal.DealQiangDizhu(1, isQiang);
	}

	/// <summary>
	/// Shows a seat's answer. The first yes is a call (叫), every later one a grab (抢) that doubles
	/// the rate; data.qiangDiZhuTime counts them, and DDZ_Root offers 叫 or 抢 by it.
	/// </summary>
	public void ShowQiangDiZhuRe(int posi, bool isQiang)
	{
		root.playerHint.StopDownTime();
		string text;
		if (isQiang)
		{
			if (root.data.qiangDiZhuTime == 0)
			{
				text = "叫地主";
				root.sound.PlayJiaoDiZhu();
			}
			else
			{
				text = "抢地主";
				root.sound.PlayQiangDiZhu(root.data.qiangDiZhuTime - 1);
				root.data.nowRate *= 2;
			}
			root.data.qiangDiZhuTime++;
		}
		else if (root.data.qiangDiZhuTime == 0)
		{
			text = "不叫";
			root.sound.PlayBujiao();
		}
		else
		{
			text = "不抢";
			root.sound.PlayBuQing();
		}
		root.playerHint.ShowPlayerHint(posi, text);
		root.info.UpdateInfo();
	}

	//自己是地主 加上底牌重新显示手牌
	public void DealDiZhuPoker(List<int> pokerID, int[] diZhuPoker)
	{
		SetIDList(root.data.myPokerIDlist, pokerID);
		SetIDList(root.data.dizhuPokersID, diZhuPoker);
		root.pokerControl.DealDiZhuPoker();
	}

	//确定地主 显示底牌
	public void SetDizhuPoker(int posi, int[] diZhuPoker)
	{
		root.data.diZhuPosi = posi;
		SetIDList(root.data.dizhuPokersID, diZhuPoker);
		root.pokerControl.ShowDizhuPokerHint();
		if (posi == 2 && !root.data.rightMingPai || posi == 3 && !root.data.leftMingPai)
		{
			root.pokerControl.AddMinusOppPoker(diZhuPoker.Length, posi == 2);
		}
		for (int i = 1; i <= 3; i++)
		{
			root.playerHint.HidePlayerHint(i);
		}
		root.playerHint.ShowPlayerHint(posi, "地主");
	}

	void SetIDList(int[] list, int[] pokerID)
	{
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = pokerID[i] - 1;
		}
	}

	//明牌 (pokerID从1开始)
	public void UpdataSetOtherMingpaiPoker(int posi, List<int> pokerID)
	{
		root.pokerControl.AddOthermingPai(posi == 2, pokerID);
	}

	//轮到自己出牌
	public void StartChuPai(bool isFree, int time)
	{
		isFreeChuPai = isFree;
		root.playerHint.HidePlayerHint(1);
		root.button.ShowPlayButton(isFree ? DDZ_Button.playButtonState.chupai : DDZ_Button.playButtonState.chuBuChu);
		root.playerHint.StartDownTime(time, DDZ_PlayerHint.DownTimePosiT.MyChuPai, ChuPaiTimeOut);
	}

	/// <summary>
	/// Time is up: pass, or on a free lead play the hint.
	/// </summary>
	void ChuPaiTimeOut()
	{
		if (isFreeChuPai)
		{
			GetDealHint();
			root.data.ChuPaiPoker();
		}
		else
		{
			BuChu();
		}
	}

	//轮到别人出牌
	public void OtherWaitChuPai(int posi, int time)
	{
		root.playerHint.HidePlayerHint(posi);
		root.playerHint.StartDownTime(time, posi == 2 ? DDZ_PlayerHint.DownTimePosiT.right : DDZ_PlayerHint.DownTimePosiT.left, null);
	}

	//自己出牌 data.selectPokers已经是牌的id
	public void ChuPai()
	{
		deal.AChuPai(root.data.selectPokers);
	}

	public void ChuPaiResult(bool isOk)
	{
		if (!isOk)
		{
			root.playerHint.ShowPlayerHint(1, "出牌不符合规则");
		}
	}

	//有人出牌 pokerID从1开始
	public void ChuPai(int posi, List<int> pokerID, PokerGroupResult result)
	{
		root.playerHint.StopDownTime();
		root.playerHint.HidePlayerHint(posi);
		if (posi == 1)
		{
			root.button.HideButton();
			root.pokerControl.ChuPaiForMaPoker();
		}
		else
		{
			DestroyPlayPoker(posi);
			root.pokerControl.OtherChuPai(posi, pokerID);
		}
		root.data.lastPokerGroup = result.pokerGroupType;
		root.data.lastPlayerPosi = posi;
		PlayChuPaiEffect(posi, result);
	}

	void DestroyPlayPoker(int posi)
	{
		if (posi == 1)
		{
			root.pokerControl.DestroyMyPlayPoker();
		}
		else if (posi == 2)
		{
			root.pokerControl.DestroyrightPlayPoker();
		}
		else
		{
			root.pokerControl.DestroyLeftPlayPoker();
		}
	}

	//牌型的声音和特效 grade从1开始
	void PlayChuPaiEffect(int posi, PokerGroupResult result)
	{
		switch (result.pokerGroupType)
		{
			case PokerGroup.A:
				root.sound.PlayOneNum(result.grade - 1);
				break;
			case PokerGroup.AA:
				if (result.length == 1)
				{
					root.sound.PlayPairNum(result.grade - 1);
				}
				else
				{
					root.sound.PlayLiandu();
					root.animEffect.PlayLiandui(posi);
				}
				break;
			case PokerGroup.AAA:
				if (result.length == 1)
				{
					root.sound.PlayThreeNum(result.grade - 1);
				}
				else
				{
					PlayFeiji(posi);
				}
				break;
			case PokerGroup.AAAB:
				if (result.length == 1)
				{
					root.sound.PlayAAAB();
				}
				else
				{
					PlayFeiji(posi);
				}
				break;
			case PokerGroup.AAABB:
				if (result.length == 1)
				{
					root.sound.PlayAAABB();
				}
				else
				{
					PlayFeiji(posi);
				}
				break;
			case PokerGroup.ABCDE:
				root.sound.PlayShunzi();
				root.animEffect.PlayShunZi(posi);
				break;
			case PokerGroup.AAAABC:
				root.sound.PlayAAAABC();
				break;
			case PokerGroup.AAAABBCC:
				root.sound.PlayAAAABBCC();
				break;
			case PokerGroup.Bomb:
				// Two jokers have grade 14 or 15, a four at most 13. Both double the rate.
				if (result.grade >= 14)
				{
					root.sound.PlayWangzha();
				}
				else
				{
					root.sound.PlayBomb();
				}
				root.animEffect.PlayBombEffect(posi);
				root.data.nowRate *= 2;
				root.info.UpdateInfo();
				break;
		}
	}

	void PlayFeiji(int posi)
	{
		root.sound.PlayFeiji();
		root.animEffect.PlayFeiji(posi == 2);
	}

	//自己不出
	public void BuChu()
	{
		deal.DealBuChu(1);
	}

	//有人不出
	public void DealBuChu(int posi)
	{
		root.playerHint.StopDownTime();
		if (posi == 1)
		{
			root.button.HideButton();
			root.pokerControl.CanselSelectUp();
		}
		DestroyPlayPoker(posi);
		root.playerHint.ShowPlayerHint(posi, "不出");
		root.sound.PlayBuyao();
	}

	//提示 抬起提示的牌
	public List<int> GetDealHint()
	{
		List<int> hint = deal.GetDealHint();
		root.pokerControl.ShowHintPoker(hint);
		return hint;
	}

	/// <summary>
	/// The round is over: the landlord wins or loses twice the rate, a farmer the rate. Then the
	/// start buttons show again.
	/// </summary>
	public void ShowWinAccount(bool isWin)
	{
		root.playerHint.StopDownTime();
		root.button.HideButton();
		if (isWin)
		{
			root.sound.PlayWin();
		}
		else
		{
			root.sound.PlayLoss();
		}
		int score = root.data.nowRate * (root.data.diZhuPosi == 1 ? 2 : 1);
		root.data.playerScore[0] += isWin ? score : -score;
		root.info.UpdateInfo();
		root.playerHint.ShowResult(isWin);
		root.WaitStart();
	}
}
