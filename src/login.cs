/*
 * The login button checks that both fields are filled, takes the first entry of serverList as the
 * HTTP address, and posts the account and password there as a form. A JSON result of "Success"
 * stores the returned account data, connects the socket client to the game address the reply
 * names, sends the login message with account and token, and loads the selection scene. Every
 * failure is shown in successObj.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityNetwork;

/// <summary>
/// The login screen: logs in over HTTP at the first server of serverList, keeps the account,
/// token and scores in playShareData, links to the game server (logging in there too) and opens
/// the game list.
/// </summary>
public class login : MonoBehaviour {
	WWWForm form;
	private playShareData shareDate;
	public UIInput login_username;
	public UIInput login_password;
	public UILabel successObj;

	void Awake () {
		shareDate = playShareData.getInstance ();
		successObj.text = string.Empty;
	}

	//用户提交登录请求
	public void loginSubmit() {
		successObj.text = string.Empty;
		// An empty field stops here, before any server is chosen or any request is made.
		if (login_username.value == string.Empty || login_password.value == string.Empty) {
			successObj.text = "请输入帐号和密码";
			return;
		}
		if (!selectServer()) {
			return;
		}
		form = new WWWForm();
		form.AddField("acc", login_username.value);
		form.AddField("pass", login_password.value);
		StartCoroutine(Login());
	}

	//打开注册界面
	public void registerClick() {
		if (selectServer()) {
			shareDate.play_currentGame = playShareData.GAME_FISH_register;
			Application.LoadLevel (playShareData.FISH_GAME_REGISTER);
		}
	}

	//使用列表中的第一个服务器
	bool selectServer() {
		// Only the first entry is ever used. The register path also depends on this step, because
		// it sets the IP and port that the register scene will use.
		if (shareDate.serverList.Count == 0) {
			successObj.text = "没有可用的服务器";
			return false;
		}
		SERVER_PORT server = (SERVER_PORT)shareDate.serverList[0];
		shareDate.IP = server.serverIp;
		shareDate.port = server.serverPort;
		return true;
	}

	IEnumerator Login () {

		string urlLogin = "http://" + shareDate.IP + ":" + shareDate.port + "/UserLogin";
		WWW getData = new WWW(urlLogin , form);
		yield return getData;
		if (getData.error !=null) {
			successObj.text = "登录服务器超时,请检查网络后重试";
			Debug.Log(getData.error);
		} else {
			JsonData jd = JsonMapper.ToObject (getData.text);
			if ((string)jd ["result"] == "Success") {
				shareDate.play_ID = login_username.value;
				shareDate.play_password = login_password.value;
				shareDate.token = (string)jd["token"];
				shareDate.play_funs_name = (string)jd["name"];
				// The value is turned into text first, so int.Parse accepts a JSON number or a
				// numeric string alike, and it throws on anything else.
				shareDate.play_score = int.Parse(jd["score"].ToString());
				shareDate.game_show_score = int.Parse(jd["bank"].ToString());
				shareDate.GameIP = (string)jd["ip"];
				shareDate.GamePort = jd["port"].ToString();
				// The login message goes out right after connect on the same client, framed by
				// NetBitStream: the id, then each string as its byte count and its UTF-8 bytes.
				ChatClient.GetSingleton ().connect (shareDate.GameIP, shareDate.GamePort);
				NetBitStream stream = new NetBitStream ();
				stream.WriteInt ((int)MessageIdentifiers.ID.ID_GET_LOGIN);
				stream.WriteString (shareDate.play_ID);
				stream.WriteString (shareDate.token);
				stream.EncodeHeader ();
				ChatClient.GetSingleton ()._chatMgr.Send (stream);
				// The scene loads without waiting for the game server's answer to the login
				// message.
				Application.LoadLevel (playShareData.FISH_SELECT);
			} else {
				successObj.text = "登录失败" + (string)jd["reason"];
			}
		}
	}
}
