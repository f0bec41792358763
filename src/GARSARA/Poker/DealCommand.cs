/*
 * Bridges keyboard and on-screen controls to the poker game: one static KeyClass holds all key
 * state, refreshed in LateUpdate, and the static query methods test it as bit masks. Start binds
 * each game action to a keyboard key, a named virtual control and long-press timings, and wires
 * the five hold buttons to the controlled player's cards. The KeyStatus methods switch which
 * actions are enabled for each phase of a hand, greying out and deactivating the matching
 * controls. Auto mode presses Start or Get by itself at a fixed pace.
 */
using UnityEngine;
using GARSARA.Poker;
using UnityEngine.UI;

namespace GARSARA.Poker
{
    public class DealCommand : MonoBehaviour
    {
        /// <summary>
        /// Number of action slots in use; GetKeyIndex caps its result at this value and
        /// KeyEnableAll touches only these slots of the 32 in KeyClass.
        /// </summary>
        private const int APP_KEY_MAX = 14;
        public Sprite auto;
        public Sprite notAuto;

        private ETCButton autoButton;
        private bool _isAuto = false;
        public bool isAuto 
        {
            get { return _isAuto; }
            set
            {
                _isAuto = value;
                SetAutoSprite(_isAuto);
            }
        }

        /// <summary>
        /// Static so the static enable and disable helpers can reach them; they stay null until
        /// Start runs.
        /// </summary>
        static Button holdB0, holdB1, holdB2, holdB3, holdB4;

        static bool hasInstance = false;
        /// <summary>
        /// Shared by every instance and by all static queries, so there is one key state for the
        /// whole game.
        /// </summary>
        static KeyClass g_key = new KeyClass();

        public float autoWaitTime = 1;
        /// <summary>
        /// Seconds counted toward the next auto press, compared with autoWaitTime in GetKeyBuf.
        /// </summary>
        float autoaccWaittime = 0;

        // Use this for initialization
        void Awake()
        {
            hasInstance = true;
        }

        void Start()
        {
            // The hold buttons are looked up as siblings of the Auto control, so they must share
            // its parent and carry these exact names.
            autoButton = (ETCButton)ETCInput.GetControl("Auto");

            Transform holdGroup = autoButton.transform.parent;
            holdB0 = holdGroup.Find("HoldB0").GetComponent<Button>();
            holdB1 = holdGroup.Find("HoldB1").GetComponent<Button>();
            holdB2 = holdGroup.Find("HoldB2").GetComponent<Button>();
            holdB3 = holdGroup.Find("HoldB3").GetComponent<Button>();
            holdB4 = holdGroup.Find("HoldB4").GetComponent<Button>();

            // Each button calls Hold on the card at its own position for the player under control,
            // which must already be set when this Start runs.
            holdB0.onClick.AddListener(ATT_Player.underControlled.mPokers[0].Hold);
            holdB1.onClick.AddListener(ATT_Player.underControlled.mPokers[1].Hold);
            holdB2.onClick.AddListener(ATT_Player.underControlled.mPokers[2].Hold);
            holdB3.onClick.AddListener(ATT_Player.underControlled.mPokers[3].Hold);
            holdB4.onClick.AddListener(ATT_Player.underControlled.mPokers[4].Hold);

            // Each action gets a keyboard key, a virtual control name, a 0.5 second long-press
            // threshold and a 0.2 second repeat while held; Bet repeats faster at 0.05 seconds.
            KeySet(AppKeyCode.Hold0, KeyCode.Alpha0, "Hold0", 0.5f, 0.2f);
            KeySet(AppKeyCode.Hold1, KeyCode.Alpha1, "Hold1", 0.5f, 0.2f);
            KeySet(AppKeyCode.Hold2, KeyCode.Alpha2, "Hold2", 0.5f, 0.2f);
            KeySet(AppKeyCode.Hold3, KeyCode.Alpha3, "Hold3", 0.5f, 0.2f);
            KeySet(AppKeyCode.Hold4, KeyCode.Alpha4, "Hold4", 0.5f, 0.2f);
            KeySet(AppKeyCode.Large, KeyCode.Y, "Large", 0.5f, 0.2f);
            KeySet(AppKeyCode.Small, KeyCode.U, "Small", 0.5f, 0.2f);
            KeySet(AppKeyCode.Double, KeyCode.T, "Craps", 0.5f, 0.2f);
            KeySet(AppKeyCode.Bet, KeyCode.K, "Bet", 0.5f, 0.05f);
            KeySet(AppKeyCode.Get, KeyCode.H, "Get", 0.5f, 0.2f);
            KeySet(AppKeyCode.Start, KeyCode.J, "Start", 0.5f, 0.2f);

            // autoButton is only assigned above, so setting isAuto before Start has run would fail
            // when it updates the sprites.
            SetAutoSprite(isAuto);

            ATT_Player.underControlled.dealCommand = this;
        }

