/*
 * Drives the login-to-hall flow through Play against the in-process game server, reached through
 * an extern alias, whose Accounts, Tables and Sessions the tests read and set directly. It covers
 * boot and login, the game list, the register scene's forms, the halls and their seats, lost
 * connections, chat and the NetBitStream wire format. Each test opens with Play.Start or
 * Play.LogIn, which resets engine, server and prefs, so tests share no state. UI actions are host
 * commands ("call", "type", "click") run through Play.Do. Replies that arrive over the network are
 * awaited with Play.Until polling a label or a server field.
 */
extern alias server;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityNetwork;
using Xunit;
using Server = server::GameServer.Server;

/// <summary>
/// Shares the "engine" collection with the other classes, so xUnit runs them one at a time over the
/// single static engine and server.
/// </summary>
[Collection("engine")]
public class LobbyTests
{
    /// <summary>
    /// Play.Reset clears the singleton's static field, so each test gets a fresh instance on first
    /// use.
    /// </summary>
    static playShareData Share => playShareData.getInstance();

    [Fact]
    public void BootLoadsTheBundlesThenLoginWhereInitObjectPlacesTheXmlsPrefab()
    {
        Play.Start("boot");
        var progress = Play.Get<UISlider>("LoaderScene/progressBar");
        // The boot scene loads the bundles and then moves on to login on its own. The slider is
        // read after the switch, at its final value of 1.
        Assert.True(Play.Until(() => Engine.SceneName == "login"));
        Assert.Equal(1f, progress.value);
        Assert.NotNull(Engine.Find("login(Clone)"));
    }

    [Fact]
    public void TheServerListComesFromPublic9()
    {
        Play.Start("login");
        // Assert.Single fails unless the server hands back exactly one entry, and that entry must
        // be the loopback HTTP port Play started.
        var server = (SERVER_PORT)Assert.Single(Share.serverList.Cast<object>());
        Assert.Equal(("127.0.0.1", Play.HttpPort.ToString()), (server.serverIp, server.serverPort));
    }

    [Fact]
    public void LoginShowsTheReasonOfAWrongPasswordAndKeepsOneNetworkObject()
    {
        Play.Start("login");
        Play.Do("type login/login_username 13800000001");
        Play.Do("type login/login_password wrong");
        Play.Do("call login login loginSubmit");
        // The reply is awaited by polling the label until it is no longer empty.
        Assert.True(Play.Until(() => Play.Text("login/successObj") != ""));
        Assert.Contains("密码错误", Play.Text("login/successObj"));

        // A fresh login, with a reset, then a return to login. After 0.2 s only one NetMessage
        // object may be at the root, and the server's token for the account is blank again.
        Play.LogIn();
        Play.Do("call selectGame selectGame onExit");
        Assert.True(Play.Until(() => Engine.SceneName == "login"));
        Play.Do("wait 0.2");
        Assert.Single(Engine.Roots(), r => r.name == "NetMessage(Clone)");
        Assert.Equal("", Server.Accounts["13800000001"].token);
    }

    [Fact]
    public void TheGameListDownloadsAGameOnceThenOpensItsHall()
    {
        Play.LogIn();
        Assert.Equal("玩家一", Play.Text("selectGame/userID"));
        // Item14 is shown and Item2 is hidden, so the list follows what the server offers rather
        // than showing every item.
        Assert.True(Engine.Find("selectGame/UIGrid/Item14").activeSelf);
        Assert.False(Engine.Find("selectGame/UIGrid/Item2").activeSelf);

        // Button 0 is downloaded and then entered, and the game it sets is the jinchan fish game.
        EnterHall(0);
        Assert.Equal(playShareData.GAME_FISH_JINCHAN, Share.play_currentGame);
    }

