/*
 * Binds the side panel's labels, sprites and bet input and exposes them as text properties that
 * WZQ_Data and the root write into. It also runs two separate countdown coroutines, one for the
 * ready phase and one for each move. Each countdown is restarted rather than stacked, and its
 * callback fires when the count reaches zero. StopTimeDown cancels both. Bet editing is gated by
 * root.btn.isUsingBet: when it is off, OnBetInputChange writes data.bet back over any typing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class WZQ_Info : MonoBehaviour
{
    public static WZQ_Info instance;
    //管理数据Info脚本
    WZQ_Root root
    {
        get
        {
            return WZQ_Root.instance;
        }
    }
    UILabel myReadyLabel;
    UILabel _myName;
    UILabel _myScore;
    UILabel _rivalName;
    UILabel _rivalScore;
    UILabel myPlayDownTime;
    UILabel rivalPlayDownTime;
    UILabel betHint;
    UIInput betInput;
    UISprite myChess;
    UISprite rivalChess;
    UISprite myHead;
    UISprite rivalHead;
    /// <summary>
    /// Public because WZQ_Data.rivalisReady reads this sprite's visibility.
    /// </summary>
    public UISprite rivalReady;
    UISprite MyReady;
    Coroutine readyTimel;
    Coroutine palyDownTime;
    bool isUpdateBet;

    public string myName
    {
        get
        {
            return _myName.text;
        }
        set
        {
            _myName.text = value;
        }
    }
    public string myScore
    {
        get
        {
            return _myScore.text;
        }
        set
        {
            _myScore.text = value;
        }
    }
    public string rivalName{
        get
        {
            return _rivalName.text;
        }
        set
        {
            _rivalName.text = value; 
        }
    }
    public string rivalScore
    {
        get
        {
            return _rivalScore.text;
        }
        set
        {
            _rivalScore.text = value;
        }
    }

    public int betScore
    {
        get
        {
            // An empty field counts as a zero bet. Any other text goes through int.Parse.
            return betInput.value == string.Empty ? 0 : int.Parse(betInput.value);
        }
        set
        {
           betInput.value=value.ToString();
        }
    }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        myReadyLabel = transform.Find("MyReadyDownTime").GetComponent<UILabel>();
        _myName = transform.Find("MyName").GetComponent<UILabel>();
        _myScore = transform.Find("MyScore").GetComponent<UILabel>();
        _rivalName = transform.Find("RivalName").GetComponent<UILabel>();
        _rivalScore = transform.Find("RivalScore").GetComponent<UILabel>();
        betHint = transform.Find("BetHint").GetComponent<UILabel>();
        myPlayDownTime = transform.Find("MyPlayDownTime").GetComponent<UILabel>();
        rivalPlayDownTime = transform.Find("RivalPlayDownTime").GetComponent<UILabel>();

        myChess = transform.Find("MyChess").GetComponent<UISprite>();
        rivalChess = transform.Find("RivalChess").GetComponent<UISprite>();
        myHead = transform.Find("MyHead").GetComponent<UISprite>();
        rivalHead = transform.Find("RivalHead").GetComponent<UISprite>();
        rivalReady = transform.Find("RivalReady").GetComponent<UISprite>();
        MyReady = transform.Find("MyReady").GetComponent<UISprite>();
        betInput = transform.Find("MyBet").GetComponent<UIInput>();
        // Listens for edits so the field can be reverted while betting is locked.
        betInput.onChange.Add(new EventDelegate(OnBetInputChange));
        SetMyUseChess(true);
        SetMyHand(true);
        SetRivalHand(false);

    }

    public void ReadyTimeDown(UnityEngine.Events.UnityAction action, int time)
    {
        // Stops the previous countdown first, so only one ready timer runs at a time.
        if (readyTimel != null)
        {
            StopCoroutine(readyTimel);
        }
        readyTimel=StartCoroutine(ReadyTimeDownIE(action, time));
    }

    /// <summary>
    /// Shows time, time−1, …, 1, each for a second, then hides the label and runs action. With time
    /// 3, action runs about 3s later. With time 0 or less, it runs at once inside the
    /// StartCoroutine call.
    /// </summary>
    IEnumerator ReadyTimeDownIE(UnityEngine.Events.UnityAction action, int time)
    {
        myReadyLabel.gameObject.SetActive(true);
        while ( time > 0)
        {
            myReadyLabel.text = time.ToString();
            yield return new WaitForSeconds(1f);
            time--;
        }
        myReadyLabel.gameObject.SetActive(false);
        action();
    }

    /// <summary>
    /// Cancels both countdowns without running their actions and hides every timer label.
    /// </summary>
    public void StopTimeDown()
    {
        if (readyTimel != null)
        {
            StopCoroutine(readyTimel);
        }
        if(palyDownTime != null)
        {
            StopCoroutine(palyDownTime);
        }
        myPlayDownTime.gameObject.SetActive(false);
        rivalPlayDownTime.gameObject.SetActive(false);
        myReadyLabel.gameObject.SetActive(false);
    }

    public void SetMyUseChess(bool isBlack)
    {
        if (isBlack)
        {
            // The root stores 1 for black and 2 for white, and the two chess badges are swapped to
            // match.
            root.myChessColor = 1;
            myChess.spriteName = "黑棋标志";
            rivalChess.spriteName = "白棋标志";
        }
        else
        {
            root.myChessColor = 2;
            myChess.spriteName = "白棋标志";
            rivalChess.spriteName = "黑棋标志";
        }
    }

    public void SetMyHand(bool isHavePlayer)
    {
        if (isHavePlayer)
        {
            myHead.spriteName = "头像";
        }
        else
        {
            myHead.spriteName = "空缺";
        }
    }

    public void SetRivalHand(bool isHavePlayer)
    {
        if (isHavePlayer)
        {
            rivalHead.spriteName = "头像";
        }
        else
        {
            rivalHead.spriteName = "空缺";
        }
    }


    /// <summary>
    /// Replacing the move timer cancels the pending action of the old one, so only the latest
    /// turn's time-out can fire.
    /// </summary>
    public void SetPlayDownTime(bool isMyDown, int time, UnityEngine.Events.UnityAction action=null)
    {
        if(palyDownTime!= null)
        {
            StopCoroutine(palyDownTime);
        }
        palyDownTime = StartCoroutine(SetPlayDownTimeIE(isMyDown, time, action));
    }
    IEnumerator SetPlayDownTimeIE(bool isMyDown, int time, UnityEngine.Events.UnityAction action = null)
    {
        if (isMyDown)
        {
            myPlayDownTime.gameObject.SetActive(true);
            rivalPlayDownTime.gameObject.SetActive(false);
            while (time > 0)
            {
                myPlayDownTime.text = time.ToString();
                yield return new WaitForSeconds(1f);
                time--;
            }
        }
        else
        {
            myPlayDownTime.gameObject.SetActive(false);
            rivalPlayDownTime.gameObject.SetActive(true);
            while (time > 0)
            {
                rivalPlayDownTime.text = time.ToString();
                yield return new WaitForSeconds(1f);
                time--;
            }
        }
        // The action runs before the labels are hidden, so it can restart a timer that shows its
        // label again right away.
        if (action != null)
        {
            action();
        }
        myPlayDownTime.gameObject.SetActive(false);
        rivalPlayDownTime.gameObject.SetActive(false);
    }

    public void SetRivalReadyActive(bool active)
    {
        rivalReady.gameObject.SetActive(active);
    }
    public void SetMyReadyActive(bool active)
    {
        MyReady.gameObject.SetActive(active);
    }

    public void UpdateNameScore()
    {
        myName = root.data.myName;
        rivalName = root.data.rivalName;
        myScore = root.data.myScore.ToString();
        rivalScore = root.data.rivalScore.ToString();
        // An empty rival name switches the rival head to its vacant sprite.
        SetRivalHand(root.data.rivalName != string.Empty);
    }

    public void UpdateBet()
    {
        betInput.value = root.data.bet.ToString();
    }

    public void OnBetInputChange()
    {
        if (!root.btn.isUsingBet)
        {
            // While betting is locked, any typed change is overwritten with the stored bet.
            betInput.value = root.data.bet.ToString();
        }
    }

    public void SetBetHint(string hint)
    {
        betHint.text = hint;
    }

    public void SetBetInputLength(int length)
    {
        // Limits how many characters the bet input accepts.
        betInput.characterLimit = length;
    }
}
