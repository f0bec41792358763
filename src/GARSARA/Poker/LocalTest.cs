using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GARSARA.Poker
{
    /// <summary>
    /// The game's back end on the device (LibAlg.local). It deals from a deck of 54 cards (ids 0-51
    /// and the two wild kings 52 and 53), pays by the payout table that BlueboardNormal shows, runs
    /// the double-up and keeps the jackpots and the coin/score exchange. Each request fills
    /// LibAlg.player and LibAlg.run as the server's reply would, and is answered through LibAlg.Dis*
    /// on the next frame.
    /// </summary>
    public class LocalTest : MonoBehaviour
    {
        public static LocalTest instence;

        const int KING = 52;
        const int DECK = 54;

        /// <summary>
        /// Multiples by CardType, in the columns small, middle and big (odds 0, 1, 2). Five kings
        /// pay as five of a kind.
        /// </summary>
        static readonly int[,] payout = {
            { 0, 0, 0 },        // Disorder
            { 1, 1, 1 },        // SevBetter
            { 2, 2, 2 },        // TwoPairs
            { 3, 3, 3 },        // ThrOfAKind
            { 4, 5, 6 },        // Straight
            { 6, 7, 8 },        // Flush
            { 8, 10, 12 },      // FullHouse
            { 40, 50, 60 },     // FourOfAKind
            { 40, 50, 60 },     // FourOfAKindB
            { 100, 120, 140 },  // StrFlush
            { 300, 400, 500 },  // FiveOfAKind
            { 150, 200, 250 },  // RoyalFlush
            { 300, 400, 500 },  // FiveBars
        };

        List<byte> mDeck = new List<byte>();
        Hand mHand = new Hand();
        int mBet;
        /// <summary>
        /// The double-up card dealt face down, or -1.
        /// </summary>
        int mDouCard = -1;

        void Awake()
        {
            instence = this;
            LibAlg.local = this;
            // 大厅进入: the lobby player's score and name, as DDZ_LocalDrive.StartPoker takes them
            if (UnityNetwork.playShareData.GAME_LOAD_GAME == UnityNetwork.playShareData.GAME_FISH_ATT)
            {
                UnityNetwork.playShareData shareData = UnityNetwork.playShareData.getInstance();
                LibAlg.player.nickname = shareData.play_funs_name;
                LibAlg.player.coin = shareData.play_score;
            }
            // 比倍历史: the cabinet's earlier double-up cards
            for (int i = 0; i < AlgDef.HISTORY_MAX; i++)
            {
                LibAlg.player.doubleHistory[i] = (byte)Random.Range(0, KING + 1);
            }
        }

        IEnumerator Answer(System.Action dis)
        {
            yield return null;
            dis();
        }

        //上分: one_coin_score coins at a time
        public void SendCoinToScore()
        {
            long move = System.Math.Min(LibAlg.player.coin, LibAlg.run.one_coin_score);
            LibAlg.player.coin -= move;
            LibAlg.player.score += move;
            StartCoroutine(Answer(LibAlg.DisCoinToScore));
        }

        //下分: the whole credit
        public void SendScoreToCoin()
        {
            LibAlg.player.coin += LibAlg.player.score;
            LibAlg.player.score = 0;
            StartCoroutine(Answer(() => { if (LibAlg.onScoreToCoin != null) LibAlg.onScoreToCoin(); }));
        }

        /// <summary>
        /// Shuffles and deals five. The bet is already taken off the credit; each pool grows by a
        /// hundredth of it (at least 1).
        /// </summary>
        public void SendOnceCard(int bet)
        {
            mBet = bet;
            mDouCard = -1;
            mDeck.Clear();
            for (int i = 0; i < DECK; i++)
            {
                mDeck.Insert(Random.Range(0, mDeck.Count + 1), (byte)i);
            }
            for (int i = 0; i < AlgDef.CARDS_MAX; i++)
            {
                LibAlg.player.onceCard[i] = Deal();
            }
            mHand.GetHold(LibAlg.player.onceCard);
            LibAlg.player.onceType = mHand.type;
            LibAlg.player.odds = Odds(LibAlg.player.onceCard);

            int feed = Mathf.Max(1, bet / 100);
            LibAlg.player.bonus5K += feed;
            LibAlg.player.bonusRS += feed;
            LibAlg.player.bonusSF += feed;
            LibAlg.player.bonus4K += feed;
            StartCoroutine(Answer(LibAlg.DisOnceCrad));
        }

        /// <summary>
        /// Keeps the cards whose hold byte is 1 and draws the others, then pays bet x multiple, plus
        /// the jackpot of the hand.
        /// </summary>
        public void SendTwiceCard(byte[] hold)
        {
            for (int i = 0; i < AlgDef.CARDS_MAX; i++)
            {
                LibAlg.player.twiceCard[i] = hold[i] > 0 ? LibAlg.player.onceCard[i] : Deal();
            }
            mHand.GetHold(LibAlg.player.twiceCard);
            LibAlg.player.twiceType = mHand.type;
            LibAlg.player.odds = Odds(LibAlg.player.twiceCard);
            LibAlg.player.win = mBet * payout[(int)mHand.type, LibAlg.player.odds] + Jackpot(mHand.type);
            StartCoroutine(Answer(LibAlg.DisTwiceCrad));
        }

        /// <summary>
        /// LibAlg.SendWinScore adds the win to the score itself. A double-up card still face down is
        /// shown.
        /// </summary>
        public void SendWinScore()
        {
            if (mDouCard >= 0)
            {
                LibAlg.player.doubleCards[4, 0] = (byte)mDouCard;
            }
            mDouCard = -1;
        }

        /// <summary>
        /// Deals the double-up card face down (0-51, or 52 the king). Type 0 opens no double.
        /// </summary>
        public void SendDouType(int type)
        {
            if (type <= 0 || LibAlg.player.win <= 0)
            {
                return;
            }
            mDouCard = Random.Range(0, KING + 1);
            StartCoroutine(Answer(LibAlg.DisDouType));
        }

        /// <summary>
        /// A to 6 is small and 8 to K big; a 7 loses either guess and the king wins either. A right
        /// guess doubles the win, a wrong one loses it. The card goes to the front of the history.
        /// </summary>
        public void SendDouOpen(bool small)
        {
            int card = mDouCard;
            int value = card % 13 + 1;
            bool won = card == KING || (small ? value < 7 : value > 7);
            mDouCard = -1;
            LibAlg.player.win = won ? LibAlg.player.win * 2 : 0;
            LibAlg.player.douPassFlag = won;
            LibAlg.player.doubleCards[4, 0] = (byte)card;
            for (int i = AlgDef.HISTORY_MAX - 1; i > 0; i--)
            {
                LibAlg.player.doubleHistory[i] = LibAlg.player.doubleHistory[i - 1];
            }
            LibAlg.player.doubleHistory[0] = (byte)card;
            StartCoroutine(Answer(LibAlg.DisDouOpen));
        }

        //一局结束（没有得分）
        public void SendsendSlotStart()
        {
            mBet = 0;
            mDouCard = -1;
        }

        //退出: the credit goes back to the coins
        public void ExitGame()
        {
            LibAlg.player.coin += LibAlg.player.score;
            LibAlg.player.score = 0;
        }

        byte Deal()
        {
            byte card = mDeck[mDeck.Count - 1];
            mDeck.RemoveAt(mDeck.Count - 1);
            return card;
        }

        /// <summary>
        /// The odds column: a hand without kings pays the big column, with one king the middle and
        /// with two the small.
        /// </summary>
        static byte Odds(byte[] cards)
        {
            int kings = 0;
            for (int i = 0; i < cards.Length; i++)
            {
                if (cards[i] >= KING) kings++;
            }
            return (byte)Mathf.Max(0, 2 - kings);
        }

        /// <summary>
        /// Pays out the share of the hand's pool that the bet buys (bet / 80, at most all of it, as
        /// the Ratio label shows).
        /// </summary>
        int Jackpot(CardType type)
        {
            int share = Mathf.Clamp(mBet, 0, 80);
            switch (type)
            {
                case CardType.FiveBars:
                case CardType.FiveOfAKind:
                    return Pay(ref LibAlg.player.bonus5K, share);
                case CardType.RoyalFlush:
                    return Pay(ref LibAlg.player.bonusRS, share);
                case CardType.StrFlush:
                    return Pay(ref LibAlg.player.bonusSF, share);
                case CardType.FourOfAKind:
                    return Pay(ref LibAlg.player.bonus4K, share);
            }
            return 0;
        }

        /// <summary>
        /// The share (of 80) of a jackpot pool that a bet wins, taken from the pool.
        /// </summary>
        static int Pay(ref int pool, int share)
        {
            int paid = pool * share / 80;
            pool -= paid;
            return paid;
        }
    }
}
