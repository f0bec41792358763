/*
 * Models one seat at a three-seat landlord card table. It holds the seat's hand, judges whether a
 * set of card ids forms a legal group that beats the last play, and, for AI seats, bids and plays
 * after a one-second coroutine delay. Hand cards are DDZ_Card objects recycled through a private
 * queue, so SortPoker, PlayCard and GetPokerGroupForID all draw from and return to that one pool.
 * FindPokerType refills a single shared PokerTypeList, so each call overwrites the previous
 * grouping. Each accepted play is written into deal.lastpokerResult, which the next seat's
 * DealCard and FindDealCard read to choose between a free lead and a follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DDZ {

    public class DealPlayer {
        /// <summary>
        /// Where the landlord sits relative to this seat; SetDiZhu sets it once the landlord is
        /// known.
        /// </summary>
        public enum DiZhuPosiType {
            self,   //自己是地主
			next,// 下手
			last// 上手
        }

        /// <summary>
        /// Looked up on every access rather than stored, so it always refers to whatever
        /// DDZ_LocalDrive.instance holds at call time.
        /// </summary>
        private DDZ_LocalDrive drive
        {
            get { return DDZ_LocalDrive.instance; }
        }
        /// <summary>玩家信息</summary>
        #region player information

        /// <summary>玩家名称</summary>
        public string name;
        /// <summary>玩家积分</summary>
        public int score;
        /// <summary>是否是地主</summary>
        public bool isDiZhu;
        /// <summary>AI机器人</summary>
        public bool _AI;
        /// <summary>座位信息</summary>
        public int thisPosi;
        /// <summary>抢过地主几次了</summary>
        public int qiangdiZiCount;
        /// <summary>有没有明牌</summary>
        public bool isMingPai;
		
		public DiZhuPosiType diZhuPosiT;//地主的座位类型来判断是哪家的座位
        #endregion
        /// <summary>所有的卡牌</summary>
        #region card and pokerID

        /// <summary>庄家纸牌id队列</summary>
        public List<int> pokerIDList = new List<int>();
        /// <summary>废弃的对象存放的队列</summary>
        private Queue<DDZ_Card> cardQueue = new Queue<DDZ_Card>();
        /// <summary>再mainRoot控制的时候使用的手牌队列</summary>
        public List<DDZ_Card> cards = new List<DDZ_Card>();
        /// <summary>手牌的id</summary>
        private List<int> _HandPokerID = new List<int>();
        /// <summary>手牌id的属性</summary>
        public List<int> HandPokerID
        {
            get
            {
                // Rebuilt from cards on every read into one reused list, so a caller holding the
                // returned list sees it change on the next read; with an empty hand the list comes
                // back empty.
                _HandPokerID.Clear();
                if (cards.Count > 0)
                {
                    for (int i = 0; i < cards.Count; i++)
                    {
                        _HandPokerID.Add(cards[i].id);
                    }
                }
                return _HandPokerID;
            }
        }
        #endregion
        /// <summary>玩家出牌id临时变量</summary>
        private List<int> playCardTemp = new List<int>();
        /// <summary>玩家提示</summary>
        private List<int> dealHintPoker = new List<int>();
        /// <summary>判断玩家出牌类型</summary>
        private List<DDZ_Card> judgeCards = new List<DDZ_Card>();

        //这个是卡牌的分类保存
        #region Poker count

        private List<DDZ_Card> c_allCard = new List<DDZ_Card>();
        /// <summary>单牌</summary>
        private List<DDZ_Card> c_A = new List<DDZ_Card>();
        /// <summary>二张一样的牌</summary>
        private List<DDZ_Card> c_AA = new List<DDZ_Card>();
        /// <summary>3张一样的牌</summary>
        private List<DDZ_Card> c_AAA = new List<DDZ_Card>();
        /// <summary>4张一样的牌</summary>
        private List<DDZ_Card> c_AAAA = new List<DDZ_Card>();
        /// <summary>王牌</summary>
        private List<DDZ_Card> c_TwoJoker = new List<DDZ_Card>();

        #endregion

        /// <summary>
        /// The only grouping object FindPokerType hands out; its lists are the c_ lists above,
        /// linked on first use.
        /// </summary>
        private PokerTypeList ptl = new PokerTypeList();

        /// <summary>最终出的牌</summary>
        private List<DDZ_Card> findDealCard = new List<DDZ_Card>();
        /// <summary>是不是没有上一家的大出牌牌，这样就可以出牌了</summary>
        private bool buchu;
        /// <summary>
        /// Holds the hand grouping for FindDealCard, but it is the same object as ptl, so any later
        /// FindPokerType call, including the one inside PlayCard, replaces its contents.
        /// </summary>
        private PokerTypeList allPokerlist;
        /// <summary>
        /// The table this seat plays at; PlayCard, SetDiZhu, DealCard and the AI code read and
        /// write its shared state, and the parameterless constructor leaves it null.
        /// </summary>
        private DDZ_CardDeal deal;

        public DealPlayer()
        {
        }
        public DealPlayer(DDZ_CardDeal _deal)
        {
            this.deal = _deal;
        }
        /// <summary>开始发牌,通知前台进行发牌动画</summary>
        public void DisposeCard()
        {
            // A new deal resets the bid count before the hand is rebuilt.
            qiangdiZiCount = 0;
            // pokerIDList must already hold this seat's ids; SortPoker turns them into card
            // objects and reorders the list to match.
            SortPoker();
            // Only the human seat gets the full deal; other seats show a card count, and their ids
            // only when the hand is open.
            if (!_AI)
            {
                drive.DealPoker();
            }
            else
            {
                if (!isMingPai)//当机器人没有明牌的情况下，隐藏他们的手牌
                {
                    drive.DealOtherPlayerPoker(thisPosi, pokerIDList.Count, null);
                }
                else
                {
					drive.DealOtherPlayerPoker(thisPosi, pokerIDList.Count, pokerIDList);
                }
            }
        }
        /// <summary>把栈中的对象放进队列</summary>
        private void SortPoker()
        {
            DDZ_Card card = null;
            // Every card object of the previous hand goes back to the pool before new ones are
            // drawn, so spare objects are kept for reuse.
            if (cards.Count > 0)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    cardQueue.Enqueue(cards[i]);
                }
                cards.Clear();
            }
            // One pooled card per id, relabelled by ResetCardInfo.
            for (int i = 0; i < pokerIDList.Count; i++)
            {
                card = GetCard();
                card.ResetCardInfo(pokerIDList[i]);
                cards.Add(card);
            }
            // The cards' own ordering puts higher grades first and the lowest card last, which
            // CardIsContinuous and the lead search in FindDealCard depend on.
            cards.Sort();
            // Writes the sorted order back, so pokerIDList[i] and cards[i] name the same card
            // afterwards.
            for (int i = 0; i < cards.Count; i++)
            {
                pokerIDList[i] = cards[i].id;
            }
        }
        /// <summary>初始化一张牌</summary>
        private DDZ_Card GetCard()
        {
            DDZ_Card card;
            // Reuses a pooled object when one is free; a new one is made only when the pool is
            // empty.
            if (cardQueue.Count > 0)
                card = cardQueue.Dequeue();
            else
                card = new DDZ_Card();//小心这里制造了垃圾对象  剩余的C#对象不再被使用时 由gc
            return card;
        }

        /// <summary>出牌</summary>
        public bool PlayCard(int cardId)
        {
            // Both convenience overloads copy ids into playCardTemp, so the list passed on to
            // PlayCard and then to deal.ChuPai is this reused buffer.
            playCardTemp.Clear();
            playCardTemp.Add(cardId);
            return PlayCard(playCardTemp);
        }

		/// <summary>出牌</summary>
		public bool PlayCard(List<DDZ_Card> CardID)
		{
			playCardTemp.Clear();
			for (int i = 0; i < CardID.Count; i++) {
				playCardTemp.Add(CardID[i].id);
			}
            return PlayCard(playCardTemp);
        }


        public bool PlayCard(List<int> pokerID)
        {
            // A wrong count is only logged; the ids still go on to be judged.
            if (pokerID.Count < 0 || pokerID.Count > cards.Count)
            { Debug.LogError("请求出牌的个数量不对"); }
            int count = 0;
            // The ids are judged as a group before the hand is touched, so a rejected play leaves
            // the cards unchanged.
            PokerGroupResult pokerGroupResult = GetPokerGroupForID(pokerID);
            if (pokerGroupResult.pokerGroupType == PokerGroup.Error)//如果不符合防止规则，直接不出牌
            {
                return false;
            }
            // CompareTo must be positive: against Nothing any legal group passes; otherwise the
            // group needs the same type and length with a higher grade, or must be a bomb against
            // a non-bomb.
            if (pokerGroupResult.CompareTo(deal.lastpokerResult) <= 0)//当判断自己的牌不比上家的牌大的时候
            {
                return false;
            }
            //当牌符合规则的时候
            for (int i = 0; i < pokerID.Count; i++)
            {
                // Each requested id removes the first hand card carrying it, and the removed
                // object goes back to the pool.
                for (int j = 0; j < cards.Count; j++)
                {
                    if (count == pokerID.Count)
                    {
                        break;
                    }
                    if (cards[j].id == pokerID[i])
                    {
                        //这里是因为一个Card对象对应的只是一个牌的id 且与牌的权值是静态绑定的 而且出牌牌数量从多变少的 所以从场上拿出玩家不出的牌 放入牌池 为玩家反回的牌提供原料
                        cardQueue.Enqueue(cards[j]);
                        cards.Remove(cards[j]);
                        count++;
                        break;
                    }
                }

            }
            // Ids missing from the hand are only logged; the play is still recorded below.
            if (pokerID.Count != count)
            {
                Debug.LogError("要出的牌有误，有一些牌在手牌里面没有！要出的个数" + pokerID.Count + "计算的个数" + count);
			}
            // The result is copied into the table, then stamped with this seat, which DealCard
            // later uses to notice that every other seat passed.
            deal.lastpokerResult = pokerGroupResult;
            deal.lastpokerResult.playerDealID = thisPosi;
            // deal.ChuPai receives the same id list the caller passed in.
            deal.ChuPai(thisPosi,pokerID);
            return true;
        }
        /// <summary>获取玩家给的几张牌</summary>
        public List<int> DealHint()
        {
            // Returns the AI's choice as ids in one reused list; when no play is found the list is
            // empty, and the next DealHint call overwrites it.
            dealHintPoker.Clear();
            List<DDZ_Card> hintID = FindDealCard();
            if (hintID != null)
                for (int i = 0; i < hintID.Count; i++)
                {
                    dealHintPoker.Add(hintID[i].id);
                }
            return dealHintPoker;
        }
        /// <summary>判断出牌的类型</summary>
        public PokerGroupResult GetPokerGroupForID(List<int> id)
        {
            // Builds throwaway card objects from the ids, groups them with FindPokerType and tests
            // the group counts against each shape in turn; the first matching branch decides, so
            // the order of the else-if chain matters. Example: two triples of neighbouring grades
            // plus two unrelated singles give 2 + 0 * 2 = 2 in the three-with-one branch, so the
            // result is AAAB with length 2 and the higher triple's grade.
            PokerGroupResult r;
            r = new PokerGroupResult();
            // Cards from the previous judgement go back to the pool first, so judgeCards only ever
            // holds the current ids.
            if (judgeCards.Count > 0)
            {
                for (int i = 0; i < judgeCards.Count; i++)
                {
                    cardQueue.Enqueue(judgeCards[i]);
                }
            }
            judgeCards.Clear();
            for (int i = 0; i < id.Count; i++)
            {
                DDZ_Card card = GetCard();
                card.ResetCardInfo(id[i]);
                judgeCards.Add(card);
            }

            // pokerlist is the shared ptl, so this replaces any hand grouping FindDealCard made
            // earlier.
            PokerTypeList pokerlist = FindPokerType(judgeCards);
            //判断出来的牌为1张的时候
            if (judgeCards.Count == 1)
            {
                r.pokerGroupType = PokerGroup.A;
                r.length = 1;
                r.grade = judgeCards[0].grade;

            }
            //当出来的牌为2张的时候 或 2张一样或者出的是王炸
            else if (judgeCards.Count == 2)
            {
                // Two cards forming the joker pair make the rocket, stored as a Bomb of length 1
                // so CompareTo lets it beat every non-bomb.
                if (pokerlist._TwoJoker.Count > 0)
                {
                    r.pokerGroupType = PokerGroup.Bomb;
                    r.length = 1;
                    r.grade = judgeCards[0].grade;
                }
                else if (judgeCards[0].numType == judgeCards[1].numType)
                {
                    r.pokerGroupType = PokerGroup.AA;
                    r.length = 1;
                    r.grade = judgeCards[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }
            //王炸不能带牌
            else if (pokerlist._TwoJoker.Count > 0)
            {
                // Both jokers go out only alone, as the rocket above. With any other card they
                // form none of the groups below.
                r.pokerGroupType = PokerGroup.Error;
            }
            //5张单牌
            else if (pokerlist._A.Count >= 5 && pokerlist._AA.Count == 0 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 0)
            {
                // Five or more singles with nothing else form a straight only if CardIsContinuous
                // accepts them; that call sorted the list high to low, so element 0 gives the top
                // grade.
                if (CardIsContinuous(pokerlist._A))
                {
                    r.pokerGroupType = PokerGroup.ABCDE;
                    r.length = pokerlist._A.Count;
                    r.grade = pokerlist._A[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }
            //3双以上不同的对子
            else if (pokerlist._A.Count == 0 && pokerlist._AA.Count > 0 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 0)
            {
                // A lone pair was already caught by the two-card branch, so this branch needs
                // three or more consecutive pairs; two pairs are rejected.
                if (pokerlist._AA.Count >= 3 && CardIsContinuous(pokerlist._AA))
                {
                    r.pokerGroupType = PokerGroup.AA;
                    r.length = pokerlist._AA.Count;
                    pokerlist._AA.Sort();
                    r.grade = pokerlist._AA[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }
            //2个以上不同的3个
            else if (pokerlist._A.Count == 0 && pokerlist._AA.Count == 0 && pokerlist._AAA.Count > 0 && pokerlist._AAAA.Count == 0)
            {
                // Triples alone: one triple or a consecutive run of them, with no minimum length.
                if (CardIsContinuous(pokerlist._AAA))
                {
                    r.pokerGroupType = PokerGroup.AAA;
                    r.length = pokerlist._AAA.Count;
                    pokerlist._AAA.Sort();
                    r.grade = pokerlist._AAA[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }
            //3带2 飞机
            else if (pokerlist._A.Count == 0 && pokerlist._AA.Count >= 1 && pokerlist._AAA.Count >= 1 && pokerlist._AAAA.Count == 0)
            {
                // Each triple must carry exactly one pair, so for example three triples with two
                // pairs are rejected.
                if (pokerlist._AA.Count == pokerlist._AAA.Count && CardIsContinuous(pokerlist._AAA))
                {
                    r.pokerGroupType = PokerGroup.AAABB;
                    r.length = pokerlist._AAA.Count;
                    pokerlist._AAA.Sort();
                    r.grade = pokerlist._AAA[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }
            //3带1 飞机
            else if (pokerlist._AAA.Count >= 1 && pokerlist._AAAA.Count == 0)
            {
                // Kickers are counted as cards, a pair as two, and must equal the number of
                // triples. Example: three consecutive triples with one single and one pair give 1
                // + 1 * 2 = 3, so the group is AAAB of length 3.
                if ((pokerlist._A.Count + pokerlist._AA.Count * 2) == pokerlist._AAA.Count && CardIsContinuous(pokerlist._AAA))
                {
                    r.pokerGroupType = PokerGroup.AAAB;
                    r.length = pokerlist._AAA.Count;
                    pokerlist._AAA.Sort();
                    r.grade = pokerlist._AAA[0].grade;
                }
                else
                {
                    r.pokerGroupType = PokerGroup.Error;
                }
            }

            //炸弹
            else if (pokerlist._A.Count == 0 && pokerlist._AA.Count == 0 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 1)
            {
                // A four with nothing else is a bomb; its length is 1 like the rocket, so two
                // bombs compare by grade.
                r.pokerGroupType = PokerGroup.Bomb;
                r.length = pokerlist._AAAA.Count;
                r.grade = pokerlist._AAAA[0].grade;
            }
            //4带2  加上2个单牌或一对
            else if (pokerlist._A.Count == 2 && pokerlist._AA.Count == 0 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 1
                || pokerlist._A.Count == 0 && pokerlist._AA.Count == 1 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 1)
            {
                // A four with two singles and a four with one pair both count as four-with-two.
                r.pokerGroupType = PokerGroup.AAAABC;
                r.length = pokerlist._AAAA.Count;
                r.grade = pokerlist._AAAA[0].grade;
            }
            //4带2 加上2个对牌
            else if (pokerlist._A.Count == 0 && pokerlist._AA.Count == 2 && pokerlist._AAA.Count == 0 && pokerlist._AAAA.Count == 1)
            {
                r.pokerGroupType = PokerGroup.AAAABBCC;
                r.length = pokerlist._AAAA.Count;
                r.grade = pokerlist._AAAA[0].grade;
            }
            else
            {
                r.pokerGroupType = PokerGroup.Error;
            }
            return r;
        }


        /// <summary>查看卡牌是否是连续</summary>
        public bool CardIsContinuous(List<DDZ_Card> card)
        {
            // An empty list is an error, and one group is always a run. Otherwise, after sorting,
            // the first group must be at most grade 12 and at least the group count, and each
            // group must be exactly one grade above the next.
            bool isContinuous = true;
            if (card.Count <= 0)
            {
                Debug.LogError("类别数组个数不对" + card.Count);
                isContinuous = false;
                return false;
            }
            else
            {
                // Sorting reorders the caller's list in place, which GetPokerGroupForID relies on
                // when it reads element 0 as the top grade. Example: grades 9, 8, 7, 6, 5 give 9 -
                // 5 = 4 >= 0 and 9 <= 12, and every step is one, so the run is accepted.
                card.Sort();
                if (card.Count == 1)
                {
                    isContinuous = true;
                }
                else if (card[0].grade - card.Count >= 0 && card[0].grade <= 12)
                {
                    for (int i = 0; i < card.Count - 1; i++)
                    {
                        if (card[i].grade != card[i + 1].grade + 1 && card.Count > 1)
                        {
                            isContinuous = false; break;
                        }
                    }
                }
                else
                {
                    isContinuous = false;
                }
                return isContinuous;
            }

        }

        /// <summary>查看能够出牌的卡牌的类型 逐个归类</summary>
        public PokerTypeList FindPokerType(List<DDZ_Card> f_card)
        {
            // On the first call the shared object is wired to this seat's own lists; every call
            // then clears and refills them, so the same object is returned each time.
            if (ptl._A == null)
            {
                ptl._allCard = c_allCard;
                ptl._A = c_A;
                ptl._AA = c_AA;
                ptl._AAA = c_AAA;
                ptl._AAAA = c_AAAA;
                ptl._TwoJoker = c_TwoJoker;
            }
            ptl.Clear();
            int sameCount = 0;
            for (int i = 0; i < f_card.Count; i++)
            {
                // Only the first card of each value is counted. Cards that ContainsOf reports as
                // already grouped get sameCount = 0 and are not added, so each group list holds one
                // representative card per group.
                sameCount = 0;
                if (!ptl.ContainsOf(f_card[i]))
                {
                    sameCount = 1;
                    // Counts this card plus later cards of the same value; two cards of grade 14
                    // or higher also count together. Example: a hand with three cards of one value
                    // counts 3 at the first of them and files that card in _AAA, while the other
                    // two are skipped.
                    for (int j = i + 1; j < f_card.Count; j++)
                    {
                        //主宰牌的数字相同的时候或 等级相同的时候
                        if (f_card[i].numType == f_card[j].numType && j > i || f_card[i].grade >= 14 && f_card[j].grade >= 14)
                        {
                            sameCount++;
                        }
                    }
                }
                if (sameCount == 1)
                {
                    ptl._A.Add(f_card[i]);
                }
                else if (sameCount == 2)
                {
                    // Two high cards form the joker pair, kept apart from ordinary pairs so
                    // GetPokerGroupForID can treat it as the rocket; a lone joker lands in _A.
                    if (f_card[i].grade >= 14)
                    {
                        ptl._TwoJoker.Add(f_card[i]);
                    }
                    else
                    {
                        ptl._AA.Add(f_card[i]);
                    }
                }
                else if (sameCount == 3)
                {
                    ptl._AAA.Add(f_card[i]);
                }
                else if (sameCount == 4)
                {
                    ptl._AAAA.Add(f_card[i]);
                }
                else if (sameCount > 4)
                {
                    Debug.LogError(string.Format("一副牌不会有{0}张相同的牌", sameCount));
                }
            }


            return ptl;
        }

        /// <summary>叫地主 抢地主</summary>
        public void QianDiZhu(int time)
        {
			// The drive shows the bidding countdown for every seat; AI seats also schedule their
			// own answer.
			drive.StartQiangDiZhu(thisPosi,time);
            if (_AI)
            {
                AIQianDiZhu();
            }
        }

        //当地主确定的时候
        public void SetDiZhu(int posi)
        {
            if (posi == thisPosi)
            {
                isDiZhu = true;
                diZhuPosiT = DiZhuPosiType.self;
                // The landlord's extra cards are appended to the ids and the whole hand is
                // rebuilt, so pokerIDList and cards stay in step.
                for (int i = 0; i < deal.dizhuPoker.Length; i++)
                {
                    pokerIDList.Add(deal.dizhuPoker[i]);
                }
                SortPoker();
                if (!_AI)
                {
                    drive.DealDiZhuPoker(pokerIDList, deal.dizhuPoker);
                }
                else
                {
                    // An AI landlord's hand is redrawn only when it is open.
                    if (isMingPai)
                    {
                        drive.UpdataSetOtherMingpaiPoker(thisPosi, pokerIDList);
                    }
                }
                //在本地驱动中会有重复的方法，但是为了保证代码的健壮性还是一定要写
                drive.SetDizhuPoker(posi, deal.dizhuPoker);
            }
            else
            {
                isDiZhu = false;
				//当当前玩家不是是地主玩家的时候
                posi++;
                // Seats run 1 to 3 here: adding one and wrapping 4 to 0 and then to 1 gives the
                // seat after the landlord. Example: landlord at 3 gives 4, then 0, then 1, so seat
                // 1 becomes next and seat 2 last.
                posi %= 4;
                if (posi == 0)
                {
                    posi = 1;
                }
                //当叫地主的玩家，地主玩家不是自己的时候判断是地主玩家的上家还是下家
                if (posi == thisPosi)
                {
                    diZhuPosiT = DiZhuPosiType.next;
                }
                else
                {
                    diZhuPosiT = DiZhuPosiType.last;
                }
            }
        }
        /// <summary>出牌</summary>
        public void DealCard()
        {
            // Marks this seat as the one to act before anything else reads the table.
            deal.nowDealPlayer = thisPosi;
            // If the last recorded play is this seat's own, every other seat passed, so the turn
            // is a free lead and the stored type becomes Nothing.
            if (deal.lastpokerResult.playerDealID == this.thisPosi)
            {
                deal.lastpokerResult.pokerGroupType = PokerGroup.Nothing;
            }
            if (!_AI)
            {
                // The human seat gets the timer plus a flag saying whether the turn is a free
                // lead.
                drive.StartChuPai(deal.lastpokerResult.pokerGroupType == PokerGroup.Nothing, deal.chuPaiWaitTime);
            }
            else
            {
                // The coroutine waits one second before choosing, so OtherWaitChuPai runs first
                // and the AI's play or pass arrives after the countdown has started.
                AIDealCard();
                drive.OtherWaitChuPai(thisPosi,deal.chuPaiWaitTime);
            }
        }

        #region AI 驱动
        /// <summary>AI抢地主</summary>
        private void AIQianDiZhu()
        {
            // Coroutines run on the drive because this class is not a MonoBehaviour.
            drive.StartCoroutine(AIQianDiZhuIE());
        }
        private IEnumerator AIQianDiZhuIE()
        {
            yield return new WaitForSeconds(1);
            // The AI always answers true, without looking at its hand.
            deal.DealQiangDizhu(thisPosi, true);
        }

        /// <summary>AI出牌</summary>
        private void AIDealCard()
        {
            drive.StartCoroutine(AIDealCardIE());

        }
        private IEnumerator AIDealCardIE()
        {
            yield return new WaitForSeconds(1);
            // A null choice and a choice that PlayCard refuses both end in a pass through
            // deal.DealBuChu.
            List<DDZ_Card> fd = FindDealCard();
            if (fd != null)
            {
                if (!PlayCard(fd))
                {
                    deal.DealBuChu(thisPosi);
                }
            }
            else
            {
                deal.DealBuChu(thisPosi);
            }
        }
        /// <summary>找出应该出的卡牌</summary>
        private List<DDZ_Card> FindDealCard()
        {
            // Returns either findDealCard or a fresh FindAll list, which later calls reuse or
            // replace.
            findDealCard.Clear();
            // The seat that made the last play, read below for its landlord flag.
            DealPlayer playerDeal = deal.GetPlayer(deal.lastpokerResult.playerDealID);
            allPokerlist = FindPokerType(cards);//找出自己的卡牌里每种类型的牌
            // Same free-lead reset as in DealCard, so a hint request also treats this seat's own
            // last play as a lead.
            if (deal.lastpokerResult.playerDealID == this.thisPosi)
            {
                deal.lastpokerResult.pokerGroupType = PokerGroup.Nothing;
            }
            //如果上一个出牌的牌不是0,上一个玩家也不是地主,那么出牌的玩家也不是地主玩家的话，同时上一个出牌的牌值大于等于12的时候 不出牌
            if (deal.lastpokerResult.pokerGroupType != PokerGroup.Nothing && !isDiZhu && !playerDeal.isDiZhu && deal.lastpokerResult.grade >= 12)
            {
                return null;
            }
            //当上一次出的牌为nothing的时候  2 3 4 5
            if (deal.lastpokerResult.pokerGroupType == PokerGroup.Nothing)
            {
                // Free lead: find the lowest card that is not part of a four, then lead it as a
                // single, pair or triple, adding kickers when triples are plentiful.
                DDZ_Card minCard;
                bool noBomb = false;
                int cardType = 0;
                int maxTemp = 0;
                do
                {   maxTemp++;
                    // The sorted hand puts the lowest card last, so the lead starts from there and
                    // steps up past the cards of a four.
                    minCard = cards[cards.Count - maxTemp];
                    cardType = allPokerlist.ContainsOfList(minCard);
                    // Every card of that grade goes out when the hand is exactly one four, or when
                    // no singles, pairs or triples remain, leaving only fours and the joker pair.
                    if (cardType == 4 && cards.Count == 4 || (allPokerlist.aCount == 0 && allPokerlist.aaCount == 0 && allPokerlist.aaaCount == 0))
                    {
                        List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == minCard.grade; });
                        noBomb = false;
                        return _card;
                    }
                    // Loop again only while the chosen card belongs to a four.
                    noBomb = cardType == 4;
                    if (maxTemp>15)
                    {
                        Debug.LogError("找不是炸弹最小牌出出错，进入死循环");
                    }
                } while (noBomb);

                //单牌
                if (cardType == 1)
                {
                    // When there are at least as many triples as singles and pairs together, the
                    // lowest triple, last in the high-first list, goes out with this single as
                    // three-with-one. Example: one triple and one single give 1 + 0 <= 1, so both
                    // leave together.
                    if (allPokerlist.aaaCount > 0 && (allPokerlist.aCount + allPokerlist.aaCount) <= allPokerlist.aaaCount)//3带1
                    {
                        List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == allPokerlist._AAA[allPokerlist.aaaCount - 1].grade; });
                        _card.Add(minCard);
                        return _card;
                    }

                    findDealCard.Add(minCard);
                    return findDealCard;
                }
                //对牌
                else if (cardType == 2)
                {
                    // The same count test attaches the lowest triple to this pair as
                    // three-with-two.
                    if (allPokerlist.aaaCount > 0 && (allPokerlist.aCount + allPokerlist.aaCount) <= allPokerlist.aaaCount)//3带2
                    {
                        List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == allPokerlist._AAA[allPokerlist.aaaCount - 1].grade; });
                        _card.AddRange(cards.FindAll(p => { return p.grade == minCard.grade; }));
                        return _card;
                    }
                    return cards.FindAll(p => { return p.grade == minCard.grade; });
                }
                //三张
                else if (cardType == 3)
                {
                    // groupG picks the kicker grade, and -1 means the triple is led bare. With
                    // both singles and pairs, the higher of the lowest single and the lowest pair
                    // wins, and every card of that grade joins the triple. Example: lowest single
                    // grade 4 and lowest pair grade 6 give 6, so the pair is attached.
                    int groupG = 17;
                    if (allPokerlist.aCount == 0 && allPokerlist.aaCount == 0)
                    {
                        groupG = -1;
                    }
                    if (allPokerlist.aCount > 0)
                    {
                        groupG = allPokerlist._A[allPokerlist.aCount - 1].grade;
                    }
                    if (allPokerlist.aaCount > 0)
                    {
                        int t = allPokerlist._AA[allPokerlist.aaCount - 1].grade;
                        groupG = groupG > t ? groupG : t;//选项出最大的牌，看没有没有比3个牌大的权值的牌，避免出牌规则错误；
                    }

                    List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == minCard.grade; });
                    if (groupG != -1)
                    {
                        _card.AddRange(cards.FindAll(p => { return p.grade == groupG; }));
                    }
                    return _card;
                }
            }
            //(如果上一手牌牌型为Single单张)那么查san
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.A)
            {
                // GetConformCard gives the lowest single above the last grade; when there is none,
                // buchu is set and control falls through to the final null.
                DDZ_Card conformCard = allPokerlist.GetConformCard(1, deal.lastpokerResult.grade);
                if (conformCard == null)//找不到符合的要去上一只玩家牌大的牌就放弃出牌
                {
                    buchu = true;
                }
                else
                {
                    findDealCard.Add(conformCard);
                    return findDealCard;
                }
            }
            //双牌
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.AA)
            {
                // The same search among pairs; all hand cards of the found grade are returned,
                // which is the pair.
                DDZ_Card conformCard = allPokerlist.GetConformCard(2, deal.lastpokerResult.grade);
                if (conformCard == null)
                {
                    return null;
                }
                else
                {
                    return cards.FindAll(p => { return p.grade == conformCard.grade; });
                }
            }
            //三个
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.AAA)
            {
                // The same search among triples.
                DDZ_Card conformCard = allPokerlist.GetConformCard(3, deal.lastpokerResult.grade);
                if (conformCard == null)
                {
                    return null;
                }
                else
                {
                    return cards.FindAll(p => { return p.grade == conformCard.grade; });
                }
            }
            //三带双
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.AAABB)
            {
                // A higher triple plus the lowest pair; only one triple is chosen, so against a
                // three-with-two run longer than one PlayCard's length comparison refuses it and
                // the AI passes.
                DDZ_Card conformCard = allPokerlist.GetConformCard(3, deal.lastpokerResult.grade);
                if (conformCard == null || allPokerlist.aaCount == 0)
                {
                    return null;
                }
                else
                {
                    List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == conformCard.grade; });
                    _card.AddRange(cards.FindAll(p => { return p.grade == allPokerlist._AA[allPokerlist.aaCount - 1].grade; }));
                    return _card;
                }
            }
            //三带一
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.AAAB)
            {
                // A higher triple plus the lowest single.
                DDZ_Card conformCard = allPokerlist.GetConformCard(3, deal.lastpokerResult.grade);
                if (conformCard == null || allPokerlist.aCount == 0)
                {
                    return null;
                }
                else
                {
                    List<DDZ_Card> _card = cards.FindAll(p => { return p.grade == conformCard.grade; });
                    _card.Add(allPokerlist._A[allPokerlist.aCount - 1]);
                    return _card;
                }
            }
            //炸弹
            else if (deal.lastpokerResult.pokerGroupType == PokerGroup.Bomb && allPokerlist.aaaaCount > 0)
            {
                // Only a higher four answers a bomb; when the hand has no four, the else branch
                // below tries the rocket instead.
                DDZ_Card conformCard = allPokerlist.GetConformCard(4, deal.lastpokerResult.grade);
                if (conformCard == null)
                {
                    return null;
                }
                else
                {
                    return cards.FindAll(p => { return p.grade == conformCard.grade; });
                }
            }
            //其他牌型，用炸弹或王炸来压
            else
            {
                // Any other shape, and a bomb when the hand holds no four, is answered with the
                // lowest four (any grade above -1), else the rocket, else a pass.
                if (allPokerlist.aaaaCount > 0)
                {
                    DDZ_Card conformCard = allPokerlist.GetConformCard(4, -1);
                    if (conformCard == null)
                    {
                        return null;
                    }
                    else
                    {
                        return cards.FindAll(p => { return p.grade == conformCard.grade; });
                    }
                }
                else
                {
                    if (allPokerlist._TwoJokerCount > 0)
                    {
                        // The grouping keeps one joker for the pair, so both are taken from the hand.
                        return cards.FindAll(p => { return p.grade >= 14; });
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            // Reached when a single cannot be beaten, and when a free lead's lowest card has group
            // code 0 or 5, which none of the lead branches handle.
            return null;
        }
        #endregion
    }
    /// <summary>牌的类型结果</summary>
    #region PokerGroupResult

    public struct PokerGroupResult : System.IComparable<PokerGroupResult>
    {
        public PokerGroup pokerGroupType;
        /// <summary>牌的连续长度</summary>
        public int length;
        /// <summary>当前出牌的值  这个是指的什么上家和自己出牌时候值的大小</summary>
        public int grade;
        /// <summary>当前类型的牌的数字 3 4 5 6 7 8 9 10 J O K A </summary>
        public CardNumType numType
        {
            get { return DDZ_Card.GradeGetNumType(grade); }
        }
        /// <summary>
        /// The seat that made the play, set by PlayCard after the copy; DealCard and FindDealCard
        /// compare it with their own seat.
        /// </summary>
        public int playerDealID;
        //这个地方覆盖重写下tostring方法，以免输出的东西不便于理解
        public override string ToString()
        {
            return string.Format("牌型：{0}；连续最大长度：{1}；等级：{2}；牌数字：{3}", pokerGroupType, length, grade, numType);
        }
        /// <summary>
        /// Positive means this group may be played over other. Against Error the result is always
        /// -1 and against Nothing always 1; a bomb beats any non-bomb; otherwise only groups of the
        /// same type and length compare, by grade, and every other mismatch is -1, so two non-bombs
        /// of different shapes never beat each other.
        /// </summary>
        public int CompareTo(PokerGroupResult other)
        {
            int result1 = pokerGroupType.CompareTo(other.pokerGroupType);//比较出牌type的
            int result2 = length.CompareTo(other.length);//比较牌的连续长度
            int result3 = grade.CompareTo(other.grade);//比较牌的等级
            if (other.pokerGroupType == PokerGroup.Error)
            {
                return -1;
            }
            if (other.pokerGroupType == PokerGroup.Nothing)
            {
                return 1;
            }
            //炸弹和其他牌比较的时候
            if (pokerGroupType == PokerGroup.Bomb && other.pokerGroupType != PokerGroup.Bomb)
            {
                return 1;
            }
            //当出牌的类型和连续长度完全相同的时候，比较两个的权值，权值大的为大
            if (result1 == 0 && result2 == 0)
            {
                return result3;
            }
            return -1;
        }

    }
    #endregion
    #region PokerTypeList
    /// <summary>牌的值信息列表的单牌，一样的牌信息列表</summary>
    public class PokerTypeList
    {
        /// <summary>所有的牌</summary>
        public List<DDZ_Card> _allCard;
        /// <summary>单牌的队列</summary>
        public List<DDZ_Card> _A;
        /// <summary>拥有重复的牌的队列</summary>
        public List<DDZ_Card> _AA;
        /// <summary>拥有重复的牌的队列</summary>
        public List<DDZ_Card> _AAA;
        /// <summary>拥有重复的牌的队列</summary>
        public List<DDZ_Card> _AAAA;
        /// <summary>王牌的队列</summary>
        public List<DDZ_Card> _TwoJoker;

        #region 牌的信息
        /// <summary>
        /// Each count reads its list directly, so they throw NullReferenceException until
        /// FindPokerType has assigned the lists.
        /// </summary>
        public int aCount { get { return _A.Count; } }
        public int aaCount { get { return _AA.Count; } }
        public int aaaCount { get { return _AAA.Count; } }
        public int aaaaCount { get { return _AAAA.Count; } }
        public int _TwoJokerCount { get { return _TwoJoker.Count; } }
        #endregion

        /// <summary>清空牌库信息</summary>
        public void Clear()
        {
            // Empties the group lists but leaves _allCard as it is.
            _A.Clear();
            _AA.Clear();
            _AAA.Clear();
            _AAAA.Clear();
            _TwoJoker.Clear();
        }
        public bool ContainsOf(DDZ_Card item)
        {
            // True when a card of the same value is already in any group list, or when item has
            // grade 14 or higher and _TwoJoker holds a card; FindPokerType relies on this to skip
            // repeats of a value it has already grouped.
            bool temp = false;
            temp = _A.Exists(p => { return p.numType == item.numType; });
            if (!temp)
            {
                temp = _AA.Exists(p => { return p.numType == item.numType; });
            }
            if (!temp)
            {
                temp = _AAA.Exists(p => { return p.numType == item.numType; });
            }
            if (!temp)
            {
                temp = _AAAA.Exists(p => { return p.numType == item.numType; });
            }
            if (!temp)
            {
                temp = _TwoJoker.Exists(p => { return p.grade >= 14 ? (item.grade >= 14 ? true : false) : false; });
            }
            return temp;
        }

        /// <summary>检查item的牌在哪个列表</summary>
        public int ContainsOfList(DDZ_Card item)
        {
            // Gives the group code of item's value: 1 single, 2 pair, 3 triple, 4 four, 5 joker
            // pair, 0 when absent; the lists are checked in that order and the first hit wins.
            bool temp = false;
            temp = _A.Exists(p => { return p.numType == item.numType; });
            if (temp)
            {
                return 1;
            }
            temp = _AA.Exists(p => { return p.numType == item.numType; });
            if (temp)
            {
                return 2;
            }
            temp = _AAA.Exists(p => { return p.numType == item.numType; });
            if (temp)
            {
                return 3;
            }
            temp = _AAAA.Exists(p => { return p.numType == item.numType; });
            if (temp)
            {
                return 4;
            }
            temp = _TwoJoker.Exists(p => { return p.grade >= 14 ? (item.grade >= 14 ? true : false) : false; });
            if (temp)
            {
                return 5;
            }
            return 0;
        }
        /// <summary>获取符合条件的牌</summary>
        /// <param name="count">牌重复的样子多少张</param>
        /// <param name="grade">取牌时候的最大权值牌</param>
        public DDZ_Card GetConformCard(int count, int grade)
        {
            // count must be 1 to 4, or list stays null. Built from the sorted hand, the lists run
            // high grade first, so FindLast returns the lowest card above grade. Example: singles
            // of grades 13, 9, 5, 2 with grade 6 give the grade 9 card, and grade -1 gives the
            // lowest card in the list.
            List<DDZ_Card> list = null;
            if (count == 1)
            {
                list = _A;
            }
            else if (count == 2)
            {
                list = _AA;
            }
            else if (count == 3)
            {
                list = _AAA;
            }
            else if (count == 4)
            {
                list = _AAAA;
            }
            return list.FindLast(p => { return p.grade > grade; });
        }
    }
    #endregion
}
