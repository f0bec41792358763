/*
 * Scores a five-card hand in which king cards count toward any group, and picks which cards to
 * hold. Init loads five card codes into reused Card objects and sorts them by rank. It then builds
 * three groupings from the non-king cards: equal-rank groups, equal-suit groups and the best run.
 * The run step reads the suit grouping, so CheckSuit must come before CheckRank. The is*
 * properties, GetRing and GetHoldCards only read those groupings and the king count, so they
 * describe whatever the last Init loaded.
 */
using System.Collections.Generic;

namespace GARSARA.Poker {
    public class Hand {

        /// <summary>
        /// Five cards per hand. The card array below is filled by the constructor and reused: Init
        /// reloads its cards in place and the sorts reorder it, so an index is not tied to an input
        /// position.
        /// </summary>
        public const int cardMax = 5;
        // 牌
        public Card[] card = new Card[cardMax];

        // 牌型
        public CardType type;

        /// <summary>
        /// Groups of non-king cards of equal rank, largest group first and ties by higher rank. A
        /// rank held once still gets its own one-card group, and unused slots stay as empty lists
        /// at the end.
        /// </summary>
        List<List<Card>> listSame = new List<List<Card>>(cardMax);
        /// <summary>
        /// Groups of non-king cards by suit, largest first. listSuit[0] is the dominant suit, used
        /// by the flush checks and by CheckRank to choose which duplicate rank to drop.
        /// </summary>
        List<List<Card>> listSuit = new List<List<Card>>(cardMax);
        /// <summary>
        /// Best run of non-king cards found by CheckRank. It is only filled when its length plus
        /// the king count reaches 4; otherwise it stays empty.
        /// </summary>
        List<Card> listRank = new List<Card>(cardMax);

        /// <summary>
        /// Creates the Card objects and cardMax empty lists in listSame and listSuit once, so
        /// indexes 0 to 4 of both always exist. Init only refills them, so one Hand can be reused
        /// for many evaluations.
        /// </summary>
        public Hand() {
            for (int i = 0; i < cardMax; i++) {
                card[i] = new Card(0);
                listSame.Add(new List<Card>(cardMax));
                listSuit.Add(new List<Card>(cardMax));
            }
        }
        // 大王数量
        int kingAmount {
            get {
                // Recounted from the current cards on every read.
                int amount = 0;
                for (int i = 0; i < cardMax; i++) {
                    if (card[i].isKing)
                        amount++;
                }
                return amount;
            }
        }

        // 除去大王的牌
        List<Card> GetCardsWithoutKing() {
            // A new list in the array's current sort order, so callers can remove items from it
            // without changing card.
            List<Card> list = new List<Card>();
            for (int i = 0; i < cardMax; i++) {
                if (!card[i].isKing)
                    list.Add(card[i]);
            }
            return list;
        }

        // 大王牌
        List<Card> GetKingCards() {
            List<Card> list = new List<Card>();
            for (int i = 0; i < cardMax; i++) {
                if (card[i].isKing)
                    list.Add(card[i]);
            }
            return list;
        }

        public void Init(Rank c0, Rank c1, Rank c2, Rank c3, Rank c4) {
            Init((int)c0, (int)c1, (int)c2, (int)c3, (int)c4);
        }

        public void Init(int c0, int c1, int c2, int c3, int c4) {
            Init(new byte[5] { (byte)c0, (byte)c1, (byte)c2, (byte)c3, (byte)c4 });
        }

        /// <summary>
        /// Needs at least cardMax codes; extra entries are ignored. Each call clears the previous
        /// groupings before rebuilding them. Sorting decides the order the groupings see, and
        /// CheckRank reads listSuit[0], so these steps must keep this order.
        /// </summary>
        public Hand Init(byte[] c) {
            for (int i = 0; i < cardMax; i++) {
                card[i].Init(c[i]);
                listSame[i].Clear();
                listSuit[i].Clear();
                listRank.Clear();
            }
            // Reset here; only GetHoldCards sets a real hand type.
            type = CardType.Disorder;
            SortMin2Max();
            CheckSame();
            CheckSuit();
            CheckRank();

            return this;
        }