    [Fact]
    public void TheGameListsPanelsSoundAndOnlineCount()
    {
        Play.LogIn();
        // The sound button mutes (volume 0) and swaps its sprite.
        Play.Do("call selectGame selectGame onChangeSound");
        Assert.Equal(0, MusicMngr.GetSingleton().volumes);
        Assert.Equal("login_btn3_2_2", Play.Get<UIButton>("selectGame/currentSoundBt").normalSprite);
        Play.Do("call selectGame selectGame copyUrl");
        // The copied share link carries the logged-in account as its "from" value.
        Assert.Equal("http://127.0.0.1:" + Play.HttpPort + "/share?from=13800000001", TextEditor.clipboard);
        Play.Do("call selectGame selectGame payScore");
        // The support contact in the pay panel comes from the server's reply, so it is awaited.
        Assert.True(Play.Until(() => Play.Text("selectGame/payScorePlaneMsg").Contains("kefu0001")));
        Play.Do("call selectGame selectGame moveScrollBarRight");
        Assert.True(Play.Get<UIScrollBar>("selectGame/playScrollBar").value > 0);

        // Set to -1 so that the label's "1" below can only come from a new reply.
        Share.play_onLine_count = -1;
        Play.Do("call selectGame selectGame sendGetPlayCountMessage");
        Assert.True(Play.Until(() => Play.Text("selectGame/userOnline") == "1"));
    }

    [Fact]
    public void AFailedDownloadLeavesTheGameToBeDownloadedAgain()
    {
        Play.LogIn();
        var list = Play.Get<selectGame>("selectGame");
        // The private download URL is swapped by reflection for a port that FreePort has just
        // released, so the download fails.
        var url = typeof(selectGame).GetField("downloadUrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        string served = (string)url.GetValue(list);
        url.SetValue(list, "http://127.0.0.1:" + Play.FreePort() + "/games");
        Play.Do("call selectGame selectGame onclck 0");
        // The failed download is seen through the error it logs. One more frame lets the list
        // react, and then its prefs flag is still 0 and the "before" overlay is left at full
        // scale.
        Assert.True(Play.Until(() => Engine.Errors.Any(e => e.StartsWith("收到错误消息"))));
        Play.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("SelectGameObject0"));
        Assert.Equal(Vector3.one, Engine.Find("selectGame/UIGrid/Item0/before").transform.localScale);

        // With the served URL back, the same button downloads; its flag becomes 1 and the scene
        // stays on the game list.
        url.SetValue(list, served);
        Play.Do("call selectGame selectGame onclck 0");
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject0") == 1));
        Assert.Equal("selectGame", Engine.SceneName);
    }

    [Fact]
    public void AWinSoundStoppedBeforeItsDelayedStartStaysSilent()
    {
        Play.LogIn();
        var music = MusicMngr.GetSingleton();
        music.winSound = new[] { new AudioClip() };
        music.playWinSound(0);
        // Stopped before its delayed start. 1.5 s later no source holds the clip, so the stop also
        // cancels the pending start.
        music.stopWinSound();
        Play.Do("wait 1.5");
        Assert.DoesNotContain(music.GetComponents<AudioSource>(), a => a.clip == music.winSound[0]);
    }

    /// <summary>Opens register in a mode from the game list (or login for 206), as the buttons do.</summary>
    static void Register(string start)
    {
        // The command runs first. The scene switch is then awaited and one frame lets the register
        // scene set up its panel.
        Play.Do(start);
        Assert.True(Play.Until(() => Engine.SceneName == "register"));
        Play.Frame();
    }

    /// <summary>
    /// Waits for a non-empty reply, returns it and blanks the label, so the next call waits for a
    /// new answer rather than reading this one again. The bool from Until is ignored, and a timeout
    /// is left to the caller's assertion.
    /// </summary>
    static string Answer()
    {
        Play.Until(() => !string.IsNullOrEmpty(Play.Text("register/successObj")));
        string text = Play.Text("register/successObj");
        Play.Get<UILabel>("register/successObj").text = "";
        return text;
    }

