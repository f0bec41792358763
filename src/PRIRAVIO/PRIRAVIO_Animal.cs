using UnityEngine;

namespace PRIRAVIO
{
    /// <summary>
    /// One of the wheel's 28 slots. The pointer lights it briefly as it passes (AnimalOn), and the
    /// winning slot stays lit with its win effect (AnimalWin) until the next spin turns both off.
    /// </summary>
    public class PRIRAVIO_Animal : MonoBehaviour
    {
        /// <summary>
        /// 0 to 7 the animals, 8 the shark, 9 the gold shark that starts the jackpot.
        /// </summary>
        public int AnimalID;
        /// <summary>
        /// Z angle of the wheel's pointer when it points at this slot.
        /// </summary>
        public float lookAngle;
        public GameObject lightObj;
        public GameObject winObj;
        /// <summary>
        /// Seconds a passing light stays on.
        /// </summary>
        public float lightTime = 0.3f;

        public void AnimalOn()
        {
            lightObj.SetActive(true);
            CancelInvoke("AnimalOff");
            Invoke("AnimalOff", lightTime);
        }

        public void AnimalOff()
        {
            CancelInvoke("AnimalOff");
            lightObj.SetActive(false);
        }

        public void AnimalWin()
        {
            CancelInvoke("AnimalOff");
            lightObj.SetActive(true);
            winObj.SetActive(true);
        }

        public void AnimalWinOff()
        {
            winObj.SetActive(false);
        }
    }
}
