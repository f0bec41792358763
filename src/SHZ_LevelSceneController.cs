/*
 * Runs the scene for a 15-cell slot grid, from the bet to the payout. Play checks the bet, locks
 * the controls and asks SHZ_GameData for a result. The public PlayRun coroutine then reads that
 * result, spins and stops the cells, plays the win lines, and chooses the next step: a bonus
 * transition, a prize wait, a collect, or another auto spin. The coroutines share several values:
 * nowPosDic holds the cells that have not stopped yet, isStopLink is true while wins are being
 * shown, isPrizeClick gates the prize wait, and runningLink and showlink hold the coroutines that
 * StopAll can cancel. OnEnable must assign data before Start reads it; Unity runs OnEnable first
 * on the first activation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class SHZ_LevelSceneController :MonoBehaviour
{
    public GameObject[] itemPrefabs;
    public GameObject itemScrollPrefab;
    public GameObject ItemBorderPrefab;
    /// <summary>
    /// Holds the 15 item objects on screen. Index i always pairs with itemPosParent child i and
    /// borderParent child i.
    /// </summary>
    public GameObject[] initedGameObjec;
    public GameObject[] initedBorderObjec;
    private SHZ_BorederController borederCon;
    private Transform lineNumParent;
    private Transform itemPosParent;
    private Transform borderParent;
    private Transform lineParent;
    private Transform buttonListParent;
    private Transform buttonParent;
    private GameObject NowWinLine;
    private int[] NowWinborderNum;
    /// <summary>
    /// Stores one prefab index per cell. Start fills it at random, and PlayRun then replaces it
    /// with the server result.
    /// </summary>
    private int[] nowPosNum;
    /// <summary>
    /// Maps each cell that has not stopped yet to its final prefab index. StopSingleItem removes
    /// each entry it handles, so a second stop request for the same cell does nothing.
    /// </summary>
    private Dictionary<int, int> nowPosDic;

    private SHZ_LeveMange levemage;

    /// <summary>
    /// winType, winLineNum and winLinkType are parallel lists: entry i describes the i-th winning
    /// line, and winType[i][2] is that line's score.
    /// </summary>
    private List<int[]> winType;
    private List<int> winLineNum;
    private List<LinkType> winLinkType;

    private Animator jigu;


    public SHZ_LevelText levelText;
    public Button StartBtn;

    private Button stopALlButton, debluButton, OnceButton, halfButton, betButton, maxBetButton, checkButton, checkWinButton, cunqufengButton;
    private SHZ_RightTop rightTop;
    private Button gainReturnButton;
    private Button AutoButton;
    public Sprite[] AutoSprite;
    private SHZ_GameData data;
    private bool runing;

    /// <summary>
    /// A single 0.19 s delay object, shared by every cell stop.
    /// </summary>
    private WaitForSeconds waitsing = new WaitForSeconds(0.19f);
    public bool isRunning
    {
        get { return runing; }
        set { runing = value; }
    }

    /// <summary>
    /// The value lives on SHZ_SceneManager.instance, not on this component. The setter also
    /// refreshes the auto indicator and the button sprites.
    /// </summary>
    public bool autoRun
    {
        get { return SHZ_SceneManager.instance.isAuto; }
        set { SHZ_SceneManager.instance.isAuto = value; ShowAutoHint(SHZ_SceneManager.instance.isAuto); }
    }

    private SHZ_LeveMange.PrizeHint isPrize;
    private Coroutine runningLink, showlink;
    /// <summary>
    /// True while win lines are being shown. PlayRun waits on it, and StopAll reads it to choose
    /// between skipping the win display and stopping the cells.
    /// </summary>
    private bool isStopLink;
    private Animator autoHint;
    /// <summary>
    /// Set when the player stops cells by hand. It makes the final stop play the all-stop sound,
    /// and StopListInTeractable clears it.
    /// </summary>
    private bool isActiveStop;
    /// <summary>
    /// PlayRun's prize branch waits while this is true. GainReturnOnClick clears it.
    /// </summary>
    private bool isPrizeClick;

    void Start()
    {


        nowPosDic = new Dictionary<int, int>();

        itemPosParent = transform.Find("LevelPanel/Items");

        borderParent = transform.Find("LevelPanel/Borders");
        lineParent = transform.Find("LevelPanel/Line");
        buttonListParent = transform.Find("LevelPanel/StopListButton");

        buttonParent = transform.Find("LevelPanel/Button");
        lineNumParent= transform.Find("LevelPanel/LineNumble");

        stopALlButton = buttonParent.Find("Button_StopAll").GetComponent<Button>();
        OnceButton = buttonParent.Find("Button_Once").GetComponent<Button>();
        debluButton = buttonParent.Find("Button_Duble").GetComponent<Button>();
        halfButton = buttonParent.Find("Button_Half").GetComponent<Button>();
        betButton = buttonParent.Find("Button_Bet").GetComponent<Button>();
        maxBetButton = buttonParent.Find("Button_MaxBet").GetComponent<Button>();
        checkButton = buttonParent.Find("Button_Check").GetComponent<Button>();
        checkWinButton = buttonParent.Find("Button_CheckWin").GetComponent<Button>();
        cunqufengButton = buttonParent.Find("Button_Cunqufeng").GetComponent<Button>();

        rightTop = transform.Find("LevelPanel/RightTop").GetComponent<SHZ_RightTop>();
        jigu = transform.Find("LevelPanel/Jigu").GetComponent<Animator>();

        gainReturnButton = buttonParent.Find("Button_GainReturn").GetComponent<Button>();

        AutoButton = buttonParent.Find("Button_Auto").GetComponent<Button>();


        levelText = transform.Find("LevelPanel/LevelText").GetComponent<SHZ_LevelText>();
        levemage = GetComponent<SHZ_LeveMange>();

        autoHint =transform.Find("LevelPanel/Image_Auto").GetComponent<Animator>();
        borederCon = transform.Find("LevelPanel/Borders").GetComponent<SHZ_BorederController>();


        OnceButton.onClick.AddListener(OnceOnCilck);
        debluButton.onClick.AddListener(DebluOnCilck);
        halfButton.onClick.AddListener(HalfOnCilck);
        betButton.onClick.AddListener(BettingOnClick);
        maxBetButton.onClick.AddListener(MaxBetOnClick);
        stopALlButton.onClick.AddListener(StopAll);
        gainReturnButton.onClick.AddListener(GainReturnOnClick);
        AutoButton.onClick.AddListener(AutoOnClick);
        cunqufengButton.onClick.AddListener(CunqufenOnClick);
        checkWinButton.onClick.AddListener(CheckWinOnClick);

        // data was set in OnEnable, which runs before Start.
        data.levelcontroller = this;

        // Shows the double-up buttons when a win from an earlier session is still unpaid.
        if (data.totalwin > 0)
        {
            SetBibeiActive(true);
        }
        else
        {
            SetBibeiActive(false);
        }
        levelText.ShowCue(SHZ_LevelText.CueType.pleasseStart);
        isRunning = false;
    
        // Builds a random starting grid. Random.Range with int arguments excludes the maximum, so
        // each index falls in [0, itemPrefabs.Length).
        initedGameObjec = new GameObject[15];
        nowPosNum = new int[15];
        for (int i = 0; i < 15; i++)
        {
            nowPosNum[i] = Random.Range(0,itemPrefabs.Length);
            initedGameObjec[i] = SHZ_SceneManager.CreateItem(itemPrefabs[nowPosNum[i]], itemPosParent.GetChild(i));
            initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 0);

            // Disables the column stop buttons, hides stop-all and clears isActiveStop.
            StopListInTeractable(false);
        }
    }



    public void OnEnable()
    {
        if (data == null)
        {
            data = SHZ_GameData.instance;
        }
        // A positive jlmaliTimes plays the scene transition as soon as the panel opens.
        if (data.jlmaliTimes > 0)
        {
            SHZ_SceneManager.instance.PlayGuochang();
        }
        // Calls InitGameObjects by name after a 0.2 s delay.
        Invoke("InitGameObjects", 0.2f);
    }
    public void OnDisable()
    {
        // Turns on only the first nine line-count indicators.
        SetLineNum(9); 
    }


    public void InitGameObjects()
    {
        // Sets autoRun to false and lets AutoOnClick set it back to true, so the auto side effects
        // run as if Auto had been pressed: either pending winnings are collected or a spin starts.
        // If AutoOnClick has already started a spin, isRunning is true and the following Play call
        // does nothing.
        if (autoRun)
        {
            autoRun = !autoRun;
            AutoOnClick();
            if (!isRunning)
            {
                Play();
            }
        }
        else
        {
            StartBtn.interactable = true;
        }
    }

    /// <summary>
    /// Swaps every static item for a scrolling one. StartLocat gets the cell's current symbol, so
    /// each reel starts from what is already shown.
    /// </summary>
    public void CreateScrollItem()
    {
        for (int i = 0; i < 15; i++)
        {
            Destroy(initedGameObjec[i]);
            initedGameObjec[i] = SHZ_SceneManager.CreateItem(itemScrollPrefab, itemPosParent.GetChild(i));
            initedGameObjec[i].GetComponentInChildren<SHZ_ItemZhun>().StartLocat(nowPosNum[i]);
        }
       
    }

    public void Play()
    {

        // Syncs the displayed credit before Minusbet checks the bet against it.
        levelText.m_credit = data.credit;

        // A spin starts only when the grid is idle and Minusbet returns true. The cells do not
        // move here; they move in PlayRun once the server replies to sendGetSlotGameMessage.
        if (!isRunning && levelText.Minusbet())
        {
            StartBtn.interactable = false;

            // Clears any pay lines left over from the last round. Checking the first child is
            // enough because lines are always shown and hidden as a group.
            if (lineParent.GetChild(0).gameObject.activeInHierarchy)
            {
                for (int i = 0; i < lineParent.childCount; i++)
                {
                    lineParent.GetChild(i).gameObject.SetActive(false);
                }
            }
            BetCheckButtonInt(false);
            isRunning = true;
            data.sendGetSlotGameMessage();
            
        }
       else if (!isRunning)
        {
            autoRun = false;
        }
    }

    public IEnumerator PlayRun()
    {
        // Shows as many line indicators as lines bet.
        SetLineNum(data.line);
        jigu.SetBool("jigu", true);
        levelText.ShowCue(SHZ_LevelText.CueType.goodLuck);
        CreateScrollItem();

        StopListInTeractable(true);
        borederCon.Clear();

        int maxWinRole = 0;
        isPrize = SHZ_LeveMange.PrizeHint.NotPrize;
        // The dictionary is cleared first because Add would throw on a key left over from the last
        // spin.
        nowPosDic.Clear();
        SHZAudio.instance.PlaylevelStart();
        // Fills the three win lists, maxWinRole and isPrize, and returns the 15 final prefab
        // indices.
        nowPosNum = data.GetIntArray(out winLineNum, out winLinkType, out winType, out maxWinRole, out isPrize);

        for (int i = 0; i < nowPosNum.Length; i++)
        {
            nowPosDic.Add(i,nowPosNum[i]);
        }
        // Lets every cell spin for 0.4 s before the first one stops.
        yield return new WaitForSeconds(0.4f);
        // Stops the cells in index order, 0.19 s apart. A cell already stopped by StopAll or
        // StopList has no dictionary entry, so its step ends at once.
        for (int i = 0; i < 15; i++)
        {
            yield return StartCoroutine(StopSingleItem(i)); 
        }

        StopListInTeractable(false);
        jigu.SetBool("jigu", false);

        for (int i = 0; i < 15; i++)
        {
            initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 1);
        }

        // From here on the stop-all button skips the win display instead of stopping cells.
        if (winLineNum.Count > 0)
        {
            stopALlButton.gameObject.SetActive(true);

            isStopLink = true;

            levelText.ShowCue(SHZ_LevelText.CueType.winScore);
            runningLink = StartCoroutine(RunningShowLink( maxWinRole));
            // Checks every frame until RunningShowLink finishes or StopRunningShowLink clears
            // isStopLink.
            while (true)
            {
                if (!isStopLink)
                {
                    break;
                }
                yield return null;
            }
            checkWinButton.interactable = true;
            stopALlButton.gameObject.SetActive(false);

            levelText.SetToTalWIn(data.totalwin);
            levelText.ShowCue(SHZ_LevelText.CueType.CueGianBibei);
            SetBibeiActive(true);

            gainReturnButton.gameObject.SetActive(true);

            borederCon.conceal();
        }
        else
        {
            levelText.ShowCue(SHZ_LevelText.CueType.pleasseStart);

            BetCheckButtonInt(true);
        }
        // Both branches return every item to its grid slot at rest, because ShowwinLink(List)
        // leaves winning items under the border slots.
        for (int i = 0; i < 15; i++)
        {
            initedGameObjec[i].transform.SetParent(itemPosParent.GetChild(i));
            initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 0);
        }
        isRunning = false;
        data.sendSlotEnd();
        // A positive jlmaliTimes means the bonus comes next. Winnings are saved, the collect and
        // double-up controls are hidden, the line indicators are cleared, and the transition
        // plays.
        if (data.jlmaliTimes > 0)
        {
            levelText.SaveDate();
          
            SetBibeiActive(false);
            gainReturnButton.gameObject.SetActive(false);
            BetCheckButtonInt(true);

            SetLineNum(0);
            SHZ_SceneManager.instance.PlayGuochang();
        }else if (isPrize!=SHZ_LeveMange.PrizeHint.NotPrize)
        {
            gainReturnButton.gameObject.SetActive(true);
            isPrizeClick = true;
            levelText.PrizeWin();
            if (SHZ_SceneManager.instance.AutoTest)
            {
                GainReturnOnClick();
            }
            float waitTime = 0;
            while (isPrizeClick)
            {
                if (autoRun)
                {
                    waitTime += Time.deltaTime;
                    if (waitTime>10&& isPrizeClick)
                    {
                        GainReturnOnClick();
                    }
                }
                yield return null;
            }

            // Adds the prize score, re-enables the controls and waits 0.8 s before the next auto
            // spin.
            yield return StartCoroutine(levelText.PrizeAddScore());
            BetCheckButtonInt(true);
            StartBtn.interactable = true;
            yield return new WaitForSeconds(0.8f);
            if (autoRun)
            {
                Play();
            }
        }
        else
        {
            StartBtn.interactable = true;
            // In auto mode a win showing the collect button is collected first, and GainReturn
            // then starts the next spin itself. With no win, the next spin starts here.
            if (autoRun)
            {
                if (gainReturnButton.gameObject.activeInHierarchy)
                {
                    GainReturnOnClick();
                }
                else
                {
                    Play();
                }
            }

        }

    }

    /// <summary>
    /// Plays each winning line in turn and adds its score to the total. It also builds a list of
    /// winning cells with no repeats. For example, lines over cells {0,3,6} and {0,4,8} give
    /// {0,3,6,4,8}, and those cells are then animated together for 2.8 s. At the end it clears
    /// isStopLink, which releases PlayRun.
    /// </summary>
    private IEnumerator RunningShowLink( int maxWinRole)
    {
        List<int> allWinitem =new List<int>();
        for (int i = 0; i < winLineNum.Count; i++)
        {
            levelText.AddTotalWin(winType[i][2]);
            int[] indexs = SHZ_LeveMange.GetShowWinIndex(winLineNum[i], winLinkType[i]);
            for (int j = 0; j < indexs.Length; j++)
            {
                if (allWinitem.Count == 0)
                {
                    allWinitem.Add(indexs[j]);
                }
                else if ( !allWinitem.Contains(indexs[j]))
                {
                    allWinitem.Add(indexs[j]);
                }
            }
            showlink = StartCoroutine(ShowwinLink(winLineNum[i], winLinkType[i], true));

            yield return showlink;
        }
        if (allWinitem.Count>0)
        {
            // A negative maxWinRole skips the role sound.
            if (maxWinRole >= 0)
            {
                SHZAudio.instance.PlayLevelMotion(maxWinRole);
            }

            showlink = StartCoroutine(ShowwinLink(allWinitem));

            yield return showlink;
           
        }
        
        isStopLink = false;

    }
    private void StopRunningShowLink()
    {

        if (runningLink!=null)
        {
            StopCoroutine(runningLink);

        }
        StopCoroutine(showlink);
        if (NowWinLine.activeInHierarchy)
        {
            if (winLineNum[0] == 10)
            {
               
                for (int i = 0; i < lineParent.childCount; i++)
                {
                    lineParent.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                 NowWinLine.SetActive(false);
            }
           
        }
        for (int i = 0; i < initedGameObjec.Length; i++)
        {
            borderParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
            initedGameObjec[i].transform.SetParent(itemPosParent.GetChild(i));
            initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 0);
            if (initedGameObjec[i].GetComponent<Animator>().GetBool("dong"))
            {
                initedGameObjec[i].GetComponent<Animator>().SetBool("dong",false);
            }

            if (initedGameObjec[i].GetComponent<Animator>().GetBool("shan"))
            {
                initedGameObjec[i].GetComponent<Animator>().SetBool("shan", false);
            }
        }
        SetBibeiActive(true);
        checkWinButton.interactable = true;
        SHZAudio.instance.StopAudio(0);
        isStopLink = false;
    }

    /// <summary>
    /// Lands one cell on its result. A new static item is created at the final prefab, and the old
    /// scrolling object moves to the last sibling so it draws on top while StopRun animates it into
    /// place. Removing the dictionary entry keeps any later request for this cell from doing
    /// anything.
    /// </summary>
    private IEnumerator StopSingleItem(int index)
    {
        // With a manual stop and only this cell left, plays the all-stop sound.
        if (isActiveStop&&nowPosDic.Count==1)
        {
            SHZAudio.instance.PlaylevelAllStop();
        }
        if (nowPosDic.ContainsKey(index))
        {
            GameObject running = initedGameObjec[index];
            initedGameObjec[index] = SHZ_SceneManager.CreateItem(itemPrefabs[nowPosDic[index]], itemPosParent.GetChild(index));
            running.transform.SetSiblingIndex(running.transform.parent.childCount-1);
            running.GetComponentInChildren<SHZ_ItemZhun>().StopRun(nowPosDic[index]);
            nowPosDic.Remove(index);
            
            // This wait spaces out the stops in PlayRun. StopAll starts all 15 coroutines in one
            // frame, so every pending cell stops together.
            yield return waitsing;
        }
    }

/// <summary>
/// Parameterless entry points for columns 1 to 5.
/// </summary>
public void StopList1()
    {
        StopList(1);
    }
    public void StopList2()
    {
        StopList(2);
    }
    public void StopList3()
    {
        StopList(3);
    }
    public void StopList4()
    {
        StopList(4);
    }
    public void StopList5()
    {
        StopList(5);
    }

    /// <summary>
    /// Has two roles. While wins are showing it aborts the display and offers double-up. Otherwise
    /// it stops every pending cell at once.
    /// </summary>
    public void StopAll()
    {
        if (isStopLink)
        {
            stopALlButton.gameObject.SetActive(false);
            StopRunningShowLink();
            levelText.ShowCue(SHZ_LevelText.CueType.CueGianBibei);
        }
        else
        {
            isActiveStop = true;
            for (int i = 0; i < 15; i++)
            {
             StartCoroutine(StopSingleItem(i));
            }
        }
    }

    /// <summary>
    /// Maps a 1-based column to its three cell indices. For example, StopList(2) gives (2-1)*3 = 3,
    /// so it stops cells 3, 4 and 5.
    /// </summary>
    private void StopList(int list)
    {
        list =  (list-1)* 3;

        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(StopSingleItem(list));
            list++;
        }
        isActiveStop = true;

    }

    /// <summary>
    /// Runs the jigu animation for one frame while the bet changes. The
    /// gameObject.activeInHierarchy check skips the call while the panel is hidden.
    /// </summary>
    public void BettingOnClick()
    {
        if (gameObject.activeInHierarchy)
        {
            jigu.SetBool("jigu", true);
            levelText.Betting();
            StartCoroutine("StopJiGu");
        }
    }
    public void MaxBetOnClick()
    {
        if (gameObject.activeInHierarchy)
        {
            jigu.SetBool("jigu", true);
            levelText.MaxBet();
            StartCoroutine(StopJiGu());
        }
    }



    /// <summary>
    /// Waits one frame, then resets the jigu flag.
    /// </summary>
    IEnumerator StopJiGu()
    {
        yield return null;
        jigu.SetBool("jigu", false);
    }

    /// <summary>
    /// Press-and-hold handler. If winnings are waiting to be collected, pressing does nothing and
    /// releasing replays the win lines. Otherwise, pressing shows every pay line and releasing
    /// hides them.
    /// </summary>
    public void CheckWinOnDown()
    {
        if (checkWinButton.interactable && !isRunning)
        {
            runningLink = StartCoroutine(isShowCheckWin(true));
        }
    }
    public void CheckWinOnUp()
    {
        if (checkWinButton.interactable && !isRunning)
        {
            StartCoroutine(isShowCheckWin(false));
        }
    }

    /// <summary>
    /// Click version of the replay. It skips the interactable and isRunning checks.
    /// </summary>
    public void CheckWinOnClick()
    {
        runningLink=StartCoroutine(isShowCheckWin(false));
    }


    /// <summary>
    /// Replays the win lines without sound and without adding to the total; each line shows its own
    /// score instead. isStopLink is set, so StopAll can cut the replay short.
    /// </summary>
    private IEnumerator isShowCheckWin(bool isShow)
    {
        if (winLineNum != null && winLineNum.Count > 0 && gainReturnButton.gameObject.activeInHierarchy)
        {
            if (!isStopLink && !isShow)
            {
                isStopLink = true;

                stopALlButton.gameObject.SetActive(true);

                SetBibeiActive(false);
                checkWinButton.interactable = false;

                for (int i = 0; i < 15; i++)
                {
                    initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 1);
                }
                levelText.ShowCue(SHZ_LevelText.CueType.winScore);
                for (int i = 0; i < winLineNum.Count; i++)
                {
                    levelText.ShowWinCueScore(winType[i][2]);
                    int[] indexs = SHZ_LeveMange.GetShowWinIndex(winLineNum[i], winLinkType[i]);
                    showlink=StartCoroutine(ShowwinLink(winLineNum[i], winLinkType[i],false));
                       yield return showlink;
                }
                levelText.ShowCue(SHZ_LevelText.CueType.CueGianBibei);

                isStopLink = false;


                stopALlButton.gameObject.SetActive(false);
                SetBibeiActive(true);

                checkWinButton.interactable = true;
                for (int i = 0; i < 15; i++)
                {
                    initedGameObjec[i].GetComponent<Animator>().SetFloat("State", 0);
                }

            }
        }
        else
        {
            for (int i = 0; i < lineParent.childCount; i++)
            {
                lineParent.GetChild(i).gameObject.SetActive(isShow);
            }

        }
    }

    /// <summary>
    /// Double-up stakes: 2 (double), 1 (once) and 0.5 (half).
    /// </summary>
    private void DebluOnCilck()
    {
        GoBibei(2);
    }
    private void OnceOnCilck()
    {
        GoBibei(1);
    }
    private void HalfOnCilck()
    {
        GoBibei(0.5f);
    }
    /// <summary>
    /// Saves the display state, then stops if BetBibei rejects the stake. Otherwise it stores the
    /// rate in data, resets this panel's controls and hands over to the double-up game.
    /// </summary>
    void GoBibei(float n)
    {
        levelText.SaveDateI();
        if (!levelText.BetBibei(n))
        {
            return;
        }
        data.bibeiRate = n;
        StopListInTeractable(false);
        gainReturnButton.gameObject.SetActive(false);

        AutoButton.interactable = true;
        StartBtn.interactable = true;

        SetBibeiActive(false);
        // Hides a visible prize score and stops its audio before leaving.
        if (levelText.prizeScore.gameObject.activeInHierarchy)
        {
            levelText.prizeScore.gameObject.SetActive(false);
            SHZAudio.instance.PrizeStop();
        }
        BetCheckButtonInt(true);

        SHZ_SceneManager.instance.Activebibeo();
    }

    /// <summary>
    /// Aborts any win display first. During a prize wait it only clears isPrizeClick, and PlayRun
    /// then pays the prize. Otherwise GainReturn collects the win.
    /// </summary>
    private void GainReturnOnClick()
    {
        if (isStopLink)
        {
            StopAll();
        }

        if (isPrizeClick)
        {
            SetBibeiActive(false);
            gainReturnButton.gameObject.SetActive(false);
            isPrizeClick = false;
        }
        else
        {
            StartCoroutine(GainReturn());
        }
    }

    IEnumerator GainReturn()
    {
        // Waits while a win display is still running and the start button is hidden.
        while (isStopLink&&!StartBtn.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        SetBibeiActive(false);
        checkWinButton.interactable = false;
        gainReturnButton.gameObject.SetActive(false);
        StartBtn.interactable = false;

        // Runs the levelText GianWin coroutine to completion, then shows the updated credit.
        yield return StartCoroutine(levelText.GianWin());

        levelText.m_credit = data.credit;
        levelText.ShowCue(SHZ_LevelText.CueType.pleasseStart);

        if (autoRun)
        {
            yield return new WaitForSeconds(0.5f);
            Play();
        }
        else
        {
            StartBtn.interactable = true;
            checkWinButton.interactable = true;
            BetCheckButtonInt(true);
        }
    }

    /// <summary>
    /// Toggles auto mode. Switching it on with a win waiting collects first, and GainReturn then
    /// spins. Otherwise it spins if the grid is idle and the start button works. Switching it off
    /// takes effect at PlayRun's next autoRun check.
    /// </summary>
    public void AutoOnClick()
    {
        autoRun = !autoRun;
        if (gainReturnButton.gameObject.activeInHierarchy&&autoRun)
        {
            GainReturnOnClick();
        }
        else if (!isRunning && autoRun && StartBtn.interactable)
        {
            Play();
        }
    }

    /// <summary>
    /// Also clears isActiveStop, so each spin begins with no manual stop recorded.
    /// </summary>
    public void StopListInTeractable(bool isInt)
    {
        isActiveStop = false;
        stopALlButton.gameObject.SetActive(isInt);
        for (int i = 0; i < buttonListParent.childCount; i++)
        {
            buttonListParent.GetChild(i).GetComponent<Button>().interactable = isInt;
        }
    }

    /// <summary>
    /// lineNum is a 1-based child of lineParent; for example, 3 selects child 2. The value 10 turns
    /// on every line, and NowWinLine then ends as the last child. The cells on the line are moved
    /// under their border slots and flash for 0.5 s, then go back.
    /// </summary>
    public IEnumerator ShowwinLink(int lineNum, LinkType linkType,bool isPlayAudio)
    {
        if (isPlayAudio)
        {
            SHZAudio.instance.PlaylevelWinline(lineNum);
        }
        if (lineNum == 10)
        {
            for (int i = 0; i < lineParent.childCount; i++)
            {
                NowWinLine = lineParent.GetChild(i).gameObject;
                NowWinLine.SetActive(true);
            }
        }
        else
            {
            NowWinLine= lineParent.GetChild(lineNum - 1).gameObject;
                NowWinLine.SetActive(true);
            }
            int[] indexs = SHZ_LeveMange.GetShowWinIndex(lineNum, linkType);
            borederCon.ShowWinLine(indexs, linkType);
            for (int i = 0; i < indexs.Length; i++)
            {
                initedGameObjec[indexs[i]].transform.SetParent(borderParent.GetChild(indexs[i]));
                initedGameObjec[indexs[i]].GetComponent<Animator>().SetBool("shan", true);
            }
            yield return new WaitForSeconds(0.5f);
            borederCon.conceal();
            for (int i = 0; i < indexs.Length; i++)
            {
                initedGameObjec[indexs[i]].transform.SetParent(itemPosParent.GetChild(indexs[i]));
                initedGameObjec[indexs[i]].GetComponent<Animator>().SetBool("shan", false);
            }

        if (lineNum == 10)
        {
            for (int i = 0; i < lineParent.childCount; i++)
            {
                lineParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        { 
            NowWinLine.SetActive(false);

        }
    }
    /// <summary>
    /// Animates all winning cells together for 2.8 s. The items stay under the border slots, and
    /// PlayRun moves them back later.
    /// </summary>
    public IEnumerator ShowwinLink(List<int> winItem)
    {
        for (int i = 0; i < winItem.Count; i++)
        {
            initedGameObjec[winItem[i]].transform.SetParent(borderParent.GetChild(winItem[i]));
            initedGameObjec[winItem[i]].GetComponent<Animator>().SetBool("dong", true);
        }
        borederCon.ShowAllWin();
        yield return new WaitForSeconds(2.8f);
        for (int i = 0; i < winItem.Count; i++)
        {
            initedGameObjec[winItem[i]].GetComponent<Animator>().SetBool("dong", false);
        }
    }

    /// <summary>
    /// The double-up row and the bet row are never shown together.
    /// </summary>
    public void SetBibeiActive(bool isActive)
    {
        debluButton.gameObject.SetActive(isActive);
        OnceButton.gameObject.SetActive(isActive);
        halfButton.gameObject.SetActive(isActive);
        checkWinButton.gameObject.SetActive(isActive);
        BetButtonsActive(!isActive);
    }

    /// <summary>
    /// AutoSprite needs at least four entries: 0 and 1 for off, 2 and 3 for on. The button's base
    /// image also takes the highlighted sprite.
    /// </summary>
    private void ShowAutoHint(bool isAuto)
    {
        autoHint.SetBool("Auto", isAuto);
        SpriteState spriteState;
        spriteState = new SpriteState();
        if (SHZ_SceneManager.instance.isAuto)
        {
            spriteState.highlightedSprite = AutoSprite[2];
            spriteState.pressedSprite = AutoSprite[3];
            spriteState.disabledSprite = AutoSprite[3];
        }
        else
        {
            spriteState.highlightedSprite = AutoSprite[0];
            spriteState.pressedSprite = AutoSprite[1];
            spriteState.disabledSprite = AutoSprite[1];
        }

        AutoButton.GetComponent<Image>().sprite = spriteState.highlightedSprite;
        AutoButton.spriteState = spriteState;
    }

    /// <summary>
    /// Changes whether these controls respond. BetButtonsActive, by contrast, changes whether they
    /// are shown.
    /// </summary>
    private void BetCheckButtonInt(bool active)
    {
        rightTop.SetButtonActive(active);
        betButton.interactable = active;
        maxBetButton.interactable = active;
        checkButton.interactable = active;
        cunqufengButton.interactable = active;
    }

    private void BetButtonsActive(bool active)
    {
        betButton.gameObject.SetActive(active);
        maxBetButton.gameObject.SetActive(active);
        checkButton.gameObject.SetActive(active);
    }

    /// <summary>
    /// Starts at 0, so a first call of SetLineNum(0) changes nothing.
    /// </summary>
    int oldLineNum;
    /// <summary>
    /// Shows the first num indicators and hides the rest. For example, num 5 turns on children 0–4,
    /// and num 0 hides all of them. Repeating the last value does nothing.
    /// </summary>
    public void SetLineNum(int num)
    {
        if (oldLineNum!=num)
        {
            oldLineNum = num;
            for (int i = 0; i < lineNumParent.childCount; i++)
            {
                if (i <= num-1)
                {
                    lineNumParent.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    lineNumParent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

     }

    private void CunqufenOnClick()
    {
        SHZ_SceneManager.instance.SetCunqufenglAcitve();
    }
}
