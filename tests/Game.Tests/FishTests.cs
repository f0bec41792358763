/*
 * Drives the fish game through the Play harness against an in-process game server. Each test logs
 * in, seats the local player, issues scripted UI calls and timed waits, then checks scene labels,
 * client objects and the server's tables and accounts. Enter must set the shared game, table and
 * seat before loading game_fishfrog, so the scene joins that seat when it starts. Table and
 * session changes go through Server.Lock. One test adds a second client on a raw TCP socket, with
 * messages framed by Send. Tests in the "engine" collection do not run in parallel with one
 * another.
 */
extern alias server;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityNetwork;
using Xunit;
using Server = server::GameServer.Server;

[Collection("engine")]
public class FishTests
{
    /// <summary>
    /// Client-wide shared state; tests write the chosen game, table and seat into it before a scene
    /// load reads them.
    /// </summary>
    static playShareData Share => playShareData.getInstance();
    /// <summary>
    /// Harness command prefix that calls a fishMainUI method on "UI Root"; the method name is
    /// appended, as in UI + "button_getScore".
    /// </summary>
    const string UI = "call \"UI Root\" fishMainUI ";
    /// <summary>
    /// Seat names at the first table of game 1, joined by commas; "" once the table is empty, which
    /// the exit tests wait for.
    /// </summary>
    static string Seats { get { lock (Server.Lock) return string.Join(",", Server.TablesOf(1)[0].seats.Values); } }
    /// <summary>
    /// Bullet label and cannon sprite of tPlay2, the local seat's display; in these tests the
    /// sprite is cannon0 below changeCannonScore1 and cannon1 at or above it.
    /// </summary>
    static string Bullet => Play.Text("Main Camera/tPlay2/bullet");
    static string Cannon => Play.Get<UISprite>("Main Camera/tPlay2/cannon").spriteName;

    /// <summary>Logs in and opens game_fishfrog at table 1, seat 3, as the hall's seat does; waits for the seat.</summary>
    static fishMain Enter(int addBet = 10)
    {
        Play.LogIn();
        // Sets the table's bet step before the scene loads; the lowering test passes 20 instead of
        // 10.
        lock (Server.Lock) Server.TablesOf(1)[0].addBet = addBet;
        Share.play_currentGame = playShareData.GAME_FISH_JINCHAN;
        (Share.play_currentTable, Share.play_currentSeat) = (1, 3);
        Play.Do("load game_fishfrog");
        // Tests treat exitEndTime reaching 1 as the seat being granted; one more frame follows
        // before the test acts.
        Assert.True(Play.Until(() => Engine.SceneName == "game_fishfrog" && Play.Get<fishMain>("Main Camera").exitEndTime == 1));
        Play.Frame();
        return Play.Get<fishMain>("Main Camera");
    }

