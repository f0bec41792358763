/*
 * Holds the player, score and bet values for a match and keeps the bet inside its limits. PlusBet,
 * MinusBet and SetBet first pull any typed bet in through GetBet, then clamp it against minBet,
 * maxBet and myScore, then write it back to the info panel. DealWinLose moves the bet between the
 * two scores. Every panel call goes through WZQ_Root.instance.
 */
using UnityEngine;
public class WZQ_Data: MonoBehaviour
{
    public static WZQ_Data instance;
    public WZQ_Root root
    {
        get
        {
            return WZQ_Root.instance;
        }
    }

    //基本数据字段
    public string myName;
    public string rivalName;
    public int rivalScore;
    public int ReasultScore;
    public int myPlayDownTime;
    public int rivalPlayDownTime;
    public bool isReady;
    public bool isPlay;
    public bool myChessIsblack;
    /// <summary>
    /// Derived from whether the rival ready sprite on the info panel is visible, so it follows
    /// WZQ_Info.SetRivalReadyActive.
    /// </summary>
    public bool rivalisReady
    {
        get
        {
            return root.info.rivalReady.gameObject.activeInHierarchy;
        }
    }

    public int bet;
    public int maxBet;
    public int minBet;
    public int mySeat;
    public int playChessDownTime;

    public int _x;
    public int _y;
    public bool isWin;
    public bool isPeace;

    public int myScore=13245;
    public int betPlusRate=1000;

    void Awake()
    {
        instance = this;
    }
    public void PlusBet()
    {

        // Called for its side effect: while the bet input is in use, the typed value is clamped
        // into bet before stepping. Score is checked before maxBet, so bet 13000, step 1000 and
        // myScore 13245 give 13245.
        GetBet();
        if (bet+ betPlusRate > myScore)
        {
            bet = myScore;
        }
        else if(bet + betPlusRate > maxBet)
        {
            bet = maxBet;
        }
        else
        {
            bet += betPlusRate;
        }
        root.info.UpdateBet();
    }
    public void MinusBet()
    {
        GetBet();
        // A player who cannot cover the minimum bets the whole score instead of minBet.
        if(myScore<= minBet)
        {
            bet = myScore;
        }
        else if (bet - betPlusRate  < minBet)
        {
            bet = minBet;
        }
        else
        {
            bet -= betPlusRate;
        }
        root.info.UpdateBet();
    }
    public void SetBet(int score)
    {
        // Caps apply in this order: maxBet, then myScore, then minBet. For example, maxBet 10000
        // and score 12000 give 10000, and score 200 with minBet 500 gives 500 while myScore is at
        // least 500.
        if(score> maxBet)
        {
            bet = maxBet;
        }
        else if(myScore < score)
        {
            bet = myScore;
        }
        else if(score<minBet)
        {
            if(myScore>= minBet)
            {
                bet = minBet;
            }
            else if(myScore>score)
            {
                bet = score;
            }
            else
            {
                bet = myScore;
            }
        }
        else if(score > myScore)
        {
            bet = myScore;
        }
        else
        {
            bet = score ;
        }
        root.info.UpdateBet();
    }
    public int GetBet()
    {
        if (root.btn.isUsingBet)
        {
            SetBet(root.info.betScore);
        }
        return bet;
    }
    public void DealWinLose(bool isWin)
    {
        root.btn.isUsingBet = true;
        myScore = isWin? myScore + bet:myScore - bet;
        rivalScore = isWin ? rivalScore - bet : rivalScore + bet;
        // Both scores are floored at zero, so a loss larger than the remaining score only empties
        // it.
        if(myScore < 0)
        {
            myScore = 0;
        }
        if(rivalScore < 0)
        {
            rivalScore = 0;
        }
        root.info.UpdateNameScore();
    }

}
