/*
 * Turns raw keyboard and virtual-button polls into per-frame input events, one bit per action slot
 * in 32-bit masks. Analysis reads both sources, masks out disabled slots and derives press and
 * release edges from the previous frame, then runs per-slot timers for long presses, repeated
 * long-press input, clicks and double clicks. Init must run before each Analysis to clear the
 * one-frame flags that Analysis only ever ORs into.
 */
using UnityEngine;
using GARSARA.Poker;

namespace GARSARA.Poker
{
    public class KeyClass
    {
        /// <summary>
        /// Equal to the bit width of the uint masks, so slot i is bit i.
        /// </summary>
        protected const int KEY_MAX = 32;

        protected const float DOUBLE_CLICK_INTERVAL = 0.5f;   // ダブルクリックを判定する時間

        public uint get_key;    // 現在のキー入力状態

        public bool[] enable = new bool[KEY_MAX];    // 操作を有効にするかどうか

        public uint last_key;   // 前回の入力状態

        public uint down;       // KeyDown

        public uint up;         // KeyUp

        public uint trg;        // 立ち上がりと押され続け

        public float[] long_timer = new float[KEY_MAX];     // 長押しを判定するためのタイマ

        public float[] long_mul_timer = new float[KEY_MAX];    // 長押し中の入力間隔のタイマ

        public float[] db_click_timer = new float[KEY_MAX] ;   // ダブルクリックを判定する時間計測用タイマ

        public int[] db_click_cnt = new int[KEY_MAX] ;       // ダブルクリックの判定中の押下回数

        public uint click;      // クリック入力

        public uint db_click;   // ダブルクリック入力

        public float[] long_time_time = new float[KEY_MAX];  // 長押しを判定する時間 (sec)

        public uint long_once;                // 長押し入力

        public uint long_multi;              // 長押し中の入力

        public bool touch_down;

        public Vector2 touch_pos;

        public float[] long_continue_interval = new float[KEY_MAX];    // 長押し中の連続入力時間 (sec)

        public float[] down_time = new float[KEY_MAX];    // MONO制御用キーダウン判定

        public KeyCode[] remap_code = new KeyCode[KEY_MAX];

        public string[] remap_virtual = new string[KEY_MAX];

        //-----------------------------------------------------------
        // 初期化
        //-----------------------------------------------------------
        public KeyClass()
        {
            // Every slot starts enabled with a 1 second long-press threshold and a 0.075 second
            // repeat; empty virtual names mark slots with no on-screen control.
            for (int i = 0; i < KEY_MAX; ++i)
            {
                enable[i] = true;
                long_time_time[i] = 1;
                long_continue_interval[i] = 0.075f;
                remap_virtual[i] = string.Empty;
            }
        }


        /*
        -----------------------------------------------------------
                          ボタン情報を初期化
        -----------------------------------------------------------
        */
        public void Init()
        {
            // down and up are recomputed by Analysis anyway, but click, db_click and long_once are
            // only ever set there, so without this reset they would stay on.
            down = 0;
            up = 0;
            click = 0;
            db_click = 0;
            long_once = 0;
        }

        /*
        -----------------------------------------------------------
                                  更新
        -----------------------------------------------------------
        */
        private uint SystemKey()
        {
            uint get = 0;
            int i;

            //  キー
            for (i = 0; i < KEY_MAX; ++i)
            {
                if (Input.GetKey(remap_code[i]))
                {
                    get |= (uint)(1 << (i & 31));
                }
            }
            return get;
        }
        private uint VirtualKey()
        {
            uint get = 0;
            int i;

            //  バーチャルキー
            for (i = 0; i < KEY_MAX; ++i)
            {
                if (ETCInput.GetButton(remap_virtual[i]))
                {
                    get |= (uint)1 << i;
                }
            }
            return get;
        }
        public void Analysis(bool ctrl)
        {
            int i;
            uint set;

            uint enable_key = 0;

            for (i = 0; i < KEY_MAX; ++i)
            {
                enable_key |= (uint)((enable[i] ? 1 : 0) << (i & 31));
            }

            // Keyboard and virtual presses are merged, so either source holds the action.
            get_key = (SystemKey() | VirtualKey()) & enable_key;

            // XOR marks slots that changed: last 0b011 and now 0b110 give 0b101, so down is 0b100
            // and up is 0b001.
            down = (last_key ^ get_key) & get_key;
            up = (last_key ^ get_key) & last_key;
            last_key = get_key;

            // trg is refilled with every held key each frame; GetKeyTrg clears bits as they are
            // read.
            trg = get_key;


            for (i = 0; i < KEY_MAX; ++i)
            {
                set = (uint)1 << (i);

                if (((down & set) != 0))
                {
                    long_timer[(i)] = 0;
                }

                if (((get_key & set) != 0))
                {
                    // A timer of -1 marks a long press already reported, so it stops counting and
                    // long_once fires only once per hold, while long_multi stays set until
                    // release.
                    long_timer[(i)] += (long_timer[(i)] >= 0) ? Time.unscaledDeltaTime : 0;

                    if (long_timer[(i)] >= long_time_time[(i)])
                    {
                        long_timer[(i)] = -1;
                        long_once |= set;
                        long_multi |= set;
                    }

                }

                if ((up & set) != 0)
                {
                    long_multi &= ~set;

                    // A release counts as a click only if the timer is positive, so a release
                    // after a long press, whose timer is -1, is not a click.
                    click |= long_timer[(i)] > 0 ? set : (uint)0;

                    if ((click & set) != 0)
                    {
                        // The second click inside the window sets db_click and restarts the count;
                        // a third click starts a new pair.
                        if (++db_click_cnt[(i)] % 2 == 0)
                        {
                            db_click |= set;
                            db_click_timer[(i)] = 0;
                            db_click_cnt[(i)] = 0;
                        }
                    }

                }

                // The window runs from the first click: after 0.5 seconds without a second click
                // the count and timer reset.
                if (db_click_cnt[(i)] > 0)
                {
                    db_click_timer[(i)] += Time.unscaledDeltaTime;
                    if (db_click_timer[(i)] > DOUBLE_CLICK_INTERVAL)
                    {
                        db_click_timer[(i)] = 0;
                        db_click_cnt[(i)] = 0;
                    }
                }
            }

        }
    }
}