        // 从小到大排序
        void SortMin2Max() {
            // Bubble sort by rank, ascending. It swaps only when one rank is strictly greater, so
            // equal ranks keep their relative order.
            for (int i = 0; i < cardMax; i++) {
                for (int j = 0; j < cardMax - 1 - i; j++) {
                    if (card[j].rank > card[j + 1].rank) {
                        Card tCard = card[j];
                        card[j] = card[j + 1];
                        card[j + 1] = tCard;
                    }
                }
            }
        }

        // 排序规则 true正序 false倒序
        void SetRankSort(bool positive) {
            // Every card must carry the same flag before the sort runs. CheckSame and CheckRank
            // end by setting it back to true, the order the rest of Hand works with.
            for (int i = 0; i < cardMax; i++) {
                card[i].rankPositive = positive;
            }

            SortMin2Max();
        }

        // 相同的牌
        void CheckSame() {
            // 倒序
            SetRankSort(false);

            int i = 0;
            List<Card> tmp = GetCardsWithoutKing();
            // For each card not yet grouped, the inner loop also meets the card itself (y == x),
            // so even a lone rank forms a one-card group. Each new group takes the next slot i,
            // and the checkedSame flags stop a card from joining two groups.
            for (int x = 0; x < tmp.Count; x++) {
                if (tmp[x].checkedSame) continue;
                for (int y = 0; y < tmp.Count; y++) {
                    if (tmp[y].checkedSame) continue;
                    if (tmp[x].rank == tmp[y].rank) {
                        if (!listSame[i].Contains(tmp[x])) {
                            listSame[i].Add(tmp[x]);
                            tmp[x].checkedSame = true;
                        }
                        if (!listSame[i].Contains(tmp[y])) {
                            listSame[i].Add(tmp[y]);
                            tmp[y].checkedSame = true;
                        }
                    }
                }
                i++;
            }

            // Larger groups come first. Two equal-sized, non-empty groups are ordered by higher
            // rank value, and empty slots sink to the end. Rank values 13, 13, 9, 5, 5 give
            // {13,13}, {5,5}, {9}, then two empty lists.
            listSame.Sort((List<Card> left, List<Card> right) => {
                if (right.Count == left.Count && right.Count != 0) return (int)right[0].rank - (int)left[0].rank;
                return right.Count - left.Count;
            });

            // 正序
            SetRankSort(true);
        }

        // 同花
        void CheckSuit() {
            int i = 0;
            List<Card> tmp = GetCardsWithoutKing();
            // Same grouping as CheckSame, but by suit and with no re-sort. List.Sort is not
            // stable, so equal-sized suit groups have no fixed order between them.
            for (int x = 0; x < tmp.Count; x++) {
                if (tmp[x].checkedSuit) continue;
                for (int y = 0; y < tmp.Count; y++) {
                    if (tmp[y].checkedSuit) continue;
                    if (tmp[x].suit == tmp[y].suit) {
                        if (!listSuit[i].Contains(tmp[x])) {
                            listSuit[i].Add(tmp[x]);
                            tmp[x].checkedSuit = true;
                        }
                        if (!listSuit[i].Contains(tmp[y])) {
                            listSuit[i].Add(tmp[y]);
                            tmp[y].checkedSuit = true;
                        }
                    }
                }
                i++;
            }

            listSuit.Sort((List<Card> left, List<Card> right) => {
                return right.Count - left.Count;
            });
        }

        // 顺子
        void CheckRank() {
            // Tries both sort orders. The second pass replaces listRank only with a longer run, or
            // with one of equal length that is all one suit.
            CheckRank(false);
            CheckRank(true);
        }

