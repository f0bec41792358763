/*
 * Builds a login screen: Start finds twelve user toggles, three server-address toggles, a warning
 * label and two buttons under this transform and wires their events. Registering opens a blocking
 * TCP connection to the chosen address on the hall port, sends a packet built from the local IP
 * plus the chosen user label, and shows the server's one-byte result in the warning label. Logging
 * in stores that same derived id as id and nickname with a fixed password, sets the server address
 * on LibAlg, and loads the table scene. Awake first resets the hall login status to idle.
 */
using UnityEngine;
using Network = GARSARA.Net.Network;

namespace GARSARA.Poker
{
	public class UIRegistAndLogin : MonoBehaviour {
		private void Awake() {
			LibAlg.run.login_hall = LoginStatus.Idle;
		}

		private void Start() {
			for (int i = 0; i < mUser.Length; i++) {
				mUser[i] = transform.Find("User" + i).GetComponent<UIToggle>();
				// Changing any user toggle clears the warning, so a result shown for one user does
				// not linger for another.
				mUser [i].onChange.Add (new EventDelegate (delegate() {
					mWarning.text = string.Empty;
				}));
			}

			for (int i = 0; i < mIPSelect.Length; i++) {
				mIPSelect [i] = transform.Find ("IPSelect" + i).GetComponent<UIToggle>();
			}

			mRegist = transform.Find ("Regist").GetComponent<UIButton> ();
			mLogin = transform.Find ("Login").GetComponent<UIButton> ();
			mWarning = transform.Find ("Warning/Label").GetComponent<UILabel> ();

			mRegist.onClick.Add (new EventDelegate (OnRegist));
			mLogin.onClick.Add (new EventDelegate (OnLogin));
		}

		protected UIButton mRegist;
		protected UIButton mLogin;
		protected UILabel mWarning;
		/// <summary>
		/// The array sizes set how many children Start looks up, named User0 to User11 and
		/// IPSelect0 to IPSelect2; if one is missing, Find returns null and the GetComponent call
		/// throws.
		/// </summary>
		protected UIToggle[] mUser = new UIToggle[12];
		protected UIToggle[] mIPSelect = new UIToggle[3];

		/// <summary>
		/// 用户注册
		/// </summary>
		private void OnRegist() {
			mWarning.text = string.Empty;
			UserRegister (UnityEngine.Network.player.ipAddress + GetUser());
		}

		/// <summary>
		/// 用户登陆
		/// </summary>
		private void OnLogin() {
			// The id is the local IP text with the selected label appended, the same string
			// OnRegist sends.
			LibAlg.run.id = UnityEngine.Network.player.ipAddress + GetUser();
            LibAlg.run.nickname = LibAlg.run.id;
            LibAlg.run.password = "123456";
			LibAlg.IP = GetIP();
			LoadScene.LoadLevel (SceneName.ATTTable);
		}

		private void UserRegister(string userName) {
			// Parse needs the selected label to hold a dotted address, and it runs before the
			// socket is created.
			System.Net.IPAddress ip = System.Net.IPAddress.Parse (GetIP());
			System.Net.IPEndPoint point = new System.Net.IPEndPoint (ip, LibAlg.hallPort);
			System.Net.Sockets.Socket clientSocket = new System.Net.Sockets.Socket (
				System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Stream, 
				System.Net.Sockets.ProtocolType.Tcp);

			// Connect blocks the calling thread; on failure the error is logged, the socket is
			// closed, and the warning stays empty.
			try {
				clientSocket.Connect (point);
			} catch (System.Net.Sockets.SocketException ex) {
				print (ex.ErrorCode);
				Debug.LogError (ex);
				clientSocket.Close ();
				return;
			}

			// The same 100-byte buffer holds the outgoing packet and then the reply.
			byte[] memStream = new byte[100];
			ushort pos = 0;
			ushort message, bodyLength;
			string password = "123456";

			message = (ushort)CmdType.Regist;
			// The name is counted once by characters and once by UTF-8 bytes, plus the password,
			// each with one extra byte; for name "ab": 2+1+2+1+6+1 = 13.
			bodyLength = (ushort)(userName.Length + 1 + System.Text.Encoding.UTF8.GetBytes (userName).Length + 1 + password.Length + 1);
			Network.U2ToUc (message, memStream, ref pos);
			Network.U2ToUc (bodyLength, memStream, ref pos);

			Network.StringToUc (userName, memStream, ref pos);
			Network.StringToUc (userName, memStream, ref pos);
			Network.StringToUc (password, memStream, ref pos);

            clientSocket.Send (memStream, pos, System.Net.Sockets.SocketFlags.None);

			int rev = clientSocket.Receive (memStream);
			pos = 0;
			// Only a reply of exactly 5 bytes is parsed: two header values read by UcToU2, then
			// one result code.
			if (rev == 5) {
				message = Network.UcToU2 (memStream, ref pos);
				bodyLength = Network.UcToU2 (memStream, ref pos);

				switch (memStream [pos++]) {
				case 0:
					mWarning.text = "注册成功";
					break;
				case 1:
					mWarning.text = "注册失败，用户名已被使用";
					break;
				case 2:
					mWarning.text = "注册失败，昵称已被使用";
					break;
				default:
					mWarning.text = "异常返回";
					break;
				}
			} else if (rev == 0){
				mWarning.text = "远端服务器关闭连接";
			} else {
				mWarning.text = "异常返回";
			}

			clientSocket.Shutdown (System.Net.Sockets.SocketShutdown.Both);
			clientSocket.Close ();
		}

		/// <summary>
		/// When several toggles are on, the last one wins; with none on, the result is "User".
		/// </summary>
		private string GetUser() {
			string result = "User";
			for (int i = 0; i < mUser.Length; i++) {
				if(mUser [i].value) {
					result = mUser [i].transform.Find ("Label").GetComponent<UILabel> ().text;
				}
			}
			return result;
		}

		/// <summary>
		/// With no address toggle on, this falls back to the loopback address.
		/// </summary>
		private string GetIP() {
			string result = "127.0.0.1";
			for (int i = 0; i < mIPSelect.Length; i++) {
				if(mIPSelect [i].value) {
					result = mIPSelect [i].transform.Find ("Label").GetComponent<UILabel> ().text;
				}
			}
			return result;
		}
	}
}
