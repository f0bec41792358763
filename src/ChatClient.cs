/*
 * Keeps one network client alive across scene loads. The first instance to wake becomes the static
 * singleton, creates the ChatManager and starts a heartbeat every 5 seconds after 1 second.
 * connect opens the socket, and FixedUpdate pumps the manager. Each heartbeat tick adds one to a
 * miss counter that a reply resets, and too many misses force a disconnect. On quit, or on certain
 * login codes, a logout form is posted to the HTTP server.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using UnityNetwork;
using UnityEngine.UI;
using DG.Tweening;

public class ChatClient: MonoBehaviour {
	WWWForm form;
	public  static ChatClient _chatClient;

	public  ChatManager _chatMgr;
	[HideInInspector]public  bool bConnect = false;

	string IP=string.Empty;
	public int port=10001;

	public float disConnectTime=40;
	/// <summary>
	/// Counts heartbeat ticks since the last reply; 8 ticks at 5 seconds each is about 40 seconds
	/// of silence.
	/// </summary>
	int disheartTimes=0;

	string connectMsg=string.Empty;

	bool shouldConnect;

	public static ChatClient GetSingleton() {
		return _chatClient;
	}
	void Awake(){
		if (_chatClient == null) {
			DontDestroyOnLoad (gameObject);
			InvokeRepeating ("sendHeart", 1, 5);
			DebugM.debug ("初始化网络链接");
			_chatClient = this;
			_chatMgr = new ChatManager ();
		}

	}
	void OnEnable() {
		Messenger.AddListener<NetBitStream>("heartMessage",heartMessage);
		Messenger.AddListener<int>("loginDispatch",updateLoginMessage);
	}
	void OnGUI() {
	}
	/// <summary>
	/// In debug-game mode nothing is opened and IP stays empty, so sendHeart stays idle; a
	/// non-numeric ports string makes Int32.Parse throw.
	/// </summary>
	public void connect(string ip,string ports) {
		if (playShareData.DEBUG_GAME)
		{
			return;
		}
		IP = ip;
		port =Int32.Parse(ports);
		bConnect=_chatMgr.Start(IP,port);
		if(bConnect)
		{
			connectMsg="链接地址："+IP+"端口："+ports;
			DebugM.debug(connectMsg);
		}
	}
	void OnDestroy() {
		CancelInvoke ("sendHeart");
		if (_chatMgr != null) {
			Messenger.RemoveListener<NetBitStream>("heartMessage",heartMessage);
			Messenger.RemoveListener<int>("loginDispatch",updateLoginMessage);
		}

	}
	void Update(){
		getCompureKey ();
	}
	void FixedUpdate() {
		if (_chatMgr != null) {
			_chatMgr.Update ();
		}
	}
	void sendHeart() {
		// Heartbeats wait until connect has set an address.
		if (IP==string.Empty)
			return;

		if (_chatMgr.client._socket.Connected) {
			disheartTimes++;
			// Example: ticks at 5, 10 … 40 seconds with no heartMessage bring the counter to 8,
			// which resets it, clears the loading flag and forces a disconnect, by the KBE
			// interface or a CONNECTION_LOST packet.
			if (disheartTimes >= 8) {
				disheartTimes = 0;
				_chatMgr.bLoadingSuccess=false;
				if (playShareData.USING_KBE)
				{
					_chatMgr.netInterFace.close();
					byte[] data={3};
					_chatMgr.netInterFace.send(data);
				}else{
					_chatMgr.client.PushPacket ((int)MessageIdentifiers.ID.CONNECTION_LOST, string.Empty);
				}
				Debug.Log ("主动断开重新链接服务器"+Time.time+"系统当前时间"+DateTime.Now.ToString());
				DebugM.debug ("主动断开重新链接服务器"+Time.time+"系统当前时间"+DateTime.Now.ToString());

			}
			// A heartbeat is still sent on this tick, even right after a forced disconnect.
			sendHearts();
		}


	}
	void getMobleKey()
	{
	}
	void getCompureKey()
	{
	}
	void sendTestMessage()
	{
		if (playShareData.DEBUG_GAME) {
			NetBitStream stream = new NetBitStream ();
			stream.WriteInt ((int)MessageIdentifiers.ID.ID_TEST_MESSAGE);
			stream.WriteInt (1);
			stream.EncodeHeader ();
			_chatMgr.Send (stream);
			for (int i = 0; i < 10000; i++) {
				
				sendHearts ();
			}
		}
	}

	void sendHearts()
	{
		if (!playShareData.DEBUG_GAME) {
			//连接状态监听心跳断开
			NetBitStream streamHeart = new NetBitStream ();
			streamHeart.WriteInt ((int)MessageIdentifiers.ID.ID_GET_HEART);
			streamHeart.WriteInt (1);
			streamHeart.EncodeHeader ();
			_chatMgr.Send (streamHeart);
			DateTime time = DateTime.Now;
			//记录发送时间
			playShareData.getInstance ().ping_start_time = time.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}
	/// <summary>
	/// The reply code is read but unused; any reply clears the miss counter.
	/// </summary>
	void heartMessage(NetBitStream stream) {
		int code=0;
		stream.ReadInt (out code);
		disheartTimes = 0;
	}

	/// <summary>
	/// 退出游戏。
	/// </summary>
	void OnApplicationQuit() {
		StartCoroutine (UserClose ());
	}
	/// <summary>
	/// Posts the account and token to /UserClose; the JSON reply's result must be "Success",
	/// otherwise reason is logged.
	/// </summary>
	IEnumerator  UserClose()   
	{   
		string urlLogin= "http://"+ playShareData.getInstance ().IP + ":" + playShareData.getInstance ().port+"/UserClose";

		form = new WWWForm ();   
		form.AddField ("acc",playShareData.getInstance ().play_ID);
		form.AddField ("token",playShareData.getInstance ().token);

		WWW getData=new WWW(urlLogin,form);  
		yield return getData;
		if (getData.error != null)   
		{  
			Debug.Log(getData.error);   
		}   
		else   
		{   
			Debug.Log(getData.text);   
			string res=getData.text; 
			JsonData jd=JsonMapper.ToObject(res);
			Debug.Log(jd["result"]);
			if((string)jd["result"]=="Success")
			{
				Debug.Log("退出登录成功");
			}
			else
			{
				string failMsg=(string)jd["reason"];
				Debug.Log("退出失败"+failMsg);
			}
		}   

	} 

	/// <summary>
	/// Code 1 marks the player logged in; codes 2 and 3 both log out on the server; other codes are
	/// ignored.
	/// </summary>
	void updateLoginMessage(int ids){
		switch (ids) {
		case 1:
			GetSingleton()._chatMgr.shareData.play_loginIn=true;
			break;
		case 2:
			StartCoroutine(UserClose());
			break;
		case 3:
			StartCoroutine(UserClose());
			break;
		}
	}
}