    [Fact]
    public void RegisterChecksItsInputsThenTheServersAnswers()
    {
        Play.Start("login");
        Register("call login login registerClick");
        // Each submit reports the first field that fails, so fields are filled in order: password,
        // username (the 7-digit one is refused), nickname, then referrer.
        Play.Do("call register register registerSubmit");
        Assert.Equal("密码输入错误", Play.Text("register/register_password_msg"));
        Play.Do("type register/register_password pw");
        Play.Do("type register/register_username 1390000");
        Play.Do("call register register registerSubmit");
        Assert.Equal("用户名输入不对", Play.Text("register/register_username_msg"));
        Play.Do("type register/register_username 13900000009");
        Play.Do("call register register registerSubmit");
        Assert.Equal("昵称输入不对", Play.Text("register/register_funsName_msg"));
        Play.Do("type register/register_funsName 新人");
        // 13700000000 is not a server account, so the server refuses it as referrer. The logged-in
        // test account 13800000001 is accepted.
        Play.Do("type register/register_repsword 13700000000");
        Play.Do("call register register registerSubmit");
        Assert.Equal("推荐人ID错误", Answer());
        Play.Do("type register/register_repsword 13800000001");
        Play.Do("call register register registerSubmit");
        Assert.Equal("注册成功", Answer());
        // A second submit with the same details finds the username taken.
        Play.Do("call register register registerSubmit");
        Assert.Equal("帐号已经存在", Answer());
        Play.Do("call register register onExit");
        Assert.True(Play.Until(() => Engine.SceneName == "login"));
    }

    [Fact]
    public void PasswordGiftAndRechargeScreensGetTheServersAnswers()
    {
        Play.LogIn("13800000002");
        // Opened from the game list by account 13800000002, so its name is filled in already.
        Register("call selectGame selectGame password");
        Assert.Equal("13800000002", Play.Get<UIInput>("register/password_username").value);
        Play.Do("type register/password_funsName wrong");
        Play.Do("type register/password_password 654321");
        Play.Do("type register/password_repsword 654321");
        // The value in the nickname field is checked by the server. "wrong" fails, and the
        // account's login password 123456 succeeds.
        Play.Do("call register register passwordSubmit");
        Assert.Equal("设置密码失败1", Answer());
        Play.Do("type register/password_funsName 123456");
        Play.Do("call register register passwordSubmit");
        Assert.Equal("设置密码成功", Answer());

        Register("call register register onExit");
        Register("call selectGame selectGame giveScore");
        Play.Do("type register/giveScore_funsName 13800000003");
        Play.Do("type register/giveScore_password 500");
        Play.Do("call register register giveScoreSubmit");
        // Each give-score answer comes from the server: an unknown receiver, an amount beyond the
        // giver's score, then success.
        Assert.Equal("接收人不存在！", Answer());
        Play.Do("type register/giveScore_funsName 13800000001");
        Play.Do("type register/giveScore_password 999999");
        Play.Do("call register register giveScoreSubmit");
        Assert.Equal("分数不够！", Answer());
        Play.Do("type register/giveScore_password 500");
        Play.Do("call register register giveScoreSubmit");
        Assert.Equal("赠分成功！", Answer());
        // The receiver's balance rose by exactly the 500 given.
        Assert.Equal(100500, Server.Accounts["13800000001"].score);

        Register("call register register onExit");
        Register("call selectGame selectGame recharge");
        Assert.True(Play.Until(() => Play.Text("register/payScoreLabel") == "客服微信 kefu0002"));
        Play.Do("type register/pay_name 13800000001");
        Play.Do("type register/pay_score 100");
        // While Server.Paid is false the payment fails; once it is set, the next submit succeeds.
        Play.Do("call register register paySubmit_ALI");
        Assert.Equal("充值失败！", Answer());
        Server.Paid = true;
        Play.Do("call register register paySubmit_UN");
        Assert.Equal("充值成功！", Answer());
        // The recharge of 100 went to 13800000001, and the giver's balance is 500 lower than the
        // receiver's gain would suggest.
        Assert.Equal((100600, 49500), (Server.Accounts["13800000001"].score, Server.Accounts["13800000002"].score));
    }

