/*
 * Plays the game's sound through three AudioSource components on this object: the first loops
 * random background music, the second plays one effect at a time and the third loops the
 * score-counting sound. Start wires the LibAlg.run setting callbacks so the music mute and effect
 * mute follow the player's settings, then UpdateAllSetting applies them. Effect methods return
 * early while muteSE is set. Sound prefabs can also be spawned from the pool and despawned after
 * their clip length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GARSARA.Poker
{
    public class AudioHandle : Spawn
    {
        public static AudioHandle instance;
        public AudioClip[] audioBackground;
        public AudioClip[] audioDoubleBackground;
        public AudioClip[] winPrize;
        public AudioClip[] pokers;
        public AudioClip doubleGuess;
        public AudioClip doubleError;
        public AudioClip doubleBurst;
        public AudioClip bet;
        public AudioClip AddScore;
        public AudioSource audioA;
        public AudioSource audioB;
        AudioSource audioC_Score;
        /// <summary>
        /// Either audioBackground or audioDoubleBackground; PlayBGM picks each next track from
        /// whichever array is current.
        /// </summary>
        AudioClip[] NowPlayBG;//当前的背景声音组

        bool muteSE;

        protected ViewManager mViewManager;
        Coroutine bgCoroutine;
        void Awake()
        {
            instance = this;
            AudioSource[] audios = GetComponents<AudioSource>();
            // The object needs at least three AudioSource components, and their order decides
            // which one is music, effects or score.
            audioA = audios[0];
            audioB = audios[1];
            audioC_Score = audios[2];
        }
        void Start()
        {
            audioC_Score.loop = true;
            audioC_Score.clip = AddScore;

            //背景声音赋值
            NowPlayBG = audioBackground;

            mViewManager = transform.root.GetComponent<ViewManager>();
            bgCoroutine = StartCoroutine(PlayBGM());
            pool = CreatePool(name);

            LibAlg.run.onSetBGM = (bool on) =>
            {
                audioA.mute = !on;
            };
            LibAlg.run.onSE = (bool on) =>
            {
                muteSE = !on;
            };
            LibAlg.run.UpdateAllSetting();
        }

        public float bgMinVolume = 0.1f;
        public float bgmaxVolume = 0.9f;
        IEnumerator PlayBGM()
        {
            // With no normal tracks the music loop never runs, even if double tracks exist.
            if (audioBackground.Length == 0)
            {
                yield break;
            }
            //初始化时加载玩家之前设置的背景音乐，背景音声默认状态
            audioA.mute = !LibAlg.run.bgm;
            while (true)
            {
                //随机取出背景声音，同时播放
                audioA.clip = NowPlayBG[Random.Range(0, NowPlayBG.Length)];
                audioA.Play();
                // Waits frame by frame until the track ends, then picks a new random track, which
                // may be the same one.
                while (audioA.isPlaying)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// 更换背景音乐
        /// </summary>
        /// <param name="isDounle">是否是双倍环节切换背景音乐</param>
        public void SwitchBG(bool isDounle)
        {
            //背景音乐都为空
            if (NowPlayBG == null)
            {
                return;
            }
            //正常环节来更换背景音乐
            if (NowPlayBG == audioBackground && !isDounle)
            {
                // A request for the set already in use returns without restarting the music.
                return;
            }
            //双倍环节更换背景音乐
            if (NowPlayBG == audioDoubleBackground && isDounle)
            {
                return;
            }
            //双倍
            if (isDounle)
            {
                NowPlayBG = audioDoubleBackground;
            }
            //切换回正常背景
            else
            {
                NowPlayBG = audioBackground;
            }
            // The new set starts at its first track at once; PlayBGM's loop then continues with
            // random tracks from it.
            audioA.clip = NowPlayBG[0];
            audioA.Play();
        }

        public void SetMinusBG(bool isMinus)
        {
            // Lower music during a hand and full music otherwise: OpenOnce passes true, while
            // DouType and a losing hand pass false.
            audioA.volume = isMinus ? bgMinVolume : bgmaxVolume;
        }

        public void PlayWinPrize(CardType type)
        {
            if (muteSE)
            {
                return;
            }
            if (type == CardType.None)
            {
                return;
            }
            var t = (int)type;
            // Clip index is the CardType value minus one, e.g. value 3 plays winPrize[2], so
            // winPrize must follow the enum order.
            audioB.clip = winPrize[t - 1];
            audioB.Play();
        }
        float bgv;
        bool isStop;
        public void StopBG(bool stop)
        {
            if (stop)
            {
                // The volume is saved by the first stop only, so that StopBG(false) can restore it.
                // A restore only happens after a stop.
                if (!isStop)
                    bgv = audioA.volume;
                isStop = true;
                audioA.volume = 0;
            }
            else if (isStop)
            {
                isStop = false;
                audioA.volume = bgv;
            }
        }
        public void PlayIsDoubleWin(bool isWin)
        {
            if (muteSE)
            {
                return;
            }
            if (isWin)
            {
                audioB.clip = doubleGuess;
            }
            else
            {
                audioB.clip = doubleError;
            }
            audioB.Play();
        }

        public void PlayDoubleBurst()
        {
            if (muteSE)
            {
                return;
            }
            audioB.clip = doubleBurst;
            audioB.Play();
        }

        public void PlayBet()
        {
            if (muteSE)
            {
                return;
            }
            audioB.clip = bet;
            audioB.Play();
        }
        public void PlayScoreStart()
        {
            if (muteSE)
            {
                return;
            }
            audioC_Score.Play();
        }
        public void PlayScoreStop()
        {
            audioC_Score.Stop();
        }

        public void PlayPoker(int i)
        {
            if (muteSE)
            {
                return;
            }
            audioB.clip = pokers[i];
            audioB.Play();
        }
        public void StopSE()
        {
            if (audioB != null)
            {
                audioB.Stop();
            }
        }
        /// <summary>
        /// 预先准备声音，提高延迟
        /// </summary>
        public void Init(Transform prefab, int amount)
        {
            CreatePrefab(pool, prefab, amount);
        }
        public Transform Play(Transform music)
        {
            return Play(music, true);
        }
        public Transform Play(Transform music, bool recycle)
        {
            // Default lifetime is the clip length of the prefab's AudioSource, so the instance is
            // despawned as the clip ends.
            var t = music.GetComponent<AudioSource>().clip.length;
            return Play(music, recycle, t);
        }
        public Transform Play(Transform music, bool recycle, float time)
        {
            if (muteSE)
            {
                return null;
            }
            // Spawned at this object's position; when recycle is false, the caller must call Stop.
            var tran = pool.Spawn(music, transform.position, Quaternion.identity);
            if (recycle)
                StartCoroutine(Recycle(tran, time));
            return tran;
        }
        protected class AudioPlayPara
        {
            public float limitTime;
            public float nextTime;
            public AudioPlayPara(float limit)
            {
                limitTime = limit;
            }
        }
        protected Dictionary<Transform, AudioPlayPara> mLimitTime = new Dictionary<Transform, AudioPlayPara>();
        /// <param name="limitTime">time interval limit</param>
        public Transform Play(Transform music, float limitTime)
        {
            if (muteSE)
            {
                return null;
            }
            // The limit is stored on the first call for each prefab; later calls with a different
            // limitTime keep the first value.
            if (!mLimitTime.ContainsKey(music))
            {
                mLimitTime.Add(music, new AudioPlayPara(limitTime));
            }
            // Example: with a 0.5 s limit and a play at 10.0 s, the next play happens only after
            // 10.5 s; calls in between return null.
            if (Time.time > mLimitTime[music].nextTime)
            {
                mLimitTime[music].nextTime = Time.time + mLimitTime[music].limitTime;
                return Play(music);
            }
            return null;
        }
        public void Stop(Transform tran)
        {
            // Checking the spawn state means a sound already stopped early is not despawned again
            // when Recycle fires.
            if (pool.IsSpawned(tran))
            {
                pool.Despawn(tran);
            }
        }
        IEnumerator Recycle(Transform tran, float time)
        {
            yield return new WaitForSeconds(time);
            Stop(tran);
        }
    }
}
