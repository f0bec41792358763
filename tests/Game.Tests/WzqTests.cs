/*
 * Five-in-a-row tests pair player one, driven through the scene by the Play harness, with player
 * two, a Rival speaking the game's messages over a plain TCP connection to the test server. Each
 * message is an int id followed by int or string fields in a NetBitStream. The Rival's background
 * thread collects what it receives, and Wait runs game frames until a message with the asked id
 * arrives, then removes and returns it. Sit comes first, then a Rival, then Start to ready both
 * players; MyStone and RivalStone must then alternate as the dealt colours give, black moving
 * first.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityNetwork;
using Xunit;
using Hall = server::GameServer.Hall;
using Server = server::GameServer.Server;

/// <summary>
/// Five-in-a-row: player one in game_WZQ at table 1 seat 1, against player two at seat 2 as a raw
/// TCP client speaking WZQ_Network's messages.
/// </summary>
[Collection("engine")]
public class WzqTests
{
    static playShareData Share => playShareData.getInstance();
    static bool Shown(string path) => Engine.Find(path)?.activeInHierarchy == true;
    static string Sprite(string path) => Play.Get<UISprite>(path).spriteName;
    /// <summary>
    /// Read under Server.Lock because the server changes account scores while the game runs.
    /// </summary>
    static int Score(string acc) { lock (Server.Lock) return Server.Accounts[acc].score; }
    /// <summary>
    /// Only active stones count, since GetComponentsInChildren skips inactive objects by default;
    /// the sprite name picks the colour.
    /// </summary>
    static UISprite[] Stones(string sprite) =>
        Engine.Find("Board").GetComponentsInChildren<UISprite>().Where(s => s.spriteName == sprite).ToArray();

    sealed class Rival : IDisposable
    {
        readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        /// <summary>
        /// Filled by the reader thread and drained by Wait on the test thread, so both touch it
        /// only under lock(got).
        /// </summary>
        readonly List<(int id, NetBitStream m)> got = new List<(int, NetBitStream)>();

        public Rival()
        {
            // The token is set on the server before connecting so the login message 10 with
            // "rival" is accepted.
            lock (Server.Lock) Server.Accounts["13800000002"].token = "rival";
            socket.Connect(IPAddress.Loopback, Play.TcpPort);
            // A separate thread reads so the test thread can keep running game frames;
            // IsBackground lets the process exit while it is blocked in Receive.
            new Thread(Read) { IsBackground = true }.Start();
            Send(10, "13800000002", "rival");
            // 1509 carries 15, 1, 2: the game number whose tables TablesOf(15) lists, table 1 and
            // seat 2.
            Send(1509, 15, 1, 2);
        }

        public void Send(int id, params object[] fields)
        {
            // Fields follow the id in order: strings through WriteString, anything else cast to
            // int, so a field of another type throws InvalidCastException. EncodeHeader fills the
            // header before the bytes are sent.
            var s = new NetBitStream();
            s.WriteInt(id);
            foreach (var f in fields)
                if (f is string text) s.WriteString(text); else s.WriteInt((int)f);
            s.EncodeHeader();
            socket.Send(s.BYTES);
        }

        void Read()
        {
            // When the socket closes or fails, Fill throws and the empty catch ends the thread.
            try
            {
                var header = new byte[NetBitStream.HEADER];
                while (true)
                {
                    Fill(header);
                    // The first four header bytes give the body length, most significant first:
                    // bytes 0, 0, 1, 4 mean 260 body bytes.
                    var body = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
                    Fill(body);
                    var m = new NetBitStream();
                    m.BeginRead(new NetPacket(body), out int id);
                    lock (got) got.Add((id, m));
                }
            }
            catch (Exception) { }
        }

        void Fill(byte[] buffer)
        {
            // Receive may return fewer bytes than asked, so the loop keeps reading at offset n
            // until the buffer is full; a return of 0 means the peer closed and becomes a
            // SocketException.
            for (int n = 0, r; n < buffer.Length; n += r)
                if ((r = socket.Receive(buffer, n, buffer.Length - n, SocketFlags.None)) <= 0) throw new SocketException();
        }

        /// <summary>Runs the game until a message of this id reached the rival; returns its ints.</summary>
        public int[] Wait(int id)
        {
            NetBitStream found = null;
            // Only the first message with this id is taken; others stay queued, in arrival order,
            // for later Waits.
            Assert.True(Play.Until(() =>
            {
                lock (got)
                {
                    int i = got.FindIndex(x => x.id == id);
                    if (i >= 0) { found = got[i].m; got.RemoveAt(i); }
                    return found != null;
                }
            }), "the rival got no " + id);
            var ints = new List<int>();
            // Ints are read until ReadInt runs past the end and throws IndexOutOfRangeException; a
            // message with no fields gives an empty array.
            try { while (true) { found.ReadInt(out int v); ints.Add(v); } }
            catch (IndexOutOfRangeException) { }
            return ints.ToArray();
        }

        /// <summary>
        /// Closing the socket makes the reader's Receive fail, which ends its thread.
        /// </summary>
        public void Dispose() => socket.Close();
    }

    /// <summary>Player one (with this score) sits at table 1 seat 1 and gets the ready prompt.</summary>
    static void Sit(int score = 100000)
    {
        Play.LogIn();
        // The score is set under the lock before the scene loads so the game shows it.
        lock (Server.Lock) Server.Accounts["13800000001"].score = score;
        Share.play_currentGame = playShareData.GAME_FISH_WZQ;
        Share.play_currentTable = 1;
        Share.play_currentSeat = 1;
        Play.Do("load game_WZQ");
        // The ready button showing marks the seat as taken and the scene ready for a bet.
        Assert.True(Play.Until(() => Shown("Hint/HintButton")));
    }

    /// <summary>The rival gets ready, then player one with the same bet; true when player one plays black.</summary>
    static bool Start(Rival rival, int bet = 500)
    {
        // The rival readies first; player one then types the same bet, and Play.Do returns an
        // empty string when the click goes through.
        rival.Send(1501, bet);
        Assert.True(Play.Until(() => Shown("Info/RivalReady")));
        Play.Do("type Info/MyBet " + bet);
        Assert.Equal("", Play.Do("click Hint/HintButton"));
        // The first int of the start message 1502 is 1 when player one plays black.
        bool black = rival.Wait(1502)[0] == 1;
        Assert.True(Play.Until(() => Play.Get<WZQ_Root>("Root").gameState == WZQ_Root.GameState.Playing));
        // The start banner takes 1.5 s to go; its reset would hide the next ready button.
        Play.Do("wait 1.5");
        return black;
    }

    static void MyStone(Rival rival, int x, int y)
    {
        Assert.True(Shown("Board/ChessGrid"));
        // Cells are numbered y * 15 + x on the 15-wide grid, so (3, 7) is cell 108; the rival must
        // receive the stone's x and y as the first two fields of 1503.
        Assert.Equal("", Play.Do("click Board/ChessGrid/#" + (y * 15 + x)));
        Assert.Equal(new[] { x, y }, rival.Wait(1503).Take(2));
        // The grid hides when the turn passes; after a winning stone the board's isEnd is set
        // instead.
        Assert.True(Play.Until(() => !Shown("Board/ChessGrid") || Play.Get<WZQ_ChessboardControl>("Board").isEnd));
    }

    static void RivalStone(Rival rival, int x, int y)
    {
        // The rival also receives its own stone back as 1503; taking it here keeps a later
        // Wait(1503) from returning the wrong stone.
        rival.Send(1503, x, y);
        rival.Wait(1503);
        Assert.True(Play.Until(() => Shown("Board/ChessGrid")));
        // The cells start listening a frame after the grid shows.
        Play.Frame();
    }

    static void Menu()
    {
        // The menu button toggles, so it is clicked only while the menu is closed.
        if (!Shown("Button/MenutButton/MenutBG")) Play.Do("click Button/MenutButton");
    }

    [Fact]
    public void ReadyWithABetThenTheRivalComesAndTheGameStartsWithAColourAndATurn()
    {
        Sit();
        Assert.Equal(("玩家一", "100000", "空缺"), (Play.Text("Info/MyName"), Play.Text("Info/MyScore"), Sprite("Info/RivalHead")));
        Assert.Equal(("请下注", "10"), (Play.Text("Info/BetHint"), Play.Get<UIInput>("Info/MyBet").value));
        // Player one readies first with 700 and waits for a mate with the bet locked.
        Play.Do("type Info/MyBet 700");
        Play.Do("click Hint/HintButton");
        Assert.True(Play.Until(() => Shown("Hint/WaitMate")));
        Assert.False(Shown("Hint/HintButton"));
        Assert.True(Shown("Info/MyReady") && Shown("Button/DisableBet"));
        Assert.Equal("已设置下注", Play.Text("Info/BetHint"));

        using var rival = new Rival();
        Assert.Equal(new[] { 1, 1 }, rival.Wait(1501));
        Assert.True(Play.Until(() => Play.Text("Info/RivalName") == "玩家二"));
        Assert.Equal(("50000", "头像"), (Play.Text("Info/RivalScore"), Sprite("Info/RivalHead")));
        // The rival readies with 500; the game starts at 500, replacing the 700 typed earlier, as
        // the bet box shows.
        rival.Send(1501, 500);
        Assert.True(Play.Until(() => Play.Get<WZQ_Root>("Root").gameState == WZQ_Root.GameState.Playing));
        Assert.True(Shown("Hint/StartPlayGame"));
        int[] start = rival.Wait(1502);
        bool black = start[0] == 1;
        // 1502 also carries the bet 500 and 30, the turn length the draw test restores
        // Hall.WzqTurnSeconds to.
        Assert.Equal(new[] { 500, 30 }, start.Skip(1));
        Assert.Equal("500", Play.Get<UIInput>("Info/MyBet").value);
        // Black moves first, so the grid and the turn timer show only on black's side at the
        // start.
        Assert.Equal((black ? "黑棋标志" : "白棋标志", black), (Sprite("Info/MyChess"), Shown("Board/ChessGrid")));
        Assert.Equal((black, !black), (Shown("Info/MyPlayDownTime"), Shown("Info/RivalPlayDownTime")));
        Assert.False(Shown("Hint/WaitMate") || Shown("Info/MyReady"));
    }

    [Fact]
    public void StonesGoInTurnAndFiveInARowWinsBlinksAndMovesTheScoresByTheBet()
    {
        Sit();
        using var rival = new Rival();
        bool black = Start(rival);
        string mine = black ? "黑棋子" : "白棋子";
        // The rival spreads its stones; player one lays a row from (3, 7) to (7, 7).
        for (int i = 0; i < 5; i++)
        {
            // As white, player one waits for the rival's stone each round; the rival's stones land
            // two apart along y 0, so they never form a row.
            if (!black) RivalStone(rival, 2 * i, 0);
            if (i == 0)
            {
                // The stone follows the finger in my colour before it is sent.
                var cell = Engine.Find("Board/ChessGrid").transform.GetChild(108).gameObject;
                cell.SendMessage("OnPress", true);
                var board = Engine.Find("Board").transform;
                Assert.Equal(mine + "2", board.GetChild(board.childCount - 1).GetComponent<UISprite>().spriteName);
                cell.SendMessage("OnPress", false);
                Assert.Equal(new[] { 3, 7, black ? 1 : 0 }, rival.Wait(1503));
                Assert.True(Play.Until(() => !Shown("Board/ChessGrid")));
                // Once the turn passes the grid is hidden, so a click on cell 109 is refused with
                // this message.
                Assert.Equal("not active: BoradCollider(Clone)\n", Play.Do("click Board/ChessGrid/#109"));
            }
            else if (i < 4) MyStone(rival, 3 + i, 7);
            else Play.Do("click Board/ChessGrid/#112");
            // The fifth stone, cell 112 at (7, 7), is clicked without waiting on 1503, and as
            // black the rival answers only the first four stones.
            if (black && i < 4) RivalStone(rival, 2 * i, 0);
        }
        // The row blinks.
        Assert.True(Play.Until(() => Stones(mine).Length == 5 && Stones(mine).All(s => s.color.a < 1)));
        // The win reaches the rival as 1504 with the bet; the scores move 500 each way from 100000
        // and 50000.
        Assert.Equal(new[] { 500 }, rival.Wait(1504));
        Assert.True(Play.Until(() => Shown("Hint/WinHint")));
        Assert.Equal("+500", Play.Text("Hint/WinHint/Score"));
        Assert.False(Shown("Hint/WinHint/RivalGiveLoes") || Shown("Hint/WinHint/RivalTimeOut"));
        Assert.Equal(("100500", "49500"), (Play.Text("Info/MyScore"), Play.Text("Info/RivalScore")));
        Assert.Equal((100500, 49500), (Score("13800000001"), Score("13800000002")));
    }

    [Fact]
    public void DrawsAreOfferedAndAnsweredAConcessionLosesAndSoDoesTheTurnTimer()
    {
        Sit();
        using var rival = new Rival();
        // If player one is white, one rival stone hands over the turn, so the draw offer starts on
        // player one's turn.
        if (!Start(rival)) RivalStone(rival, 0, 0);
        Menu();
        Play.Do("click Button/MenutButton/MenutBG/PeaceButton");
        Play.Do("click Button/IsPeace/OkButton");
        // The rival receives the draw offer 1506 and refuses it with 1507 and 0.
        rival.Wait(1506);
        rival.Send(1507, 0);
        Assert.True(Play.Until(() => Shown("Button/RivalDisagreePeace")));
        Play.Do("click Button/RivalDisagreePeace/OkButton");
        // Now the rival offers a draw; player one accepts, the rival gets 1508, and no score
        // moves.
        rival.Send(1506);
        Assert.True(Play.Until(() => Shown("Button/RivalPeace")));
        Play.Do("click Button/RivalPeace/OkButton");
        rival.Wait(1508);
        Assert.True(Play.Until(() => Shown("Hint/PeaceHint")));
        Assert.Equal((100000, "100000"), (Score("13800000001"), Play.Text("Info/MyScore")));

        Play.Do("click Hint/PeaceHint/OKButton");
        Start(rival);
        Menu();
        Play.Do("click Button/MenutButton/MenutBG/GiveLowButton");
        Play.Do("click Button/IsGiveLow/OkButton");
        // A concession sends the rival 1505 with 1 and the bet 500.
        Assert.Equal(new[] { 1, 500 }, rival.Wait(1505));
        Assert.True(Play.Until(() => Shown("Hint/LowHint")));
        Assert.Equal(("-500", false), (Play.Text("Hint/LowHint/Score"), Shown("Hint/LowHint/TimeOutLoes")));

        Play.Do("click Hint/LowHint/OKButton");
        // A one-second turn lets player one's timer run out; the finally restores 30 so a failing
        // assertion cannot leave later tests with the short timer.
        Hall.WzqTurnSeconds = 1;
        try
        {
            if (!Start(rival)) RivalStone(rival, 0, 0);
            Assert.Equal(new[] { 1, 500 }, rival.Wait(1510));
        }
        finally { Hall.WzqTurnSeconds = 30; }
        Assert.True(Play.Until(() => Shown("Hint/LowHint/TimeOutLoes")));
        // 99000 = 100000 − 500 − 500 after the concession and the timeout; the rival gains the
        // same 1000.
        Assert.Equal(("-500", "99000"), (Play.Text("Hint/LowHint/Score"), Play.Text("Info/MyScore")));
        Assert.Equal((99000, 51000), (Score("13800000001"), Score("13800000002")));
    }

    [Fact]
    public void AfterAGameTheBoardClearsForTheNextAndTheSettingsSoundExplanationAndMenuToggle()
    {
        Sit();
        using var rival = new Rival();
        if (Start(rival)) MyStone(rival, 7, 7);
        else RivalStone(rival, 7, 7);
        // A 1505 with no fields from the rival concedes, so player one wins 500 and shows 100500
        // afterwards.
        rival.Send(1505);
        Assert.True(Play.Until(() => Shown("Hint/WinHint/RivalGiveLoes")));
        Play.Do("click Hint/WinHint/OKButton");
        // After OK the board waits for a new ready with its countdown; one more frame passes
        // before checking that no stone remains.
        Assert.True(Play.Until(() => Shown("Hint/WaitReady") && Shown("Info/MyReadyDownTime")));
        Play.Frame();
        Assert.Null(Engine.Find("Board/Chess(Clone)"));
        Assert.Equal((false, "请下注", "100500"), (Shown("Button/DisableBet"), Play.Text("Info/BetHint"), Play.Text("Info/MyScore")));
        Start(rival);

        Play.Do("click Button/SetButton");
        Assert.True(Shown("Button/SetButton/SetBG"));
        Play.Do("click Button/SetButton/SetBG/SoundSetButton");
        var sounds = Engine.Find("Root").GetComponents<AudioSource>();
        // The sound button mutes every AudioSource on Root and swaps its sprite; a second click
        // unmutes them all.
        Assert.Equal(("声音关", true), (Play.Get<UIButton>("Button/SetButton/SetBG/SoundSetButton").normalSprite, sounds.All(s => s.mute)));
        Play.Do("click Button/SetButton/SetBG/SoundSetButton");
        Assert.Equal(("声音开", false), (Play.Get<UIButton>("Button/SetButton/SetBG/SoundSetButton").normalSprite, sounds.Any(s => s.mute)));
        Play.Do("click Button/SetButton/SetBG/ExplainButton");
        Assert.True(Shown("Hint/Explain"));
        Play.Do("click Hint/Explain/CloseButton");
        Assert.False(Shown("Hint/Explain"));
        Play.Do("click Button/SetButton");
        Assert.False(Shown("Button/SetButton/SetBG"));

        Play.Do("click Button/MenutButton");
        // The menu button toggles its panel and its sprite together.
        Assert.Equal((true, "菜单2"), (Shown("Button/MenutButton/MenutBG"), Play.Get<UIButton>("Button/MenutButton").normalSprite));
        Play.Do("click Button/MenutButton");
        Assert.Equal((false, "菜单"), (Shown("Button/MenutButton/MenutBG"), Play.Get<UIButton>("Button/MenutButton").normalSprite));
    }

    [Fact]
    public void TooLittleScoreForTheTableIsRefusedAndTheReadyButtonComesBack()
    {
        Sit(5);
        // With only 5 to its name, the bet box shows 5 rather than the default 10.
        Assert.Equal(("5", "5"), (Play.Text("Info/MyScore"), Play.Get<UIInput>("Info/MyBet").value));
        Play.Do("click Hint/HintButton");
        // Readying is refused with the LackScore panel; its OK brings back the ready button.
        Assert.True(Play.Until(() => Shown("Button/LackScore")));
        Assert.False(Shown("Hint/WaitMate") || Shown("Hint/HintButton"));
        Play.Do("click Button/LackScore/OkButton");
        Assert.True(Shown("Hint/HintButton") && !Shown("Button/LackScore"));
    }

    [Fact]
    public void ASeatInTheHallOpensTheGameAndReturnLeavesToTheHallConcedingTheGame()
    {
        Play.LogIn();
        // The first pick downloads the game, the second opens its hall.
        Play.Do("call selectGame selectGame onclck 14");
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject14") == 1));
        Play.Do("call selectGame selectGame onclck 14");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Assert.True(Play.Until(() => Play.Get<fishHall>("hallScene").bGetTableMessage));
        // The quoted path holds a space; Button0 of the first row takes a seat and opens game_WZQ.
        Play.Do("click \"Scroll View/All_corssSet/corssSet0/Label1/Button0\"");
        Assert.True(Play.Until(() => Engine.SceneName == "game_WZQ" && Shown("Hint/HintButton")));
        using var rival = new Rival();
        Start(rival);
        // Player one holds key 1 in the seats of game 15's first table.
        lock (Server.Lock) Assert.Equal("玩家一", Server.TablesOf(15)[0].seats[1]);

        Play.Do("click Button/SetButton");
        // Leaving mid-game concedes: the rival gets 1505 with 1 and 500, then a 1509, seat 1 is
        // freed, and the scores move 500 each way.
        Play.Do("click Button/SetButton/SetBG/ReturnButton");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene"));
        Assert.Equal(new[] { 1, 500 }, rival.Wait(1505));
        rival.Wait(1509);
        lock (Server.Lock) Assert.False(Server.TablesOf(15)[0].seats.ContainsKey(1));
        Assert.Equal((99500, 50500), (Score("13800000001"), Score("13800000002")));
    }

    [Fact]
    public void FiveInARowWinsAcrossDownAndAlongBothDiagonalsButFourOrABrokenRowDoesNotAndAPressShowsMyColour()
    {
        Sit();
        // The board and its data are driven directly, with no rival.
        var board = Play.Get<WZQ_ChessboardControl>("Board");
        var data = Play.Get<WZQ_Data>("Root");
        // Player one holds black here (the board's first colour).
        board.SetPlayChess(true);
        Play.Frame();
        // Pressing cell 0 shows a black stone.
        Engine.Find("Board/ChessGrid").transform.GetChild(0).gameObject.SendMessage("OnPress", true);
        Assert.Equal("黑棋子2", Play.Get<UISprite>("Board/Chess(Clone)").spriteName);
        foreach (var (dx, dy) in new[] { (1, 0), (0, 1), (1, 1), (1, -1) })
            foreach (bool black in new[] { true, false })
            {
                // ChessReser clears the board, and a frame passes before new stones are added.
                board.ChessReser();
                Play.Frame();
                // Offsets 0, 1, 2 and 4 from (5, 7) leave a gap at 3, and an opposite stone sits
                // just before the row, at (4, 8) for direction (1, −1); four with a gap must not
                // end the game.
                foreach (int i in new[] { 0, 1, 2, 4 }) board.AddChess(5 + i * dx, 7 + i * dy, black);
                board.AddChess(5 - dx, 7 - dy, !black);
                board.CheckWin();
                Assert.False(board.isEnd);
                // Filling offset 3 completes five from (5, 7), for (1, −1) the cells (5, 7) to (9,
                // 3), all inside the 15 × 15 board.
                board.AddChess(5 + 3 * dx, 7 + 3 * dy, black);
                board.CheckWin();
                // Only a black row is player one's win.
                Assert.Equal((true, black), (board.isEnd, data.isWin));
            }
    }
}