    [Fact]
    public void CardAndScoreRequestScreensGetTheServersAnswers()
    {
        Play.LogIn();
        Register("call selectGame selectGame pointScore");
        // An empty card number is refused in the scene, with no server reply.
        Play.Do("call register register pointScoreSubmit");
        Assert.Equal("卡号错误", Play.Text("register/pointCard_msg"));
        Play.Do("type register/pointCard 100001");
        Play.Do("type register/pswdCard 8888");
        Play.Do("call register register pointScoreSubmit");
        Assert.Equal("卡号不存在！", Answer());

        Register("call register register onExit");
        Register("call selectGame selectGame playUpScore");
        Play.Do("type register/playUpScore 20");
        Play.Do("call register register playUpScoreSubmit");
        // 20 is below the server's threshold, and 500 without a note asks for one.
        Assert.Equal("分数太小,申请失败，请重新输入", Answer());
        Play.Do("type register/playUpScore 500");
        Play.Do("call register register playUpScoreSubmit");
        Assert.Equal("请输入申请的备注信息", Answer());
        Play.Do("type register/warnUpScore 微信转账");
        Play.Do("call register register playUpScoreSubmit");
        Assert.Equal("申请成功 请等待服务器处理消息！", Answer());
        // The note is stored as the account's pending request, and while it stands a second
        // request is refused.
        Assert.Equal("微信转账", Server.Accounts["13800000001"].pending);
        Play.Do("call register register playUpScoreSubmit");
        Assert.Equal("有未处理的申请，请等待处理结果！", Answer());

        Register("call register register onExit");
        Register("call selectGame selectGame playDownScore");
        Play.Do("type register/playDownScore 100001");
        Play.Do("call register register playDownScoreSubmit");
        // 100001 is too large. Clearing pending on the server lets a new down-score request
        // through.
        Assert.Equal("分数太大,申请失败，请重新输入", Answer());
        Server.Accounts["13800000001"].pending = null;
        Play.Do("type register/playDownScore 1000");
        Play.Do("type register/warnDownScore 提现");
        Play.Do("call register register playDownScoreSubmit");
        Assert.Equal("申请成功 请等待服务器处理消息！", Answer());
    }

    /// <summary>Picks a game: the first pick downloads its bundle, the second opens its hall.</summary>
    internal static void EnterHall(int button)
    {
        // The first click only downloads. Its prefs flag is awaited, no engine error may be logged
        // and the scene must still be the game list.
        Play.Do("call selectGame selectGame onclck " + button);
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject" + button) == 1));
        Assert.Empty(Engine.Errors);
        Assert.Equal("selectGame", Engine.SceneName);
        // The second click on the same button opens the hall, and one frame lets it build.
        Play.Do("call selectGame selectGame onclck " + button);
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Play.Frame();
    }

    [Fact]
    public void TheHallShowsTablesAndSeatsAndASeatOpensTheGame()
    {
        Play.LogIn();
        // Set on the server before the hall asks for its tables, so the name arrives with the
        // table message.
        Server.TablesOf(1)[1].seats[3] = "玩家二";
        EnterHall(0);
        // The label is looked for until it exists and carries the name, since the hall builds its
        // rows after the reply.
        Assert.True(Play.Until(() => Engine.Find("Scroll View/All_corssSet/corssSet1/Label1/name2") != null
            && Play.Text("Scroll View/All_corssSet/corssSet1/Label1/name2") == "玩家二"));
        Assert.Equal("20", Play.Text("Scroll View/All_corssSet/corssSet1/message/min"));

        // Button4 in corssSet2 puts the player at table 3, seat 5 and sets game 1 to load.
        Play.Do("click \"Scroll View/All_corssSet/corssSet2/Label1/Button4\"");
        Assert.True(Play.Until(() => Engine.SceneName == "loadProgress"));
        Assert.Equal((3, 5, 1), (Share.play_currentTable, Share.play_currentSeat, playShareData.GAME_LOAD_GAME));

        Play.Do("load exitGame");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Play.Do("call hallScene fishHall onExit");
        Assert.True(Play.Until(() => Engine.SceneName == "selectGame"));
    }

