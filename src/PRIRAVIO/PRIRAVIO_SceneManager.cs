/*
 * Runs the betting scene of a round-based animal betting game, keeping the player's stakes on 11
 * animal slots, the local score and the panels, timer, history strip and chat view in step. A
 * round opens with yazhu, which enables betting and can replay the previous stakes, and closes
 * with kaijiang, which stops betting and starts the centre run. Each stake change goes through
 * ChangeAnimaScore and each score change through setCurrentUserScore, so the arrays and their
 * texts stay matched, and most bet changes are followed by a message through NetMessageSpreader.
 * showKaijiangResult then copies the stakes into lastAnimalScore for the next replay, clears the
 * board and shows the payout until hidKaijiangResult closes it.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening.Plugins;

namespace PRIRAVIO
{
    public class PRIRAVIO_SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened scene manager is the one other code reaches.
        /// </summary>
        public static PRIRAVIO_SceneManager instance;
        //开奖历史 发送点击历史添加对应ID
        //显示历史逻辑
        public Sprite[] historySprits;
        public GameObject historyRootOBJ;
        public SpriteRenderer[] historyRenderer;
        /// <summary>
        /// Winning ids in arrival order, newest last, capped at 20 entries by showHistory.
        /// </summary>
        public List<int> historyIndex = new List<int>();


        public GameObject yazhuRootOBj;
        public PRIRAVIO_CenterOBJ PRIRAVIO_CenterOBJ;
        public PRIRAVIO_FishManager PRIRAVIO_FishManager;
        public static int defautVsync;
        public static int defaultFrameRate;
        public bool isYazhu = true;
        /// <summary>
        /// Step added to a stake per bet click, set by changeScoreBase; starts at 1.
        /// </summary>
        private int times = 1;
        /// <summary>
        /// True once the player has placed or replayed a stake in the current round; yazhu clears
        /// it, and while it is false the next bet first zeroes the board.
        /// </summary>
        public bool hasYazhu;

        //动物押住倍数逻辑
        public int maxAnimalScore = 10000;
        public int minAnimalScore = 10;

        /// <summary>
        /// Current stake per animal slot; index is the id passed to yazhuByID.
        /// </summary>
        public int[] AnimalScore = new int[11];
        public Text[] AnimalTimeTexts;
        public Text[] AnimalScoreTexts;

        /// <summary>
        /// Stakes of the previous round, filled by showKaijiangResult and replayed by xuya.
        /// </summary>
        public int[] lastAnimalScore = new int[11];

        //动物开奖倍数逻辑
        public int[] animaTotalScore = new int[11];
        public Text[] animaTotalScoreTexts;
        /// <summary>
        /// Payout multiplier per animal, shown by setAnimalTime and read by showKaijiangResult for
        /// the winning id.
        /// </summary>
        public int[] AnimalTimes = new int[11];

        //显示玩家信息逻辑
        public Sprite[] playerHeadpotAsset;
        public Sprite nullPlayerHeadPot;
        public Image[] playerNameRenderers;
        /// <summary>
        /// Six seat slots, written only by setPlayersInfo.
        /// </summary>
        private string[] playerNames = new string[6];
        private Sprite[] playerHeadpots = new Sprite[6];
        public Text[] playerNameTexts;

        private string currentUserName;
        public Text currentUserNameText;
        public int currentUserScore;
        public Text currentUserScoreText;
        public int currentUserCaijin;
        public Text currentUserCaijinText;

        public Text scoreResultText;
        public Text timeResultText;

        private bool isAutoYazhu;
        public Toggle isAutoYazhuToggle;

        public Text fetchScore_ScoreText;
        public Text fetchScore_MoneyText;

        public Text systemMessageText;

        private void Awake()
        {
            // The previous vSync and frame-rate settings are kept in statics so OnDestroy can put
            // them back.
            instance = this;
            defautVsync = QualitySettings.vSyncCount;
            // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is
            // non-zero.
            QualitySettings.vSyncCount = 0;
            defaultFrameRate = Application.targetFrameRate;
            Application.targetFrameRate = 60;
        }

        // Use this for initialization
        void Start()
        {
            fixUnity464UIBug();
            // -1 is Unity's SleepTimeout.NeverSleep, keeping the screen on during play.
            Screen.sleepTimeout = -1;
            OnEnterGame();
        }

        public GameObject kaijiangPanel;
        public Animator animWinAnimal;

        public GameObject yazhuPanel;
        public GameObject musicPanel;

        public GameObject chatPanel;

        public GameObject fetchScorePanel;

        public Text chatContentText;
        public InputField chatInputField;
        public Scrollbar chatSrollBar;

        /// <summary>
        /// Each panel is switched on and straight off again, leaving every panel hidden at the
        /// start.
        /// </summary>
        public void fixUnity464UIBug()//在初始化的时候调用一次，解决Unity的动画错误bug,，主要原因是Unity制作动画界面时开始动画时物体处于非激活状态，需要手动打开
        {
            kaijiangPanel.SetActive(true);
            kaijiangPanel.SetActive(false);

            yazhuPanel.SetActive(true);
            yazhuPanel.SetActive(false);

            musicPanel.SetActive(true);
            musicPanel.SetActive(false);

            chatPanel.SetActive(true);
            chatPanel.SetActive(false);

            fetchScorePanel.SetActive(true);
            fetchScorePanel.SetActive(false);
        }

        public void OnEnterGame()//进入游戏时向服务器发送消息
        {
            sendEnterGameMessage();
        }

        public void sendEnterGameMessage()
        {
            NetMessageSpreader.instance.sendGetPlayCountMessage();
        }
        private void OnEnterGameMessageBack()
        {

        }



        /// <summary>
        /// hasYazhu is cleared first so that xuya, or the first manual bet, decides the stakes of
        /// this round.
        /// </summary>
        public void yazhu()//开始押住起点 逻辑：开启押注盘，显示可选的动物；押注阶段结束，关闭押注盘，开启计时器计时
        {
            hasYazhu = false;
            if (!yazhuPanel.activeSelf)
            {
                // The toggle is called only when the panel is hidden, because showOrHideYazhuPanel
                // would otherwise close it.
                showOrHideYazhuPanel();
            }
            isYazhu = true;
            yazhuRootOBj.SetActive(true);
            PRIRAVIO_FishManager.createFish();
            //重下
            if (isAutoYazhu)
            {
                // The auto toggle replays last round's stakes as soon as betting opens.
                xuya();
            }
            PRIRAVIO_CenterOBJ.instance.startAnimalFloat();
        }
        public void kaijiang()
        {
            PRIRAVIO_CenterOBJ.instance.stopAnimalFloat();
            // Closing the bet panel here also closes the score panel if it is open.
            if (yazhuPanel.activeSelf)
            {
                showOrHideYazhuPanel();
            }
            isYazhu = false;
            PRIRAVIO_FishManager.destroyFish();
            yazhuRootOBj.SetActive(false);
            PRIRAVIO_FishManager.stopCreateFish();
            PRIRAVIO_CenterOBJ.Run();
            hideHistory();
        }
        /// <summary>
        /// Adds one step of stake to animal id and reports it to the server; ignored outside the
        /// betting phase or when the player has no score.
        /// </summary>
        public void yazhuByID(int id)//押住命令
        {
            if (!isYazhu)
            {
                return;
            }
            if (currentUserScore <= 0)
            {
                return;
            }
            if (!hasYazhu)//如果没有重新押注
            {
                // Zeroes the board; a refund happens only if hasYazhu is set, so this is the start
                // of a fresh set of stakes.
                resetAllAnimaScore();
            }
            int yaZhuTatolScore = 0;//要押住的上度
            // A stake still below the minimum is set to a starting amount rather than increased.
            // With minBet 10 and score 1000: times 5 gives 10, times 50 gives 50; with score 8 the
            // whole 8 is staked.
            if (AnimalScore[id] < AppConst.minBet)//如果没下注直接下限注倍数
            {
                if (currentUserScore > AppConst.minBet)//如果玩家分数大于下注的倍数
                {
                    if (AppConst.minBet > times)
                    {
                        yaZhuTatolScore = AppConst.minBet;
                    }
                    else
                        if (currentUserScore > times)
                    {
                        yaZhuTatolScore = times;
                    }
                    else
                    {
                        yaZhuTatolScore = AppConst.minBet;
                    }
                }
                else
                {
                    yaZhuTatolScore = currentUserScore;
                }
                // The new amount replaces the slot's value, and the player is then charged the
                // full new stake.
                ChangeAnimaScore(id, yaZhuTatolScore);
                setCurrentUserScore(currentUserScore - AnimalScore[id]);
                hasYazhu = true;
                NetMessageSpreader.instance.sendPlayBetMessage();
            }
            else if (AnimalScore[id] + times <= AppConst.maxBet)//如果上注倍数加上倍数不大于上限倍数(只管偶数倍数，基本上都是，除了下限为1)
            {
                if (currentUserScore >= times)//如果玩家分数大于下注倍数
                {
                    setCurrentUserScore(currentUserScore - times);
                    ChangeAnimaScore(id, AnimalScore[id] + times);
                    hasYazhu = true;
                    NetMessageSpreader.instance.sendPlayBetMessage();
                }
                else//提示玩家余额不足，提示玩家充值（当玩家余额不足时，让玩家重新选择倍数）
                {
                    // The panel is forced inactive first so the toggle below always takes its
                    // opening branch.
                    fetchScorePanel.SetActive(false);
                    showOrHideFetchScorePanel();
                }
            }
            else
            {
                // Near the cap the step is cut to what is left under maxBet. Example: maxBet 1000,
                // stake 980, times 50 gives yaZhu 20 and a stake of 1000.
                int yaZhu = AppConst.maxBet - AnimalScore[id];
                if (currentUserScore >= yaZhu)//如果玩家分数大于押住分数
                {
                    setCurrentUserScore(currentUserScore - yaZhu);
                    ChangeAnimaScore(id, AnimalScore[id] + yaZhu);
                    hasYazhu = true;
                    NetMessageSpreader.instance.sendPlayBetMessage();
                }
                else//玩家分数不大于押住分数但又大于0
                {
                    // A player who cannot cover the capped step stakes everything left and ends
                    // with score 0.
                    ChangeAnimaScore(id, AnimalScore[id] + currentUserScore);
                    setCurrentUserScore(currentUserScore - currentUserScore);
                    hasYazhu = true;
                    NetMessageSpreader.instance.sendPlayBetMessage();
                }
            }
        }

        public void setAutoYazhu()
        {
            isAutoYazhu = isAutoYazhuToggle.isOn;
        }
        /// <summary>
        /// Replays the previous round's stakes, only while betting is open.
        /// </summary>
        public void xuya()
        {
            if (!isYazhu)
            {
                return;
            }
            // The stakes already on the board are given back before the replay.
            for (int i = 0; i < AnimalScore.Length; i++)
            {
                setCurrentUserScore(currentUserScore + AnimalScore[i]);
            }
            // Slots are replayed in index order against the refunded score, so when the score runs
            // short the lower slots keep their stakes and any later slot that no longer fits is
            // set to 0.
            for (int i = 0; i < lastAnimalScore.Length; i++)
            {
                if (lastAnimalScore[i] > 0 && (currentUserScore - lastAnimalScore[i]) >= 0)
                {
                    hasYazhu = true;
                    setCurrentUserScore(currentUserScore - lastAnimalScore[i]);
                    ChangeAnimaScore(i, lastAnimalScore[i]);
                }
                else
                {
                    ChangeAnimaScore(i, 0);
                }
            }
            // The bet message is sent even when no slot could be replayed.
            NetMessageSpreader.instance.sendPlayBetMessage();//假设重下的分值没问题
        }

        public void ChangeAnimaScore(int id, int score)
        {
            AnimalScore[id] = score;
            ChangeShowAnimaTextView(id, score);
        }
        public void ChangeShowAnimaTextView(int id, int score)
        {
            AnimalScoreTexts[id].text = "" + score;
        }

        /// <summary>
        /// Settles a round for winning animal id; isShowView is not read here.
        /// </summary>
        public void showKaijiangResult(int id, bool isShowView)
        {
            for (int i = 0; i < lastAnimalScore.Length; i++)
            {
                // Saved before clearing so xuya can restore these stakes next round.
                lastAnimalScore[i] = AnimalScore[i];
                ChangeAnimaScore(i, 0);
            }
            timeResultText.text = "" + AnimalTimes[id];
            scoreResultText.text = "" + AppConst.prizeScore;
            // The prize comes from AppConst and is added locally, and the play count is requested
            // from the server right after.
            setCurrentUserScore(currentUserScore + AppConst.prizeScore);//服务器保持自己的值
            NetMessageSpreader.instance.sendGetPlayCountMessage();
            // Starting from zero scale makes the result panel grow in over 0.5 seconds.
            kaijiangPanel.transform.localScale = Vector3.zero;
            kaijiangPanel.SetActive(true);
            kaijiangPanel.transform.DOScale(1, 0.5f);
            // The animator state is named by the id's digits, so winning id 3 plays state "3".
            animWinAnimal.Play("" + id);
        }
        /// <summary>
        /// isStartNewTurn is not read here.
        /// </summary>
        public void hidKaijiangResult(bool isStartNewTurn)
        {
            // Loops over AnimalTimes' length to clear animaTotalScore; both arrays start with 11
            // slots.
            for (int i = 0; i < AnimalTimes.Length; i++)
            {
                setAnimalTotalScore(i, 0);
            }
            // The panel is deactivated and AppConst.isInited cleared only when the shrink tween
            // completes, 0.5 seconds later.
            kaijiangPanel.transform.DOScale(0, 0.5f).OnComplete(() => { animWinAnimal.transform.localScale = Vector3.one; kaijiangPanel.SetActive(false);AppConst.isInited = false; });
        }



        /// <summary>
        /// 显示开奖的动物历史结果
        /// 有20个框
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isShowView"></param>
        public void showHistory(int id, bool isShowView)
        {
            // Drops the oldest id before adding, so at most 20 ids are kept.
            if (historyIndex.Count >= 20)
            {
                historyIndex.RemoveAt(0);
            }
            historyIndex.Add(id);
            // With isShowView false the id is still recorded, only the strip is not redrawn.
            if (!isShowView)
            {
                return;
            }
            historyRootOBJ.SetActive(true);
            for (int i = 0; i < historyRenderer.Length; i++)
            {
                if (i < historyIndex.Count)
                {
                    // Renderer 0 shows the newest id, renderer 1 the one before it, and so on.
                    // With ids [2,5,7], renderer 0 gets 7 and renderer 2 gets 2.
                    int index = historyIndex[historyIndex.Count - i - 1];
                    // Id 9 uses the same sprite as id 8.
                    index = index == 9 ? 8 : index;
                    historyRenderer[i].sprite = historySprits[index];
                    historyRenderer[i].transform.localScale = Vector3.zero;
                    historyRenderer[i].transform.DOScale(1, 1f);
                }
                else
                {
                    // Renderers beyond the recorded count are cleared so no stale pictures remain.
                    historyRenderer[i].sprite = null;
                }
            }
        }
        public void hideHistory()
        {
            historyRootOBJ.SetActive(false);
        }

        /// <summary>
        /// 玩家加注逻辑
        /// </summary>
        /// <param name="scoreBase"></param>
        public void changeScoreBase(int scoreBase)
        {
            // The new step applies to bets placed from now on.
            times = scoreBase;
        }

        public void showOrHideMusicPanel()//音乐播放面板
        {
            // The panel is deactivated only when the 0.3-second shrink ends, so activeSelf stays
            // true until then and a second call in that window takes this closing branch again.
            if (musicPanel.activeSelf)
            {
                musicPanel.transform.DOScale(0, 0.3f).OnComplete(() => { musicPanel.SetActive(false); });
            }
            else
            {
                musicPanel.transform.localScale = Vector3.zero;
                musicPanel.SetActive(true);
                musicPanel.transform.DOScale(1, 0.3f);
            }
        }

        public void showOrHideYazhuPanel()//下注面板
        {
            if (yazhuPanel.activeSelf)
            {
                // The bet panel slides up to y 700 and is deactivated when the slide ends.
                yazhuPanel.transform.DOLocalMove(new Vector3(0, 700, 0), 0.3f).OnComplete(() => { yazhuPanel.SetActive(false); });
                // Closing the bet panel also closes the score panel.
                if (fetchScorePanel.activeSelf)
                {
                    showOrHideFetchScorePanel();
                }
            }
            else
            {
                // Opening starts at y 700 and slides down to the centre.
                yazhuPanel.transform.localPosition = new Vector3(0, 700, 0);
                yazhuPanel.SetActive(true);
                yazhuPanel.transform.DOLocalMove(Vector3.zero, 0.3f);
            }
        }

        public void showOrHideChatPanel()//聊天面板
        {
            if (chatPanel.activeSelf)
            {
                chatPanel.transform.DOScale(0, 0.3f).OnComplete(() => { chatPanel.SetActive(false); });
            }
            else
            {
                chatPanel.transform.localScale = Vector3.zero;
                chatPanel.SetActive(true);
                chatPanel.transform.DOScale(1, 0.3f);
            }
        }

        public void showOrHideFetchScorePanel()//提现面板
        {
            if (fetchScorePanel.activeSelf)
            {
                fetchScorePanel.transform.DOScale(0, 0.3f).OnComplete(() => { fetchScorePanel.SetActive(false); });
            }
            else
            {
                fetchScorePanel.transform.localScale = Vector3.zero;
                fetchScorePanel.SetActive(true);
                // Each opening asks the server for fresh counts while the panel grows.
                NetMessageSpreader.instance.sendGetPlayCountMessage();
                fetchScorePanel.transform.DOScale(1, 0.3f);
            }
        }

        public void onQuiteClick()//退出当前房间
        {
            NetMessageSpreader.instance.onQuiteClick();
        }

        public void sendChatMessage()//UI传入文本，发送聊天消息
        {
            Debug.Log("发送消息的工能还没实现！！！！");
            if (!String.IsNullOrEmpty(chatInputField.text))
            {
                // The sender name is wrapped in a rich-text colour tag ahead of the text, and the
                // line is only added to the local chat view.
                string content = "<color=#0000ffff>" + currentUserName + ":</color>" + chatInputField.text;
                showMessageContent(content);
                chatInputField.text = String.Empty;
                // The input is refocused so the next line can be typed at once.
                chatInputField.ActivateInputField();
            }
        }

        public void showMessageContent(string content)//显示接收的聊天消息
        {
            // Each message is appended on a new line, so the chat text only grows.
            chatContentText.text = chatContentText.text + "\n" + content;
            chatSrollBar.value = 0;
        }




        //初始化为0
        public void resetAllAnimaScore()//如果没下注初始化为0 //重置所有的押注
        {
            // Outside the betting phase this does nothing, so stakes cannot be cleared or refunded
            // after kaijiang.
            if (!isYazhu)
            {
                return;
            }
            for (int i = 0; i < AnimalScore.Length; i++)
            {
                // Stakes are handed back to the player only when they were placed this round.
                if (hasYazhu && isYazhu)
                {
                    setCurrentUserScore(currentUserScore + AnimalScore[i]);
                }
                ChangeAnimaScore(i, 0);
            }
            hasYazhu = false;
            // Sent even when every slot was already 0.
            NetMessageSpreader.instance.sendPlayBetMessage();
        }



        //各种setter
        public void setAnimalTotalScore(int id, int score)
        {
            animaTotalScore[id] = score;
            animaTotalScoreTexts[id].text = "" + animaTotalScore[id];
        }

        public void setAnimalTime(int id, int value)
        {
            // Ids past the end of AnimalTimes are ignored; negative ids are not checked.
            if (id < AnimalTimes.Length)
            {
                AnimalTimes[id] = value;
                AnimalTimeTexts[id].text = "" + AnimalTimes[id];
            }
        }

        public void setPlayersInfo(int index, string name)
        {
            // Callers pass a 1-based seat, so seats 1 to 6 map to slots 0 to 5; other seats are
            // not shown. An empty name shows the empty-seat head picture.
            index--;
            if (index < 0 || index > 5)
            {
                return;
            }
            if (index >= 0 && index <= 5 && !string.IsNullOrEmpty(name))
            {
                playerNames[index] = name;
                // A filled seat shows the head picture of the same index from playerHeadpotAsset.
                playerHeadpots[index] = playerHeadpotAsset[index];
            }
            else
            {
                playerNames[index] = String.Empty;
                playerHeadpots[index] = nullPlayerHeadPot;
            }
            playerNameTexts[index].text = playerNames[index];
            playerNameRenderers[index].sprite = playerHeadpots[index];
        }

        public void setCurrentUserInfo(string name, int score, int caijin)
        {
            currentUserName = name;
            currentUserNameText.text = currentUserName;
            setCurrentUserScore(score);
            setCurrentUserCaijin(caijin);
        }

        public void setCurrentUserScore(int score)
        {
            currentUserScore = score;
            // Both the main score text and the score panel's text show the same value.
            currentUserScoreText.text = "" + currentUserScore;
            fetchScore_ScoreText.text = "" + currentUserScore;
        }

        public void setCurrentUserCaijin(int caijin)
        {
            currentUserCaijin = caijin;
            currentUserCaijinText.text = "" + caijin;
        }

        public void setFetchSaveScoreText(int score, int money)
        {
            // setCurrentUserScore below writes the same value to this text again.
            fetchScore_ScoreText.text = "" + score;
            setCurrentUserScore(score);
            fetchScore_MoneyText.text = "" + money;
        }

        public void fetchScore()
        {
            NetMessageSpreader.instance.sendGetWareScore205();//发送取分指令
        }

        public void saveScore()
        {
            // Saving is refused while any stake this round is non-zero; when hasYazhu is false the
            // stakes are not checked.
            if (hasYazhu)
            {
                for (int i = 0; i < AnimalScore.Length; i++)
                {
                    if (AnimalScore[i] != 0)
                    {
                        Debug.Log("已经押分，所以不能存分，取消所有押分才能存分");
                        return;
                    }
                }
            }
            NetMessageSpreader.instance.sendGetWareScore207();//发送存分指令
        }

        public Text timeCounterViewText;
        /// <summary>
        /// Counts down time in one-second ticks and runs the callback once when it runs out.
        /// </summary>
        public void startTimeCounter(TimeOutCallBack _timeoutCallBack, float time)
        {
            // Any previous callback and count are dropped, so only the latest one runs.
            CancelInvoke("countingTime");
            timeoutCallBack = null;
            timeoutCallBack += _timeoutCallBack;
            timeLeft = time;
            // The first tick runs at once, so with time 3 the display reads 02, 01, 00 and the
            // callback runs on the fourth tick.
            InvokeRepeating("countingTime", 0, 1);
        }
        public TimeOutCallBack timeoutCallBack;
        private float timeLeft;
        private void countingTime()
        {
            if (timeLeft > 0)
            {
                timeLeft--;
                // Values of 9 or less get a leading zero, so 5 shows as "05".
                timeCounterViewText.text = timeLeft > 9 ? ("" + timeLeft) : ("0" + timeLeft);
                if (timeLeft < 5)
                {
                    // The warning music is requested on every tick once under 5, that is at 4, 3,
                    // 2, 1 and 0.
                    PRIRAVIO_MusicManager.instance.playBGMusic("timeWarnimg");
                }
                if (timeLeft < 2)
                {
                    // Runs on the ticks showing 1 and 0.
                    PRIRAVIO_CenterOBJ.backToLastPos();
                }
            }
            else
            {
                // The counter stops on the tick after reaching 0, so 0 is not shown; then the
                // callback runs once.
                TimeOutCallBack callBack = timeoutCallBack;
                // The callback is copied first because stopTimeCounter clears the field.
                stopTimeCounter();
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        public void stopTimeCounter()
        {
            // Stops the ticks, drops the callback and clears the display; also safe to call when
            // no count is running.
            CancelInvoke("countingTime");
            timeoutCallBack = null;
            timeCounterViewText.text = String.Empty;
        }
        /// <summary>
        /// Closes only the chat and music panels, each with its shrink animation.
        /// </summary>
        public void hideAllPanel()
        {
            if (chatPanel.activeSelf)
            {
                showOrHideChatPanel();
            }
            if (musicPanel.activeSelf)
            {
                showOrHideMusicPanel();
            }
        }

        public void showSystemMessage(string message,bool isShow)
        {
            // Typing lasts the length divided by 5, truncated to whole seconds: a 23-character
            // message types over 4 seconds. The tween loops without end, and the text is typed
            // even when isShow hides it.
            systemMessageText.DOText(message, (int)(message.Length / 5.0f),rich: true).SetLoops(-1);  //无限循环
            systemMessageText.gameObject.SetActive(isShow);
        }

        public void OnDestroy()
        {
            // Puts back the vSync and frame-rate settings saved in Awake.
            QualitySettings.vSyncCount = defautVsync;
            Application.targetFrameRate = defaultFrameRate;
        }
    }
}
