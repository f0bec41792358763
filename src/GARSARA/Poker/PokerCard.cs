/*
 * Pressing B evaluates a fixed five-card hand with Hand.GetHold and logs GetRing's result.
 */
using UnityEngine;

namespace GARSARA.Poker {
    public class PokerCard : MonoBehaviour {
        Hand hand = new Hand();

        void Update() {
            if (Input.GetKeyDown(KeyCode.B)) {
                hand.GetHold(new byte[] { 26, 48, 50, 51, 52 });
                print(hand.GetRing());
            }
        }
    }
}
