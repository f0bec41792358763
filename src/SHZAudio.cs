/*
 * Plays the game's sound effects and music through three AudioSources: audio1 carries most short
 * effects, the light sequences and the double-up voice lines, audio2 carries looping background,
 * prize and transition music, and audio3 carries the score-count music and the light-stop sound.
 * Each Play method swaps the clip on one source and restarts it, so a new call cuts off whatever
 * that source was playing. Two coroutine fields track timed sequences: the dice shake-and-wait
 * loop, which PlaybibeiNum and StopAudio(0) end, and the prize intro, which PrizeStop ends. Other
 * scripts reach the component through the static instance, set in Start.
 */
using UnityEngine;
using System.Collections;

public class SHZAudio : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so calls made before this component's Start has run find it null.
    /// </summary>
    public static SHZAudio instance;
    public AudioSource audio1;
    public AudioSource audio2;
    public AudioSource audio3;

    public AudioClip longInt;
    public AudioClip scoreStart;  //赢分音乐一直播放
    public AudioClip scoreEnd;    // 赢分结束跳码音乐
    public AudioClip prizeStart;          // 大奖播放
    public AudioClip prizeIn;             // 大奖等待
    // 比倍
    public AudioClip bibeiIdle;    // 播放 待机时晃动
    public AudioClip[] bibeiYaoshai;    // 播放摇晃
    public AudioClip[] bibeiNum;   // 猜倍数
    public AudioClip[] bibeiWait;  // 等待
    public AudioClip bibeiManHaha;  // 猜输
    public AudioClip[] bibeiWin;    // 猜赢的胜利
    // 押注
    public AudioClip onMaxBet;     // 设置最大押注
    public AudioClip onbet;

    // 游戏
    public AudioClip levelStart;
    public AudioClip[] winLine;    // 赢线
    public AudioClip[] levelMotion;                   // 转动时
    // 趣味灯
    public AudioClip lightCent;            // 发光转动结束
    public AudioClip lightEnd;             // 放慢结束
    public AudioClip lightRun;
    public AudioClip lightslot;            // 老虎机
    public AudioClip lightStart;           // 灯 上面发光
    public AudioClip lightBG;              // 游戏背景音乐

    /// <summary>
    /// Holds the running PlayYaoAndWait loop; that loop never ends by itself, so it has to be
    /// stopped here before audio1 is reused for other double-up sounds.
    /// </summary>
    Coroutine waitCorouine;
    Coroutine prizePlayIn;     // 大奖等待声音的协程

    void Start()
    {

        instance = this;
    }
    // 趣味灯
    /// <summary>
    /// 演示动光
    /// </summary>
    public void PlaylightStart()
    {
        audio1.time = 0;
        audio1.clip = lightStart;
        audio1.Play();
        // After 2 seconds the start jingle gives way to the looping run sound, unless
        // PlaylightRunEnd cancels the invoke first.
        Invoke("PlaylightRun", 2);
    }

    /// <summary>
    /// 演示走动
    /// </summary>
    void PlaylightRun()
    {
        audio1.clip = lightRun;
        audio1.loop = true;
        audio1.Play();
    }


    /// <summary>
    /// 减速
    /// </summary>
    public void PlaylightRunEnd()
    {
        // Cancelling the pending invoke keeps the looping run sound from starting after the
        // slowdown sound when this is called within the 2-second window.
        CancelInvoke("PlaylightRun");
        audio1.clip = lightEnd;
        // Loop is cleared here because PlaylightRun left audio1 looping.
        audio1.loop = false;
        audio1.Play();
    }

    /// <summary>
    /// 按下开始转动结束
    /// </summary>
    public void PlaylightCent()
    {
        audio3.clip = lightCent;
        audio3.Play();
    }

    /// <summary>
    ///中间大灯 闪烁
    /// </summary>
    public void PlaylightWinSlot()
    {
        audio1.clip = lightslot;
        audio1.Play();

    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public void PlaylightBG()
    {
        audio2.clip = lightBG;
        audio2.loop = true;
        audio2.Play();
    }
    // 大奖

    // 执行大奖停入
    public void PlaylightOutGain()
    {
        audio2.clip = prizeIn;
        audio2.loop = true;
        audio2.Play();

    }

    // 比倍
    public void PlaybibeiIdlie()
    {
        audio2.clip = bibeiIdle;
        audio2.loop = true;
        audio2.Play();

    }
    // 摇骰子
    public void PlaybibeiYaoshai()
    {

        // Stopping the previous loop first keeps two loops from fighting over audio1 when the
        // shake is triggered again.
        if (waitCorouine != null)
        {
            StopCoroutine(waitCorouine);
        }
        waitCorouine = StartCoroutine(PlayYaoAndWait());
    }

    IEnumerator PlayYaoAndWait()
    {
        // Random.Range with int bounds excludes the upper bound, so any index of the array can be
        // picked.
        int ram = Random.Range(0, bibeiYaoshai.Length);
        audio1.clip = bibeiYaoshai[ram];
        audio1.time = 0;
        audio1.Play();
        // The 6-second wait lets the shake clip play out before the wait lines begin; after that
        // the loop checks every frame and picks a new clip only once audio1 has gone quiet, then
        // waits another 6 seconds.
        yield return new WaitForSeconds(6f);
        int jilv = 0;
        while (true)
        {
            if (!audio1.isPlaying)
            {
                int ra = Random.Range(0, bibeiWait.Length);

                // Rerolls until the index differs from the last one played, so the same wait line
                // never plays twice in a row; because jilv starts at 0, the first wait line is
                // never index 0.
                while (ra == jilv)
                {
                    ra = Random.Range(0, bibeiWait.Length);
                }
                jilv = ra;
                audio1.clip = bibeiWait[ra];

                audio1.Play();
                yield return new WaitForSeconds(6f);
            }
            yield return null;
        }


    }

    /// <summary>
    /// 播放数字
    /// </summary>
    /// <param name="num"></param>
    public void PlaybibeiNum(int num)
    {
        if (waitCorouine != null)
        {
            StopCoroutine(waitCorouine);
        }
        // Numbers start at 2, so num 2 plays bibeiNum[0] and num 5 plays bibeiNum[3]; stopping
        // waitCorouine above keeps the wait loop from replacing this clip once it ends.
        audio1.clip = bibeiNum[num - 2];
        audio1.Play();

    }

    /// <summary>
    /// 等待
    /// </summary>
    public void PlaybibeiWait()
    {
        int a = Random.Range(0, bibeiWait.Length);
        audio1.clip = bibeiWait[a];
        audio1.Play();
    }

    /// <summary>
    /// 播放输了
    /// </summary>
    public void PlaybibeiLostHaha()
    {
        audio1.clip = bibeiManHaha;
        audio1.Play();
    }

    /// <summary>
    /// 播放赢了声音
    /// </summary>
    public void PlaybibeiWin()
    {
        int a = Random.Range(0, bibeiWin.Length);
        audio1.clip = bibeiWin[a];
        audio1.Play();
    }



    // 游戏

    public void PlayAudio1()
    {
        audio1.Play();
    }
    public void PlayAudio2()
    {
        audio2.Play();
    }


    /// <summary>
    /// 启动大奖声音
    /// </summary>
    public void PrizeStart()
    {
        // The handle is kept so PrizeStop can cancel the switch to the waiting loop.
        prizePlayIn = StartCoroutine(PrizeStartIE());
    }
    /// <summary>
    /// 启动大奖声音进入
    /// </summary>
    /// <returns></returns>
    IEnumerator PrizeStartIE()
    {
        audio2.clip = prizeStart;
        audio2.Play();
        // After 3.5 seconds of the intro the source switches to prizeIn, looping until PrizeStop
        // or another audio2 call.
        yield return new WaitForSeconds(3.5f);
        audio2.loop = true;
        audio2.clip = prizeIn;
        audio2.Play();
    }
    /// <summary>
    /// 关闭大奖声音进入
    /// </summary>
    public void PrizeStop()
    {
        if (prizePlayIn != null)
        {
            StopCoroutine(prizePlayIn);
        }
        // Clearing loop as well as stopping matters because the next audio2 clip would otherwise
        // inherit looping from prizeIn.
        audio2.loop = false;
        audio2.Stop();
    }
    /// <summary>
    /// 游戏开始播放
    /// </summary>
    public void PlaylevelStart()
    {
        StopAudio(1);
        audio1.time = 0;
        audio1.clip = levelStart;
        audio1.Play();
    }

    public void PlaylevelAllStop()
    {
        // Jumps audio1 forward to the 3-second mark when playback is still earlier, e.g. from 1.2
        // seconds to 3.0; past 3 seconds playback is left alone.
        if (audio1.time < 3f)
        {
            audio1.time = 3;
        }
    }
    public void PlaylevelWinline(int line)
    {
        if (line > 9 || line < 1) line = 1;
        audio1.clip = winLine[line - 1];
        audio1.Play();
    }
    /// <summary>
    /// 动物转动
    /// </summary>
    public void PlayLevelMotion(int role)
    {
        audio1.time = 0;
        // role is used directly as the index, unlike the 1-based line and 2-based number methods.
        audio1.clip = levelMotion[role];
        audio1.Play();
    }

    public void OnBet(bool isMaxbet)
    {
        if (isMaxbet)
        {
            audio1.clip = onMaxBet;
        }
        else
        {
            audio1.clip = onbet;
        }
        audio1.Play();
    }

    public void PlayLongGuoChang()
    {
        audio2.clip = longInt;
        audio2.Play();
    }


    /// <summary>
    /// 播放赢分开始音乐
    /// </summary>
    public void PlayScoreStart()
    {
        audio3.clip = scoreStart;
        audio3.loop = true;
        audio3.Play();
    }
    /// <summary>
    /// 跳码声音
    /// </summary>
    public void PlayScoreEnd()
    {
        audio3.clip = scoreEnd;
        audio3.loop = false;
        audio3.Play();
    }

    /// <summary>
    /// 0 ends the dice loop and stops audio1 and audio2 but leaves audio3 playing; 1 only stops
    /// audio1 and keeps its loop setting; 2 and 3 also clear looping on their source; any other
    /// value does nothing.
    /// </summary>
    public void StopAudio(int stop)
    {
        switch (stop)
        {
            case 0:
                if (waitCorouine != null)
                {
                    StopCoroutine(waitCorouine);
                }
                audio1.Stop();
                audio2.Stop();

                break;
            case 1:
                audio1.Stop();
                break;
            case 2:
                audio2.loop = false;
                audio2.Stop();
                break;
            case 3:
                audio3.loop = false;
                audio3.Stop();
                break;
        }
    }
}
