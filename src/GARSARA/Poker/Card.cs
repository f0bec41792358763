namespace GARSARA.Poker {
    public class Card {
        public int id;

        public Card(int id) {
            Init (id);
        }

        public Suit suit {
            // Each block of 13 consecutive ids maps to one suit, e.g. id 27 gives 27 / 13 = 2.
            get { return (Suit)(id / 13); }
        }

        public bool rankPositive { get; set; }

        public Rank rank {
            get {
                if (suit == Suit.King) {
                    return Rank.RKing;
                } else if (rankPositive) {
                    return (Rank)(id % 13);
                } else {
                    // Shifts the rank down by one and wraps around, e.g. id 0 gives (0 + 12) % 13
                    // = 12 instead of 0.
                    return (Rank)((id + 12) % 13);
                }
            }
        }

        public bool isKing {
            get { return suit == Suit.King; }
        }

        public bool checkedSame { get; set; }

        public bool checkedSuit { get; set; }

        /// <summary>
        /// Reassigns the id and resets all three flags, so a reused card starts like a newly
        /// constructed one.
        /// </summary>
        public void Init(int id) {
            this.id = id;
            rankPositive = true;
            checkedSame = false;
            checkedSuit = false;
        }
    }
}
