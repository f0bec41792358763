/*
 * Root controller for a game scene. Awake applies engine-wide frame rate and tween defaults,
 * registers the instance in a static list, and caches camera, audio, particle, UI and player
 * components found by fixed child paths. Other objects reach it through GetInstance, which
 * resolves the ViewManager on their hierarchy root. ChangeBackground runs a shader-driven
 * transition coroutine and holds readyChangeBackground true until that coroutine ends. The
 * player-based properties expose derived game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GARSARA.Poker
{
    public class ViewManager : MonoBehaviour 
    {
        protected ToolsCameraMain mCameraMain;
        protected ToolsCameraUI mCameraUI;
        protected ToolsCameraNGUI mCameraNGUI;
        protected AudioHandle mAudioHandle;
        protected ParticleHandle mParticleHandle;
        protected ATT_Player mPlayer;
        protected UIGlobal mUIGlobal;
        protected UIHandle mUIHandle;
        protected Transform mBackground;
        protected AlgConf mRun = default(AlgConf);
        protected int mReadyGotoBackground = -1;
        protected bool mReadyChangeBackground = false;
        public static BGBase backgroundCurrent;
        /// <summary>
        /// Holds live instances, added in Awake and removed in OnDestroy; GetInstance only returns
        /// members of this list.
        /// </summary>
        static List<ViewManager> listInstance = new List<ViewManager>();

        //---------------------------------------------------
        //	Get, Set
        //---------------------------------------------------
        public ToolsCameraMain cameraMain { get { return mCameraMain; } }
        public ToolsCameraUI cameraUI { get { return mCameraUI; } }
        public ToolsCameraNGUI cameraNGUI { get { return mCameraNGUI; } }
        public AudioHandle audioHandle { get { return mAudioHandle; } }
        public ParticleHandle particleHandle { get { return mParticleHandle; } }
        public ATT_Player player { get { return mPlayer; } }
        public UIGlobal uiGlobal { get { return mUIGlobal; } }
        public UIHandle uiHandle { get { return mUIHandle; } }
        public AlgConf run { get { return mRun; } set { mRun = value; } }
        public int readyGotoBackground { get { return mReadyGotoBackground; } }
        public bool readyChangeBackground { get { return mReadyChangeBackground; } set { mReadyChangeBackground = value; } }

        //---------------------------------------------------
        //	Life
        //---------------------------------------------------
        void Awake() 
        {
            Application.targetFrameRate = 60;
            iTween.Defaults.easeType = iTween.EaseType.linear;
            // Reserves room for 500 tweens and 50 sequences.
            DG.Tweening.DOTween.Init().SetCapacity(500, 50);
            DG.Tweening.DOTween.defaultEaseType = DG.Tweening.Ease.Linear;
            listInstance.Add(this);

            mRun = LibAlg.run;

            // The child paths are fixed: if any is missing, Find returns null, the chained
            // GetComponent call throws, and the rest of Awake is skipped.
            Transform tranPlayer = transform.Find("Player");
            Transform tranUI = transform.Find("UI");
            mCameraMain = transform.Find("Main Camera").GetComponent<ToolsCameraMain>();
            mCameraUI = transform.Find("Main Camera").Find("UI Camera").GetComponent<ToolsCameraUI>();
            mCameraNGUI = tranUI.Find("Camera").GetComponent<ToolsCameraNGUI>();
            mAudioHandle = transform.Find("AudioHandle").GetComponent<AudioHandle>();
            mParticleHandle = transform.Find("ParticleHandle").GetComponent<ParticleHandle>();
            mBackground = transform.Find("Background");
            mUIGlobal = transform.Find("UI/Global").GetComponent<UIGlobal>();
            // Only slot 0 under Player and under UI is wired.
            mPlayer = tranPlayer.Find("Player" + 0).GetComponent<ATT_Player>();
            mUIHandle = tranUI.Find("Player" + 0).GetComponent<UIHandle>();
        }

        void Start() 
        {
            
        }

        void Update()
        {
            
        }

        void OnDestroy()
        {
            listInstance.Remove(this);
        }

        public static ViewManager GetInstance(Transform tran)
        {
            // A transform whose root carries no registered ViewManager yields null.
            ViewManager _view_manager = tran.root.GetComponent<ViewManager>();
            foreach (ViewManager mana in listInstance)
            {
                if (_view_manager == mana)
                {
                    return mana;
                }
            }
            return null;
        }

        public void ChangeBackground(int index)
        {
            mReadyChangeBackground = true;
            StartCoroutine(CChangeBackground(index));
        }

        IEnumerator CChangeBackground(int index)
        {
            Transform wave = mBackground.Find("Wave");
            // Renderer.material gives this renderer its own material instance, so the shader
            // changes touch only this background.
            Material mat = mBackground.Find("BG").GetComponent<Renderer>().material;
            float step = -0.1f;
            // _BgIdx selects the target background; _Scroll then sweeps from -0.1 to at least 1.3
            // at half the frame time, taking about 2.8 seconds in all.
            mat.SetInt("_BgIdx", index);
            while (step < 1.3f)
            {
                step += Time.deltaTime / 2f;
                mat.SetFloat("_Scroll", step);
                // The wave slides with the scroll: x is 36 at step -0.1 and -48 at step 1.3.
                wave.localPosition = new Vector3(-60 * step + 30, 0, 0);
                yield return null;
            }
            mReadyChangeBackground = false;
            // If the static backgroundCurrent is unset, this line throws.
            backgroundCurrent.Init();
        }

        public bool hasPrizeGiving
        {
            get
            {
                if (player.prizeGiving)
                {
                    return true;
                }
                return false;
            }
        }

        public bool isStandby
        {
            get
            {
                bool standby = true;
                //当没有即时得分，也没有预操作得分的时候，算为随时操作状态
                if (player.score + player.workingScore > 0)
                {
                    standby = false;
                }
                return standby;
            }
        }
    }
}
