/*
 * Drives the video-poker game scene and its hall login through the headless engine by sending
 * click and key commands to a Commands host and stepping frames with Run. The constructor and
 * Dispose reset the shared statics: Play, the network link, LibAlg's run config and player record,
 * and the payout table rows. Each test can therefore start from the same state even though every
 * engine test shares them. Helpers read labels and active flags by hierarchy path, and they read
 * the controlled player's private status by reflection. Round and WinningRound chain bet, deal,
 * hold and draw to reach a paying hand. The hall test starts an in-process server on free ports,
 * and the theory types hands with Hand alone.
 */
extern alias server;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GARSARA.Poker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, which these tests need because all of
/// them work on the same static engine and LibAlg state.
/// </summary>
[Collection("engine")]
public class AttTests : IDisposable
{
    /// <summary>
    /// Do treats any non-empty reply from Execute as a failed command, so a wrong path or key fails
    /// the test at once.
    /// </summary>
    readonly Commands host = new Commands();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test. Clearing
    /// the payout list keeps the rows found later limited to those of the scene the test loads.
    /// </summary>
    public AttTests()
    {
        Play.Reset();
        LibAlg.network.Disconnect();
        LibAlg.run = new AlgConf("");
        LibAlg.player = new PlayerRec(0);
        BlueboardNormal.Item.list.Clear();
    }

    /// <summary>
    /// Runs after each test and drops any connection the hall test opened, so the next test starts
    /// offline.
    /// </summary>
    public void Dispose()
    {
        LibAlg.network.Disconnect();
        Engine.Reset();
    }

    void Do(string line) => Assert.Equal("", host.Execute(line));

