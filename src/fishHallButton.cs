/*
 * Carries two one-based numbers that updateSeat.init writes onto each seat button.
 */
using UnityEngine;

public class fishHallButton : MonoBehaviour {
    public   int     seatIndex;                     //椅子编号
    public   int     btnsIndex;                     //按钮编号
}
