/*
 * Shows the compare round's three counters (credit, total win, total bet) and moves amounts
 * between them with AddWinAnim animations, keeping SHZ_GameData.Notnetcredit and totalwin in step.
 * The label texts are the working values: each method reads them back with int.Parse. On the first
 * enable, OnEnable sets data and then calls Start, which needs data already set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class SHZ_BibeiText : MonoBehaviour
{

    public Text credit;
    public Text totalWin;
    public Text totalBet;
    private SHZ_GameData data;
    void Start()
    {
        credit = transform.Find("Text_Credit").GetComponent<Text>();
        totalWin = transform.Find("Text_TotalWin").GetComponent<Text>();
        totalBet = transform.Find("Text_TotalBet").GetComponent<Text>();
        // SetInfo takes credit, win, bet in that order, so the win label starts at 0 and the bet
        // label shows the carried-in data.totalwin.
        SetInfo(data.tobibeicredit, 0, data.totalwin);
        data.bibeiText = this;
    }

    public void SetInfo(int _credit,int _totalWin,int _totalBet)
    {
        credit.text = _credit.ToString();
        totalWin.text = _totalWin.ToString();
        totalBet.text = _totalBet.ToString();

    }

    public void OnEnable()
    {
        if (data == null)
        {
            data = SHZ_GameData.instance;
        }
        if (credit == null)
        {
            Start();
        }
        else
        {
            SetInfo(data.tobibeicredit, 0, data.totalwin);
        }
    }

    /// <summary>
    /// Counts the bet label down and the win label up to bet × winbei, waiting only for the win
    /// count; for example, a bet of 100 with winbei 4 shows a win of 400.
    /// </summary>
    public IEnumerator BetToWin(int winbei)
    {
        SHZAudio.instance.PlayScoreStart();
        int mbet = int.Parse(totalBet.text);
        StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(totalBet, mbet, false));
        yield return StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(totalWin, mbet * winbei,true));
        SHZAudio.instance.PlayScoreEnd();
    }

    /// <summary>
    /// Restakes the current win at rate biBet. At 2 the full win is taken from credit and refused,
    /// returning false with no change, if credit is smaller than the win. At 0.5 half goes back to
    /// credit. At 1 credit is untouched. The new bet is win × biBet, rounded up for an odd win at a
    /// rate below 1: a win of 15 at 0.5 returns 7 to credit and bets 8, while a win of 15 at 2
    /// takes 15 and bets 30.
    /// </summary>
    public bool WinToBet(float biBet)
    {
        int mwin = int.Parse(totalWin.text);
        if (biBet > 1f)
        {
            if (int.Parse(credit.text) - mwin < 0)
            {
                return false;
            }
        }
        // The win label counts down by the whole win in every accepted case.
        StartCoroutine(AddScoreAudio(totalWin, mwin, false));
        if (biBet > 1f)
        {
            StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(credit, mwin, false));
            data.Notnetcredit -= mwin;
        }
        else if (biBet < 1f)
        {
            StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(credit, (int)(mwin * biBet), true));
            data.Notnetcredit += (int)(mwin * biBet);
        }
       
        if (biBet<1f && mwin%2!=0)
        {
            data.totalwin = (int)(mwin * biBet)+1;
            StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(totalBet, (int)(mwin * biBet)+1, true));
        }
        else
        {
            data.totalwin = (int)(mwin * biBet);
            StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(totalBet, (int)(mwin * biBet), true));
        }
        return true;
    }

    IEnumerator AddScoreAudio(Text input,int add,bool isAdd)
    {
        SHZAudio.instance.PlayScoreStart();
        yield return StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(input, add, isAdd));
        SHZAudio.instance.PlayScoreEnd();
    }

    public void UpToWin(string te)
    {
        te = totalBet.text;
    }

    /// <summary>
    /// Zeroes the totals at once, with no animation.
    /// </summary>
    public void Lost()
    {
        data.totalwin = 0;
        totalWin.text = "0";
        totalBet.text = "0";
    }

    /// <summary>
    /// Moves the whole bet into credit: Notnetcredit is raised and the bet label counts down while
    /// the credit label counts up.
    /// </summary>
    public void GianReturn()
    {
        int mbet = int.Parse(totalBet.text);
        data.Notnetcredit += mbet;
        StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(credit, mbet, true));
        StartCoroutine(AddScoreAudio(totalBet, mbet, false));
    }

    /// <summary>
    /// Pays win plus bet into credit and zeroes data.totalwin. It waits on the win label's
    /// count-down if there is a win, otherwise on the bet label's, then pauses one second before
    /// ActiveLevel and stopping audio channel 0.
    /// </summary>
    public IEnumerator GianWinReturn()
    {
        int mwin = int.Parse(totalWin.text);
        int mbet = int.Parse(totalBet.text);
        data.Notnetcredit += mwin;
        data.Notnetcredit += mbet;
        data.totalwin = 0;
        StartCoroutine(SHZ_SceneManager.instance.AddWinAnim(credit, mwin+mbet, true));
        if (mwin > 0)
        {
            yield return StartCoroutine(AddScoreAudio(totalWin,mwin,false));  
        }
        else if(mbet >0)
        {
            yield return StartCoroutine(AddScoreAudio(totalBet, mbet, false));
        }
        yield return new WaitForSeconds(1f);
        SHZ_SceneManager.instance.ActiveLevel();
        SHZAudio.instance.StopAudio(0);
    }
}