        void CheckRank(bool positive) {
            SetRankSort(positive);

            List<Card> tmp = GetCardsWithoutKing();
            // Removes duplicate ranks so a run counts each rank once. Walking from the end, it
            // keeps the card of listSuit[0]'s suit when it can. listSuit[0] cannot be empty here,
            // because a duplicate needs at least two non-king cards.
            for (int i = (tmp.Count - 1); i > 0; i--) {
                if (tmp[i].rank == tmp[i - 1].rank) {
                    if (tmp[i].suit != listSuit[0][0].suit)
                        tmp.Remove(tmp[i]);
                    else
                        tmp.Remove(tmp[i - 1]);
                }
            }
            List<List<Card>> list = new List<List<Card>>();
            // For each remaining card, tries five spans of five consecutive rank values around it.
            // A card of rank value 7 gets centres 5 to 9, so spans 3–7 up to 7–11. Centres below 2
            // or above 10 are skipped, so a card of rank value 2 only tries centres 2, 3 and 4.
            for (int i = 0; i < tmp.Count; i++) {
                list.Add(new List<Card>());
                int amount = 0;
                for (int j = 0; j < cardMax; j++) {
                    List<Card> temp = new List<Card>();
                    int value = (int)tmp[i].rank - 2 + j;
                    if (value < 2 || value > 10)
                        continue;
                    for (int k = 0; k < tmp.Count; k++) {
                        // Collects every card within two of the centre, i.e. inside the five-wide
                        // span. The card being tested always falls in its own span.
                        if (System.Math.Abs(value - (int)tmp[k].rank) <= 2) {
                            temp.Add(tmp[k]);
                        }
                    }
                    // The fullest span wins. On a tie, the newer span replaces the older one only
                    // when all its cards share one suit.
                    if (temp.Count >= amount) {
                        if (temp.Count == amount && (SuitSame(temp) == false || (SuitSame(temp) == false && SuitSame(list[i]) == false && GetGap(temp) > GetGap(list[i])))) {
                            continue;
                        }
                        amount = temp.Count;
                        list[i].Clear();
                        list[i].AddRange(temp);
                    }
                }
            }

            int finalAmount = 0;
            tmp.Clear();
            // Same rule across all cards: the fullest span overall, and on a tie the later one
            // only if it is one suit. tmp then refers to the chosen list itself.
            for (int i = 0; i < list.Count; i++) {
                if (list[i].Count >= finalAmount) {
                    if (list[i].Count == finalAmount && (SuitSame(list[i]) == false || (SuitSame(list[i]) == false && SuitSame(tmp) == false && GetGap(list[i]) > GetGap(tmp)))) {
                        continue;
                    }
                    finalAmount = list[i].Count;
                    tmp = list[i];
                }

            }

            // Kings fill gaps, so rank values 5, 6 and 8 with one king give 3 + 1 = 4 and are
            // kept.
            if (tmp.Count + kingAmount >= 4) {
                // Compared with what the other sort order left in listRank. With four kings and no
                // run, tmp is empty but SuitSame of an empty list is true, so listRank is cleared
                // and stays empty.
                if (tmp.Count > listRank.Count || (tmp.Count == listRank.Count && SuitSame(tmp))) {
                    listRank.Clear();
                    listRank.AddRange(tmp);
                }
            }

            SetRankSort(true);
        }

        // 花色最多的数量
        int GetSuit(List<Card> list) {
            // The suit's int value indexes a four-slot array, so it must lie between 0 and 3.
            // Suits 0, 2, 2, 3 give a result of 2.
            int[] nums = new int[4];
            for (int i = 0; i < list.Count; i++) {
                nums[(int)list[i].suit]++;
            }
            int num = 0;
            for (int i = 0; i < 4; i++) {
                if (nums[i] > num)
                    num = nums[i];
            }
            return num;
        }

        // 花色相同
        bool SuitSame(List<Card> list) {
            // Compares every card with the first. An empty list returns true, since both counts
            // are 0.
            int num = 0;
            for (int i = 0; i < list.Count; i++) {
                if (list[i].suit == list[0].suit)
                    num++;
            }
            if (num == list.Count)
                return true;
            else
                return false;
        }

