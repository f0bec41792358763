/*
 * Runs one player's draw-poker hand from bet to payout, plus an optional large/small double-up.
 * Update turns key presses into actions only in the game states that allow them. Each action sends
 * a request through LibAlg, and the LibAlg callback hooked in Start runs a coroutine that animates
 * the cards and advances mGameStatus. The usual order is Idle, OnceReady, OnceOpening, OnceOpened,
 * TwiceOpening and TwiceOpened, then either double-up rounds or ScoreWining, and back to Idle
 * through ShowLogo. The shown score is realScore minus workingScore, which holds the pending bet
 * before the deal and the win while it counts down.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace GARSARA.Poker
{
    public class ATT_Player : Spawn
    {
        /// <summary>
        /// Set in Awake; ATT_FXManage and other classes reach the player through it, so the last
        /// ATT_Player to wake is the one used.
        /// </summary>
        public static ATT_Player underControlled;
        public int realScore{get{return (int)LibAlg.player.score;}}
        /// <summary>
        /// Example: realScore 500 with a pending bet of 50 in workingScore shows 450.
        /// </summary>
        public int score{get{return realScore - mWorkingScore;}}
        /// <summary>
        /// Last stake used; OpenOnce deals with it again, so pressing Start without betting repeats
        /// the previous stake, or bet_min before any bet.
        /// </summary>
        int mPreBet;
        int mBet;
        public int bet { get { return mBet; } set { mBet = value; } }
        public int normalWin { get; set; }
        public int win{get;set;}
        ViewManager mViewManager;
        public ViewManager viewManager{get{return mViewManager;}}
        public Poker[] mPokers = new Poker[5];
        Poker[] mHistory = new Poker[6];
        Hand mHand = new Hand();
        UIHandle mUIHandle;
        public UIHandle ui {get {return mUIHandle;}}
        public Poker[] pokers {get {return mPokers;}}
        public Poker[] history {get {return mHistory;}}
        AlgConf mRun = new AlgConf();
        public AlgConf run {get {return mRun;}}
        Transform mNormal;
        Transform mDouble;
        Transform mLogo;
        public UIGlobal uiGlobal;
        public DealCommand dealCommand;
        GameStatus mGameStatus = GameStatus.Idle;
        /// <summary>
        /// Credits set aside from realScore: the staked bet between Bet and OpenOnce, and the
        /// payout from OnWinScore until its tween reaches zero.
        /// </summary>
        int mWorkingScore;
        public int workingScore { get { return mWorkingScore; } set { mWorkingScore = value; } }
        Transform mNorTipHold;
        Transform mNorTipGet;
        Poker mDouPoker;
        Transform mDouLarge;
        Transform mDouSmall;
        Transform mDouMask;
        Transform mDouTipGuess;
        Transform mDouTipGet;
        bool mIsDouSmall;
        /// <summary>
        /// Double-up guesses this hand; reset in OpenOnce, and reaching 5 in CDouOpen collects the
        /// win automatically.
        /// </summary>
        public int doubleTimes { get; set; }
        public bool prizeGiving {
            get
            {
                return false;
            }
        }
        PlayerStatus mStatus;
        void Awake()
        {
            // Filling pokers in Awake makes the cards available to other scripts' Start methods;
            // Start repeats the lookup.
            ATT_Player.underControlled = this;
            mNormal = transform.Find("Normal");
            for (int i = 0; i < 5; i++)
            {
                pokers[i] = mNormal.Find("Poker" + i).GetComponent<Poker>();
            }
        }
        Coroutine mReadyToLogo;
        Coroutine mDouType;
        void Start()
        {
            mViewManager = transform.root.GetComponent<ViewManager>();
            // Replaces the AlgConf created at field initialisation with the ViewManager's
            // settings, which Bet and OpenOnce read for their limits.
            mRun = mViewManager.run;
            mPreBet = mRun.bet_min;
            mUIHandle = viewManager.uiHandle;
            mDouble = transform.Find("Double");
            mLogo = transform.Find("Logo");
            for (int i = 0; i < 5; i++)
            {
                pokers[i] = mNormal.Find("Poker" + i).GetComponent<Poker>();
            }
            for (int i = 0; i < 6; i++)
            {
                history[i] = mDouble.Find("Poker" + i).GetComponent<Poker>();
            }

            //normalTips
            mNorTipHold = mNormal.Find("Panel/HoldOrStart");
            mNorTipGet = mNormal.Find("Panel/GetOrDouble");
            //double
            mDouPoker = mDouble.Find("Poker").GetComponent<Poker>();
            mDouLarge = mDouble.Find("Large");
            mDouSmall = mDouble.Find("Small");
            mDouTipGuess = mDouble.Find("Panel/Guess");
            mDouTipGet = mDouble.Find("Panel/GetOrDouble");
            mDouMask = mDouble.Find("Mask");
            // The large/small blink and the delayed logo start at once; their handles are kept so
            // later calls can stop and restart them.
            mDouType = StartCoroutine(CDouType());
            mReadyToLogo = StartCoroutine(CShowLogo());
            LibAlg.onSit += OnSit;
            LibAlg.onOnceCard += OnOnceCard;
            LibAlg.onTwiceCard += OnTwiceCard;
            LibAlg.onWinScore += OnWinScore;
            LibAlg.onDouType += OnDouType;
            LibAlg.onDouOpen += OnDouOpen;
        }
        public void OnDestroy()
        {
            // Clears every listed LibAlg static callback, including ones this class never
            // subscribed, which also drops handlers other classes added.
            LibAlg.onLogin = null;
            LibAlg.onTableStatus = null;
            LibAlg.onSit = null;
            LibAlg.onCoinToScore = null;
            LibAlg.onScoreToCoin = null;
            LibAlg.onOnceCard = null;
            LibAlg.onTwiceCard = null;
            LibAlg.onWinScore = null;
            LibAlg.onDouType = null;
            LibAlg.onDouOpen = null;
        }

        void Update()
        {
            // Hold keys act only after the first deal, while the cards can still be kept or
            // replaced.
            if (DealCommand.GetKeyDown(AppKeyCode.Hold0))
            {
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    mPokers[0].Hold();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Hold1))
            {
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    mPokers[1].Hold();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Hold2))
            {
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    mPokers[2].Hold();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Hold3))
            {
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    mPokers[3].Hold();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Hold4) ||
                DealCommand.GetKeyDown(AppKeyCode.Hold4))
            {
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    mPokers[4].Hold();
                }
            }
            //bet
            if (DealCommand.GetKeyDown(AppKeyCode.Bet) ||
                DealCommand.GetKeyLongMulti(AppKeyCode.Bet))
            {
                // InitOpenOnce resets and shows the cards only when Idle; Bet itself ignores the
                // press outside Idle and OnceReady.
                InitOpenOnce();
                Bet(true);
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Start) ||
                DealCommand.GetKeyLongMulti(AppKeyCode.Start))
            {
                // None of InitOpenOnce, OpenOnce or OpenTwice changes mGameStatus, so the later
                // checks in this block see the same state as the first; the callbacks' coroutines
                // move it on.
                if (GetGameStatus(GameStatus.Idle))
                {
                    InitOpenOnce();
                    OpenOnce();
                }
                if (GetGameStatus(GameStatus.OnceReady))
                {
                    OpenOnce();
                }
                if (GetGameStatus(GameStatus.OnceOpened))
                {
                    OpenTwice();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Get))
            {
                if (GetGameStatus(GameStatus.TwiceOpened) || GetGameStatus(GameStatus.Doubling))
                {
                    WinScore();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Double))
            {
                if (GetGameStatus(GameStatus.TwiceOpened))
                {
                    DouType();
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Large))
            {
                if (GetGameStatus(GameStatus.Doubling))
                {
                    DouOpen(false);
                }
            }
            if (DealCommand.GetKeyDown(AppKeyCode.Small))
            {
                if (GetGameStatus(GameStatus.Doubling))
                {
                    DouOpen(true);
                }
            }

            // When the displayed credits run out, the AutoFire flag is cleared.
            if (score <= 0)
            {
                SetStatus(PlayerStatus.AutoFire, false);
            }
        }

        public void Bet(bool increase)
        {
            // With no credits at all the press is ignored, without even the bet sound.
            if (realScore <= 0)
            {
                return;
            }
            AudioHandle.instance.PlayBet();
            // The sound plays before this check, so a press in any other state is still heard.
            if (!GetGameStatus(GameStatus.Idle) && !GetGameStatus(GameStatus.OnceReady))
            {
                return;
            }
            if (GetGameStatus(GameStatus.Idle))
            {
                // First press from Idle: the bet restarts from zero and the state moves to
                // OnceReady, so later presses add to it.
                SetGameStatus(GameStatus.OnceReady);
                //bet first time
                mBet = 0;
            }
            // Example with bet_min 10, bet_max 100 and bullet_plus 10: the first press gives
            // 0+10=10; a press at 100 stays 100 after the clamp; with realScore 30 and a bet of 40
            // the bet drops to 30.
            mBet += increase ? mRun.bullet_plus : -mRun.bullet_plus;
            mBet = Mathf.Clamp(mBet, mRun.bet_min, mRun.bet_max);
            if (realScore - mBet < 0)
            {
                mBet = realScore;
            }
            mPreBet = mBet;
            workingScore = mBet;
            //自动点击
            if (mBet == mRun.bet_max || score == 0)
            {
                // Deals at once when the bet reaches bet_max or stakes every remaining credit,
                // since score = realScore − workingScore becomes 0.
                OpenOnce();
            }
        }
        void OnSit()
        {
        }

        void InitData()
        {
            mBet = 0;
            DealCommand.KeyStatusPreOnceOpen();
        }
        void InitOpenOnce()
        {
            if (realScore <= 0)
            {
                return;
            }
            if (GetGameStatus(GameStatus.Idle))
            {
                for (int i = 0; i < 5; i++)
                {
                    pokers[i].Init();
                }
                ShowNormal();
            }
        }
        void OpenOnce()
        {
            if (realScore <= 0)
            {
                return;
            }
            DealCommand.KeyStatusOnceOpening();
            uiGlobal.SetHideButtonActive(false);
            AudioHandle.instance.SetMinusBG(true);
            doubleTimes = 0;
            // score + workingScore equals realScore, so the stake is limited to 0..realScore
            // before workingScore is cleared.
            mPreBet = Mathf.Clamp(mPreBet, 0, score + workingScore);
            mBet = mPreBet;
            workingScore = 0;
            LibAlg.BackStageSetPlyIn(mBet);
            // Requests the first deal; OnOnceCard runs when LibAlg reports the cards.
            LibAlg.SendOnceCard(mBet);
        }
        void OnOnceCard()
        {
            StartCoroutine(COnceCard());
        }
        IEnumerator COnceCard()
        {
            SetGameStatus(GameStatus.OnceOpening);
            // Cards flip one at a time, 0.2 s apart, so the deal takes about 1 s before the
            // suggested holds appear.
            for (int i = 0; i < 5; i++)
            {
                pokers[i].OpenOnce();
                yield return new WaitForSeconds(0.2f);
            }
            // Suggested holds computed from the dealt cards; each card marks itself from this
            // list.
            List<int> hold = mHand.GetHold(LibAlg.player.onceCard);
            for (int i = 0; i < 5; i++)
            {
                pokers[i].PreHold(hold);
            }
            ui.normal.UpdateWinPool();
            yield return new WaitForSeconds(0.2f);
            // Hold keys work only from here on, once the key states are switched and the state
            // becomes OnceOpened.
            DealCommand.KeyStatusOnceOpened();
            ShowTipNorHoldOrStart();
            SetGameStatus(GameStatus.OnceOpened);
        }
        void OpenTwice()
        {
            // One byte per card in order 0..4: 1 for held, 0 for replaced.
            byte[] c = new byte[5];
            for (int i = 0; i < 5; i++)
            {
                c[i] = pokers[i].isHold ? (byte)1 : (byte)0;
            }
            LibAlg.SendTwiceCard(c);
            DealCommand.KeyStatusTwiceOpening();
        }
        void OnTwiceCard()
        {
            StartCoroutine(CTwiceCard());
        }
        IEnumerator CTwiceCard()
        {
            //开牌服务器决定type，并带回cards
            //客户端根据cards显示牌，再根据cards合成type
            //如果type不同报错
            SetGameStatus(GameStatus.TwiceOpening);
            // Held cards are skipped, so only replaced cards flip, 0.2 s apart.
            for (int i = 0; i < 5; i++) {
                if (pokers[i].isHold)
                    continue;
                pokers[i].OpenTwice();
                yield return new WaitForSeconds(0.2f);
            }
            // Rebuilds the hand type from the server's final cards into mHand.type, which is used
            // only for the comparison below.
            mHand.GetHold(LibAlg.player.twiceCard);
            // A mismatch logs and pauses the Editor player; the server's twiceType is still used
            // afterwards.
            if (LibAlg.player.twiceType != mHand.type)
            {
                print("twice type doesn't equal");
                Debug.Break();
            }
            ui.normal.ShowWin(LibAlg.player.twiceType, LibAlg.player.odds);

            ATT_FXManage.instance.ShowFX(LibAlg.player.twiceType);
            SetGameStatus(GameStatus.TwiceOpened);
            win = LibAlg.player.win;
            normalWin = win;
            // A losing hand ends here: the music returns to full volume and ShowLogo sets Idle,
            // with the logo shown 1 s later.
            if (win == 0)
            {
                LocalTest.instence.SendsendSlotStart();
                uiGlobal.SetHideButtonActive(true);
                AudioHandle.instance.SetMinusBG(false);
                ShowLogo();
            }
            else
            {
                // A win enables Get and Double, and the state stays TwiceOpened until one of them
                // is pressed.
                DealCommand.KeyStatusTwiceOpened();
                ShowTipNorGetOrDouble();
            }
            yield return null;
        }
        void WinScore()
        {
            LibAlg.SendWinScore();
        }
        void OnWinScore()
        {
            // The win goes into workingScore so it can be counted down against realScore.
            workingScore = win;
            StartCoroutine(CWinScore());
        }
        IEnumerator CWinScore()
        {
            if (GetGameStatus(GameStatus.Doubling))
            {
                yield return StartCoroutine(CDouGetScoreOpen());
            }
            SetGameStatus(GameStatus.ScoreWining);
            DealCommand.KeyStatusWinScore();
            // Count-up time grows with the square of the digit count: sec = 0.2 × digits², capped
            // at 10. Example: win 1500 has 4 digits, so 0.2 × 16 = 3.2 s; 8 or more digits reach
            // the cap.
            float sec = win.ToString().Length;
            sec = sec / 10 * 2 * sec;
            sec = sec > 10 ? 10 : sec;
            AudioHandle.instance.PlayScoreStart();
            // Both values tween to zero over the same time; as workingScore falls, score rises to
            // realScore, and OnComplete ends the round.
            DOTween.To(()=>{return win;},x=>win=x,0,sec).SetEase(Ease.OutCubic);
            DOTween.To(() => { return workingScore; }, x => workingScore = x, 0, sec).SetEase(Ease.OutCubic).OnComplete(workingScoreComplete);
            yield return null;
        }
        /// <summary>
        /// Stops the counting sound and the fireworks, then returns to Idle and the logo.
        /// </summary>
        void workingScoreComplete()
        {
            AudioHandle.instance.PlayScoreStop();
            ATT_FXManage.instance.StopFX();
            ShowLogo();
            uiGlobal.SetHideButtonActive(true);
        }

        void DouType()
        {
            // Disabled before the request, so a second press cannot send another one.
            DealCommand.KeyDisable(AppKeyCode.Double);
            AudioHandle.instance.SetMinusBG(false);
            // The guess phase starts only in OnDouType, once LibAlg answers.
            LibAlg.SendDouType(1);
        }
        void OnDouType()
        {
            SetGameStatus(GameStatus.Doubling);
            DealCommand.KeyStatusDoubling();

            ATT_FXManage.instance.StopFX();

            ShowDouble();
            for (int i = 0; i < 6; i++)
            {
                history[i].Init();
                history[i].ShowDouHistory();
            }
            mDouPoker.Init();
            // Restarting the blink makes it begin with Large shown and the guess tip; CDouOpen
            // stops it again.
            StopCoroutine(mDouType);
            mDouType = StartCoroutine(CDouType());
            UIEfftect.instence.HideEffect();
        }

        IEnumerator CDouType()
        {
            ShowTipDouGuess();
            while (true)
            {
                // Large on, then Small with Mask, each for 0.5 s, repeating until StopCoroutine.
                mDouLarge.gameObject.SetActive(true);
                mDouSmall.gameObject.SetActive(false);
                mDouMask.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                mDouLarge.gameObject.SetActive(false);
                mDouSmall.gameObject.SetActive(true);
                mDouMask.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }
        }
        void DouOpen(bool small)
        {
            DealCommand.KeyStatusDoubleOpening();
            // Kept for CDouOpen, which shows the chosen side when the result arrives.
            mIsDouSmall = small;
            LibAlg.SendDouOpen(small);
        }
        void OnDouOpen()
        {
            StartCoroutine(CDouOpen());
        }
        IEnumerator CDouOpen()
        {
            SetGameStatus(GameStatus.DoubleOpening);
            // Counted before the result is checked, so the fifth guess reaches 5 here.
            doubleTimes++;
            // win now holds the amount LibAlg reports after the guess, and 0 after a wrong guess.
            win = LibAlg.player.win;
            mDouPoker.ShowDouble();
            StopCoroutine(mDouType);
            mDouSmall.gameObject.SetActive(mIsDouSmall);
            mDouLarge.gameObject.SetActive(!mIsDouSmall);
            mDouMask.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            AudioHandle.instance.PlayIsDoubleWin(win > 0? true:false);
            // Music volume drops to zero for the result sound; this class never calls
            // StopBG(false) to restore it.
            AudioHandle.instance.StopBG(true);
            yield return new WaitForSeconds(0.5f);
            // A wrong guess loses the win and returns to Idle.
            if (win == 0)
            {
                ShowLogo();
                yield break;
            }
            else if (doubleTimes >= 5)
            {
                // After five winning guesses the payout is collected automatically, following a 3
                // s effect.
                AudioHandle.instance.PlayDoubleBurst();
                //火焰特效，等3秒
                UIEfftect.instence.ShowFireBig();
                yield return new WaitForSeconds(3);
                WinScore();
            }
            else
            {
                ShowTipDouGetOrDouble();
                // Otherwise back to TwiceOpened, so Get and Double can be pressed again for
                // another guess.
                SetGameStatus(GameStatus.TwiceOpened);
                DealCommand.KeyStatusTwiceOpened();
            }
        }

        IEnumerator CDouGetScoreOpen()
        {
            // Used when collecting during a guess: the card is revealed and both choices hidden,
            // with no guess sent.
            mDouPoker.ShowDouble();
            StopCoroutine(mDouType);
            mDouSmall.gameObject.SetActive(false);
            mDouLarge.gameObject.SetActive(false);
            mDouMask.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        void ShowLogo()
        {
            uiGlobal.SetHideButtonActive(true);
            // Idle is set at once so Start and Bet work immediately, while the screen change waits
            // 1 s.
            SetGameStatus(GameStatus.Idle);
            // Stopping first keeps only one pending logo switch.
            StopCoroutine(mReadyToLogo);
            mReadyToLogo = StartCoroutine(CShowLogo());
        }
        IEnumerator CShowLogo()
        {
            yield return new WaitForSeconds(1);
            // After the delay the bet and key states are reset, all windows are hidden and the
            // logo is shown.
            InitData();
            ui.ShowNormal();
            HideWindowAll();
            mLogo.gameObject.SetActive(true);
            yield return 0;
        }
        public void ShowLogoImmediate()
        {
            InitData();
            ui.ShowNormal();
            HideWindowAll();
            mLogo.gameObject.SetActive(true);
        }
        void ShowNormal()
        {
            ui.ShowNormal();
            // Cancels a pending logo switch so it cannot hide the table after a new hand starts.
            StopCoroutine(mReadyToLogo);
            HideWindowAll();
            mNormal.gameObject.SetActive(true);
        }
        void ShowDouble()
        {
            ui.ShowDouble();
            StopCoroutine(mReadyToLogo);
            HideWindowAll();
            mDouble.gameObject.SetActive(true);
        }
        void HideWindowAll()
        {
            // The Show methods call this first, so only one of Normal, Double or Logo is visible.
            mNormal.gameObject.SetActive(false);
            mDouble.gameObject.SetActive(false);
            mLogo.gameObject.SetActive(false);
        }
        void ShowTipNorHoldOrStart()
        {
            HideTipAll();
            mNorTipHold.gameObject.SetActive(true);
        }
        void ShowTipNorGetOrDouble()
        {
            HideTipAll();
            mNorTipGet.gameObject.SetActive(true);
        }
        void ShowTipDouGuess()
        {
            HideTipAll();
            mDouTipGuess.gameObject.SetActive(true);
        }
        void ShowTipDouGetOrDouble()
        {
            HideTipAll();
            mDouTipGet.gameObject.SetActive(true);
        }
        void HideTipAll()
        {
            // Each ShowTip method hides all four tips first, so only one tip shows at a time.
            mNorTipHold.gameObject.SetActive(false);
            mNorTipGet.gameObject.SetActive(false);
            mDouTipGuess.gameObject.SetActive(false);
            mDouTipGet.gameObject.SetActive(false);
        }
        public void SetGameStatus(GameStatus status)
        {
            mGameStatus = status;
        }
        public bool GetGameStatus(GameStatus status)
        {
            // Bitwise test: a status matches if it shares any bit with mGameStatus, while
            // SetGameStatus replaces the whole value.
            return (mGameStatus & status) != 0 ? true : false;
        }
        public PlayerStatus SetStatus(PlayerStatus status, bool enable)
        {
            // enable ORs the flag in and disable clears it with AND NOT, so other flags are kept;
            // Update uses this to clear AutoFire.
            var s = enable ? mStatus | status : mStatus & ~status;
            mStatus = s;
            return s;
        }
        public bool GetStatus(PlayerStatus status)
        {
            return (mStatus & status) != 0 ? true : false;
        }
    }
}
