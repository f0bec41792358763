/*
 * Base for background objects. The first one to wake becomes ViewManager.backgroundCurrent, and
 * the ViewManager is looked up on first use. Init runs the virtual OnInit once, which finds or
 * adds an AudioSource. PlayAudio plays through that source, so Init must be called before it.
 */
using UnityEngine;

namespace GARSARA.Poker {
    public class BGBase : MonoBehaviour
    {
        ViewManager mViewManager;
        protected AudioSource mAudioSource;
        public ViewManager viewManager
        {
            get
            {
                if (mViewManager == null)
                {
                    mViewManager = ViewManager.GetInstance(transform);
                }
                return mViewManager;
            }
        }
        protected Material mMaterial;
        protected bool mInit;
        protected virtual void Awake()
        {
            // Later backgrounds leave the first registration in place.
            if (ViewManager.backgroundCurrent == null)
            {
                ViewManager.backgroundCurrent = this;
            }
        }
        void Start()
        {
            mMaterial = transform.GetComponent<MeshRenderer>().material;
        }
        void Update()
        {

        }
        protected virtual void OnInit()
        {
            mAudioSource = GetComponent<AudioSource>();
            if (mAudioSource == null)
            {
                mAudioSource = gameObject.AddComponent<AudioSource>();
            }
        }
        public virtual void Init()
        {
            // mInit blocks repeat calls, so OnInit and its overrides run once per object.
            if (!mInit)
            {
                mInit = true;
                OnInit();
            }
        }
        protected void PlayAudio(AudioClip clip, bool loop = true)
        {
            if (clip == null)
            {
                return;
            }
            mAudioSource.clip = clip;
            mAudioSource.loop = loop;
            mAudioSource.Play();
        }
    }
}
