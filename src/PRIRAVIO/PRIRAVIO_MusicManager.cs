/*
 * Plays background and effect clips looked up by name, and keeps two volume settings in sync with
 * their audio sources, on-screen labels and PlayerPrefs. Awake exposes the last enabled instance
 * as a static, and Start restores saved volumes and pushes them into the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIRAVIO
{
    public class PRIRAVIO_MusicManager : MonoBehaviour
    {

        public static PRIRAVIO_MusicManager instance;

        public AudioClip[] effectClips;
        public string[] effectClipNames;
        public AudioClip[] bgClips;
        public string[] bgClipNames;

        public AudioSource bgSource;
        public AudioSource effectSource;

        public int bgMusicIndex;
        public int effectMusicIndex;

        /// <summary>
        /// Setting the volume applies it to the source, shows it on a 0 to 10 scale truncated, e.g.
        /// 0.75 shows "7", and saves it immediately.
        /// </summary>
        public float BgVolume
        {
            get { return bgVolume; }
            set
            {
                bgVolume = value;
                bgSource.volume = bgVolume;
                bgText.text = "" + (int)(bgVolume*10);
                PlayerPrefs.SetFloat("isBGMusicOFF", bgVolume);
            }
        }

        public float FxVolume
        {
            get { return fxVolume; }
            set
            {
                fxVolume = value;
                effectSource.volume = fxVolume;
                fxText.text = "" + (int) (fxVolume*10);
                PlayerPrefs.SetFloat("isFXMusicOFF", fxVolume);
            }
        }

        public float bgVolume;
        public float fxVolume;

        public Slider bgToggle;
        public Slider fxToggle;

        public Text bgText;
        public Text fxText;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // A missing saved value defaults to full volume, 1.
            BgVolume= PlayerPrefs.GetFloat("isBGMusicOFF", 1);
            FxVolume = PlayerPrefs.GetFloat("isFXMusicOFF", 1);
            bgToggle.value = bgVolume;
            fxToggle.value = fxVolume;
            // Reassigning re-applies the background volume to its source, label and PlayerPrefs
            // after the sliders are set.
            BgVolume = bgVolume;
        }

        public void playEffectMusic(string name, bool isLoop)
        {
            effectMusicIndex = getAudioClip(effectClipNames, name);
            // An unknown name leaves the current clip in place and the index at -1.
            if (effectMusicIndex == -1)
                return;
            effectSource.clip = effectClips[effectMusicIndex];
            effectSource.loop = isLoop;
            // The clip and loop flag are still assigned at zero volume; only playback is skipped.
            if (fxVolume <= 0)
                return;
            effectSource.Play();
        }

        public void playBGMusic(string name)
        {
            bgMusicIndex = getAudioClip(bgClipNames, name);
            if (bgMusicIndex == -1)
                return;
            bgSource.clip = bgClips[bgMusicIndex];
            if (bgVolume <= 0)
                return;
            bgSource.Play();
        }

        /// <summary>
        /// Linear search returning the first index whose name equals clipName, or -1 when none
        /// does.
        /// </summary>
        public int getAudioClip(string[] clipNameArray, string clipName)
        {
            for (int i = 0; i < clipNameArray.Length; i++)
            {
                if (clipName.Equals(clipNameArray[i]))
                    return i;
            }
            return -1;
        }

    }
}