    [Fact]
    public void TakeScoreAndStoreScoreMoveItAndShowItOnTheScorePanelAndLeavingCarriesItBack()
    {
        Enter();
        Assert.Equal("玩家一", Seats);
        Play.Do(UI + "button_ShowScorePlane");
        // Before a take, the panel shows the whole 100000 as coin and 0 as score.
        Assert.Equal(("100000", "0"), (Play.Text("UI Root/getScore/value_coin"), Play.Text("UI Root/getScore/value_score")));
        Play.Do(UI + "button_getScore");
        Assert.True(Play.Until(() => Play.Text("UI Root/getScore/value_score") == "100000"));
        Assert.Equal("0", Play.Text("UI Root/getScore/value_coin"));
        // After the take, the server account holds score 0 and bank 100000.
        Assert.Equal((0, 100000), (Server.Accounts["13800000001"].score, Server.Accounts["13800000001"].bank));

        // Leave, then sit again from the game list and the hall: the whole score is carried.
        Play.Do(UI + "currentPlay_exit");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Play.Do("call hallScene fishHall onExit");
        Assert.True(Play.Until(() => Engine.SceneName == "selectGame" && Play.Text("selectGame/labelText") != ""));
        // The first click on game 0 only marks it through the SelectGameObject0 pref; the second
        // click opens the hall.
        Play.Do("call selectGame selectGame onclck 0");
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject0") == 1));
        Play.Do("call selectGame selectGame onclck 0");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Text("hallScene/userScore") == "100000"));
        // Sitting again from the hall's table button shows 100000 as coin once more, so leaving
        // returned the taken score.
        Play.Do("click \"Scroll View/All_corssSet/corssSet0/Label1/Button2\"");
        Assert.True(Play.Until(() => Engine.SceneName == "game_fishfrog" && Play.Get<fishMain>("Main Camera").exitEndTime == 1));
        Play.Do(UI + "button_ShowScorePlane");
        Assert.Equal(("100000", "0"), (Play.Text("UI Root/getScore/value_coin"), Play.Text("UI Root/getScore/value_score")));
        Play.Do(UI + "button_getScore");
        Assert.True(Play.Until(() => Play.Text("UI Root/getScore/value_score") == "100000"));

        // Storing moves the score back: coin 100000, score label 0, Share.play_score 100000 and
        // game_show_score 0.
        Play.Do(UI + "button_saveScore");
        Assert.True(Play.Until(() => Play.Text("UI Root/getScore/value_coin") == "100000"));
        Assert.Equal(("0", 100000, 0), (Play.Text("UI Root/getScore/value_score"), Share.play_score, Share.game_show_score));
    }

    [Fact]
    public void TheBetWrapsWithinTheTablesLimitsRepeatsWhileHeldAndTheCannonFollows()
    {
        var main = Enter();
        Assert.Equal(("10", "cannon0"), (Bullet, Cannon));
        // Lowering from the minimum 10 wraps to the table maximum 1000, which switches to cannon1;
        // raising from 1000 wraps back to 10.
        Play.Do(UI + "currentPlay_decPower");
        Assert.Equal(("1000", "cannon1"), (Bullet, Cannon));
        Play.Do(UI + "currentPlay_addPower");
        Assert.Equal(("10", "cannon0"), (Bullet, Cannon));

        // Holding the add button for one second repeats the step; with addBet 10 the bet lands
        // anywhere from 40 to 110.
        Play.Do(UI + "pressAddBetButton");
        Play.Do("wait 1");
        Play.Do(UI + "releaseAddBetButton");
        int held = main.tPlay[2].m_iBet;
        Assert.InRange(held, 40, 110);
        Assert.True(Play.Until(() => Bullet == held.ToString()));
        Assert.Equal(held >= main.changeCannonScore1 ? "cannon1" : "cannon0", Cannon);
        // Half a second after release the bet is unchanged, so the repeat stops with the release.
        Play.Do("wait 0.5");
        Assert.Equal(held, main.tPlay[2].m_iBet);
    }

    [Fact]
    public void LoweringTheBetLessThanAStepBelowTheMinimumLandsOnTheMinimum()
    {
        var main = Enter(addBet: 20);
        // With a step of 20, the first lowering from 10 wraps to 1000.
        Play.Do(UI + "currentPlay_decPower");
        Assert.Equal("1000", Bullet);
        while (main.tPlay[2].m_iBet > 20) Play.Do(UI + "currentPlay_decPower");
        Play.Do(UI + "currentPlay_decPower");
        Assert.Equal((10, "10"), (main.tPlay[2].m_iBet, Bullet));
    }

    [Fact]
    public void LockAutoFireFireRateAndADoubleClickLockAtThePointer()
    {
        var main = Enter();
        // Without a lock, a double-click leaves the cannon unrotated; with the lock on, the same
        // pointer turns it to about 323.13° around z.
        Input.mousePosition = new Vector3(3, 4, 9);
        Play.Do(UI + "currentPlay_doubleClick");
        Assert.Equal(Quaternion.identity, main.tPlay[2].cannon.transform.rotation);

        Play.Do(UI + "currentPlay_locFish");
        Assert.Equal((true, "解锁"), (main.bAcanAllFire, Play.Get<UISprite>("UI Root/buttonLock").spriteName));
        Play.Do(UI + "currentPlay_doubleClick");
        Assert.Equal(323.13f, main.tPlay[2].cannon.transform.eulerAngles.z, 1);

        Play.Do(UI + "currentPlay_autoFire");
        Assert.Equal((true, "自动发炮"), (main.bAutoFire, Play.Get<UIButton>("UI Root/spriteAuto").normalSprite));
        Play.Do("wait 1");
        // After a second of auto fire, m_outGameTime equals Time.time, so auto fire keeps
        // restarting the idle clock that the idle test measures.
        Assert.Equal(Time.time, Play.Get<fishMainUI>("UI Root").m_outGameTime);

        Play.Do(UI + "currentPlay_fastSlowButton");
        // The first press turns fast fire off (fireSpace 0.5); the second turns it on again (0.2).
        Assert.Equal((false, "慢1", 0.5f), (main.bFastSlow, Play.Get<UISprite>("UI Root/buttonFastSlow").spriteName, main.tPlay[2].fireSpace));
        Play.Do(UI + "currentPlay_fastSlowButton");
        Assert.Equal((true, "快炮", 0.2f), (main.bFastSlow, Play.Get<UISprite>("UI Root/buttonFastSlow").spriteName, main.tPlay[2].fireSpace));
    }

    [Fact]
    public void TheButtonBarHidesAndTheMultiplierPanelToggles()
    {
        Enter();
        // Each press swaps which of tween_button_a and tween_button_b is active; showMulti toggles
        // showMultis.
        Play.Do(UI + "button_hiddenGuiButton");
        Assert.Equal((false, true), (Engine.Find("UI Root/tween_button_a").activeSelf, Engine.Find("UI Root/tween_button_b").activeSelf));
        Play.Do(UI + "button_hiddenGuiButton");
        Assert.Equal((true, false), (Engine.Find("UI Root/tween_button_a").activeSelf, Engine.Find("UI Root/tween_button_b").activeSelf));
        Play.Do(UI + "showMulti");
        Assert.True(Engine.Find("UI Root/showMultis").activeSelf);
        Play.Do(UI + "showMulti");
        Assert.False(Engine.Find("UI Root/showMultis").activeSelf);
    }

    [Fact]
    public void ExitLeavesTheSeatAndGoesBackToTheHall()
    {
        Enter();
        Play.Do(UI + "currentPlay_exit");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Seats == ""));
    }

    [Fact]
    public void AnIdlePlayerIsWarnedAt55sActingResetsItAndAt60sItExits()
    {
        var main = Enter();
        var ui = Play.Get<fishMainUI>("UI Root");
        // Past 57.2 idle seconds, the countdown text shows, followed by a system message.
        Assert.True(Play.Until(() => Time.time - ui.m_outGameTime > 57.2f));
        Assert.Equal("由于你长时间未操作 将于2秒后退出游戏", Play.Text("UI Root/outGameMessage"));
        Assert.True(Play.Until(() => Play.Text("UI Root/systemmessage") == "长时间未操作，即将退出游戏"));

        // Any action clears both messages and sendOnceMsg and restarts the idle clock: at 59.5 s
        // after it the scene is still the game, and only later does the player land in the hall
        // with the seat freed.
        Play.Do(UI + "currentPlay_addPower");
        Assert.Equal(("", false), (Play.Text("UI Root/outGameMessage"), main.sendOnceMsg));
        Assert.True(Play.Until(() => Play.Text("UI Root/systemmessage") == ""));
        Assert.True(Play.Until(() => Time.time - ui.m_outGameTime > 59.5f));
        Assert.Equal("game_fishfrog", Engine.SceneName);
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Seats == ""));
    }

    [Fact]
    public void ChatIsFilteredAndTheVolumeSlidersSetTheVolumes()
    {
        Enter();
        Play.Do("call \"UI Root/button_chat\" button_chat showChatPlane");
        Play.Do("type \"UI Root/chatPlane/input\" 不要用外挂");
        Play.Do("click \"UI Root/button_chat\"");
        // The line shows the sender's name in a color tag and the message with its tail replaced
        // by "**".
        Assert.Equal("lines=[[8bddfc]玩家一:[-] 不要用**]", ((IShown)Play.Get<UITextList>("UI Root/chatPlane/textList")).Shown);

        Play.Do("call \"UI Root/voiceMngr\" voiceMngr showButton");
        Play.Do("call \"UI Root/voiceMngr/setPlane/music_Slider\" UISlider set_value 0.5");
        Play.Do("call \"UI Root/voiceMngr/setPlane/voice_Slider\" UISlider set_value 0.25");
        Assert.Equal((0.5f, 0.25f), (MusicMngr.GetSingleton().volumes, MusicMngr.GetSingleton().voicees));
        // The slider values still hold in the MusicMngr singleton after the scene reloads.
        Play.Do("load game_fishfrog");
        Play.Do("wait 0.2");
        Assert.Equal((0.5f, 0.25f), (MusicMngr.GetSingleton().volumes, MusicMngr.GetSingleton().voicees));
    }

    [Fact]
    public void ATakenSeatSendsThePlayerBackAndABetOffTheTableComesBackAsItsMinimum()
    {
        Play.LogIn();
        // Seat 3 is already taken at the server, so loading the scene returns to the hall and the
        // seat keeps its occupant.
        lock (Server.Lock) Server.TablesOf(1)[0].seats[3] = "玩家二";
        Share.play_currentGame = playShareData.GAME_FISH_JINCHAN;
        (Share.play_currentTable, Share.play_currentSeat) = (1, 3);
        Play.Do("load game_fishfrog");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Assert.Equal("玩家二", Seats);

        var main = Enter();
        // 5000 is above the table's 1000 maximum; after it is sent, the bullet returns to 10, the
        // table's minimum.
        main.tPlay[2].updateBullet(5000);
        main.sendPlayChangeBet(5000);
        Assert.True(Play.Until(() => Bullet == "10"));
    }

    [Fact]
    public void AnotherPlayersBetShowsOnItsSeat()
    {
        Enter();
        // The second account talks the wire format directly: login fields, then a seat request,
        // then a bet of 300 that shows on tPlay4 with cannon1.
        Server.Accounts["13800000002"].token = "t2";
        using var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        peer.Connect(IPAddress.Loopback, Play.TcpPort);
        Send(peer, 37, 1, "13800000002", "t2", "玩家二");
        Send(peer, 27, 1, 1, 5);
        Assert.True(Play.Until(() => Seats.Contains("玩家二")));
        Send(peer, 34, 300);
        Assert.True(Play.Until(() => Play.Text("Main Camera/tPlay4/bullet") == "300"));
        Assert.Equal("cannon1", Play.Get<UISprite>("Main Camera/tPlay4/cannon").spriteName);
    }

    [Fact]
    public void TheInfoOfANewTableLeavesTheOtherTablesTheirOwnInTheHall()
    {
        Play.LogIn();
        LobbyTests.EnterHall(0);
        Assert.True(Play.Until(() => Share.table_info.Count == 3 && Engine.Find("Scroll View/All_corssSet/corssSet1/message/min") != null
            && Play.Text("Scroll View/All_corssSet/corssSet1/message/min") == "20"));
        // The pushed message carries one more table; afterwards the first two rows still show
        // minimums 10 and 20.
        lock (Server.Lock) server::GameServer.Hall.Sessions.Single(s => s.account?.acc == "13800000001").Send(49, 4, 40, 4000, 10, 400000, 20, 1, 200000);
        Assert.True(Play.Until(() => Share.table_info.Count == 4));
        Assert.Equal(("10", "20"), (Play.Text("Scroll View/All_corssSet/corssSet0/message/min"), Play.Text("Scroll View/All_corssSet/corssSet1/message/min")));
    }

    [Fact]
    public void TheSixLionHallTakesMoreThanEightTablesAndPagesLeftToATableWithAnUnseatedPlayer()
    {
        Play.LogIn();
        lock (Server.Lock)
        {
            var tables = Server.TablesOf(playShareData.GAME_FISH_LUCK_LION);
            // Adds tables 4 to 9, giving nine in all; tables[8] is table 9, minimum 90, with a
            // player at seat 0.
            for (int i = 4; i <= 9; i++)
                tables.Add(new server::GameServer.Table { id = i, minBet = 10 * i, maxBet = 1000 * i, addBet = 10, bossBet = 100000 * i, betTime = 20, scale = 1, limit = 50000 * i });
            tables[8].seats[0] = "玩家二";
        }
        LobbyTests.EnterHall(6);
        Assert.True(Play.Until(() => Play.Get<fishHall>("hallScene").bGetTableMessage && Share.play_setCount == 9 && Share.table_info.Count == 9));
        Play.Do("call hallScene fishHall sixLionLeft");
        // Paging left from the start reaches table 9, and the scene logs no errors.
        Assert.Equal(("第9桌", "最小押注:90"), (Play.Text("hallScene/sixLionName"), Play.Text("hallScene/sixLionMin")));
        Assert.Empty(Engine.Errors);
    }

    static void Send(Socket s, int id, params object[] fields)
    {
        // Writes the id, then each field in order as a string or an int; any field that is not a
        // string must be an int, or the cast throws.
        var m = new NetBitStream();
        m.WriteInt(id);
        foreach (var f in fields)
            if (f is string text) m.WriteString(text); else m.WriteInt((int)f);
        // The header is encoded only after every field is written, before the bytes go out.
        m.EncodeHeader();
        s.Send(m.BYTES);
    }
}