        // 获取差值
        int GetGap(List<Card> list) {
            // Sums the missing rank values between neighbours in list order. Rank values 3, 4, 6
            // give (4−3−1) + (6−4−1) = 1; lists of zero or one card give 0.
            int num = 0;
            for (int i = 0; i < list.Count - 1; i++) {
                num += (int)list[i + 1].rank - (int)list[i].rank - 1;
            }
            return num;
        }

        /// <summary>
        /// Checks run from best to worst, and the king cards always start the hold list. When a
        /// same-rank group is a single card, the check falls through to pick the hold; type then
        /// keeps the stronger hand, since the checks that set it ask for type still Disorder.
        /// </summary>
        List<Card> GetHoldCards() {
            // Kings are always held, whatever else is chosen.
            List<Card> list = GetKingCards();
            type = CardType.Disorder;

            if (isFiveBars) {
                type = CardType.FiveBars;
                return list;
            }

            if (isRoyalFlush) {
                type = CardType.RoyalFlush;
                list.AddRange(listRank);
                return list;
            }

            if (isFiveOfAKind) {
                type = CardType.FiveOfAKind;
                if (listSame[0].Count > 1) {
                    list.AddRange(listSame[0]);
                    return list;
                }
            }

            if (type == CardType.Disorder && isStrFlush) {
                type = CardType.StrFlush;
                list.AddRange(listRank);
                return list;
            }

            if (isFourOfAKindB || isFourOfAKindL) {
                type = CardType.FourOfAKind;
                if (listSame[0].Count > 1) {
                    list.AddRange(listSame[0]);
                    return list;
                }
            }

            if (isFullHouse) {
                type = CardType.FullHouse;
                list.AddRange(listSame[0]);
                list.AddRange(listSame[1]);
                return list;
            }

            if (type == CardType.Disorder && isFlush) {
                type = CardType.Flush;
                list.AddRange(listSuit[0]);
                return list;
            }

            if (type == CardType.Disorder && isStraight) {
                type = CardType.Straight;
                list.AddRange(listRank);
                return list;
            }

            if (isThrOfAKind) {
                type = CardType.ThrOfAKind;
                if (listSame[0].Count > 1) {
                    list.AddRange(listSame[0]);
                    return list;
                }
            }

            if (isTwoPairs) {
                type = CardType.TwoPairs;
                list.AddRange(listSame[0]);
                list.AddRange(listSame[1]);
                return list;
            }

            if (isSevBetter) {
                type = CardType.SevBetter;
                if (listSame[0].Count > 1) {
                    list.AddRange(listSame[0]);
                    return list;
                }
            }

            // No made hand was returned, so it falls back to draws: first four to a flush, then
            // four to a straight, each counting kings toward the four.
            if (listSuit[0].Count + kingAmount == 4) {
                list.AddRange(listSuit[0]);
                return list;
            }

            if (listRank.Count + kingAmount == 4) {
                list.AddRange(listRank);
                return list;
            }

            // A low pair: a high pair, or a pair helped by a king, already returned above.
            if (listSame[0].Count == 2) {
                list.AddRange(listSame[0]);
                return list;
            }

            // These repeat earlier checks whose group was a single card and fell through; that
            // card is now held with the kings.
            if (isFiveOfAKind) {
                list.AddRange(listSame[0]);
                return list;
            }

            if (isFourOfAKindB || isFourOfAKindL) {
                list.AddRange(listSame[0]);
                return list;
            }

            if (isThrOfAKind) {
                list.AddRange(listSame[0]);
                return list;
            }

            if (isSevBetter) {
                list.AddRange(listSame[0]);
                return list;
            }

            // Nothing matched, so only the kings, if any, are held.
            return list;
        }

        /// <summary>
        /// Reloads the hand from c, so GetRing and the is* properties afterwards describe these
        /// cards. Also sets type, and returns the held cards' ids, largest first.
        /// </summary>
        public List<int> GetHold(byte[] c) {
            Init(c);

            List<Card> list = GetHoldCards();
            List<int> ids = new List<int>();
            for (int i = 0; i < list.Count; i++) {
                ids.Add(list[i].id);
            }
            ids.Sort((int left, int right) => {
                return right - left;
            });
            return ids;
        }

