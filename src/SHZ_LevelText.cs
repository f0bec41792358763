/*
 * Shows and updates the slot panel's values, keeping Text fields in step with the shared
 * SHZ_GameData record: credit, lines, per-line bet, total win and prize score. OnEnable binds the
 * data singleton and refills the texts; Betting and MaxBet edit the texts and then SaveDate copies
 * the texts back into data, while Minusbet works the other way, reading data to deduct the stake
 * and writing both. GianWin, BetBibei and PrizeWin move winnings between total win and credit,
 * calling SHZAudio for sounds and SHZ_SceneManager for count animations. Prompts share one flicker
 * coroutine and the nowFlicker reference, so each new prompt first hides the one currently lit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SHZ_LevelText : MonoBehaviour
{

    public static SHZ_LevelText instance;  // 单例

    public Text Credit;   // 信用点
    public Text line;     // 线
    public Text bet;      // 押注
    public Text totalBet; // 总押注
    public Text totalWin; // 赢分
    public Text prizeScore;   // 大奖分

    // 提示
    GameObject cuePleaseStart;    // 请开始
    GameObject cueGian;           // 杆
    GameObject cueBIbei;          // 比倍
    GameObject cueStopAll;        // 停止
    GameObject cueGoodLuck;       // 祝你好运
    GameObject cueAddScore;       // 请加分
    public Text CueScore;       // 提示分数
    /// <summary>
    /// Holds the prompt currently shown, or null during a flicker's dark phase.
    /// </summary>
    public GameObject nowFlicker; // 正在闪烁的提示
    // 游戏数据
    SHZ_GameData data;
    WaitForSeconds waitFlicker;

    public enum CueType
    {
        pleasseStart, // 请开始
        CueGianBibei, // 杆或比倍
        goodLuck,     // 祝你好运
        winScore,     // 赢分
        AddScore      // 请加分
    }


    /// <summary>
    /// Reads and writes the shared data; only this wrapper also refreshes its Text, the other three
    /// change data alone.
    /// </summary>
    public int m_credit
    {
        get
        {
            return data.credit;
        }

        set
        {
            data.credit = value;
            Credit.text = value.ToString();

        }
    }
    public int m_totalwin
    {
        get
        {
            return data.totalwin;
        }

        set
        {
            data.totalwin = value;
        }
    }
    public int m_line
    {
        get
        {
            return data.line;
        }

        set
        {
            data.line = value;
        }
    }
    public int m_bet
    {
        get
        {
            return data.bet;
        }

        set
        {
            data.bet = value;
        }
    }

    /// <summary>
    /// Bet limits read by Betting, Minusbet and MaxBet: the per-line bet steps by lineBet between
    /// minlineBet and maxlineBet.
    /// </summary>
    [HideInInspector]
    public int maxlineBet = 50;    // 设置押注最大值50 
    public int minlineBet = 5;    // 设置押注最小值5 
    public int lineBet = 5;     // 设置跳跃的倍数5 

    // 当前的押注轮数
    public int Bet
    { get { if (bet == null) bet = transform.Find("Text_Bet").GetComponent<Text>(); ; return int.Parse(bet.text); } set { bet.text = value.ToString(); } }

    /// <summary>
    /// 脚本初始化
    /// </summary>
    void Start()
    {

        instance = this; // 添加第一个的单例
        // OnEnable runs before Start and sets data, so it is available here; when OnEnable has
        // already called Start, Unity's own Start call repeats these lookups.
        data.leveText = this;
        // 设置对象
        Credit = transform.Find("Text_Credit").GetComponent<Text>();
        line = transform.Find("Text_Line").GetComponent<Text>();
        bet = transform.Find("Text_Bet").GetComponent<Text>();
        totalBet = transform.Find("Text_TotalBet").GetComponent<Text>();
        totalWin = transform.Find("Text_TotalWin").GetComponent<Text>();
        prizeScore = transform.Find("Text_PrizeWinScore").GetComponent<Text>();
        // 设置提示对象
        Transform tf_Cue = transform.Find("Cue");
        // 请开始
        cuePleaseStart = tf_Cue.Find("CuePleaseStart").gameObject;
        // 杆
        cueGian = tf_Cue.Find("CueGian").gameObject;
        // 比倍
        cueBIbei = tf_Cue.Find("CueBIbei").gameObject;
        // 杆
        cueGian = tf_Cue.Find("CueGian").gameObject;
        // stop
        cueStopAll = tf_Cue.Find("CueStopAll").gameObject;
        // 好运
        cueGoodLuck = tf_Cue.Find("CueGoodLuck").gameObject;
        // 请加分
        cueAddScore = tf_Cue.Find("CueAddCores").gameObject;
        // 显示分数
        CueScore = tf_Cue.Find("CueScore").GetComponent<Text>();

        // 设置游戏数据
        SetLevelAllInfo(m_credit, m_line, m_bet, m_totalwin);

        // The win prompt starts out showing the same total win as the panel.
        CueScore.text = totalWin.text;

        // Built once from flickerSpeed (0.2 seconds), whose field initializer has already run, and
        // reused by every flicker step.
        waitFlicker = new WaitForSeconds(flickerSpeed);

    }

    /// <summary>
    /// 控件激活时更新数据
    /// </summary>
    public void OnEnable()
    {
        // On first activation this binds the data singleton and calls Start early so the Text
        // fields exist before they are refreshed.
        if (data == null) data = SHZ_GameData.instance;
        if (Credit == null) Start();
        SetLevelAllInfo(m_credit, m_line, m_bet, m_totalwin);
    }

    /// <summary>
    /// 设置游戏面板信息
    /// </summary>
    /// <param name="_credit"> 信用点 </param>
    /// <param name="_line">线 </param>
    /// <param name="_bet">轮注 </param>
    /// <param name="_totalWin">赢利 </param>
    public void SetLevelAllInfo(int _credit, int _line, int _bet, int _totalWin)
    {
        Credit.text = _credit.ToString();
        line.text = _line.ToString();
        bet.text = _bet.ToString();
        // Total bet is shown as lines times per-line bet, e.g. 9 lines at 5 gives 45.
        totalBet.text = (_line * _bet).ToString();
        totalWin.text = _totalWin.ToString();
    }

    float flickerSpeed = .2f;  // 设置闪烁时间

    /// <summary>
    /// 赢分
    /// </summary>
    public IEnumerator GianWin()
    {
        // Credits the whole total win to data and clears the data total, then animates the credit
        // and total-win texts through SHZ_SceneManager, waiting only on the total-win animation;
        // the credit text is finally reset from data so it matches however the animation ended.
        SHZAudio.instance.PlayScoreStart();  // 播放赢分音乐
        // totalWin.text 为赢得的分数， 添加到信用点
        data.AddCredit(int.Parse(totalWin.text));
        // 当前赢的分数清0
        m_totalwin = 0;
        StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(Credit, int.Parse(totalWin.text), true));
        yield return StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(totalWin, int.Parse(totalWin.text), false));
        Credit.text = m_credit.ToString();

        SHZAudio.instance.PlayScoreEnd(); // 播放赢分结束的跳码声
    }

    /// <summary>
    /// 赢分动画
    /// </summary>
    /// <param name="input">加分对象</param>
    /// <param name="output">减分对象</param>
    /// <param name="interval">间隔</param>
    public IEnumerator GianWinAnim(Text input, Text output, int interval)
    {
        // Moves interval points per frame from output to input; the last step moves only what is
        // left, e.g. output 12 with interval 5 goes to 7, 2, then 0 while input gains 5, 5 and 2.
        int m_input = int.Parse(input.text);
        int m_Output = int.Parse(output.text);
        while (true)
        {
            m_Output -= interval;
            if (m_Output < 0)
            {
                m_input = m_input + (interval + m_Output);
                m_Output = 0;
                output.text = m_Output.ToString();
                input.text = m_input.ToString();
                break;
            }
            else
            {
                m_input += interval;
                output.text = m_Output.ToString();
                input.text = m_input.ToString();
            }

            yield return null;
        }

    }


    /// <summary>
    /// 赢分动画
    /// </summary>
    /// <param name="input">被加分的对象信用点</param>
    /// <param name="output">已获得的得分对象</param>
    public IEnumerator GianWinAnim(Text input, Text output)
    {
        // The step is recomputed on each 0.08-second tick: 3 while the input text is one digit,
        // otherwise digits built from output's length, 8 for up to two digits, 81 for three, 812
        // for four, so large remainders drain faster; the final step moves only what is left.
        WaitForSeconds waits = new WaitForSeconds(.08f);
        int m_input = int.Parse(input.text);
        int m_Output = int.Parse(output.text);
        int interval = 0;
        string n = "1";
        while (true)
        {
            if (input.text.Length != 1)
            {
                interval = 8;
                n = "8";
                for (int i = 2; i < output.text.Length; ++i)
                {
                    interval += 1;
                    if (interval == 9) interval = 0;
                    n = string.Format("{0}{1}", n, interval + 1);
                }

            }
            else
            {
                n = "3";
            }
            interval = int.Parse(n);
            m_Output -= interval;
            if (m_Output < 0)
            {
                m_input = m_input + (interval + m_Output);
                m_Output = 0;
                output.text = m_Output.ToString();
                input.text = m_input.ToString();
                break;
            }
            else
            {
                m_input += interval;
                output.text = m_Output.ToString();
                input.text = m_input.ToString();
            }
            yield return waits;
        }

    }


    /// <summary>
    /// 对象的分数动画
    /// </summary>
    /// <param name="input">被加分的对象</param>
    /// <param name="outvalue">被减的分数</param>
    public IEnumerator AddWinAnim(Text input, int outvalue, bool isAdd)
    {
        // With isAdd false, subtracts one power of ten per digit position of input, a frame each,
        // e.g. input 100 becomes 99 then 89; with isAdd true, adds powers of ten to input and
        // takes them from outvalue, one per digit of the remaining outvalue, e.g. input 100 with
        // outvalue 25 becomes 101 then 111, leaving outvalue 14.
        int m_input = int.Parse(input.text);
        int m_Output = outvalue;
        WaitForSeconds waitS = new WaitForSeconds(.5f);
        int interval = 0;
        string n = outvalue.ToString();

        if (isAdd == false)
        {
            for (int i = 0; i < input.text.Length; ++i)
            {
                do
                {
                    m_input -= (int)Mathf.Pow(10, i);
                    input.text = m_input.ToString();
                    yield return null;
                } while (input.text[input.text.Length - (i + 1)] == 0);
            }


        }
        else
        {
            for (int i = 0; i < n.Length; ++i)
            {
                do
                {
                    interval = (int)Mathf.Pow(10, i);
                    outvalue -= interval;
                    m_input += interval;
                    input.text = m_input.ToString();
                    yield return null;
                } while (input.text[input.text.Length - (i + 1)] <= 0);
                n = outvalue.ToString();
            }
        }
    }

    public IEnumerator AddWinAnim(Text input, int outvalue, bool isAdd, float wait)
    {
        // Delays by wait seconds, then starts the count on SHZ_SceneManager's instance, so the
        // count runs under that component and this coroutine ends without waiting for it.
        yield return new WaitForSeconds(wait);

        SHZ_SceneManager.instance.StartCoroutine(AddWinAnim(input, outvalue, isAdd));
    }
    /// <summary>
    /// 提交押注
    /// </summary>
    public bool Minusbet()
    {
        // Takes the stake for a spin from data.credit and rewrites credit, line, bet and total bet
        // in both data and the texts; returns whether a stake was taken.
        int returnInt = data.credit;
        int increase;
        // With no credit left the add-credit prompt flickers, restarted only when it is not the
        // prompt currently lit, SHZ_SceneManager.SetCunqufenglAcitve is called, and no stake is
        // taken.
        if (returnInt <= 0)  // 判断分数是否小于0
        {
            if (nowFlicker != cueAddScore)
            {
                ShowCue(CueType.AddScore);
            }
            SHZ_SceneManager.instance.SetCunqufenglAcitve();
            return false;
        }
        int nowBet = data.bet;  // 当前轮数
        int c = 0;

        // c is what would remain after paying 9 lines at the current bet, or at minlineBet when
        // the bet is at or below it.
        if (nowBet > minlineBet)  // 如果当前轮数大于最小
        {
            c = returnInt - nowBet * 9;
        }
        else
        {
            c = returnInt - minlineBet * 9;
        }

        // Full stake on 9 lines, e.g. credit 100 at bet 5 leaves 55; a bet that is a multiple of
        // neither minlineBet nor lineBet first drops back to minlineBet. c must be strictly
        // positive, so credit of exactly 45 at bet 5 falls to the next branch.
        if (c > 0)   // 如果减去轮数大于0
        {
            if (nowBet % minlineBet != 0 && nowBet % lineBet != 0) // 如果不是 和轮子分离速度一样
            {           // 把轮数设置成最低
                nowBet = minlineBet;   // 轮数为最低
                m_bet = nowBet;     // 赋值
                bet.text = nowBet.ToString(); // 显示轮数
                totalBet.text = (nowBet * 9).ToString();
            }
            returnInt -= nowBet * 9;  // 减钱
            m_line = 9;              // 设置线
            line.text = m_line.ToString();         // 显示按线
            data.credit = returnInt;
            Credit.text = returnInt.ToString();  // 显示剩余分
        }
        else if (returnInt >= 9)   // 如果小于最小轮注时，有剩余分大于9
        {
            // Credit too short for the full stake but at least 9: all 9 lines stay and the bet
            // becomes credit divided by 9 with the remainder kept, e.g. credit 30 gives bet 3,
            // total 27 and credit 3; credit 45 gives bet 5 and 0 left.
            m_line = 9;         // 设置按线计算
            nowBet = returnInt / m_line; // 计算轮数
            increase = returnInt - nowBet * m_line;   // 计算剩余分
            m_bet = nowBet;      // 赋值
            bet.text = nowBet.ToString();
            totalBet.text = (nowBet * m_line).ToString();
            line.text = m_line.ToString();
            data.credit = increase;
            Credit.text = increase.ToString();
        }
        else if (returnInt < 9 && returnInt > 0)
        {
            // Under 9 credits: bet 1 on as many lines as there are credits, e.g. 5 credits play 5
            // lines and leave 0.
            nowBet = 1;
            m_line = returnInt;
            line.text = returnInt.ToString();
            m_bet = nowBet;
            bet.text = nowBet.ToString();
            totalBet.text = returnInt.ToString();
            returnInt = 0;
            data.credit = returnInt;
            Credit.text = returnInt.ToString();
        }
        else
        {
            Debug.LogError("计算押注分数失败！");
            return false;
        }
        return true;


    }

    /// <summary>
    /// 添加赢分
    /// </summary>
    /// <param name="addScore"></param>
    public void AddTotalWin(int addScore)
    {
        // Adds to the total shown in the panel text rather than to data, and copies the new total
        // to the win prompt.
        int toalWin = int.Parse(totalWin.text);
        toalWin += addScore;
        totalWin.text = toalWin.ToString();
        CueScore.text = totalWin.text;

    }

    /// <summary>
    /// 显示提示赢分
    /// </summary>
    /// <param name="addScore"></param>
    public void ShowWinCueScore(int addScore)
    {
        // Changes only the prompt text, leaving the panel total as it was.
        CueScore.text = addScore.ToString();
    }

    /// <summary>
    /// 设置赢分值
    /// </summary>
    /// <param name="totalScroe"></param>
    public void SetToTalWIn(int totalScroe)
    {
        // Writes the panel text, then asks the data object to save.
        totalWin.text = totalScroe.ToString();
        SaveDateI();
    }

    /// <summary>
    /// 大奖
    /// </summary>
    public void PrizeWin()
    {
        SHZAudio.instance.PrizeStart(); // 大奖开始声音
        prizeScore.gameObject.SetActive(true);
        // The prize amount is shown with a W prefix, e.g. total win 500 shows W500.
        prizeScore.text = "W" + data.totalwin;
        totalWin.text = data.totalwin.ToString();
    }

    /// <summary>
    /// 大奖兑换分数
    /// </summary>
    public IEnumerator PrizeAddScore()
    {
        // Waits for SHZ_SceneManager's prize transfer over the total-win, prize and credit texts.
        yield return StartCoroutine(SHZ_SceneManager.instance.PrizeAddScore(totalWin, prizeScore, Credit));

    }


    public void ShowCue(CueType cue)
    {
        // Each case first stops the running flicker so two loops never toggle prompts at once;
        // pleasseStart and winScore then show one prompt steadily, the others flicker a pair, and
        // AddScore passes the same prompt twice so it simply blinks.
        switch (cue)
        {
            case CueType.pleasseStart: // 显示请开始
                if (flickerCorutine != null)
                {
                    StopCoroutine(flickerCorutine);
                }
                ShowCueSingle(cuePleaseStart);

                break;
            case CueType.CueGianBibei:  // 显示杆比倍

                if (flickerCorutine != null)
                {
                    StopCoroutine(flickerCorutine);
                }
                flickerCorutine = StartCoroutine(ShowCueFlicker(cueGian, cueBIbei));
                break;
            case CueType.goodLuck: // 显示祝你好运
                if (flickerCorutine != null)
                {
                    StopCoroutine(flickerCorutine);
                }
                flickerCorutine = StartCoroutine(ShowCueFlicker(cueStopAll, cueGoodLuck));
                break;

            case CueType.winScore: // 显示赢分

                if (flickerCorutine != null)
                {
                    StopCoroutine(flickerCorutine);
                }
                ShowCueSingle(CueScore.gameObject);
                break;
            case CueType.AddScore: // 显示添加
                if (flickerCorutine != null)
                {
                    StopCoroutine(flickerCorutine);
                }
                flickerCorutine = StartCoroutine(ShowCueFlicker(cueAddScore, cueAddScore));
                break;

        }

    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveDate()
    {
        // The panel texts are taken as the source here and overwrite data; only m_credit also
        // refreshes its text.
        m_credit = int.Parse(Credit.text);
        m_totalwin = int.Parse(totalWin.text);
        m_bet = int.Parse(bet.text);
        m_line = int.Parse(line.text);

    }
    /// <summary>
    /// 把数据保存到本地文件内
    /// </summary>
    public void SaveDateI()
    {
        data.SaveDate();
    }


    Coroutine flickerCorutine;   // 闪烁协程

    /// <summary>
    /// 提示两个方法闪烁
    /// </summary>
    /// <param name="go"></param>
    /// <param name="go2"></param>
    /// <returns></returns>
    public IEnumerator ShowCueFlicker(GameObject go, GameObject go2)
    {
        // Hides the prompt still lit, which matters when the previous flicker was stopped
        // mid-phase and left its object showing.
        if (nowFlicker != null) // 如果有提示正在闪烁
        {
            nowFlicker.SetActive(false);// 先关闭
        }
        while (true)
        {
            // One cycle is go on, dark, go2 on, dark, each for flickerSpeed, so a full cycle lasts
            // 0.8 seconds at 0.2.
            nowFlicker = go;     // 设置现在闪烁提示
            nowFlicker.SetActive(true);  // 激活
            yield return waitFlicker;  // 等待一定时间
            nowFlicker.SetActive(false); // 关闭
            nowFlicker = null;       // 清空当前提示
            yield return waitFlicker;  // 等待
            nowFlicker = go2;
            nowFlicker.SetActive(true);
            yield return waitFlicker;
            nowFlicker.SetActive(false);
            nowFlicker = null;
            yield return waitFlicker;
        }
    }
    /// <summary>
    /// 显示一个闪烁提示
    /// </summary>
    /// <param name="go"></param>
    public void ShowCueSingle(GameObject go)
    {

        if (nowFlicker != null) // 如果有提示正在闪烁
        {
            nowFlicker.SetActive(false);// 先关闭
        }
        nowFlicker = go;
        nowFlicker.SetActive(true);

    }

    /// <summary>
    /// 押注倍数
    /// </summary>
    /// <param name="beiShu"></param>
    public bool BetBibei(float beiShu)
    {
        // Double-up settlement: beiShu above 1 stakes the total win from credit, below 1 returns
        // part of it, e.g. credit 100 and win 7 at 2 gives credit 93 and win 14; at 0.5 the cast
        // truncates -3.5 to -3, so credit rises to 103 and the odd win rounds up to 4.
        int WIN = m_totalwin;
        int W = int.Parse(Credit.text);
        // Refused when credit cannot cover the total win being staked.
        if (beiShu > 1 && (W - WIN) < 0)
        {
            return false;
        }
        else
        {
            W = W - (int)(WIN * (beiShu - 1));

            if (WIN % 2 != 0 && beiShu < 1)
            {
                m_totalwin = (int)(WIN * beiShu) + 1;
            }
            else
            {
                m_totalwin = (int)(WIN * beiShu);
            }
            // Credit goes to data.tobibeicredit and the text, not to data.credit; the total win
            // reaches data through m_totalwin.
            data.tobibeicredit = W;
            Credit.text = W.ToString();
            totalWin.text = m_totalwin.ToString();

            return true;
        }
    }

    /// <summary>
    /// 押注
    /// </summary>
    public void Betting()
    {
        // Each press steps the per-line bet: 5 to 10 and so on up to 40 to 45, then 45 to
        // maxlineBet 50 with the max-bet sound, and 50 back to minlineBet 5; a bet off the lineBet
        // grid, such as 7, resets to 5.
        int addBet = int.Parse(bet.text);  // 轮注
        if (addBet % lineBet != 0)  // 如果不等于 轮子分离间隔时
        {
            addBet = lineBet;  // 设置5
            SHZAudio.instance.OnBet(false); // 2个声音 让第二个播放
        }
        else if (addBet < lineBet)  //  如果 小于最小间隔 
        {
            SHZAudio.instance.OnBet(false);
            addBet = lineBet; // 设置5
        }
        else if (addBet < (maxlineBet - lineBet) && addBet >= lineBet)  // 如果小于 最大-最小  大于等于最小时
        {
            SHZAudio.instance.OnBet(false); // 2个声音 让第二个播放
            addBet += lineBet;  // 累加间隔
        }
        else if (addBet == maxlineBet - lineBet) // 如果 轮注等于 最大 - 求小 时
        {
            addBet = maxlineBet;  // 设置最大值
            SHZAudio.instance.OnBet(true); // 2个声音 让第一个播放
        }
        else                      // 其余情况 设置5
        {
            addBet = minlineBet;
            SHZAudio.instance.OnBet(false);
        }
        // Total bet uses the current line count from data; SaveDate then writes the texts back
        // into data.
        int totalscore = addBet * m_line; // 显示总押注

        bet.text = addBet.ToString();   // 赋值轮注
        totalBet.text = totalscore.ToString(); // 赋值总押注
        SaveDate();

    }

    /// <summary>
    /// 最大押注
    /// </summary>
    public void MaxBet()
    {
        // The shown total assumes nine lines, e.g. 50 per line shows 450.
        int addBet = maxlineBet;
        SHZAudio.instance.OnBet(true);
        bet.text = addBet.ToString();
        totalBet.text = (addBet * 9).ToString();
        SaveDate();
    }

    bool testDubleClick = false;
    /// <summary>
    /// 测试加分
    /// </summary>
    public void TestAddScore()
    {
        // A second call within 0.5 seconds of the first adds 10000 credits; a lone call only opens
        // that window.
        if (testDubleClick)
        {
            testDubleClick = false;
            m_credit += 10000;
            Credit.text = m_credit.ToString();
        }
        else
        {

            StartCoroutine(DubleTest());
        }

    }

    IEnumerator DubleTest()
    {

        // The window closes after 0.5 seconds even when a double call has already cleared it.
        testDubleClick = true;
        yield return new WaitForSeconds(.5f);
        testDubleClick = false;
    }

}