    [Fact]
    public void TheSixLionHallPagesThroughItsTables()
    {
        Play.LogIn();
        // Zeroed so that the wait can see the count of 3 set from the hall's reply.
        Share.play_setCount = 0;
        EnterHall(6);
        Assert.True(Play.Until(() => Play.Get<fishHall>("hallScene").bGetTableMessage && Share.play_setCount == 3));
        Assert.Equal("第1桌", Play.Text("hallScene/sixLionName"));
        // The page label moves from the first table to the second, and that page's button picks
        // table 2.
        Play.Do("call hallScene fishHall sixLionRight");
        Assert.Equal("第2桌", Play.Text("hallScene/sixLionName"));
        Play.Do("call hallScene fishHall sixLionButtonClick2");
        Assert.True(Play.Until(() => Engine.SceneName == "loadProgress"));
        Assert.Equal(2, Share.play_currentTable);
    }

    [Fact]
    public void TheLoaderAndTheGameListNameTheSharkSceneAlike()
    {
        Play.LogIn();
        Play.Do("call selectGame selectGame onclck 8");
        // The game list's scene name for button 8 matches the one the loader uses for the shark
        // game, so loading that game lands in a scene of that name.
        Assert.Equal(playShareData.FISH_GAME_SHARK, Engine.Find("selectGame").GetComponent<selectGame>().modleName);
        playShareData.GAME_LOAD_GAME = playShareData.GAME_FISH_SHARK;
        Play.Do("load loadProgress");
        Assert.True(Play.Until(() => Engine.SceneName == playShareData.FISH_GAME_SHARK));
    }

    [Fact]
    public void ALostOrRefusedConnectionLeadsBackToLoginAndClosesTheSession()
    {
        Play.LogIn();
        Assert.True(Play.Until(() => ChatClient.GetSingleton()._chatMgr.connectToServer));
        Assert.NotEqual("", Server.Accounts["13800000001"].token);
        // Every server session is closed under the server's lock. The client goes back to login
        // and the server clears the account token.
        lock (Server.Lock) foreach (var s in server::GameServer.Hall.Sessions.ToArray()) s.Close();
        Assert.True(Play.Until(() => Engine.SceneName == "login"));
        Assert.True(Play.Until(() => Server.Accounts["13800000001"].token == ""));

        Play.LogIn();
        // Connecting to a port nobody listens on is refused, with the same outcome.
        ChatClient.GetSingleton().connect("127.0.0.1", Play.FreePort().ToString());
        Assert.True(Play.Until(() => Engine.SceneName == "login"));
        Assert.True(Play.Until(() => Server.Accounts["13800000001"].token == ""));
    }

