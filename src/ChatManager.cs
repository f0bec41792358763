/*
 * Routes the game client's network traffic over one of two transports, chosen by
 * playShareData.USING_KBE: a KBEngine NetworkInterface or a NetTCPClient. Start opens the
 * connection, and Send writes outgoing streams to whichever transport is active. Update runs every
 * frame: it pumps the KBEngine loop, then drains queued packets. For each packet it reads the
 * message id from the header and rebroadcasts the stream through Messenger under a fixed event
 * name, so screens subscribe by name and read the payload themselves. Ids 1 to 3 also update the
 * shared connection flags and can send the player back to the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;
using System.Timers;


public class ChatManager : NetworkManager
{


    /// <summary>
    /// Field initializers run before this body, so client is still null here and every instance
    /// starts with a fresh NetTCPClient, even when USING_KBE later selects the KBEngine path.
    /// </summary>
    public ChatManager()
    {
        if (client == null)
        {
            client = new NetTCPClient();
        }
    }

    WWWForm form;

     
    /// <summary>
    /// m_old and new1 are touched only by the id 3000 case, which stores the first int of the most
    /// recent such packet in both.
    /// </summary>
    int m_old;
    int new1;

    /// <summary>
    /// Used only when USING_KBE is false; Start and Send create a new one whenever it is null.
    /// </summary>
    public NetTCPClient client = null;
    /// <summary>
    /// Assigned by Start in KBEngine mode; Update, Send and the disconnect cases skip it while it
    /// is still null.
    /// </summary>
    public KBEngine.NetworkInterface netInterFace = null;
    /// <summary>
    /// Taken from the playShareData singleton when the object is built; Start fetches it again if
    /// it has become null.
    /// </summary>
    public playShareData shareData = playShareData.getInstance();
    /// <summary>
    /// connectToServer and bLoadingSuccess both become true on message id 1 and false on ids 2 and
    /// 3; the connect callback itself never changes them.
    /// </summary>
    public bool connectToServer = false;

    public bool bLoadingSuccess = false;
    /// <summary>
    /// init network and start receive thread 
    /// </summary>
    /// <returns></returns>
    public bool Start(string IP,int port)
    {
        if (shareData == null)
        {
            shareData = playShareData.getInstance();
        }
        bool isSuccess = false;
        // In KBEngine mode the connect outcome arrives later through
        // onConnectTo_loginapp_callback, so isSuccess keeps its initial false and only the TCP
        // branch returns a real Connect result.
        if (playShareData.USING_KBE)
        {
            netInterFace = new KBEngine.NetworkInterface();
            netInterFace.connectTo(IP, port, onConnectTo_loginapp_callback, null);

            // registerIn binds the event to the method named by this string, so renaming
            // _closeNetwork without changing the string leaves the event with no handler.
            KBEngine.Event.registerIn("_closeNetwork", this, "_closeNetwork");
        }
        else
        {
            if (client == null)
            {
                client = new NetTCPClient();
            }
            isSuccess = client.Connect(IP, port);
        }
        return isSuccess;
    }
   
    
    /// <summary>
    /// Handler for the "_closeNetwork" event registered in Start; it closes whichever interface the
    /// event passes in, which need not be netInterFace.
    /// </summary>
    public void _closeNetwork(KBEngine.NetworkInterface networkInterface)
    {
        networkInterface.close();
    }
    /// <summary>
    /// 连接登录地址的回调, 输出连接结果
    /// </summary>
    private void onConnectTo_loginapp_callback(string ip, int port, bool success, object userData)
    {
        // Only logs the result; connection flags change later, when packets with id 1, 2 or 3 are
        // handled in Update.
        if (!success)
        {
            KBEngine.Dbg.ERROR_MSG(string.Format("KBEngine::login_loginapp(): connect {0}:{1} is error!", ip, port));
            return;
        }

        KBEngine.Dbg.DEBUG_MSG(string.Format("KBEngine::login_loginapp(): connect {0}:{1} is success!", ip, port));

    }
    /// <summary>
    /// send message to server
    /// </summary>
    /// <param name="stream"></param>
    public void Send(NetBitStream stream)
    {
        // In KBEngine mode only the stream's raw BYTES are sent, and a stream sent before Start
        // has created netInterFace is dropped without any log.
        if (playShareData.USING_KBE)
        {
            if (netInterFace != null)
            {
                netInterFace.send(stream.BYTES);
            }
        }
        else
        {
            // A missing TCP client is replaced with a new instance and the stream is sent on it,
            // with an error logged.
            if (client == null)
            {
                UnityEngine.Debug.LogError("客户端重新连接了服务器");
                client = new NetTCPClient();
            }
            client.Send(stream);
        }
    }
    /// <summary>
    /// process message data
    /// </summary>
    public override void Update()
    {
        NetPacket packet = null;
        // KBEngine network processing and its queued in-events run once per frame, before the
        // packet queue is drained.
        if (playShareData.USING_KBE && netInterFace != null)
        {
            netInterFace.process();
            KBEngine.Event.processInEvents();
        }
        // Loops until GetPacket returns null, so every packet queued so far is handled in the same
        // frame; the loop condition reassigns packet on each pass, so the default case clearing it
        // does not end the loop.
        while ((packet = GetPacket()) != null)
        {
            if (packet != null)
            { 
                // Holds the packet's monitor while it is parsed and dispatched, so other code
                // locking the same packet waits until the switch finishes.
                lock (packet)
                {
                    int messageId;
                    // Because BeginRead consumes the header first, listeners get the stream
                    // positioned at the start of the payload, not at the id.
                    NetBitStream stream = new NetBitStream();
                    // The value returned through messageId is the message id that selects the case
                    // below.
                    stream.BeginRead(packet,out messageId);
                    if (stream ==null)
                    {
                        return;
                    }
                    // Ids not listed fall to default and are dropped, id 12 is accepted and
                    // ignored, and all other listed ids just forward the stream to one Messenger
                    // event.
                    switch (messageId)
                    {
                        case 1: //connection 
                            UnityEngine.Debug.Log ("----------------------链接成功-----------------------");
                            // Listeners of loginDispatch receive the numeric id rather than the
                            // stream, so the same event can report success (1), a failed attempt
                            // (2) or a lost connection (3).
                            Messenger.Broadcast<int>("loginDispatch", messageId);
                            bLoadingSuccess = true;
                            connectToServer = true;
                            break;
                        case 2: //connection attempt failed
                            // Ids 2 and 3 run the same teardown: load the login scene unless it is
                            // already loaded, pass the id to loginDispatch listeners, clear the
                            // login and connection flags, then close only the transport selected
                            // by USING_KBE; for example, an id 3 arriving while the login scene is
                            // showing skips LoadLevel but still disconnects.
                            if(Application.loadedLevelName != playShareData.FISH_LOGIN)
                            {
                                Application.LoadLevel(playShareData.FISH_LOGIN);
                            }
                            UnityEngine.Debug.Log ("CONNECTION_ATTEMPT_FAILED----------------------链接失败-----------------------");
                            Messenger.Broadcast<int>("loginDispatch", messageId);
                            // Clearing play_loginIn in the shared data records that the player is
                            // no longer logged in, alongside the local flags below.
                            shareData.play_loginIn = false;
                            bLoadingSuccess = false;
                            connectToServer = false;
                            // Only the active transport is closed; the other one, if it exists, is
                            // left as it is.
                            if (playShareData.USING_KBE)
                            {
                                if (netInterFace != null)
                                {
                                    netInterFace.close();
                                }
                            }
                            else
                            {
                                if (client != null)
                                {
                                    client.Disconnect(0);
                                }
                            }
                            break;
                        case 3: //connection lost
                            // Same teardown as id 2; only the log text differs.
                            if (Application.loadedLevelName != playShareData.FISH_LOGIN)
                            {
                                Application.LoadLevel(playShareData.FISH_LOGIN);
                            }
                            UnityEngine.Debug.Log ("CONNECTION_LOST----------------------链接失败-----------------------");
                            Messenger.Broadcast<int>("loginDispatch", messageId);
                            shareData.play_loginIn = false;
                            bLoadingSuccess = false;
                            connectToServer = false;
                            if (playShareData.USING_KBE)
                            {
                                if (netInterFace != null)
                                {
                                    netInterFace.close();
                                }
                            }
                            else
                            {
                                if (client != null)
                                {
                                    client.Disconnect(0);
                                }
                            }
                            break;
                        case 11: //chat
                            // Chat payloads are not read here; chatMessage listeners parse the
                            // stream themselves.
                            Messenger.Broadcast<NetBitStream>("chatMessage", stream);
                            break;
                        case 12: //client disconnected
                            break;
                        case 10: //login
                            Messenger.Broadcast<NetBitStream>("loginMessageDispatch2", stream);
                            break;
                        case 21:
                            Messenger.Broadcast<NetBitStream>("tableDispatch", stream);
                            break;
                        case 49:
                            Messenger.Broadcast<NetBitStream>("tableInfoDispatch", stream);
                            break;
                        case 99:
                            Messenger.Broadcast<NetBitStream>("heartMessage", stream);
                            break;

                        case 29: //enter game error
                            Messenger.Broadcast<NetBitStream>("enterGameErrorMessage", stream);
                            break;
                        case 24: //fish out
                            Messenger.Broadcast<NetBitStream>("outFishDispatch", stream);
                            break;
                        case 26: //hit fish
                            Messenger.Broadcast<NetBitStream>("hitFishDispatch", stream);
                            break;
                        case 22:
                            Messenger.Broadcast<NetBitStream>("selectGameDispatch", stream);
                            break;
                        case 27: //fish init
                            Messenger.Broadcast<NetBitStream>("fishInitMessage", stream);
                            break;
                        case 30: //fish start scene
                            // The wave id and the background id are read into playShareData before
                            // broadcasting, so waveStartMessage listeners receive the stream after
                            // these two ints and should take both values from shareData.
                            stream.ReadInt(out shareData.play_wave_id);
                            stream.ReadInt(out shareData.play_backgroundId);
                            Messenger.Broadcast<NetBitStream>("waveStartMessage", stream);
                            break;
                        case 31: //fish end scene
                            Messenger.Broadcast<NetBitStream>("waveEndMessage", stream);
                            break;
                        case 33:
                            Messenger.Broadcast<NetBitStream>("publicMessage", stream);
                            break;
                        case 32:
                            Messenger.Broadcast<NetBitStream>("playFireMessage", stream);
                            break;
                        case 34:
                            Messenger.Broadcast<NetBitStream>("otherPlayBetMessage", stream);
                            break;
                        case 35:
                            Messenger.Broadcast<NetBitStream>("engineFireMessage", stream);
                            break;
                        case 38:
                            Messenger.Broadcast<NetBitStream>("playLockFishMessage", stream);
                            break;
                        case 44:
                            Messenger.Broadcast<NetBitStream>("fastOutFishMessage", stream);
                            break;
                        case 48:
                            Messenger.Broadcast<NetBitStream>("lockScreenMessage", stream);
                            break;
                        case 10001:
                            Messenger.Broadcast<NetBitStream>("playSitOutTime", stream);
                            break;

                        // Ids 100 to 116 forward round, bet, result and history streams unchanged;
                        // two different ids can carry similar labels but go to separate events.
                        case 100: //部分玩家参与 
                            Messenger.Broadcast<NetBitStream>("gameStartMessage", stream);
                            break;
                        case 101: //开始下注
                            Messenger.Broadcast<NetBitStream>("totalBetMessage", stream);
                            break;
                        case 105: //下注失败
                            Messenger.Broadcast<NetBitStream>("faildBetMessage", stream);
                            break;
                        case 102: //停止下注
                            Messenger.Broadcast<NetBitStream>("stopBetMessage", stream);
                            break;
                        case 103: //游戏结果
                            Messenger.Broadcast<NetBitStream>("gameResultMessage", stream);
                            break;
                        case 116: //游戏结果
                            Messenger.Broadcast<NetBitStream>("gameResultRoundTwoMessage", stream);
                            break;
                        case 104: //开奖历史
                            Messenger.Broadcast<NetBitStream>("gameHistoryMessage", stream);
                            break;
                        case 110: //点数结果
                            Messenger.Broadcast<NetBitStream>("getMarginDiceResult", stream);
                            break;
                        case 113: //点数结果
                            Messenger.Broadcast<NetBitStream>("getMarginLightResult", stream);
                            break;
                        case 111: //开始等待
                            Messenger.Broadcast<NetBitStream>("cattleWaitMessage", stream);
                            break;
                        case 112:
                            Messenger.Broadcast<NetBitStream>("cattleTimeMessage", stream);
                            break;
                        case 36:
                            Messenger.Broadcast<NetBitStream>("getPlayCountMessage", stream);
                            break;

                        // Ids 39 to 46 and 200 to 210 forward account and score streams unchanged
                        // under their own event names.
                        case 39: //注册
                            Messenger.Broadcast<NetBitStream>("playRegisterMessage", stream);
                            break;
                        case 40:
                            Messenger.Broadcast<NetBitStream>("playPasswordMessage", stream);
                            break;
                        case 41:
                            Messenger.Broadcast<NetBitStream>("playGiveScoreMessage", stream);
                            break;
                        case 42: //存取记录
                            Messenger.Broadcast<NetBitStream>("playGetPayMessage", stream);
                            break;
                        case 43:
                            Messenger.Broadcast<NetBitStream>("playGetPointScoreMessage", stream);
                            break;
                        case 45: //存款
                            Messenger.Broadcast<NetBitStream>("playUpScoreMessage", stream);
                            break;
                        case 46: //取款
                            Messenger.Broadcast<NetBitStream>("playDownScoreMessage", stream);
                            break;
                        case 200: //游戏币
                            Messenger.Broadcast<NetBitStream>("playGetOneScoreMessage", stream);
                            break;
                        case 202:
                            Messenger.Broadcast<NetBitStream>("playGetAllScoreMessage", stream);
                            break;
                        case 204:
                            Messenger.Broadcast<NetBitStream>("playGetgetWarehouseMessage", stream);
                            break;
                        case 206:
                            Messenger.Broadcast<NetBitStream>("playGetSaveWarehouseMessage", stream);
                            break;
                        case 208: //个人信息
                            Messenger.Broadcast<NetBitStream>("playGetPersonalMessage", stream);
                            break;
                        case 210: //存取
                            Messenger.Broadcast<NetBitStream>("playGetSaveAllMessage", stream);
                            break;
                        case 3000: //鱼的状态
                            // Id 3000 is never broadcast: the first int goes to new1, the loop
                            // runs exactly once and discards a second int, new1 is copied to
                            // m_old, and the static play_test_count rises by one per packet, so
                            // after three such packets it is three higher.
                            stream.ReadInt(out new1);
                            int skipped;
                            for (int i = 0; i < 1; ++i)
                            {
                                stream.ReadInt(out skipped);
                            }
                            m_old = new1;
                            playShareData.play_test_count++;
                            break;
                        case 117:
                            Messenger.Broadcast<NetBitStream>("ResDouType", stream);
                            break;
                        // Ids 1501 to 1510 each map to a separate WZQ_ event, listed here out of
                        // numeric order.
                        case 1501:
                            Messenger.Broadcast<NetBitStream>("WZQ_realdy", stream);
                            break;
                        case 1502:
                            Messenger.Broadcast<NetBitStream>("WZQ_start", stream);
                            break;
                        case 1503:
                            Messenger.Broadcast<NetBitStream>("WZQ_DownChessPosi", stream);
                            break;
                        case 1504:
                            Messenger.Broadcast<NetBitStream>("WZQ_GameEnd", stream);
                            break;
                        case 1505:
                            Messenger.Broadcast<NetBitStream>("WZQ_GiveLoes", stream);
                            break;
                        case 1508:
                            Messenger.Broadcast<NetBitStream>("WZQ_HeJu", stream);
                            break;
                        case 1506:
                            Messenger.Broadcast<NetBitStream>("WZQ_RequestPeace", stream);
                            break;
                        case 1507:
                            Messenger.Broadcast<NetBitStream>("WZQ_DealtPeace", stream);
                            break;
                        case 1509:
                            Messenger.Broadcast<NetBitStream>("WZQ_PlayerInTable", stream);
                            break;
                        case 1510:
                            Messenger.Broadcast<NetBitStream>("WZQ_PlayTimeOut", stream);
                            break;
                        case 47: //警告
                            Messenger.Broadcast<NetBitStream>("playSystemWarningMessage", stream);
                            break;

                        case 50:

                            // Like the other forwarding cases, the stream is passed on unread
                            // after its header.
                            Messenger.Broadcast<NetBitStream>("gameListMessage", stream);

                            break;
                        default:
                            // An unrecognised id leaves the packet unhandled; clearing packet does
                            // not affect the lock, which already holds the original object.
                            packet = null;

                            break;
                    }
                }
            }
           
        }
        

    }
}
