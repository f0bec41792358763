/// <summary>
/// 牌张处理 发牌 判断牌的类型  
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;
using DDZ;
using System.Collections;
namespace DDZ
{
    /// <summary>
    /// Runs one three-player round on local state: dealing, landlord bidding and turn passing. Each
    /// step is reported to drive, and delayed steps run as coroutines started on drive.
    /// </summary>
    public class DDZ_CardDeal
    {
        /// <summary>
        /// The fixed ids 1 to 54 are filled once in the constructor. DealPokerID is rebuilt from
        /// them on every deal and shrinks as cards are drawn.
        /// </summary>
        int[] allPokerID;
        List<int> DealPokerID;

        public DealPlayer playerA;
        public DealPlayer playerB;
        public DealPlayer playerC;
        public int[] dizhuPoker;

        public RunType runType;
        public DDZ_LocalDrive drive;
        public int nowDealPlayer;
        public DealPlayer dizhu;
        public PokerGroupResult lastpokerResult;//上一次出牌结果
        public int chuPaiWaitTime = 20;
        int QiangDizhuTime = 10;
        /// <summary>
        /// This single WaitForSeconds is reused by every timer coroutine rather than allocated for
        /// each tick.
        /// </summary>
        WaitForSeconds oneSec = new WaitForSeconds(1f);