    /// <summary>
    /// Advances simulated time in 0.05 s frames. 0.2 s gives about four frames, and float
    /// accumulation may add one more. With network set, each frame also sleeps 5 ms of real time so
    /// that socket threads can deliver replies between frames.
    /// </summary>
    static void Run(float seconds, bool network = false)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Engine.Frame(0.05f);
            if (network) Thread.Sleep(5);
        }
    }

    static string Text(string path) => Engine.Find(path).GetComponent<UILabel>().text;
    static bool Active(string path) => Engine.Find(path) is GameObject g && g.activeInHierarchy;
    static ATT_Player Player => ATT_Player.underControlled;
    /// <summary>
    /// Reads the private mGameStatus field of the player under control. It throws if no player is
    /// under control, so it is used only once a game scene is loaded.
    /// </summary>
    static GameStatus Status => (GameStatus)typeof(ATT_Player).GetField("mGameStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Player);

    /// <summary>
    /// Binding to port 0 lets the OS choose an unused loopback port. The listener is stopped at
    /// once so that the server can bind that port number itself.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The game scene, entered with the credit a sit-down reply gives.</summary>
    void Game(int coin, int score)
    {
        // The credit is set before the scene loads so the scene starts showing these values. The
        // 0.2 s run lets its start-up finish before any input.
        LibAlg.player.coin = coin;
        LibAlg.player.score = score;
        Assert.True(Engine.LoadScene("game_ATT"));
        Run(0.2f);
    }

    /// <summary>Bets (K), deals (J), keeps the suggested holds and draws (J): the player's win.</summary>
    int Round()
    {
        Do("key K");
        Run(0.1f);
        Do("key J");
        Run(2f);
        // Fails the round unless the deal reached the hold stage within the 2 s run.
        Assert.Equal(GameStatus.OnceOpened, Status);
        Do("key J");
        Run(2f);
        return LibAlg.player.win;
    }

    int WinningRound()
    {
        // Plays up to 40 rounds. The 1.2 s pause after a losing round lets that round settle
        // before the next bet.
        for (int i = 0; i < 40; i++)
        {
            if (Round() > 0) return LibAlg.player.win;
            Run(1.2f);
        }
        throw new Exception("no win in 40 rounds");
    }

    [Fact]
    public void HallRegistersLogsInListsTablesAndSeats()
    {
        // The server and the client are pointed at the same pair of free ports. The finally block
        // restores the client's defaults so later tests see the usual ports.
        int hallPort = FreePort(), gamePort = FreePort();
        server::GameServer.Att.Start(hallPort, gamePort);
        LibAlg.hallPort = (ushort)hallPort;
        LibAlg.gamePort = (ushort)gamePort;
        try
        {
            Assert.True(Engine.LoadScene("ATTLogin"));
            Run(0.1f);
            // No user picked: the name is the address plus "User", a nickname the seed holds.
            Do("click Login/Regist");
            Assert.Equal("注册失败，昵称已被使用", Text("Login/Warning/Label"));
            Do("click Login/User1");
            Do("click Login/Regist");
            Assert.Equal("注册成功", Text("Login/Warning/Label"));
            Do("click Login/Regist");
            Assert.Equal("注册失败，用户名已被使用", Text("Login/Warning/Label"));

            Do("click Login/Login");
            Run(0.1f);
            Assert.Equal("ATTTable", Engine.SceneName);
            // Polls up to 100 network frames until the first table's seat button shows, which
            // means the table list has arrived from the server.
            for (int i = 0; i < 100 && Engine.Find("Hall/Table/ScrollView/UIWrapContent/0/Seat")?.activeSelf != true; i++) Run(0.05f, true);
            string name = LibAlg.run.id;
            Assert.EndsWith("User1", name);
            Assert.Equal(name, Text("Hall/Header/Nickname"));
            // A freshly registered user is shown 10000 coins in the header.
            Assert.Equal("10000", Text("Hall/Header/Coin"));
            string table = "Hall/Table/ScrollView/UIWrapContent/";
            // The server's seed marks table 3 as taken, so its sprite is the occupied one and its
            // seat button is hidden. Table 0 is free.
            Assert.Equal("有人座", Engine.Find(table + "3").GetComponent<UISprite>().spriteName);
            Assert.False(Active(table + "3/Seat"));
            Assert.Equal("没人座", Engine.Find(table + "0").GetComponent<UISprite>().spriteName);

            Do("click " + table + "0/Seat");
            for (int i = 0; i < 100 && Engine.SceneName != "game_ATT"; i++) Run(0.05f, true);
            Assert.Equal("game_ATT", Engine.SceneName);
            Assert.True(LibAlg.player.active);
            // The server records the seated user's name in seat 0.
            Assert.Equal(name, server::GameServer.Att.Seats[0]);
            Run(0.2f);
            Assert.Equal("10000", Text("ATT/UI/Global/UIDGetScore/Background/Coin"));

            // Reloading the table scene and pressing Back leads to the first scene in the build.
            Assert.True(Engine.LoadScene("ATTTable"));
            Run(0.1f);
            Do("click Hall/Header/Back");
            Run(0.1f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }
        finally
        {
            LibAlg.hallPort = 9000;
            LibAlg.gamePort = 9081;
        }
    }

    [Fact]
    public void ASeatInTheLobbysHallPlaysThePlayersScoreUnderHisName()
    {
        // Logs in and enters the lobby hall 11 through the lobby helpers, then waits for the first
        // seat entry to be filled before clicking its button.
        Play.LogIn();
        LobbyTests.EnterHall(11);
        Assert.True(Play.Until(() => Engine.Find("Scroll View/All_corssSet/corssSet0/message/min") != null));
        Play.Do("click \"Scroll View/All_corssSet/corssSet0/Label1/Button0\"");
        Assert.True(Play.Until(() => Engine.SceneName == "game_ATT"));
        Run(0.2f);
        Assert.Equal(("100000", "玩家一"), (Text("ATT/UI/Global/UIDGetScore/Background/Coin"), Text("ATT/UI/Global/UISetting/User/Name")));
        // Pull moves 100 of the credit into the playing score, so the player's score label reads
        // 100.
        Do("click ATT/UI/Global/UIDGetScore/Background/Pull");
        Run(0.1f);
        Assert.Equal("100", Text("ATT/UI/Player0/Score"));
    }

    [Fact]
    public void CreditExchangeAndSoundSettings()
    {
        Game(1000, 0);
        string dialog = "ATT/UI/Global/UIDGetScore/Background/";
        // Pull moves 100 from coin to score: 1000 coin and 0 score become 900 and 100. Push moves
        // the 100 back.
        Do("click " + dialog + "Pull");
        Run(0.1f);
        Assert.Equal("900", Text(dialog + "Coin"));
        Assert.Equal("100", Text(dialog + "Score"));
        Assert.Equal("100", Text("ATT/UI/Player0/Score"));
        Do("click " + dialog + "Push");
        Run(0.1f);
        Assert.Equal("1000", Text(dialog + "Coin"));
        Assert.Equal("0", Text(dialog + "Score"));

        // Opening the settings closes the credit dialog.
        Do("click ATT/UI/Global/UISetting/Set");
        Assert.False(Active("ATT/UI/Global/UIDGetScore"));
        // The BGM button mutes the music source, stores bgm=0 in PlayerPrefs and switches the
        // button to its closed sprite. A second click unmutes the music.
        Do("click ATT/UI/Global/UIDSetting/Background/BGM");
        Assert.False(LibAlg.run.bgm);
        Assert.True(AudioHandle.instance.audioA.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("bgm", 1));
        Assert.Equal("CloseSpr", Engine.Find("ATT/UI/Global/UIDSetting/Background/BGM").GetComponent<UI2DSprite>().sprite2D.name);
        Do("click ATT/UI/Global/UIDSetting/Background/SoundEffect");
        Assert.False(LibAlg.run.se);
        Assert.Equal(0, PlayerPrefs.GetInt("se", 1));
        Do("click ATT/UI/Global/UIDSetting/Background/BGM");
        Assert.False(AudioHandle.instance.audioA.mute);
    }

    [Fact]
    public void BetDealHoldDrawAndTheWinOnThePayoutTable()
    {
        Game(0, 1000);
        Do("key K");
        Run(0.1f);
        // Two presses of K leave a bet of 11, taken out of the score: 1000 − 11 = 989.
        Do("key K");
        Run(0.1f);
        Assert.Equal("11", Text("ATT/UI/Player0/Bet"));
        Assert.Equal("989", Text("ATT/UI/Player0/Score"));
        Do("key J");
        Run(2f);
        Assert.Equal(GameStatus.OnceOpened, Status);
        string normal = "ATT/Player/Player0/Normal/";
        var once = LibAlg.player.onceCard.ToArray();
        // The game pre-holds exactly the cards that Hand.GetHold suggests for the dealt hand.
        var suggested = new Hand().GetHold(once);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(PokerSprite.Instance.sprite[once[i]].name, Engine.Find(normal + "Poker" + i).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(suggested.Contains(once[i]), Player.pokers[i].isHold);
        }
        bool held0 = Player.pokers[0].isHold, held1 = Player.pokers[1].isHold;
        // Key Alpha0 and button HoldB1 toggle the holds of cards 0 and 1. Each is pressed twice,
        // so the draw uses the suggested holds again.
        Do("key Alpha0");
        Run(0.1f);
        Assert.NotEqual(held0, Player.pokers[0].isHold);
        Do("click ATT/UI/Controls/HoldB1");
        Assert.NotEqual(held1, Player.pokers[1].isHold);
        Do("key Alpha0");
        Run(0.1f);
        Do("click ATT/UI/Controls/HoldB1");
        var hold = Player.pokers.Select(p => p.isHold).ToArray();
        Do("key J");
        Run(2f);
        var twice = LibAlg.player.twiceCard;
        for (int i = 0; i < 5; i++)
        {
            // Held cards keep their positions in the drawn hand. Only cards that are not held may
            // change.
            if (hold[i]) Assert.Equal(once[i], twice[i]);
            Assert.Equal(PokerSprite.Instance.sprite[twice[i]].name, Engine.Find(normal + "Poker" + i).GetComponent<SpriteRenderer>().sprite.name);
        }
        var hand = new Hand();
        hand.GetHold(twice);
        Assert.Equal(hand.type, LibAlg.player.twiceType);
        Assert.Equal(LibAlg.player.win.ToString(), Text("ATT/UI/Player0/Win"));

        // A win lights its row and the odds column, with the hint and the row's fire.
        if (LibAlg.player.win == 0) { Run(1.2f); WinningRound(); }
        var type = LibAlg.player.twiceType;
        // FiveBars has no row of its own and lights the FiveOfAKind row. The odds value 0, 1 or 2
        // picks the small, middle or big column.
        var row = BlueboardNormal.Item.list.First(x => x.type == (type == CardType.FiveBars ? CardType.FiveOfAKind : type));
        var cell = new[] { row.small, row.middle, row.big }[LibAlg.player.odds];
        Assert.Equal(Color.yellow, row.content.color);
        Assert.Equal(Color.yellow, cell.color);
        // Below FourOfAKind, the lit cell's text is the exact amount won.
        if (type < CardType.FourOfAKind) Assert.Equal(cell.text, LibAlg.player.win.ToString());
        Assert.True(Active("ATT/UI/Player0/UIWInHint"));
        Assert.StartsWith("win", Engine.Find("ATT/UI/Player0/UIWInHint").GetComponent<UISprite>().spriteName);
        // Exactly one of the fire effect's children is active: the one for the winning row.
        Assert.Single(Engine.Find("ATT/UI/UIEfftect/PointsFire").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        Assert.True(Active("ATT/Player/Player0/Normal/Panel/GetOrDouble"));
    }

    [Fact]
    public void CollectDoubleBurstAndAutoPlay()
    {
        Game(0, 100000);
        int win = WinningRound();
        long score = LibAlg.player.score;
        // H collects the win. The score value rises by the full win at once, while the Win label
        // counts down. After 0.3 s the label is partway, and after 10 s it reads 0.
        Do("key H");
        Run(0.1f);
        Assert.Equal(score + win, LibAlg.player.score);
        Run(0.2f);
        int shown = int.Parse(Text("ATT/UI/Player0/Win"));
        Assert.InRange(shown, 1, win - 1);
        Run(10f);
        Assert.Equal("0", Text("ATT/UI/Player0/Win"));
        Assert.Equal((score + win).ToString(), Text("ATT/UI/Player0/Score"));
        Assert.True(Active("ATT/Player/Player0/Logo"));

        // Double until five guesses in a row are right (a 7 loses either guess).
        var pending = typeof(LocalTest).GetField("mDouCard", BindingFlags.NonPublic | BindingFlags.Instance);
        // A wrong guess sets win to 0. The outer loop then plays a new winning round, and it ends
        // only when five doubles in a row have kept a win.
        for (int tries = 0; Player.doubleTimes < 5 || LibAlg.player.win == 0; tries++)
        {
            Assert.True(tries < 40, "no fifth double");
            Run(1.2f);
            win = WinningRound();
            while (LibAlg.player.win > 0 && Player.doubleTimes < 5)
            {
                Do("key T");
                Run(0.2f);
                Assert.True(Active("ATT/Player/Player0/Double"));
                int card = (int)pending.GetValue(LocalTest.instence);
                Do(card % 13 < 6 ? "key U" : "key Y");
                Run(1.2f);
            }
        }
        // Each right guess doubles the win, so five of them give 2^5 = 32 times the round's win.
        Assert.Equal(win * 32, LibAlg.player.win);
        Assert.True(Active("ATT/UI/Player0/BlueBoardDouble/Show4"));
        Assert.True(Active("ATT/UI/UIEfftect/FireBig"));
        score = LibAlg.player.score;
        Run(3f);
        Assert.Equal(score + win * 32, LibAlg.player.score);

        // Auto play deals and draws by itself; a big win's fireworks pause it for 10 s.
        Run(12f);
        int deals = 0;
        // Counts deals through LibAlg's static deal event. At least 3 deals in 60 s show that auto
        // play keeps dealing without input.
        LibAlg.onOnceCard += () => deals++;
        Do("click ATT/UI/Controls/Auto");
        Run(1f);
        Assert.True(Player.dealCommand.isAuto);
        Run(60f);
        Assert.True(deals >= 3, "auto play dealt " + deals);
    }

    [Fact]
    public void TheAutoButtonShowsWhetherAutoPlayIsOn()
    {
        Game(0, 0);
        var image = Engine.Find("ATT/UI/Controls/Auto").GetComponent<UnityEngine.UI.Image>();
        Assert.Equal("notAuto", image.sprite.name);
        Do("click ATT/UI/Controls/Auto");
        Run(0.1f);
        Assert.Equal("auto", image.sprite.name);
    }

    [Fact]
    public void ExitRequestsTheLobbysExitScene()
    {
        Game(500, 300);
        Do("click ATT/UI/Global/UISetting/Back");
        Assert.True(Active("ATT/UI/Global/UIDBack"));
        // The exit returns the score to the coin (500 + 300 = 800) before the lobby's exit scene
        // loads, and that scene then leads to the hall with no engine errors.
        Do("click ATT/UI/Global/UIDBack/Background/Ok");
        Engine.Frame(0.02f);
        Assert.Equal("exitGame", Engine.SceneName);
        Assert.Equal(800, LibAlg.player.coin);
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Play.Frame();
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(CardType.FiveBars, 52, 53, 54, 55, 56)]
    [InlineData(CardType.RoyalFlush, 9, 10, 11, 12, 52)]
    [InlineData(CardType.RoyalFlush, 13, 22, 23, 24, 25)]
    [InlineData(CardType.FiveOfAKind, 6, 19, 32, 45, 52)]
    [InlineData(CardType.FiveOfAKind, 52, 53, 54, 55, 2)]
    [InlineData(CardType.FourOfAKind, 52, 53, 54, 1, 10)]
    [InlineData(CardType.FourOfAKind, 52, 53, 54, 1, 16)]
    [InlineData(CardType.StrFlush, 17, 18, 20, 21, 52)]
    [InlineData(CardType.FourOfAKind, 8, 21, 34, 52, 40)]
    [InlineData(CardType.FullHouse, 2, 15, 7, 20, 52)]
    [InlineData(CardType.FullHouse, 4, 17, 30, 12, 25)]
    [InlineData(CardType.Flush, 27, 30, 34, 36, 52)]
    [InlineData(CardType.Straight, 3, 17, 31, 45, 52)]
    [InlineData(CardType.ThrOfAKind, 11, 24, 52, 1, 42)]
    [InlineData(CardType.TwoPairs, 3, 16, 10, 23, 47)]
    [InlineData(CardType.SevBetter, 10, 52, 15, 31, 47)]
    [InlineData(CardType.SevBetter, 9, 22, 27, 42, 6)]
    [InlineData(CardType.Disorder, 8, 21, 27, 42, 6)]
    public void HandTypesWithKingsWild(CardType type, int c0, int c1, int c2, int c3, int c4)
    {
        // Each row gives the expected type and five card bytes. Every type except Disorder must
        // also come with a non-empty suggested hold.
        var hand = new Hand();
        var hold = hand.GetHold(new[] { (byte)c0, (byte)c1, (byte)c2, (byte)c3, (byte)c4 });
        Assert.Equal(type, hand.type);
        if (type != CardType.Disorder) Assert.NotEmpty(hold);
    }
}
