/*
 * Runs the chat panel: typed and received lines go into a text list, and the panel and a
 * new-message warning icon are toggled. Start fills in missing references and hides both panel and
 * warning. Unless DEBUG_GAME is set, it also takes the ChatClient from the NetMessage object and
 * subscribes to chatMessage. Sending runs the line through the word filter, shows it locally and
 * writes it to the server.
 */
using UnityEngine;
using UnityNetwork;

public class button_chat : MonoBehaviour {

	public GameObject chatPlane;
	public UITextList textList;
	public UILabel playSayMessage;
	ChatClient  cclient;
	FilterWord filterWord;
	public GameObject charWarning;

	// Use this for initialization
	void Start () 
	{
		if(chatPlane == null)
		{
			// Only looked up when the inspector left it unset; Start hides the panel right after,
			// so it must be found.
			chatPlane = GameObject.FindGameObjectWithTag("chatPlane");
		}

		if(playSayMessage != null)
		{
			playSayMessage.text = string.Empty;
		}


		chatPlane.SetActive (false);

		if(!playShareData.DEBUG_GAME)
		{
			GameObject netMessage = GameObject.FindGameObjectWithTag("NetMessage");
			if(netMessage == null)
			{
				Debug.LogError("获得网络消息对象错误");
			}
			else
			{
				cclient = netMessage.GetComponent<ChatClient>();
			}
			Messenger.AddListener<NetBitStream>("chatMessage", chatMessage);
		}
		textList.Clear ();

		//过滤关键字
		GameObject filterObj = GameObject.Find ("GameObject");
		// The filter comes from an object named exactly GameObject; OnClick uses it on every send.
		filterWord = filterObj != null ? filterObj.GetComponent<FilterWord> () : null;
		if (filterWord == null) 
		{
			Debug.LogError ("获得过滤关键字类出错");
		}

		charWarning.SetActive (false);
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{
			OnClick();
		}
	}
	
	public void OnClick()
	{
		string myMessage = string.Empty;
		string sendMessage = playSayMessage.text;

		if(sendMessage != string.Empty)
		{
			// The sender's name is wrapped in the colour tag [8bddfc] ... [-] so only the name is
			// tinted; e.g. name hello and text hi give [8bddfc]hello:[-] hi.
			myMessage = "[8bddfc]"+playShareData.getInstance().play_funs_name+ ":[-] "+ sendMessage;
			//过滤关键字
			myMessage = filterWord.dealString(myMessage);

			textList.Add(myMessage);

			sendChatMessage (myMessage);

			playSayMessage.text = string.Empty;
		}
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<NetBitStream>("chatMessage", chatMessage);
	}

	void chatMessage(NetBitStream stream)
	{
		string message;
		stream.ReadString(out message);
		receiveChatMessage(message);
	}

	public void receiveChatMessage(string message)
	{
		if(message != string.Empty)
		{
			textList.Add(message);

			// The warning icon only appears while the panel is hidden; opening the panel in
			// showChatPlane clears it.
			if(!chatPlane.activeSelf && !charWarning.activeSelf)
			{
				charWarning.SetActive(true);
			}
		}
	}

	public void showChatPlane()
	{
		if(chatPlane.activeSelf)
		{
			chatPlane.SetActive(false);
		}
		else
		{
			chatPlane.SetActive(true);
			//点击将消息图片取消
			if(charWarning.activeSelf)
			{
				charWarning.SetActive(false);
			}
		}
	}

	public void closeChatPlane()
	{
		chatPlane.SetActive(false);
	}

	void sendChatMessage(string message)
	{		
		if(!playShareData.DEBUG_GAME)
		{
			NetBitStream stream = new NetBitStream();
			// The fields go out in the order message id, game, table, seat, text, and the
			// receiving side reads them in that order; EncodeHeader runs after all writes.
			stream.WriteInt((int)MessageIdentifiers.ID.ID_CHAT);
			stream.WriteInt(playShareData.getInstance().play_currentGame);
			stream.WriteInt(playShareData.getInstance().play_currentTable);
			stream.WriteInt(playShareData.getInstance().play_currentSeat);
			stream.WriteString(message);
			stream.EncodeHeader();
			if(cclient != null)
			{
				cclient._chatMgr.Send(stream);
			}
		}
	}

}