        public DDZ_CardDeal(DDZ_LocalDrive drive)
        {
            this.drive = drive;
            playerA = new DealPlayer(this);
            playerB = new DealPlayer(this);
            playerC = new DealPlayer(this);
            // GetPlayer and GetNextPlayer map seats 1 to 3 back to playerA, playerB and playerC.
            // Only seat 1 is played by the human.
            playerA.thisPosi = 1;
            playerB.thisPosi = 2;
            playerC.thisPosi = 3;
            playerA._AI = false;
            playerB._AI = true;
            playerC._AI = true;
            allPokerID = new int[54];
            DealPokerID = new List<int>();
            dizhuPoker = new int[3];
            for (int i = 0; i < 54; i++)
            {
                allPokerID[i] = (i + 1);
            }
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        public void GameStart()
        {
            runType = RunType.Wait_Start;
            drive.GameStart();
        }
        /// <summary>
        /// 发牌
        /// </summary>
        public void DealPoker()
        {
            DealPokerID.Clear();
            playerA.pokerIDList.Clear();
            playerB.pokerIDList.Clear();
            playerC.pokerIDList.Clear();
            for (int i = 0; i < allPokerID.Length; i++)
            {
                DealPokerID.Add(allPokerID[i]);
            }

            // Seventeen rounds deal one random remaining card to each player in turn, 51 cards in
            // all. That leaves exactly three ids in DealPokerID for dizhuPoker.
            for (int i = 0; i < 17; i++)
            {
                int pokerSub = UnityEngine.Random.Range(0, DealPokerID.Count);
                playerA.pokerIDList.Add(DealPokerID[pokerSub]);
                DealPokerID.RemoveAt(pokerSub);
                 pokerSub = UnityEngine.Random.Range(0, DealPokerID.Count);
                playerB.pokerIDList.Add(DealPokerID[pokerSub]);
                DealPokerID.RemoveAt(pokerSub);
                pokerSub = UnityEngine.Random.Range(0, DealPokerID.Count);
                playerC.pokerIDList.Add(DealPokerID[pokerSub]);
                DealPokerID.RemoveAt(pokerSub);
            }
            for (int i = 0; i < dizhuPoker.Length; i++)
            {
                dizhuPoker[i] = DealPokerID[i];
            }
            playerA.DisposeCard();
            playerB.DisposeCard();
            playerC.DisposeCard();
            // Bidding restarts from zero responses and opens after a five-second countdown, always
            // with seat 1 first.
            qiangCount = 0;
            drive.StartCoroutine(StartTimmer(5, RequestJiaoDiZhu));
        }



        int jiaoStartPosi;
        int qiangCount = 0;
        //开始抢地主
        public void RequestJiaoDiZhu()
        {
            jiaoStartPosi = 1;
            Debug.Log("开始抢" + jiaoStartPosi); 
            GetPlayer(jiaoStartPosi).QianDiZhu(QiangDizhuTime);
        }
        public void AStartJiaoDizhu()
        {
        }
        /// <summary>
        /// 等待开始
        /// </summary>
        /// <returns></returns>
        IEnumerator StartTimmer(int time,Action _action)
        {
            // time is decremented before each one-second wait. A start value of 5 waits five
            // seconds before _action runs, while 0 or less still waits once.
            do
            {
                time--;
                yield return oneSec;
            } while (time > 0);
            _action();
        }

        /// <summary>
        /// 取得下一个玩家
        /// </summary>
        /// <param name="posi"></param>
        /// <returns></returns>
        public DealPlayer GetNextPlayer(int posi)
        {
            // Seat 3 becomes 4, and 4 % 4 + 1 gives seat 1, so turns cycle 1, 2, 3, 1. Inputs 4
            // and 5 map to seats 2 and 3, and 0 maps to seat 1. Any input below 0 or from 6 up
            // logs an error and returns null.
            posi ++;

            if (posi > 3)
            {
                posi = posi % 4 + 1;
            }
            if (posi == 1) return playerA;
            else if(posi == 2)return playerB;
            else if (posi == 3) return playerC;
            else Debug.LogError("输入位置有问题");
            return null;
        }
        public DealPlayer GetPlayer(int posi)
        {
            // Same wrap without the increment, so 4, 5 and 6 name seats 1, 2 and 3. DealQiangDizhu
            // relies on this to look two seats past the opener. Values below 1 or from 7 up log an
            // error and return null.
            if (posi > 3)
            {
                posi = posi % 4 + 1;
            }
            if (posi == 1) return playerA;
            else if (posi == 2) return playerB;
            else if (posi == 3) return playerC;
            else Debug.LogError("输入位置有问题" + posi);
            return null;
        }

        /// <summary>
        /// 获得我的牌
        /// </summary>
        /// <returns></returns>
        public List<int> GetPokerList()
        {
            // Returns the human's live list itself, so any change the caller makes shows up in
            // playerA's hand.
            return playerA.pokerIDList;
        }

        /// <summary>
        /// 我出牌
        /// </summary>
        public void AChuPai(List<int> list)
        {
            // drive receives only the boolean that playerA.PlayCard returns for these ids.
            bool isOk= playerA.PlayCard(list);
            drive.ChuPaiResult(isOk);
        }

        /// <summary>
        /// 仍牌给所有人看
        /// </summary>
        /// <param name="posi"></param>
        /// <param name="list"></param>
        public void ChuPai(int posi, List<int> list)
        {
            drive.ChuPai(posi, list, lastpokerResult);
            DealPlayer dealPlayer = GetPlayer(posi);
            // An empty hand ends the round, otherwise the next seat plays. The human wins when
            // their landlord flag matches the finisher's, and both opponents' hands are then
            // shown.
            if (dealPlayer.cards.Count == 0)
            {
                drive.ShowWinAccount(playerA.isDiZhu == dealPlayer.isDiZhu);
                //让别人显示明牌
                drive.UpdataSetOtherMingpaiPoker(playerB.thisPosi, playerB.HandPokerID);
                drive.UpdataSetOtherMingpaiPoker(playerC.thisPosi, playerC.HandPokerID);
            }
            else GetNextPlayer(posi).DealCard();
        }
        /// <summary>
        /// 处理是否抢地主
        /// </summary>
        /// <param name="posi"></param>
        public void DealQiangDizhu(int dealPosi,bool qiang)
        {
            drive.ShowQiangDiZhuRe(dealPosi, qiang);
            DealPlayer deal = GetPlayer(dealPosi);

            // A second yes from a player who has already bid once settles the landlord at once.
            if (qiang && deal.qiangdiZiCount >= 1)
            {
                dizhu = deal;
                ConDiZhu();                
                return;
            }

            // Every answer counts as one response. A yes raises the player's count, and a no sets
            // it to -1, which drops that player from the checks below because they test only
            // counts above 0.
            qiangCount++;
            if (qiang) deal.qiangdiZiCount++;
            else deal.qiangdiZiCount = -1;

            // After three responses the seats are scanned from the opener. For example, if seat 1
            // says yes, seat 2 no and seat 3 yes, seat 1 is asked again. A yes then makes seat 1
            // landlord through the check above, while a no rescans and seat 3 wins as the sole
            // bidder.
            if (qiangCount >= 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (GetPlayer(jiaoStartPosi+i).qiangdiZiCount > 0)
                    {
                        if (GetPlayer(jiaoStartPosi + i+1).qiangdiZiCount > 0 || GetPlayer(jiaoStartPosi + i + 2).qiangdiZiCount > 0)
                        {
                            GetPlayer(jiaoStartPosi + i).QianDiZhu(QiangDizhuTime);
                        }
                        else
                        {
                            dizhu = GetPlayer(jiaoStartPosi + i);
                            ConDiZhu();
                        }
                        break;
                    }
                    // Reached only when none of the three seats has a count above 0, because
                    // finding a bidder breaks out first. The cards are then dealt again.
                    if (i >= 2)
                    {
                        DealPoker();
                    }
                }

            }
            else GetNextPlayer(dealPosi).QianDiZhu(QiangDizhuTime);
        }

        //确定地主
        public void ConDiZhu()
        {
            // Every player is told the landlord's seat, and play starts three seconds later.
            playerA.SetDiZhu(dizhu.thisPosi);
            playerB.SetDiZhu(dizhu.thisPosi);
            playerC.SetDiZhu(dizhu.thisPosi);
            drive.StartCoroutine(StartTimmer(3, StartDeal));
        }

        void StartDeal()
        {
            // The last play is reset to Nothing with the landlord as its owner before the landlord
            // is asked to play first.
            lastpokerResult.pokerGroupType = PokerGroup.Nothing;
            lastpokerResult.playerDealID = dizhu.thisPosi;
            dizhu.DealCard();
        }
        /// <summary>
        /// 显示不出牌
        /// </summary>
        /// <param name="posi"></param>
        public void DealBuChu(int posi)
        {
            // A pass hands the turn to the next seat and leaves lastpokerResult as it was.
            drive.DealBuChu(posi);
            GetNextPlayer(posi).DealCard();
        }
        /// <summary>
        /// 获取出牌提示
        /// </summary>
        /// <returns></returns>
        public List<int> GetDealHint()
        {
           return playerA.DealHint();            
        }
    }
}
