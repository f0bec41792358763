/*
 * Drives the match prompts: the ready button, the waiting overlays, the start banner and the win,
 * loss and draw panels. Start binds every child by name and wires each result panel's OK button to
 * GameEndRest. GameEndRest clears the prompts, resets the board and asks the network to wait for
 * ready again. A round runs WaitReady, then the OnClick ready press, then WaitMate, then
 * StartPlayGame, then a result panel. Showing a result also locks the board and switches the root
 * to EndGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class WZQ_Hint : MonoBehaviour
{
    public static WZQ_Hint instance;
    //游戏提示脚本
    //共用提示资源
    UILabel hintLabel;
    UIButton btn;
    private WZQ_Network net
    {
        get
        {
            return WZQ_Network.instance;
        }
    }
    private WZQ_Root root
    {
        get
        {
            return WZQ_Root.instance;
        }
    }

    //输赢提示资源
    UISprite winHintPanel;
    UISprite lowHintPanel;
    UILabel winHintScore;
    UILabel lowHintScore;

    //和局提示资源
    UISprite peaceHintPanel;

    //等待准备资源
    GameObject waitReady;
    GameObject waitMate;


    //输赢提示资源
    GameObject winGivehint;
    GameObject rivalTimeOut;

    GameObject timeOutLoes;

    GameObject startPlayGame;

    Transform start;
    Transform game;



    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Child objects are looked up by exact name, so renaming them in the scene leaves these
        // fields null. Show methods called before Start fails as well.
        hintLabel = transform.Find("HintLabel").GetComponent<UILabel>();
        btn = transform.Find("HintButton").GetComponent<UIButton>();
        //输赢提示资源
        winHintPanel = transform.Find("WinHint").GetComponent<UISprite>();
        lowHintPanel = transform.Find("LowHint").GetComponent<UISprite>();
        peaceHintPanel= transform.Find("PeaceHint").GetComponent<UISprite>();

        // Each OK button hides its own panel before GameEndRest, so the next round starts with no
        // result panel open.
        winHintPanel.transform.Find("OKButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            winHintPanel.gameObject.SetActive(false);
            GameEndRest();
        }));

        lowHintPanel.transform.Find("OKButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            lowHintPanel.gameObject.SetActive(false);
            GameEndRest();
        }));

        peaceHintPanel.transform.Find("OKButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            peaceHintPanel.gameObject.SetActive(false);
            GameEndRest();
        }));

        winHintScore = winHintPanel.transform.Find("Score").GetComponent<UILabel>();
        lowHintScore = lowHintPanel.transform.Find("Score").GetComponent<UILabel>();

        waitReady = transform.Find("WaitReady").gameObject;
        waitMate = transform.Find("WaitMate").gameObject;

        winGivehint= winHintPanel.transform.Find("RivalGiveLoes").gameObject;
        rivalTimeOut= winHintPanel.transform.Find("RivalTimeOut").gameObject;

        timeOutLoes = lowHintPanel.transform.Find("TimeOutLoes").gameObject;

        startPlayGame= transform.Find("StartPlayGame").gameObject;

        start=startPlayGame.transform.Find("Start");

        game=startPlayGame.transform.Find("Game");

        btn.onClick.Add(new EventDelegate(OnClick));
    }
    public void ShowWinLoesHint(bool isBackWin, int score, float wait)
    {
        // The delayed form always shows a normal result, never a give-up or time-out one.
        StartCoroutine(ShowWinloesHint(isBackWin,score,wait));
    }

    IEnumerator ShowWinloesHint(bool isBackWin, int score,float wait)
    {
        yield return new WaitForSeconds(wait);
        ShowWinLoesHint(isBackWin,score,WinType.normal);
    }
    public enum WinType
    {
        normal,
        giveLoes,
        timeOut
    }
    /// <summary>
    /// isBackWin picks the win or loss panel. On a win, winType shows at most one of the two reason
    /// labels.
    /// </summary>
    public void ShowWinLoesHint(bool isBackWin,int score, WinType winType = WinType.normal)
    {
        btn.gameObject.SetActive(true);
        if (isBackWin)
        {
            ActivWinLoesHint(true,score);
            switch (winType)
            {
                case WinType.normal:
                    winGivehint.SetActive(false);
                    rivalTimeOut.SetActive(false);
                    break;
                case WinType.giveLoes:
                    rivalTimeOut.SetActive(false);
                    winGivehint.SetActive(true);
                    break;
                case WinType.timeOut:
                    rivalTimeOut.SetActive(true);
                    winGivehint.SetActive(false);
                    break;
            }
        }
        else
        {
            // Scores are passed as a positive amount and negated here, so a loss of 3000 reads
            // "-3000", while a win reads "+3000".
            ActivWinLoesHint(false,score*-1);
            timeOutLoes.SetActive(winType== WinType.timeOut);
        }
        // Ending the game here stops further moves even if the result came from the network rather
        // than the board.
        root.board.SetPlayChess(false);
        root.gameState = WZQ_Root.GameState.EndGame;
        root.btn.HideButtonHint();
    }
    public void HintReset()
    {
        btn.gameObject.SetActive(false);
        hintLabel.gameObject.SetActive(false);
        waitReady.SetActive(false);
        waitMate.SetActive(false);
        startPlayGame.gameObject.SetActive(false);
    }
    public void ShowPeace()
    {
        // A draw turns the bet input back on and marks the board ended, unlike ShowWinLoesHint,
        // which leaves board.isEnd alone.
        root.btn.isUsingBet = true;
        peaceHintPanel.gameObject.SetActive(true);
        root.board.SetPlayChess(false);
        root.gameState = WZQ_Root.GameState.EndGame;
        root.board.isEnd = true;
        root.btn.HideButtonHint();
    }
    public void WaitReady()
    {
        btn.gameObject.SetActive(true);
        waitReady.SetActive(true);
    }
    public void WaitMate()
    {
        // Runs once this player is ready: the ready countdown stops and the wait-for-opponent
        // prompt replaces the ready prompt.
        root.info.StopTimeDown();
        waitReady.SetActive(false);
        waitMate.SetActive(true);
        root.info.SetMyReadyActive(true);
    }

    public void StartPlayGame()
    {
        waitMate.SetActive(false);
        root.info.SetMyReadyActive(false);
        root.info.SetRivalReadyActive(false);
        startPlayGame.gameObject.SetActive(true);
        // The two banner parts start off-screen at ±366 and slide in over 0.7s. HintReset hides
        // the banner 1.5s after the call.
        start.localPosition=new Vector3(-366,start.localPosition.y,0);
        game.localPosition = new Vector3(366, game.localPosition.y, 0);

        start.DOLocalMoveX(45 , 0.7f);
        game.DOLocalMoveX(-23 , 0.7f);
        // Invoke resolves the method by its string name, so renaming HintReset silently breaks the
        // banner hide.
        Invoke("HintReset",1.5f);
    }

    public void OnClick()
    {
        Debug.Log("准备");
        // Clicks outside BeforeGame are ignored, so the button cannot send a second ready during a
        // match.
        if(root.gameState == WZQ_Root.GameState.BeforeGame)
        {
            btn.gameObject.SetActive(false);
            net.WaitReadyClick();
        }
    }
    public void ActivWinLoesHint(bool isWin,int score)
    {
        if (isWin)
        {
            WZQ_Sound.instance.PlaySoundEffect(WZQ_Sound.SoundEffect.Win);
            winHintPanel.gameObject.SetActive(true);
            winHintScore.text ="+"+ score.ToString();
        }
        else
        {
            WZQ_Sound.instance.PlaySoundEffect(WZQ_Sound.SoundEffect.loss);
            lowHintPanel.gameObject.SetActive(true);
            lowHintScore.text = score.ToString();
        }
    }
    void GameEndRest()
    {
        HintReset();
        root.board.ChessReser();
        // The false argument is passed straight to the network's WaitReady.
        net.WaitReady(false);
    }

}