        /// <summary>
        /// Returns true for a group of three, four or five equal ranks counting kings, and for a
        /// flush or straight.
        /// </summary>
        public bool GetRing() {
            if (isFiveOfAKind || isFourOfAKindB || isFourOfAKindL || isThrOfAKind) {
                return true;
            }
            if (isFlush || isStraight) {
                return true;
            }
            // Otherwise, a hand that is four to a flush and four to a straight counts only if the
            // run cards checked all sit in the dominant suit group.
            if (listSuit[0].Count + kingAmount >= 4 && listRank.Count + kingAmount >= 4) {
                for (int i = 0; i < listSuit[0].Count; i++) {
                    if (!listSuit[0].Contains(listRank[i]))
                        return false;
                }
                return true;
            }
            return false;
        }


        // 五条
        public bool isFiveBars {
            get {
                // True only when every card is a king.
                return kingAmount == 5;
            }
        }

        // 皇家同花顺
        public bool isRoyalFlush {
            get {
                // A straight flush whose non-king run cards all lie between R10 and RA; kings fill
                // the rest of the run.
                if (isStrFlush == false)
                    return false;

                for (int i = 0; i < listRank.Count; i++) {
                    if (listRank[i].rank != Rank.R10 && listRank[i].rank != Rank.RJ && listRank[i].rank != Rank.RQ && listRank[i].rank != Rank.RK && listRank[i].rank != Rank.RA)
                        return false;
                }
                return true;
            }
        }
        // 五同
        public bool isFiveOfAKind {
            get {
                return (listSame[0].Count + kingAmount == 5);
            }
        }
        // 同花顺
        public bool isStrFlush {
            get {
                return (isFlush && isStraight);
            }
        }
        // 四条1
        public bool isFourOfAKindB {
            get {
                // Four of a kind is split by rank: this one covers RJ and up or RA, and
                // isFourOfAKindL covers R2 to R10. Both read listSame[0][0], which exists unless
                // all five cards are kings.
                return (listSame[0].Count + kingAmount == 4 && (listSame[0][0].rank >= Rank.RJ || listSame[0][0].rank == Rank.RA));
            }
        }
        // 四条2
        public bool isFourOfAKindL {
            get {
                return ((listSame[0].Count + kingAmount) == 4 && (listSame[0][0].rank >= Rank.R2 && listSame[0][0].rank <= Rank.R10));
            }
        }
        // 葫芦
        public bool isFullHouse {
            get {
                // Three plus a pair, or two pairs turned into a full house by one king.
                if ((listSame[0].Count == 3 && listSame[1].Count == 2) || (listSame[0].Count == 2 && listSame[1].Count == 2 && kingAmount == 1))
                    return true;
                else
                    return false;
            }
        }
        // 同花
        public bool isFlush {
            get {
                // The largest suit group plus kings fills all five cards.
                return (listSuit[0].Count + kingAmount == 5);
            }
        }
        // 顺子
        public bool isStraight {
            get {
                return (listRank.Count + kingAmount == 5);
            }
        }
        // 三条
        public bool isThrOfAKind {
            get {
                // An exact count, so four or five of a kind do not also count as three.
                return listSame[0].Count + kingAmount == 3;
            }
        }
        // 两对
        public bool isTwoPairs {
            get {
                // Kings are not counted here. Two pairs with a king match isFullHouse, which
                // GetHoldCards checks earlier.
                return (listSame[0].Count == 2 && listSame[1].Count == 2);
            }
        }
        // 一对增强版
        public bool isSevBetter {
            get {
                // A pair of RA or of R10 and up, counting kings, so one king beside a lone high
                // card also qualifies.
                return (listSame[0].Count + kingAmount == 2 && (listSame[0][0].rank == Rank.RA || listSame[0][0].rank >= Rank.R10));
            }
        }
    }
}
