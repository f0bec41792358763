/*
 * Drives one account screen, chosen by the shared data's current game code: registration, password
 * change, score gift, top-up, card top-up, and score up or down requests. Some requests go out as
 * HTTP form posts run in coroutines (Register, SetPassword, Recharge), and others as binary
 * messages sent through the chat client. Replies to the binary messages arrive as Messenger
 * events, which are bound in Awake and unbound in OnDisable. Submit methods check the inputs and
 * write per-field hints or the shared status label successObj before sending. The form field
 * carries data from each submit method into the coroutine it starts, while shareDate supplies the
 * account ID, token, score and server address throughout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System;
using UnityEngine.SceneManagement;

public class register : MonoBehaviour {
    public UIAtlas registerAtlas;
    /// <summary>
    /// Built fresh by each HTTP submit method just before it starts its coroutine. StartCoroutine
    /// runs the coroutine up to its first yield, so the WWW request is created from this form at
    /// once, and a later submit that replaces the form does not change a request already sent.
    /// </summary>
    WWWForm form;
	public GameObject registerObject;
	public GameObject passwordObject;
	public GameObject giveScoreObject;
	public GameObject payScoreObject;
    public UILabel payScoreLabel;
	public GameObject pointScoreObject;
	public GameObject playUpScoreObject;
	public GameObject playDownScoreObject;
	/// <summary>
	/// Device model and operating system text, built at the end of Awake and posted as the "model"
	/// field on registration.
	/// </summary>
	private string systemInfo;
	private ChatClient cclient;
	/// <summary>
	/// Shared player state: ID, token, password, score, server IP and port, and the current screen
	/// code. In networked mode it comes from the chat manager; otherwise it comes from
	/// playShareData.getInstance.
	/// </summary>
	private UnityNetwork.playShareData shareDate;
	public UILabel successObj;
	////////////////////////////////////////////
	public UIInput register_username;
	public UIInput register_funsName;
	public UIInput register_password;
	public UIInput register_repsword;
	public UILabel register_username_msg;
	public UILabel register_funsName_msg;
	public UILabel register_password_msg;
	public UILabel register_repsword_msg;

	public UIInput password_username;
	public UIInput password_funsName;
	public UIInput password_password;
	public UIInput password_repsword;
	public UILabel password_username_msg;
	public UILabel password_funsName_msg;
	public UILabel password_password_msg;
	public UILabel password_repsword_msg;

	public UIInput giveScore_funsName;
	public UIInput giveScore_password;
	public UILabel giveScore_funsName_msg;
	public UILabel giveScore_password_msg;

	public UIInput pay_name;
	public UIInput pay_score;
	public UILabel pay_name_msg;
	public UILabel pay_score_msg;
    
    public UIInput pointCard;
    public UIInput pswdCard;
    public UIInput scoreCard;
    public UILabel pointCard_msg;
    public UILabel pswdCard_msg;
    public UILabel scoreCard_msg;

    public UIInput idUpScore;
	public UIInput playUpScore;
	public UILabel warnUpScore;
    public UIInput idDownScore;
    public UIInput playDownScore;
    public UILabel warnDownScore;
    /// <summary>
    /// While true, both score request submits only show a waiting message and return;
    /// operatorTimesOver sets it back to false.
    /// </summary>
    public bool sendScoreMessage = false;
    /// <summary>
    /// Seconds passed to operatorTimesOver after a successful reply to an up-score or down-score
    /// request.
    /// </summary>
    public float operatorTime = 30f;
	//////////////////////////////////////////////
	void Awake () {
        //注册网络消息
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			// Only in networked mode: the ChatClient on the object tagged NetMessage supplies both
			// the sender used by the binary submits and the shared data.
			GameObject obj = GameObject.FindGameObjectWithTag ("NetMessage");
			if (obj == null) {
				Debug.LogError ("获得网络消息对象错误");
			}
			cclient = obj.GetComponent<ChatClient> ();
			//添加消息监听
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playRegisterMessage", getRegisterMessage);
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playPasswordMessage", playPasswordMessage);
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playGiveScoreMessage", playGiveScoreMessage);
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playGetPayMessage", playGetPayMessage);
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playGetPointScoreMessage", playGetPointScoreMessage);

			Messenger.AddListener<UnityNetwork.NetBitStream> ("playUpScoreMessage", playUpScoreMessage);
			Messenger.AddListener<UnityNetwork.NetBitStream> ("playDownScoreMessage", playDownScoreMessage);

			shareDate = cclient._chatMgr.shareData;
		}else {
			//test
			shareDate = UnityNetwork.playShareData.getInstance();
		}
        //初始化界面所有元素
		if (!UnityNetwork.playShareData.TEST_GAME) {
		// Skipped entirely when TEST_GAME is set, which leaves the panels, labels and music as
		// they are in the scene. Otherwise all seven panels are hidden first, so at most one is
		// shown: the one matching play_currentGame. An unmatched code leaves every panel hidden.
		successObj.text = null;
		registerObject.SetActive (false);
		passwordObject.SetActive (false);
		giveScoreObject.SetActive (false);
		payScoreObject.SetActive (false);
		pointScoreObject.SetActive (false);
		playUpScoreObject.SetActive (false);
		playDownScoreObject.SetActive (false);
		//显示界面
		if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_register) {
			registerObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_password) {
			passwordObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_payScore) {
			payScoreObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_giveScore) {
			giveScoreObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_pointScore) {
			pointScoreObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_playUpScore) {
			playUpScoreObject.SetActive (true);
		} else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_PlayDownScore) {
			playDownScoreObject.SetActive (true);
		}


		// Clears every hint label, so nothing shows until a submit or a reply writes one.
		register_username_msg.text = null;
		register_funsName_msg.text = null;
		register_password_msg.text = null;
		register_repsword_msg.text = null;

		password_username_msg.text = null;
		password_funsName_msg.text = null;
		password_password_msg.text = null;
		password_repsword_msg.text = null;

		giveScore_funsName_msg.text = null;
		giveScore_password_msg.text = null;

		pay_name_msg.text = null;
		pay_score_msg.text = null;

		pointCard_msg.text = null;
		pswdCard_msg.text = null;
		scoreCard_msg.text = null;

		playUpScore.value = null;
		warnUpScore.text = null;
        playDownScore.value = null;
        warnDownScore.text = null;
        
		// Both score request screens are prefilled with the current account ID.
		idUpScore.value = shareDate.play_ID.ToString ();
        idDownScore.value = shareDate.play_ID.ToString();
        //处理背景音效
			if (MusicMngr.GetSingleton () == null) {
				GameObject music = Resources.Load ("MusicMngr") as GameObject;
				Instantiate (music, this.transform.position, this.transform.rotation);
			}
			MusicMngr.GetSingleton ().StopGameBackMusic ();
		}
        //获取硬件信息
        systemInfo = "设备模型:" + SystemInfo.deviceModel + "操作系统:" + SystemInfo.operatingSystem;
    }
	
    
	/// <summary>
	/// Runs after Awake, so shareDate is already set. On the top-up screen the paySubmit_WX request
	/// is sent at once, with no user input; on the password screen the account field is prefilled
	/// with play_ID.
	/// </summary>
	void Start () {
        //自动发送充值请求
        if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_payScore)
        {
            successObj.text = string.Empty;
            paySubmit_WX();
        }
        //自动输入帐号
        else if (shareDate.play_currentGame == UnityNetwork.playShareData.GAME_FISH_password)
        {
            password_username.value = shareDate.play_ID;
        }
    }

	/// <summary>
	/// Unbinds the seven reply handlers only when TEST_GAME is off and a chat client was found. It
	/// then unloads unused assets and forces a garbage collection.
	/// </summary>
	void OnDisable () {

        //销毁网络消息
		registerAtlas = null;
        if (!UnityNetwork.playShareData.TEST_GAME && cclient != null)
        {

            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playRegisterMessage", getRegisterMessage);	
            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playPasswordMessage", playPasswordMessage);
            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playGiveScoreMessage", playGiveScoreMessage);
            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playGetPayMessage", playGetPayMessage);
            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playGetPointScoreMessage", playGetPointScoreMessage);

            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playUpScoreMessage", playUpScoreMessage);
            Messenger.RemoveListener<UnityNetwork.NetBitStream>("playDownScoreMessage", playDownScoreMessage);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    void Update() {
        // Escape or Home leaves the screen through onExit on the frame the key goes down.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            onExit();
        }
    }
    //用户发出注册请求，返回结果
	private void getRegisterMessage(UnityNetwork.NetBitStream stream) {
		// Reply layout: a success int and an error index. On success, phone, nickname and score
		// follow and are read straight into shareDate. Indexes 1, 2 and 3 set hints on the
		// account, nickname and inviter fields; any other failure index shows nothing.
		int isRegister = 0;
		int errIndex = 0;
		stream.ReadInt (out isRegister);
		stream.ReadInt (out errIndex);
		if (isRegister > 0) {
			//打开注册成功界面
            successObj.text = string.Format(" 恭喜你注册成功,请退出登录");
            stream.ReadString(out shareDate.play_phone_numer);
			stream.ReadString (out shareDate.play_funs_name);
			stream.ReadInt (out shareDate.play_score);
		} else if (errIndex == 1) {
			register_username_msg.text = "该号码已经存在";
		} else if (errIndex == 2) {
			register_funsName_msg.text = "该昵称已经存在";
		} else if (errIndex == 3) {
			register_repsword_msg.text = "该管理帐号不存在";
		} else {
		}
		// Checked after every reply, not only a successful one, so a negative stored score is
		// logged even when this reply changed nothing.
		if (shareDate.play_score < 0) {
			Debug.LogError ("玩家分数错误");
		}
	}

    //用户修改密码消息
	private void playPasswordMessage(UnityNetwork.NetBitStream stream) {
		int errIndex = 0;
		stream.ReadInt (out errIndex);
        // Here the single int is the outcome: any positive value means the password changed, and
        // zero or a negative value means failure.
        if (errIndex > 0)
        {
            successObj.text = string.Format("修改密码成功，请重新登录");
        }
        else
        {
            successObj.text = string.Format("修改密码失败！");
        }
	}

    //用户赠送积分消息
	private void playGiveScoreMessage(UnityNetwork.NetBitStream stream) {
		int isGive = 0;
		int errIndex = 0;
		stream.ReadInt (out isGive);
		stream.ReadInt (out errIndex);
		// When isGive is 0, index 1 shows an account-missing message and index 2 a
		// not-enough-score message. Other index values, and isGive values other than 0 or 1, leave
		// the status label unchanged.
		if (isGive == 0) {
			if (errIndex == 1) {
				successObj.text = string.Format("接收人不存在！");
			} else if (errIndex == 2) {
				successObj.text = string.Format("分数不够！");
			}
		} else if (isGive == 1) {
			successObj.text = string.Format("赠分成功！");
		}
	}
    //用户接受充值回馈消息
	private void playGetPayMessage(UnityNetwork.NetBitStream stream) {
		int isRecharge = 0;
		int errIndex = 0;
		stream.ReadInt (out isRecharge);
		stream.ReadInt (out errIndex);
		// Same layout as the gift reply, except that any failure index other than 1 or 2 shows a
		// generic failure message.
		if (isRecharge == 0) {
			if (errIndex == 1) {
				successObj.text = string.Format("接收人不存在！");
			} else if (errIndex == 2) {
				successObj.text = string.Format("分数不够！");
			} else {
				successObj.text = string.Format("充值失败！");
			}
		} else if (isRecharge == 1) {
			successObj.text = string.Format("充值成功！");
		}
	}
    //用户提交注册申请
	public void registerSubmit() {
		// Hints are cleared first, so only the first failing check below shows. The checks run in
		// this order: password not empty, account exactly 11 characters, nickname not empty. The
		// fourth field is not checked and is posted as the inviter.
		register_username_msg.text = string.Empty;
		register_funsName_msg.text = string.Empty;
		register_password_msg.text = string.Empty;
		register_repsword_msg.text = string.Empty;
		if (register_password.value == string.Empty) {
			register_password_msg.text = "密码输入错误";
			return;
		}

		if (register_username.value.Length!= 11) {
			register_username_msg.text = "用户名输入不对";
		    return;
		}
		if (register_funsName.value == string.Empty) {
			register_funsName_msg.text = "昵称输入不对";
			return;
		}
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}

		// The device field is always posted as 0.
		int device = 0;
		form = new WWWForm();
		
		form.AddField("acc", register_username.value);
		form.AddField("name", register_funsName.value);
		form.AddField("pass", register_password.value);
		form.AddField("inviter", register_repsword.value);
		form.AddField("device", device);
		form.AddField("model", systemInfo);
		// Register reads the form built above and shows the outcome itself once the HTTP reply
		// arrives.
		StartCoroutine(Register());
	}
    //用户提交修改密码请求
	public void passwordSubmit() {
		password_username_msg.text = string.Empty;
		password_funsName_msg.text = string.Empty;
		password_password_msg.text = string.Empty;
		password_repsword_msg.text = string.Empty;

		// The password and its repeat must match and not be empty; for example "abc" and "abd"
		// fail here, before the account is checked. The field named funsName carries the old
		// password and is posted as oldPass.
		if (password_password.value == string.Empty || password_password.value != password_repsword.value) {
			password_password_msg.text = "密码输入错误";
			return;
		}
		if (password_username.value.Length != 11) {
			password_username_msg.text = "用户名输入不对";
			return;
		}
		if (password_funsName.value == string.Empty) {
			password_funsName_msg.text = "原密码输入不对";
			return;
		}
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		form = new WWWForm();
		
		form.AddField("acc", password_username.value);
		form.AddField("oldPass", password_funsName.value);
		form.AddField("pass", password_password.value);

		// The stored session token is posted with the change. SetPassword sends the user back to
		// login when the server answers with reason 5.
		form.AddField("token", shareDate.token);
		StartCoroutine(SetPassword());
	}
    //用户提交赠送积分请求
	public void giveScoreSubmit() {
		int giveScore_value = 0;
		giveScore_funsName_msg.text = string.Empty;
		giveScore_password_msg.text = string.Empty;
		// The target account must be exactly 11 characters long.
		if (giveScore_funsName.value ==string.Empty || giveScore_funsName.value.Length != 11) {
			giveScore_funsName_msg.text = "收分人帐号错误";
			return;
		} 
		// A non-numeric amount makes TryParse yield 0, so it fails the check below like any value
		// under 1. For example, "abc" and "0" both show the score hint, while "5" passes.
		bool isNum = int.TryParse (giveScore_password.value,out giveScore_value);
		if (giveScore_value <1) {
			giveScore_password_msg.text = "分数错误";
			return;
		}
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		// In DEBUG_GAME mode the checks still run, but nothing is sent. Otherwise the message
		// holds the message ID, the target account and the amount, and the header is encoded last,
		// just before sending.
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_GIVESCORE);
			stream.WriteString (giveScore_funsName.value);
			stream.WriteInt (giveScore_value);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}

	}
    //用户提交微信充值请求
    public void paySubmit_WX()
    {
        // Only the account ID is posted. Recharge shows the server's msg text in payScoreLabel.
        form = new WWWForm();

        form.AddField("acc", shareDate.play_ID);
        StartCoroutine(Recharge());
    }

    //用户提交支付宝充值请求
	public void paySubmit_ALI() {

        
		// Same checks as paySubmit_UN: an 11-character account and an amount of at least 1. The
		// message carries the entered account, the stored play_password and the amount under the
		// recharge ID, so both methods send identical messages.
		int pay_score_value = 0;
		pay_name_msg.text = string.Empty;
		pay_score_msg.text = string.Empty;
		if (pay_name.value == string.Empty || pay_name.value.Length != 11) {
			pay_name_msg.text = "帐号错误";
			return;
		} 
		bool isNum = int.TryParse (pay_score.value,out pay_score_value);
		if (pay_score_value <1) {
			pay_score_msg.text = "分数错误";
			return;
		}
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_RECHARGE);
			stream.WriteString (pay_name.value);
			stream.WriteString (shareDate.play_password);
			stream.WriteInt (pay_score_value);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}
	}
    //用户提交银联充值请求
	public void paySubmit_UN() {
		int pay_score_value = 0;
		pay_name_msg.text = string.Empty;
		pay_score_msg.text = string.Empty;
		if (pay_name.value == string.Empty || pay_name.value.Length != 11) {
			pay_name_msg.text = "帐号错误";
			return;
		} 
		bool isNum = int.TryParse (pay_score.value,out pay_score_value);
		if (pay_score_value <1) {
			pay_score_msg.text = "分数错误";
			return;
		}
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_RECHARGE);
			stream.WriteString (pay_name.value);
			stream.WriteString (shareDate.play_password);
			stream.WriteInt (pay_score_value);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}
	}
    //用户撤销注册界面中数据输入
	public void registerCancle() {
		register_username.value = string.Empty;
		register_funsName.value = string.Empty;
		register_password.value = string.Empty;
		register_repsword.value = string.Empty;
		register_username_msg.text = string.Empty;
		register_funsName_msg.text = string.Empty;
		register_password_msg.text = string.Empty;
		register_repsword_msg.text = string.Empty;
		successObj.text = null;
	}
    //用户撤销修改密码界面中数据输入
	public void passwordCancle() {
		// Unlike the other cancel methods, this resets the account field to the stored play_ID
		// instead of emptying it, matching the prefill in Start.
		password_username.value = shareDate.play_ID;
		password_funsName.value = string.Empty;
		password_password.value = string.Empty;
		password_repsword.value =  string.Empty;

		password_username_msg.text = string.Empty;
		password_funsName_msg.text = string.Empty;
		password_password_msg.text = string.Empty;
		password_repsword_msg.text = string.Empty;
		successObj.text = null;
	}
    //用户撤销赠送积分界面中数据输入
	public void giveScoreCancle() {
		giveScore_funsName.value = string.Empty;
		giveScore_password.value = string.Empty;
		giveScore_funsName_msg.text = string.Empty;
		giveScore_password_msg.text = string.Empty;
		successObj.text = null;
	}
    //用户撤销充值卡界面中数据输入
	public void pointScoreCancle() {
		pointCard.value = string.Empty;
		pswdCard.value = string.Empty;
		scoreCard.value = string.Empty;
		pointCard_msg.text = string.Empty;
		pswdCard_msg.text = string.Empty;
		scoreCard_msg.text = string.Empty;
		successObj.text = null;
	}
    //用户提交充值卡界面中数据输入
	public void pointScoreSubmit() {

		pointCard_msg.text = string.Empty;
		pswdCard_msg.text = string.Empty;
		scoreCard_msg.text = string.Empty;
		// The card number and card password are required. The third field is sent as entered, even
		// when empty, after the account ID.
		if (pointCard.value == string.Empty) {
			pointCard_msg.text = "卡号错误";
			return;
        }
        if (pswdCard.value == string.Empty)
        {
			pswdCard_msg.text = "密码错误";
			return;
        }
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_POINTSCORE);
			stream.WriteString (shareDate.play_ID);
			stream.WriteString (pointCard.value);
			stream.WriteString (pswdCard.value);
			stream.WriteString (scoreCard.value);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}
	}
    //用户接受充值卡信息
	private void playGetPointScoreMessage(UnityNetwork.NetBitStream stream) {
		int isPointScore = 0;
		int errIndex = 0;
		stream.ReadInt (out isPointScore);
		stream.ReadInt (out errIndex);
		// Failure indexes 1 to 4 map to account, password, used-card and unknown-card messages;
		// any other failure index shows a generic one. Success is isPointScore 1; any other value
		// changes nothing.
		if (isPointScore == 0) {
			if (errIndex == 1) {
				successObj.text  = "充值帐号不存在！";
			} else if (errIndex == 2) {
				successObj.text  = "密码错误！";
			}else if (errIndex == 3) {
				successObj.text  = "卡已经被使用！";
			}else if (errIndex == 4) {
				successObj.text  = "卡号不存在！";
			}else{
                successObj.text = "充值失败！";
            }
		} else if (isPointScore == 1) {
			successObj.text  = "充值成功！";
		}
	}
    //用户发起上分请求
	public void playUpScoreSubmit() {
        // While sendScoreMessage is true, the request is not sent again.
        if (sendScoreMessage)
        {
            successObj.text = "申请消息发送成功，请等待服务器处理";
            return;
        }
        int playUpScore_value = 0;
		bool isReclaim = int.TryParse (playUpScore.value,out playUpScore_value);
		// Accepted amounts run from 21 to 1999999. Values of 20 and below, including non-numeric
		// input parsed as 0, are too small; 2000000 and above are too large.
		if (playUpScore_value <=20) {
			successObj.text  = "分数太小,申请失败，请重新输入";
			return;
		}
		if (playUpScore_value >=2000000) {
			successObj.text  = "分数太大,申请失败，请重新输入";
			return;
		}
		// The note is taken from warnUpScore's text and must not be empty. It is sent after the ID
		// and the amount.
		if (warnUpScore.text == string.Empty) {
			successObj.text = "请输入申请的备注信息";
			return;
		}
		////////////////////
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_UPSCORE);
			stream.WriteString (shareDate.play_ID);
			stream.WriteInt (playUpScore_value);
			stream.WriteString (warnUpScore.text);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}
	}
    //用户接受申请回馈数据
	private void playUpScoreMessage(UnityNetwork.NetBitStream stream) {
		int isRecovery = 0;
		int errIndex = 0;
		stream.ReadInt (out isRecovery);
		stream.ReadInt (out errIndex);
		// Failure indexes 1 and 2 have their own messages, and any other index shows a generic
		// one. On success, operatorTimesOver is started by its name as a string, so renaming that
		// method breaks this call without a compile error.
		if (isRecovery == 0) {
			if (errIndex == 1) {
				successObj.text = string.Format("有未处理的申请，请等待处理结果！");
			} else if (errIndex == 2) {
				successObj.text = string.Format("操作异常！");
			}else{
				successObj.text = "申请失败！";
			}
		} else if (isRecovery == 1) {
			successObj.text = string.Format("申请成功 请等待服务器处理消息！");
            StartCoroutine("operatorTimesOver", operatorTime);
        }
	}
    //用户发起下分请求
	public void playDownScoreSubmit() {

        if (sendScoreMessage)
        {
            successObj.text = "申请消息发送成功，请等待服务器处理";
            return;
        }
		int playDownScore_value = 0;
		bool isReclaim = int.TryParse (playDownScore.value,out playDownScore_value);
		if (playDownScore_value <=20) {
			successObj.text  = "分数太小,申请失败，请重新输入";
			return;
		}
		// Down requests are also capped by the stored score. With play_score at 500, a request for
		// 600 is refused as too large, while 400 passes if the note is filled.
		if (playDownScore_value >=2000000 || playDownScore_value > shareDate.play_score) {
			successObj.text = "分数太大,申请失败，请重新输入";
			return;
		}
		if (warnDownScore.text == string.Empty) {
			successObj.text = "请输入申请的备注信息";
			return;
		}
		////////////////////
		if (shareDate == null) {
			shareDate = UnityNetwork.playShareData.getInstance ();
		}
		if (!UnityNetwork.playShareData.DEBUG_GAME) {
			UnityNetwork.NetBitStream stream = new UnityNetwork.NetBitStream ();
			stream.WriteInt ((int)UnityNetwork.MessageIdentifiers.ID.ID_SEND_GET_PLAY_DOWNSCORE);
			stream.WriteString (shareDate.play_ID);
			stream.WriteInt (playDownScore_value);
			stream.WriteString (warnDownScore.text);
			stream.EncodeHeader ();
			cclient._chatMgr.Send (stream);
		}
	}
    //用户接受下分回执消息
	private void playDownScoreMessage(UnityNetwork.NetBitStream stream) {
		int isRecovery = 0;
		int errIndex = 0;
		stream.ReadInt (out isRecovery);
		stream.ReadInt (out errIndex);
		// Adds failure index 3 for a score too low to cash out. Success starts the same timer as
		// the up-score reply.
		if (isRecovery == 0) {
			if (errIndex == 1) {
				successObj.text  = "有未处理的申请，请等待处理结果！";
			} else if (errIndex == 2) {
				successObj.text  = "操作异常！";
			}else if(errIndex == 3){
				successObj.text  = "操作分数不足以兑奖！";
			}else{
				successObj.text  = "申请失败！";
			}
		} else if (isRecovery == 1) {
			successObj.text  = "申请成功 请等待服务器处理消息！";
            StartCoroutine("operatorTimesOver", operatorTime);

        }
	}

    /// <summary>
    /// Waits the given number of seconds (operatorTime, 30 by default) and then clears
    /// sendScoreMessage, which lets both score submits send again.
    /// </summary>
    IEnumerator operatorTimesOver(float times)
    {
        yield return new WaitForSeconds(times);
        sendScoreMessage = false;
    }

    /// <summary>
    /// The registration screen returns to the login scene; every other screen, and any unknown
    /// code, returns to the selection scene. Each load is skipped if that scene is already loaded,
    /// except in the final branch. play_currentGame is reset to 0 after LoadScene, which takes
    /// effect on a later frame, so the assignment still runs.
    /// </summary>
    public void onExit(){
        if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_register){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_LOGIN)
            {
               
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_LOGIN);
                    shareDate.play_currentGame = 0;
                
            }
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_password){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
                
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
               
            }
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_giveScore){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
                
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
            }
            
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_payScore){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
               
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
                }
            
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_pointScore){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
                
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
                
            }
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_playUpScore){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
                
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
               
            }
        }else if(shareDate.play_currentGame ==UnityNetwork.playShareData.GAME_FISH_PlayDownScore){
            if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_SELECT)
            {
                
                    SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                    shareDate.play_currentGame = 0;
                
             }
        }else{
            
                SceneManager.LoadScene(UnityNetwork.playShareData.FISH_SELECT);
                shareDate.play_currentGame = 0;
            
        }
    }
    void OnGUI() {
    }

	void OnDestroy(){
		// Runs when this component is destroyed. After the loops, unused assets are unloaded and
		// the garbage collector runs twice, around WaitForPendingFinalizers, so objects released
		// by finalizers are collected in the second pass.
		UnityEngine.Object[] allObj = Resources.FindObjectsOfTypeAll(typeof(Material));
		for (int index = 0;index <allObj.Length ;index ++ ) {
			allObj[index] = null;
		}
		UnityEngine.Object[] allObj1 = Resources.FindObjectsOfTypeAll(typeof(Texture));
		for (int index = 0;index <allObj1.Length ;index ++ ) {
			allObj1[index] = null;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}

	IEnumerator Register () {

		// Posts the registration form to /UserReg on shareDate's IP and port. A transport error
		// shows a timeout hint in the registration password label. Otherwise the JSON body's
		// result is compared with "Success". On failure, the reason string is parsed as an
		// integer: 101 and 102 get their own messages, and other codes are shown after a generic
		// prefix.
		string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/UserReg";
		WWW getData = new WWW(urlLogin , form);
		yield return getData;
		if (getData.error !=null) {
			register_password_msg.text = "登录服务器超时,请检查网络后重试";
			Debug.Log(getData.error);
		} else {
			Debug.Log(getData.text);
			string res = getData.text;
			JsonData jd = JsonMapper.ToObject (res);

			Debug.Log (jd ["result"]);
			if ((string)jd ["result"] == "Success") {
				successObj.text = "注册成功";
				Debug.Log("注册成功");
			} else {
				string failMsg = (string)jd["reason"];
				Debug.Log ("注册失败" + failMsg);
				if (int.Parse (failMsg) == 101) {
					successObj.text = "推荐人ID错误";
				} else if (int.Parse (failMsg) == 102) {
					successObj.text = "帐号已经存在";
				}else{
					successObj.text = "注册失败" + failMsg;
				}
			}
		}
	}

	IEnumerator SetPassword () {

		// Posts the password form to /SetPass and reads the same result and reason JSON. Reason 5
		// loads the login scene, unless it is already loaded, resets play_currentGame and sets
		// play_has_login_error to 1.
		string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/SetPass";
		WWW getData = new WWW(urlLogin , form);
		yield return getData;
		if (getData.error !=null) {
			register_password_msg.text = "登录服务器超时,请检查网络后重试";
			Debug.Log(getData.error);
		} else {
			Debug.Log(getData.text);
			string res = getData.text;
			JsonData jd = JsonMapper.ToObject (res);

			Debug.Log (jd ["result"]);
			if ((string)jd ["result"] == "Success") {
				successObj.text = "设置密码成功";
				Debug.Log("设置密码成功");
			} else {
				string failMsg = (string)jd["reason"];
				Debug.Log ("设置密码失败" + failMsg);
				successObj.text =  "设置密码失败" + failMsg;
                    if (int.Parse(failMsg) == 5) {//token 无效
					if(Application.loadedLevelName != UnityNetwork.playShareData.FISH_LOGIN)
					{
						SceneManager.LoadScene (UnityNetwork.playShareData.FISH_LOGIN);
						shareDate.play_currentGame = 0;
						shareDate.play_has_login_error = 1;
					}
				}
			}
		}
	}

	IEnumerator Recharge () {

		// Posts the form built by paySubmit_WX to /Recharge. On success, the JSON msg value is
		// shown in payScoreLabel and the status label is emptied; on failure, the reason is shown
		// after a failure prefix. Network errors are written into the registration password label.
		string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/Recharge";
		WWW getData = new WWW(urlLogin , form);
		yield return getData;
		if (getData.error !=null) {
			register_password_msg.text = "登录服务器超时,请检查网络后重试";
			Debug.Log(getData.error);
		} else {
			Debug.Log(getData.text);
			string res = getData.text;
			JsonData jd = JsonMapper.ToObject (res);

			Debug.Log (jd ["result"]);
            if ((string)jd["result"] == "Success")
            {
                string msg = jd["msg"].ToString();
                payScoreLabel.text = msg;
                successObj.text = string.Empty;
                Debug.Log("充值消息" + msg );
            }
			else {
				string failMsg = (string)jd["reason"];
				successObj.text =  "充值失败" + failMsg;
				Debug.Log ("充值失败" + failMsg);
			}
		}
	}

}
