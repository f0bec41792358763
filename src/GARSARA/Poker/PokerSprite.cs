/*
 * Holds the card sprite array and publishes itself through Instance in Awake, which Poker.Start
 * reads.
 */
using UnityEngine;

namespace GARSARA.Poker {
    public class PokerSprite : MonoBehaviour {
        public Sprite[] sprite;

        public static PokerSprite Instance;
        private void Awake() {
            Instance = this;
        }
    }
}
