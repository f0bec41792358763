/*
 * Wires the game screen's NGUI buttons and popups. Awake publishes the singleton and finds the
 * settings and sound buttons, and Start finds everything else by child path and attaches handlers.
 * Menu actions toggle panels or send peace, give-low and exit requests through root.net; opening
 * the peace and give-low panels requires root.gameState to be Playing. The plus and minus bet
 * buttons step root.data once per click, and Update repeats the step while one is held and
 * isUsingBet is true. WZQ_Hint.instance must already be set when Start runs, and WZQ_Root.instance
 * and WZQ_Sound.instance must be set when the handlers fire.
 */
using UnityEngine;

public class WZQ_Button : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts can reach this component; an Awake on a second copy would
	/// overwrite it.
	/// </summary>
	public static WZQ_Button instance;

	//设置按钮
	private UIButton setBtn;
	//菜单按钮
	private UIButton menuBtn;

	//关声音按钮
	private UIButton soundBtn;
	//游戏说明按钮
	private UIButton explainbtn;
	//退出游戏
	private UIButton returnBtn;
	//求和按钮
	private UIButton peaceBtn;
	//让低按钮
	private UIButton givelowBtn;

	private UIButton setBGBtn;
	private UIButton plusBetBtn;
	private UIButton minusBetBtn;

	//让低提示按钮
	private UIButton giveLowOkBtn;
	private UIButton giveLowCancelBtn;
	private UIButton giveLowCloseBtn;

	//求和提示按钮
	private UIButton peaceLowOkBtn;
	private UIButton peaceLowCancelBtn;
	private UIButton peaceLowCloseBtn;


	private UISprite giveLowPanel;
	private UISprite peacePanel;
	private UISprite explainPanel;

	//对方求和
	private UISprite rivalPeace;
	//对方不同意求和
	private UISprite rivalDisagreePeace;


	private UISprite lackScore;


	//对方求和提示按钮
	private UIButton rivalPeaceOkBtn;
	private UIButton rivalPeaceCancelBtn;
	private UIButton rivalPeaceCloseBtn;

	//禁止下注遮罩
	private GameObject disableBet;

	/// <summary>
	/// Resolved on every read rather than cached, so the singleton only has to exist at the moment
	/// the property is used.
	/// </summary>
	private WZQ_Sound sound
	{
		get{
			return WZQ_Sound.instance;
		}
	}

	private WZQ_Root root
	{
		get{
			return WZQ_Root.instance;
		}
	}

	private WZQ_Hint hint
	{
		get{
			return WZQ_Hint.instance;
		}
	}

	/// <summary>
	/// 是否使用下注
	/// </summary>
	public bool isUsingBet
	{
		get{
			// Betting counts as enabled exactly while the DisableBet mask is inactive in the
			// hierarchy, so an inactive parent of the mask also reads as enabled.
			return !disableBet.activeInHierarchy;
		}
		set{
			// Uses disableBet, which Start assigns, so setting this before Start runs throws; the
			// bet hint text is updated in the same step.
			disableBet.SetActive(!value);
			if(value)root.info.SetBetHint("请下注");
			else root.info.SetBetHint("已设置下注");

		}
	}

	//等待时间
	float waitPressTime = 0.6f;
	// 点击时间
	float pressTime = 0.1f;

	/// <summary>
	/// Held-button state written by the onPress handlers and read by Update; both buttons share the
	/// single downTime counter.
	/// </summary>
	private bool plusDown = false;
	private bool minusDown = false;
	private float downTime = 0;
	// Set once a hold has stepped the bet, so the click that ends that hold adds no step.
	private bool isRepeat = false;

	// Use this for initialization
	void Awake () {

		instance = this;

		// These two are found in Awake, so SetSoundBtnIamge works even before this Start runs;
		// every other reference is valid only after Start.
		setBtn = transform.Find("SetButton").GetComponent<UIButton>();
		soundBtn = setBtn.transform.Find("SetBG/SoundSetButton").GetComponent<UIButton>();
	}

	void Start () {
		menuBtn = transform.Find("MenutButton").GetComponent<UIButton>();

		setBtn.onClick.Add(new EventDelegate(OnSetOnClick));
		menuBtn.onClick.Add(new EventDelegate(OnMenuClick));

		setBGBtn = setBtn.transform.Find("SetBG").GetComponent<UIButton>();
		explainbtn = setBtn.transform.Find("SetBG/ExplainButton").GetComponent<UIButton>();
		returnBtn = setBtn.transform.Find("SetBG/ReturnButton").GetComponent<UIButton>();
		givelowBtn = menuBtn.transform.Find("MenutBG/GiveLowButton").GetComponent<UIButton>();
		peaceBtn = menuBtn.transform.Find("MenutBG/PeaceButton").GetComponent<UIButton>();

		//禁止下注遮罩
		disableBet = transform.Find("DisableBet").gameObject;

		//peaceLowPanel
		peacePanel = transform.Find("IsPeace").GetComponent<UISprite>();
		peaceLowOkBtn = peacePanel.transform.Find("OkButton").GetComponent<UIButton>();
		peaceLowCancelBtn = peacePanel.transform.Find("CancelButton").GetComponent<UIButton>();
		peaceLowCloseBtn = peacePanel.transform.Find("CloseButton").GetComponent<UIButton>();

		//giveLowPanel
		giveLowPanel = transform.Find("IsGiveLow").GetComponent<UISprite>();
		giveLowOkBtn = giveLowPanel.transform.Find("OkButton").GetComponent<UIButton>();
		giveLowCancelBtn = giveLowPanel.transform.Find("CancelButton").GetComponent<UIButton>();
		giveLowCloseBtn = giveLowPanel.transform.Find("CloseButton").GetComponent<UIButton>();

		//说明Panel
		explainPanel = hint.transform.Find("Explain").GetComponent<UISprite>();
		// The panel itself, its close button and the settings entry all toggle it through the same
		// handler.
		explainPanel.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnExplainClick));
		explainPanel.transform.Find("CloseButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnExplainClick));
		explainbtn.onClick.Add(new EventDelegate(OnExplainClick));

		//对方求和Panel
		rivalPeace = transform.Find("RivalPeace").GetComponent<UISprite>();
		rivalPeaceOkBtn = rivalPeace.transform.Find("OkButton").GetComponent<UIButton>();
		rivalPeaceCancelBtn = rivalPeace.transform.Find("CancelButton").GetComponent<UIButton>();
		rivalPeaceCloseBtn = rivalPeace.transform.Find("CloseButton").GetComponent<UIButton>();

		rivalDisagreePeace = transform.Find("RivalDisagreePeace").GetComponent<UISprite>();
		rivalDisagreePeace.transform.Find("OkButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
			rivalDisagreePeace.gameObject.SetActive(false);
		}));
		rivalDisagreePeace.transform.Find("CloseButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
			rivalDisagreePeace.gameObject.SetActive(false);
		}));

		lackScore = transform.Find("LackScore").GetComponent<UISprite>();
		// Both buttons close the popup and then run the callback most recently passed to
		// ShowBetLackScore, if any; the callback is kept afterwards.
		lackScore.transform.Find("OkButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
			lackScore.gameObject.SetActive(false);
			if(actionLackScore!=null)actionLackScore();
		}));
		lackScore.transform.Find("CloseButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
			lackScore.gameObject.SetActive(false);
			if(actionLackScore!=null)actionLackScore();
		}));

		//下注.


		plusBetBtn = transform.Find("PlusBet").GetComponent<UIButton>();
		minusBetBtn = transform.Find("minusBet").GetComponent<UIButton>();

		UIEventListener plusUIEventListener = UIEventListener.Get(plusBetBtn.gameObject);
		UIEventListener minusUIEventListener = UIEventListener.Get(minusBetBtn.gameObject);

		plusUIEventListener.onClick = (obj)=>{
			// The click path does not check isUsingBet; only Update's hold repeat does.
			if(!isRepeat)root.data.PlusBet();
		};
		// A press clears isRepeat so a fresh short tap counts, and a release zeroes downTime so
		// the next hold waits the full delay again.
		plusUIEventListener.onPress = (obj, isPress)=>{
			plusDown = isPress;
			if(!isPress)downTime = 0;
			if(isPress)isRepeat = false;
		};

		minusUIEventListener.onClick = (obj)=>{
			if(!isRepeat)root.data.MinusBet();
		};
		// Same bookkeeping as the plus button; a release on either button zeroes the shared
		// downTime.
		minusUIEventListener.onPress = (obj, isPress)=>{
			minusDown = isPress;
			if(!isPress)downTime = 0;
			if(isPress)isRepeat = false;
		};

		// Clicking the settings dropdown's background calls the settings handler, so it toggles
		// the dropdown closed.
		setBGBtn.onClick.Add(new EventDelegate(OnSetOnClick));
		soundBtn.onClick.Add(new EventDelegate(OnSoundClick));
		returnBtn.onClick.Add(new EventDelegate(OnReturnClick));
		peaceBtn.onClick.Add(new EventDelegate(OnPeaceClick));

		peaceLowOkBtn.onClick.Add(new EventDelegate(OnPeaceOKClick));
		peaceLowCancelBtn.onClick.Add(new EventDelegate(()=>{
			peacePanel.gameObject.SetActive(false);
		}));
		peaceLowCloseBtn.onClick.Add(new EventDelegate(()=>{
			peacePanel.gameObject.SetActive(false);
		}));

		givelowBtn.onClick.Add(new EventDelegate(OnGivelowClick));
		giveLowCancelBtn.onClick.Add(new EventDelegate(()=>{
			giveLowPanel.gameObject.SetActive(false);
		}));
		giveLowCloseBtn.onClick.Add(new EventDelegate(()=>{
			giveLowPanel.gameObject.SetActive(false);
		}));
		giveLowOkBtn.onClick.Add(new EventDelegate(OnGivelowOKClick));

		rivalPeaceOkBtn.onClick.Add(new EventDelegate(OnRivalPeaceOkClick));
		rivalPeaceCancelBtn.onClick.Add(new EventDelegate(OnRivalPeaceCancelClick));
		// Closing the rival's offer counts as refusing it and sends send_WZQ_DealPeace(false).
		rivalPeaceCloseBtn.onClick.Add(new EventDelegate(OnRivalPeaceCancelClick));

		// The argument is written straight to isEnabled, so true here enables the peace and
		// give-low buttons; both dropdowns start hidden.
		DisabledMenuButton(true);
		setBtn.transform.GetChild(0).gameObject.SetActive(false);
		menuBtn.transform.GetChild(0).gameObject.SetActive(false);
	}

	void Update()
	{
		if (plusDown || minusDown)
		{
			// While betting is disabled, a hold neither steps nor accumulates time, and downTime
			// keeps its value.
			if(!isUsingBet)return;
			downTime = downTime + Time.deltaTime;
			if(downTime >= waitPressTime)
			{
				// If both buttons are held, plus wins.
				if(plusDown)
				{
					root.data.PlusBet();
				}else{
					root.data.MinusBet();
				}
				isRepeat = true;
				// Resetting to 0.6 - 0.1 = 0.5 makes the next step come 0.1 s later, so a hold
				// steps at about 0.6, 0.7, 0.8 s and onward, subject to frame timing.
				downTime = waitPressTime-pressTime;
			}
		}
	}


	private void PlaySound()
	{
		sound.PlaySoundEffect(WZQ_Sound.SoundEffect.Click);
	}

	/// <summary>
	/// 隐藏所有提示类的按钮
	/// </summary>
	public void HideButtonHint()
	{
		// Hides the confirmation and info popups; the lack-score popup and the settings and menu
		// dropdowns are left as they are.
		rivalPeace.gameObject.SetActive(false);
		rivalDisagreePeace.gameObject.SetActive(false);
		giveLowPanel.gameObject.SetActive(false);
		peacePanel.gameObject.SetActive(false);
		explainPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 拒绝对方求和
	/// </summary>
	private void OnRivalPeaceCancelClick()
	{
		rivalPeace.gameObject.SetActive(false);
		root.net.send_WZQ_DealPeace(false);
	}

	/// <summary>
	/// 显示对方求和消息.
	/// </summary>
	public void ShowRivalPeace()
	{
		rivalPeace.gameObject.SetActive(true);
	}

	/// <summary>
	/// 同意对方求和
	/// </summary>
	private void OnRivalPeaceOkClick()
	{
		rivalPeace.gameObject.SetActive(false);
		root.net.send_WZQ_DealPeace(true);
	}
	/// <summary>
	/// 显示对方不同意求和
	/// </summary>
	public void ShowRivalDisagreePeace()
	{
		rivalDisagreePeace.gameObject.SetActive(true);
	}



	/// <summary>
	/// 让低按钮
	/// </summary>
	private void OnGivelowOKClick()
	{
		// The Playing check happens only when the panel is opened, not again on confirm.
		PlaySound();
		giveLowPanel.gameObject.SetActive(false);
		root.net.send_WZQ_GiveLoes();

	}

	/// <summary>
	/// 让低按钮
	/// </summary>
	private void OnGivelowClick()
	{
		PlaySound();
		// Outside Playing the click still plays a sound, but the panel does not toggle.
		if(root.gameState != WZQ_Root.GameState.Playing)return;
		giveLowPanel.gameObject.SetActive(!giveLowPanel.gameObject.activeInHierarchy);

	}

	/// <summary>
	/// 求和提示
	/// </summary>
	private void OnPeaceOKClick()
	{
		PlaySound();
		peacePanel.gameObject.SetActive(false);
		root.data.isPeace = false;
		root.net.send_WZQ_RequestPeace();

	}

	/// <summary>
	/// 求和按钮
	/// </summary>
	private void OnPeaceClick()
	{
		PlaySound();
		if(root.gameState != WZQ_Root.GameState.Playing)return;
		// A draw may be offered only while root.data.isPeace is true; sending the offer clears it,
		// and nothing in this class sets it back.
		if(!root.data.isPeace)return;
		peacePanel.gameObject.SetActive(!peacePanel.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// 退出按钮
	/// </summary>
	private void OnReturnClick()
	{
		PlaySound();
		// Only sends the exit request; this handler changes no local state.
		root.net.sendExitGameMessage();
	}

	/// <summary>
	/// 说明打开关闭
	/// </summary>
	private void OnExplainClick()
	{
		PlaySound();
		explainPanel.gameObject.SetActive(!explainPanel.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// 设置背景声音
	/// </summary>
	private void OnSoundClick()
	{
		PlaySound();
		// WZQ_Root.isPlaySound is a static flag, and SetSoundPlay receives its inverse.
		root.SetSoundPlay(!WZQ_Root.isPlaySound);
	}

	/// <summary>
	/// 菜单按钮
	/// </summary>
	private void OnMenuClick()
	{
		PlaySound();
		// Child 0 is the menu dropdown; after the toggle the button's sprite follows the
		// dropdown's new state, one name while closed and the other while open.
		Transform setTransrom = menuBtn.transform.GetChild(0);
		setTransrom.gameObject.SetActive(!setTransrom.gameObject.activeInHierarchy);
		if(!setTransrom.gameObject.activeInHierarchy)
		{
			menuBtn.normalSprite = "菜单";
		}else{
			menuBtn.normalSprite = "菜单2";
		}
	}

	/// <summary>
	/// 设置按钮
	/// </summary>
	private void OnSetOnClick()
	{
		PlaySound();
		// Toggling settings always hides the explain panel first, whether the dropdown opens or
		// closes.
		explainPanel.gameObject.SetActive(false);
		setBtn.transform.GetChild(0).gameObject.SetActive(!setBtn.transform.GetChild(0).gameObject.activeInHierarchy);

	}

	/// <summary>
	/// 禁用和启用游戏中按钮
	/// </summary>
	/// <param name="isDisable">If set to <c>true</c> is enabled.</param>
	public void DisabledMenuButton(bool isDisable)
	{
		peaceBtn.isEnabled = isDisable;
		givelowBtn.isEnabled = isDisable;
	}

	public void SetSoundBtnIamge(bool isPlay)
	{
		soundBtn.normalSprite = isPlay?"声音开":"声音关";
	}

	private System.Action actionLackScore;
	/// <summary>
	/// 提示下注不足
	/// </summary>
	public void ShowBetLackScore(System.Action action)
	{
		// The callback is stored, not run; it fires on the popup's OK or close click, and a second
		// call before that replaces it.
		lackScore.gameObject.SetActive(true);
		this.actionLackScore = action;
	}
}
