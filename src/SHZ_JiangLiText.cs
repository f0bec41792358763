/*
 * Shows credit, total bet, total win and remaining rounds, and adds wins to the score. On its
 * first enable it finds its text fields, hooks up GainButton and registers itself on SHZ_GameData;
 * each enable then fills the texts from that shared data. DoorWin and ItemWin add payouts to
 * data.NotnetTotalwin, using the bet read back from the totalBet text. MinusTimes counts a round
 * down and at zero starts EndAddTotalWin, which shows the final score and waits for GainButton or
 * a 10 s timeout. It then hands control back to SHZ_SceneManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class SHZ_JiangLiText : MonoBehaviour
{
    public Text credit;
    public Text totalwin;
    public Text totalBet;
    public Text times;
    public Text endWinScroe;

    private GameObject bibei;
    private GameObject gian;

    public Button GainButton;
    private bool isEnd;
    private WaitForSeconds wait = new WaitForSeconds(0.5F);
    private SHZ_GameData data;

    private void MStart()
    {
        credit = transform.Find("Text_Credit").GetComponent<Text>();
        totalBet = transform.Find("Text_ToatalBet").GetComponent<Text>();
        totalwin = transform.Find("Text_ToatalWin").GetComponent<Text>();
        times = transform.Find("Text_Times").GetComponent<Text>();
        endWinScroe = transform.Find("Text_EndWinScore").GetComponent<Text>();
        

        bibei = transform.Find("Bibei").gameObject;
        gian = transform.Find("Gian").gameObject;

        GainButton = transform.parent.Find("GainButton").GetComponent<Button>();
        GainButton.onClick.AddListener(OnGainClick);
        GainButton.gameObject.SetActive(false);
        // data must already be set, which OnEnable does before calling MStart.
        data.jiangliText = this;
    }

    public  void OnEnable()
    {
        if (data == null)
        {
            data = SHZ_GameData.instance;
        }
        if (credit == null)
        {
            MStart();
        }
        // The total bet is bet times lines, so a bet of 5 on 9 lines shows 45.
        SetAllInfo(data.credit, data.bet * data.line, data.totalwin, data.jlmaliTimes);
    }

    /// <summary>
    /// 设置所有信息
    /// </summary>
    /// <param name="_credit">总积分</param>
    /// <param name="_totalBet">总赌注</param>
    /// <param name="_totalWin">总赢</param>
    /// <param name="_times">次数</param>
    public void SetAllInfo(int _credit, int _totalBet, int _totalWin, int _times)
    {
        credit.text = _credit.ToString();
        totalBet.text = _totalBet.ToString();
        totalwin.text = _totalWin.ToString();
        times.text = _times.ToString();
    }



    /// <summary>
    /// 增加赢分
    /// </summary>
    /// <param name="score"></param>
    public void AddWinScore(int score)
    {
        // Reads the running total back from the text, so totalwin must hold a plain integer.
        int tempWinScore = int.Parse(totalwin.text);
        tempWinScore += score;
        totalwin.text = tempWinScore.ToString();
    }

    /// <summary>
    /// 减少次数
    /// </summary>
    public bool MinusTimes()
    {
        // This local shadows the isEnd field; the field is set only by EndAddTotalWin and cleared
        // only by OnGainClick.
        bool isEnd = false;
        data.MinusTimes();
        times.text = data.jlmaliTimes.ToString();
            
        // At zero or below the rounds end: the same request Play uses is sent, the shared total
        // win is reset to 0, and the settlement display starts.
        if (data.jlmaliTimes<=0)
        {
            data.sendGetSlotJIangjiGameMessage();  //记录数据
            data.totalwin = 0;
            isEnd = true;
            SHZAudio.instance.PlaylightOutGain();
            StartCoroutine(EndAddTotalWin());     //开始展示结算
        }
        return isEnd;
    }

    /// <summary>
    /// 根据奖励的倍数给整个总分增加
    /// </summary>
    /// <param name="doorType"></param>
    public void DoorWin(DoorWinRate doorType)
    {
        int tempWinScore = data.NotnetTotalwin;
        int addScore = int.Parse(totalBet.text);
        // The side doors pay 20 times the total bet and the middle pays 500, so a total bet of 10
        // adds 5000 for the middle. none adds nothing but still refreshes the text.
        switch (doorType)
        {
            case DoorWinRate.left: tempWinScore += 20 * addScore; break;
            case DoorWinRate.right: tempWinScore += 20 * addScore; break;
            case DoorWinRate.mid: tempWinScore += 500 * addScore; break;
        }
        data.NotnetTotalwin = tempWinScore;
        totalwin.text = data.NotnetTotalwin.ToString();
    }

    /// <summary>
    /// 根据获奖图标计算获得分数
    /// </summary>
    /// <param name="item"></param>
    /// <param name="itemMany">图标倍数</param>
    public void ItemWin(int item,int itemMany)
    {
        int tempWinScore = data.NotnetTotalwin;
        // Adds total bet times icon rate times itemWinMany: a total bet of 10, stop code 3 (rate
        // 20) and multiplier 2 add 400.
        tempWinScore+= int.Parse(totalBet.text) * GetItemBet(item) * itemMany;
        data.NotnetTotalwin = tempWinScore;
        totalwin.text = data.NotnetTotalwin.ToString();
    }

    /// <summary>
    /// 获取图标倍率
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    int GetItemBet(int item)
    {
        switch (item)
        {
            case 0: return 2;
            case 1: return 5;
            case 2: return 10;
            case 3: return 20;
            case 4: return 50;
            case 5: return 70;
            case 6: return 100;
            case 7: return 200;
            // Unknown codes, including -1, pay rate 1.
            default: return 1;
        }
    }

    /// <summary>
    /// 展示结算
    /// </summary>
    /// <returns></returns>
    IEnumerator EndAddTotalWin()
    {
        //3.领取奖励
        SHZAudio.instance.PrizeStart();
        endWinScroe.gameObject.SetActive(true);
        int winScore = int.Parse(totalwin.text);
        endWinScroe.text = "W" + winScore;
        isEnd = true;
        GainButton.gameObject.SetActive(true);
        // In AutoTest the claim happens at once, so the wait loop below is skipped.
        if (SHZ_SceneManager.instance.AutoTest)
        {
           OnGainClick(); 
        }
        float waitTime=0f;
        while (isEnd)
        {
            waitTime+=Time.deltaTime;
            // Without a click, the claim fires after more than 10 s of accumulated frame time.
            if(waitTime>10f&&isEnd)
            {
                OnGainClick();
            }
            yield return null;
        }

        // Waits for the score transfer to credit to finish before hiding the display, sending
        // sendSlotStart and calling ActiveLevel.
        yield return StartCoroutine(SHZ_SceneManager.instance.PrizeAddScore(totalwin, endWinScroe, credit));
        yield return new WaitForSeconds(1);
        endWinScroe.gameObject.SetActive(false);
        SHZAudio.instance.PrizeStop();
        data.sendSlotStart();
        SHZ_SceneManager.instance.ActiveLevel();
        
    }

    public void OnGainClick()
    {
        // Clearing the flag releases the wait in EndAddTotalWin; extra clicks only hide the
        // button.
        if(isEnd)
        {
            isEnd = false;
        }
        
        GainButton.gameObject.SetActive(false);
    }
}