        // Update is called once per frame
        void Update()
        {
            // Calls LibAlg.GetCmdType up to 20 times a frame, stopping as soon as it reports IDLE.
            for (int i = 0; i < 20; i++)
            {
                if (LibAlg.GetCmdType() == COMMAND_ID.IDLE)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Key state is built after every Update of the frame, so code reading it in Update sees
        /// the input gathered at the end of the previous frame.
        /// </summary>
        void LateUpdate()
        {
            GetKeyBuf();

        }

        void OnApplicationQuit()
        {
            LibAlg.ApplicationQuit();
        }

        void GetKeyBuf()
        {
            // Init clears the one-frame flags before Analysis fills them for this frame.
            g_key.Init();
            g_key.Analysis(true);

            if (ETCInput.GetButtonUp("Auto"))
            {
                OnAuto();
            }

            // The timer also grows while auto is off, so a press can fire on the very frame auto
            // is switched on. Start is tried first and Get after it; since both assign down, Get
            // wins when both controls are active.
            if (isAuto && autoaccWaittime > autoWaitTime)
            {
                //開始(J)
                autoaccWaittime = 0;
                // A control counts only while activated, which KeyEnable and KeyDisable set, so
                // auto presses follow the current phase.
                if (ETCInput.GetControlActivated(g_key.remap_virtual[GetKeyIndex(AppKeyCode.Start)]))
                {
                    g_key.down = (uint)AppKeyCode.Start;
                }
                //拾取(H)
                if (ETCInput.GetControlActivated(g_key.remap_virtual[GetKeyIndex(AppKeyCode.Get)]))
                {
                    g_key.down = (uint)AppKeyCode.Get;
                }
            }
            else
            {
                autoaccWaittime += Time.deltaTime;
            }
        }

        // --------------------------------------
        //  ボタン入力情報を取得
        // --------------------------------------
        static int GetKeyIndex(AppKeyCode key)
        {
            return GetKeyIndex((uint)key);
        }

        /// <summary>
        /// Returns the index of the highest set bit by shifting right until nothing is left: 8
        /// shifts to 4, 2, 1, 0 and gives 3, while 1 and 0 both give 0. Masks whose highest bit
        /// lies above slot 13, including a negative value after the cast, stop at APP_KEY_MAX, 14.
        /// </summary>
        static int GetKeyIndex(uint key)
        {
            int i, work;

            work = unchecked((int)key);

            for (i = 0; i < APP_KEY_MAX; ++i)
            {
                work >>= 1;

                if (work == 0)
                {
                    break;
                }
            }

            return i;
        }

        static public bool GetKey(AppKeyCode key)
        {
            return (g_key.get_key & (uint)key) != 0;
        }

        static public bool GetKeyDown(AppKeyCode key)
        {
            bool ret = (g_key.down & (uint)key) != 0;
            return ret;
        }

        /// <summary>
        /// Throttles press edges per key: after a true result, that key reports false until
        /// interval seconds of real time have passed, so with 0.3 a second press 0.1 seconds later
        /// is ignored.
        /// </summary>
        static public bool GetKeyDown(AppKeyCode key, float interval)
        {

            if (!GetKeyDown(key))
            {
                return false;
            }

            int i = GetKeyIndex(key);

            if (Time.realtimeSinceStartup < g_key.down_time[i])
            {
                return false;
            }

            g_key.down_time[i] = Time.realtimeSinceStartup + interval;

            return true;
        }

        static public bool GetKeyUp(AppKeyCode key)
        {
            bool ret = (g_key.up & (uint)key) != 0;
            return ret;
        }

        /// <summary>
        /// Clears the bit as it reads it, so only the first caller in a frame sees true; Analysis
        /// refills trg from the held keys every frame, so a held key returns true again next frame.
        /// </summary>
        static public bool GetKeyTrg(AppKeyCode key)
        {
            bool ret = (g_key.trg & (uint)key) != 0;
            g_key.trg &= unchecked(~(uint)key);
            return ret;
        }

        static public bool GetKeyClick(AppKeyCode key)
        {
            bool ret = (g_key.click & (uint)key) != 0;
            return ret;
        }

        static public bool GetKeyClickDouble(AppKeyCode key)
        {
            bool ret = (g_key.db_click & (uint)key) != 0;
            return ret;
        }

        static public bool GetKeyLongOnce(AppKeyCode key)
        {
            bool ret = (g_key.long_once & (uint)key) != 0;
            return ret;
        }

        /// <summary>
        /// The timer advances by one frame's unscaled time per call, so this must be called once
        /// per frame to keep pace; each time it passes the interval it returns true and keeps the
        /// remainder, so at 0.2 seconds and 60 frames a second about every twelfth call is true.
        /// </summary>
        static public bool GetKeyLongMulti(AppKeyCode key)
        {

            if ((g_key.long_multi & (uint)key) == 0)
            {
                return false;
            }

            int i = GetKeyIndex(key);

            g_key.long_mul_timer[i] += Time.unscaledDeltaTime;

            if (g_key.long_mul_timer[i] < g_key.long_continue_interval[i])
            {
                return false;
            }

            g_key.long_mul_timer[i] -= g_key.long_continue_interval[i];

            return true;
        }

        static public void SetKeyLongTimeTime(AppKeyCode key, float t)
        {
            g_key.long_time_time[GetKeyIndex(key)] = t;
        }

        static public void SetKeyLongContinueInterval(AppKeyCode key, float t)
        {
            g_key.long_continue_interval[GetKeyIndex(key)] = t;
        }


        //---------------------------------------

        static public void KeySet(AppKeyCode app_key, KeyCode key, float long_time, float interval)
        {
            // Sets the physical key and timings but leaves the slot's virtual name as it was.
            int i = GetKeyIndex(app_key);
            g_key.remap_code[i] = key;
            g_key.long_time_time[i] = long_time;
            g_key.long_continue_interval[i] = interval;
        }

        static public void KeySet(AppKeyCode app_key, KeyCode key)
        {
            g_key.remap_code[GetKeyIndex(app_key)] = key;
        }

        static public void KeySet(AppKeyCode app_key, float long_time, float interval)
        {
            int i = GetKeyIndex(app_key);
            g_key.long_time_time[i] = long_time;
            g_key.long_continue_interval[i] = interval;
        }

        static public void KeySet(AppKeyCode app_key, KeyCode key, string vir_key, float long_time, float interval)
        {
            int i = GetKeyIndex(app_key);
            g_key.remap_code[i] = key;
            g_key.remap_virtual[i] = vir_key;
            g_key.long_time_time[i] = long_time;
            g_key.long_continue_interval[i] = interval;
        }

        /// <summary>
        /// Also reactivates the virtual control and tints it white; actions without a virtual name
        /// only change the flag.
        /// </summary>
        static public void KeyEnable(AppKeyCode app_key)
        {
            int key = GetKeyIndex(app_key);
            g_key.enable[key] = true;

            if (!string.IsNullOrEmpty(g_key.remap_virtual[key]))
            {
                ETCInput.SetControlActivated(g_key.remap_virtual[key], true);
                ETCInput.GetControl(g_key.remap_virtual[key]).GetComponent<Image>().color = Color.white;
                (ETCInput.GetControl(g_key.remap_virtual[key]) as ETCButton).normalColor = Color.white;
            }
        }

        /// <summary>
        /// Flags only: controls stay greyed and deactivated, and just the first APP_KEY_MAX slots
        /// are touched.
        /// </summary>
        static public void KeyEnableAll()
        {
            int i;
            for (i = 0; i < APP_KEY_MAX; ++i)
            {
                g_key.enable[i] = true;
            }
        }

        static public void KeyDisable(AppKeyCode app_key)
        {
            int key = GetKeyIndex(app_key);
            // The inverted mask keeps every bit except this action's, so ANDing with it clears the
            // action from all state masks at once and a key disabled mid-frame stops reporting
            // right away.
            app_key = unchecked((AppKeyCode)~app_key);
            g_key.enable[key] = false;
            g_key.get_key &= (uint)app_key;
            g_key.down &= (uint)app_key;
            g_key.up &= (uint)app_key;
            g_key.trg &= (uint)app_key;
            g_key.click &= (uint)app_key;
            g_key.db_click &= (uint)app_key;
            g_key.long_once &= (uint)app_key;
            g_key.long_multi &= (uint)app_key;

            if (!string.IsNullOrEmpty(g_key.remap_virtual[key]))
            {
                ETCInput.SetControlActivated(g_key.remap_virtual[key], false);
                ETCInput.GetControl(g_key.remap_virtual[key]).GetComponent<Image>().color = Color.gray;
                (ETCInput.GetControl(g_key.remap_virtual[key]) as ETCButton).normalColor = Color.gray;
            }

        }

        static public bool GetKeyEnable(AppKeyCode app_key)
        {
            int i = GetKeyIndex(app_key);
            return g_key.enable[i];
        }

        static void KeyDisableHold()
        {
            KeyDisable(AppKeyCode.Hold0);
            KeyDisable(AppKeyCode.Hold1);
            KeyDisable(AppKeyCode.Hold2);
            KeyDisable(AppKeyCode.Hold3);
            KeyDisable(AppKeyCode.Hold4);
            inteHoldButton(false);
        }

        /// <summary>
        /// Only holdB0 is checked because Start assigns all five together.
        /// </summary>
        static void inteHoldButton(bool inter)
        {
            if (holdB0 != null)
            {
                holdB0.interactable = inter;
                holdB1.interactable = inter;
                holdB2.interactable = inter;
                holdB3.interactable = inter;
                holdB4.interactable = inter;
            }
        }

        static void KeyEnableHold()
        {
            KeyEnable(AppKeyCode.Hold0);
            KeyEnable(AppKeyCode.Hold1);
            KeyEnable(AppKeyCode.Hold2);
            KeyEnable(AppKeyCode.Hold3);
            KeyEnable(AppKeyCode.Hold4);
            inteHoldButton(true);
        }

        static void KeyDisableDouble()
        {
            KeyDisable(AppKeyCode.Double);
            KeyDisable(AppKeyCode.Large);
            KeyDisable(AppKeyCode.Small);
        }

        static void KeyEnableDouble()
        {
            KeyEnable(AppKeyCode.Double);
            KeyEnable(AppKeyCode.Large);
            KeyEnable(AppKeyCode.Small);
        }

        /// <summary>
        /// Before the deal only Bet and Start are enabled.
        /// </summary>
        public static void KeyStatusPreOnceOpen()
        {
            KeyDisableHold();
            KeyDisableDouble();
            KeyEnable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyEnable(AppKeyCode.Start);
        }

        /// <summary>
        /// Like TwiceOpening, WinScore and DoubleOpening, this phase disables every action.
        /// </summary>
        public static void KeyStatusOnceOpening()
        {
            KeyDisableHold();
            KeyDisableDouble();
            KeyDisable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        /// <summary>
        /// After the first deal the hold keys and Start are enabled; everything else is off.
        /// </summary>
        public static void KeyStatusOnceOpened()
        {
            KeyEnableHold();
            KeyDisableDouble();
            KeyDisable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyEnable(AppKeyCode.Start);
        }

        public static void KeyStatusTwiceOpening()
        {
            KeyDisableHold();
            KeyDisableDouble();
            KeyDisable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        /// <summary>
        /// After the second deal only Double and Get are enabled.
        /// </summary>
        public static void KeyStatusTwiceOpened()
        {
            KeyDisableHold();
            KeyDisable(AppKeyCode.Large);
            KeyDisable(AppKeyCode.Small);
            KeyEnable(AppKeyCode.Double);
            KeyDisable(AppKeyCode.Bet);
            KeyEnable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        public static void KeyStatusWinScore()
        {
            KeyDisableHold();
            KeyDisableDouble();
            KeyDisable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        /// <summary>
        /// During the double game only Large, Small and Get are enabled; Double itself is off.
        /// </summary>
        public static void KeyStatusDoubling()
        {
            KeyDisableHold();
            KeyEnable(AppKeyCode.Large);
            KeyEnable(AppKeyCode.Small);
            KeyDisable(AppKeyCode.Double);
            KeyDisable(AppKeyCode.Bet);
            KeyEnable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        public static void KeyStatusDoubleOpening()
        {
            KeyDisableHold();
            KeyDisableDouble();
            KeyDisable(AppKeyCode.Bet);
            KeyDisable(AppKeyCode.Get);
            KeyDisable(AppKeyCode.Start);
        }

        public static float GetLongContinueInterval(AppKeyCode app_key)
        {
            int i = GetKeyIndex(app_key);
            return g_key.long_continue_interval[i];
        }

        public void OnAuto()
        {
            isAuto = !isAuto;
        }

        /// <summary>
        /// Sets the normal, pressed and displayed sprite together so the button looks the same in
        /// every state.
        /// </summary>
        public void SetAutoSprite(bool isAuto)
        {
            autoButton.normalSprite = isAuto ? auto : notAuto;
            autoButton.pressedSprite = isAuto ? auto : notAuto;
            autoButton.GetComponent<Image>().sprite = isAuto ? auto : notAuto;
        }
    }
}