    [Fact]
    public void EightUnansweredHeartbeatsCountAsALostConnection()
    {
        Play.LogIn();
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        // This listener accepts the connection but never answers.
        ChatClient.GetSingleton().connect("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port.ToString());
        using var peer = silent.AcceptSocket();
        // At 30 s unanswered the client stays on the game list; by 45 s it has given up and
        // returned to login.
        Play.Do("wait 30");
        Assert.Equal("selectGame", Engine.SceneName);
        Play.Do("wait 15");
        Assert.Equal("login", Engine.SceneName);
        silent.Stop();
    }

    [Fact]
    public void ChatIsFilteredSentAndOtherPlayersLinesShown()
    {
        Play.LogIn();
        // The filter object and the chat component with its child objects are built by hand here,
        // and one frame lets them start.
        new GameObject("GameObject", typeof(FilterWord));
        var chat = new GameObject("chat", typeof(button_chat)).GetComponent<button_chat>();
        chat.chatPlane = new GameObject("chatPlane");
        chat.textList = new GameObject("list", typeof(UITextList)).GetComponent<UITextList>();
        chat.playSayMessage = new GameObject("say", typeof(UILabel)).GetComponent<UILabel>();
        chat.charWarning = new GameObject("warning");
        Play.Frame();
        Share.play_currentTable = 2;

        using var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        peer.Connect(IPAddress.Loopback, Play.TcpPort);
        // A raw socket sends chat id 11 for table 2, seat 4. The server thereby puts that session
        // at table 2 next to the logged-in player.
        Send(peer, Share.play_currentGame, 2, 4, "hello");
        Assert.True(Play.Until(() => server::GameServer.Hall.Sessions.Count(s => s.table == 2) == 1
            && server::GameServer.Hall.Sessions.Any(s => s.account?.acc == "13800000001")));

        chat.playSayMessage.text = "不要用外挂";
        // Return sends the typed line. The peer reads it back with its banned word replaced by
        // "**".
        Play.Do("key Return");
        Play.Frame();
        var got = new byte[256];
        peer.ReceiveTimeout = 5000;
        int n = peer.Receive(got);
        Assert.Contains("不要用**", System.Text.Encoding.UTF8.GetString(got, 0, n));

        Send(peer, Share.play_currentGame, 2, 4, "你好");
        // A line from the peer shows in the chat list and turns on the warning object.
        Assert.True(Play.Until(() => ((IShown)chat.textList).Shown.Contains("你好")));
        Assert.True(chat.charWarning.activeSelf);
    }

    /// <summary>
    /// Writes message id 11, then game, table and seat, then the text. EncodeHeader must come
    /// before BYTES is sent.
    /// </summary>
    static void Send(Socket s, int game, int table, int seat, string text)
    {
        var m = new NetBitStream();
        m.WriteInt(11);
        m.WriteInt(game);
        m.WriteInt(table);
        m.WriteInt(seat);
        m.WriteString(text);
        m.EncodeHeader();
        s.Send(m.BYTES);
    }

    [Fact]
    public void TheVolumePanelsSlidersSetMusicAndEffectVolume()
    {
        Play.LogIn();
        var panel = new GameObject("voice", typeof(voiceMngr)).GetComponent<voiceMngr>();
        panel.music_Slider = new GameObject("music", typeof(UISlider)).GetComponent<UISlider>();
        panel.voice_Slider = new GameObject("voice", typeof(UISlider)).GetComponent<UISlider>();
        panel.setPlaneObj = new GameObject("plane");
        Play.Frame();
        panel.music_Slider.value = 0.25f;
        panel.Update_music();
        panel.voice_Slider.value = 0.5f;
        panel.Update_voice();
        // Each slider's handler copies its value into the music manager: music to volumes, effects
        // to voicees.
        Assert.Equal((0.25f, 0.5f), (MusicMngr.GetSingleton().volumes, MusicMngr.GetSingleton().voicees));
    }

    [Fact]
    public void NetBitStreamReadsBackWhatItWrote()
    {
        var m = new NetBitStream();
        m.WriteInt(37);
        m.WriteInt(-5);
        m.WriteString("玩家");
        m.EncodeHeader();
        // The header's byte 3 holds the body length. Only one byte is compared, which fits this
        // short body.
        Assert.Equal(m.BYTES.Length - NetBitStream.HEADER, m.BYTES[3]);
        var read = new NetBitStream();
        // Reading skips the header. BeginRead hands back the first int as the message id, and the
        // rest reads in the order written.
        read.BeginRead(new NetPacket(m.BYTES.Skip(NetBitStream.HEADER).ToArray()), out int id);
        read.ReadInt(out int value);
        read.ReadString(out string text);
        Assert.Equal((37, -5, "玩家"), (id, value, text));
        // One read past the end throws rather than returning a default.
        Assert.Throws<System.IndexOutOfRangeException>(() => read.ReadInt(out _));
    }
}
