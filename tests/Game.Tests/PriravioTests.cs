/*
 * Plays the game_PRIRAVIO betting wheel (game 9) round by round against the server's first table
 * of that game. Enter logs in, sets the server's draw timing and the player's score, loads the
 * scene at table 1, seat 1 and waits for the bet phase. A round then runs in a fixed order: bets
 * through host calls, Draw to set the server's next slots and end betting, and NextRound to let
 * the results close and cut the draw phase short. Most checks compare the scene's labels with the
 * server's account fields, and values that change on the server are awaited with Play.Until.
 */
extern alias server;
using System.Linq;
using PRIRAVIO;
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;
using Xunit;
using Hall = server::GameServer.Hall;
using Server = server::GameServer.Server;

[Collection("engine")]
public class PriravioTests
{
    /// <summary>
    /// The account Play.LogIn uses by default, whose server balance the tests set and check.
    /// </summary>
    const string Acc = "13800000001";
    static playShareData Share => playShareData.getInstance();
    static PRIRAVIO_SceneManager Scene => PRIRAVIO_SceneManager.instance;
    static PRIRAVIO_CenterOBJ Wheel => PRIRAVIO_CenterOBJ.instance;
    /// <summary>
    /// Read under the server's lock. Table 1 in Enter is index 0 of the server's list.
    /// </summary>
    static server::GameServer.Table Table1 { get { lock (Server.Lock) return Server.TablesOf(9)[0]; } }

    static string Text(string name) => Play.Get<Text>("PRIRAVIO/" + name).text;
    static bool Shown(string name) => Engine.Find("PRIRAVIO/" + name).activeSelf;
    static void Do(string method) => Play.Do("call PRIRAVIO PRIRAVIO_SceneManager " + method);
    /// <summary>
    /// The bet phase counts as shown only once the scene is loaded, the bet panel is on, the scene
    /// flag is set and the countdown has text.
    /// </summary>
    static bool BetPhase() => Engine.SceneName == "game_PRIRAVIO" && Shown("yazhuPanel") && Scene.isYazhu && Text("timeCounterViewText") != "";

    /// <summary>Logs in and sits at table 1, seat 1 of the game, as the hall's seat does, until the bet phase shows.</summary>
    static void Enter(int score = 100000)
    {
        Play.LogIn();
        // A long draw phase and no queued slots, so nothing advances until Draw and NextRound step
        // in.
        Hall.PriravioDrawSeconds = 40;
        Hall.PriravioNextDraw = null;
        // Set before the scene loads, so the player's score is shown from the start.
        Server.Accounts[Acc].score = score;
        Share.play_currentGame = 9;
        Share.play_currentTable = 1;
        Share.play_currentSeat = 1;
        Play.Do("load game_PRIRAVIO");
        Assert.True(Play.Until(BetPhase));
    }

    /// <summary>Ends the bet phase on these slots and waits for the result panel.</summary>
    static void Draw(params int[] slots)
    {
        // The slots are queued first, then the bet time is zeroed to end betting. The time goes
        // back to 20 once the client has left the bet phase, for the next round.
        Hall.PriravioNextDraw = slots;
        Table1.betTime = 0;
        Assert.True(Play.Until(() => !Scene.isYazhu));
        Table1.betTime = 20;
        Assert.True(Play.Until(() => Shown("kaijiangPanel")));
    }

    /// <summary>Lets the result panel close, then ends the draw phase and waits for the next bet phase.</summary>
    static void NextRound()
    {
        Assert.True(Play.Until(() => !Shown("kaijiangPanel")));
        // A draw time of 0 ends the draw phase at once. It is put back to 40 so that the next
        // round waits for Draw again.
        Hall.PriravioDrawSeconds = 0;
        Assert.True(Play.Until(BetPhase));
        Hall.PriravioDrawSeconds = 40;
    }

    [Fact]
    public void ASeatInTheHallOpensTheGameWithThePlayersNameScoreAndCaijin()
    {
        Play.LogIn();
        Table1.seats[3] = "玩家二";
        Play.Do("call selectGame selectGame onclck 8");
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject8") == 1));
        Play.Do("call selectGame selectGame onclck 8");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Get<fishHall>("hallScene").bGetTableMessage));
        Play.Do("click \"Scroll View/All_corssSet/corssSet0/Label1/Button0\"");
        // The hall's first table at seat 3 shows up in the game as name slot 2, and empty slots
        // are blank.
        Assert.True(Play.Until(() => Engine.SceneName == "game_PRIRAVIO" && Text("playerNameTexts2") == "玩家二"));
        Assert.Equal(("玩家一", "100000", "10000"), (Text("currentUserNameText"), Text("currentUserScoreText"), Text("currentUserCaijinText")));
        Assert.Equal(new[] { "玩家一", "", "玩家二", "", "", "" }, Enumerable.Range(0, 6).Select(i => Text("playerNameTexts" + i)));
        Assert.Equal("nullPlayerHeadPot", Play.Get<Image>("PRIRAVIO/playerNameRenderers1").sprite.name);
        // The table's id and bet limits are taken from the server when the table is entered.
        Assert.Equal((1, 10, 1000), (AppConst.tableID, AppConst.minBet, AppConst.maxBet));
    }

    [Fact]
    public void TheBetPhaseCountsDownAndTakesBetsReBetsAndClearsThem()
    {
        Enter();
        Assert.Equal("50", Text("AnimalTimeTexts9"));
        Do("changeScoreBase 100");
        Do("yazhuByID 3");
        Do("yazhuByID 3");
        // Two bets of 100 on spot 3. The server's total and balance catch up asynchronously, so
        // they are awaited.
        Assert.Equal(("200", "99800"), (Text("AnimalScoreTexts3"), Text("currentUserScoreText")));
        Assert.True(Play.Until(() => Text("animaTotalScoreTexts3") == "200" && Server.Accounts[Acc].score == 99800));
        // Twelve bets of 100 would be 1200, but the spot stops at 1000, the maximum bet.
        for (int i = 0; i < 10; i++) Do("yazhuByID 3");
        Assert.Equal(("1000", "99000"), (Text("AnimalScoreTexts3"), Text("currentUserScoreText")));
        Do("resetAllAnimaScore");
        Assert.Equal(("0", "100000"), (Text("AnimalScoreTexts3"), Text("currentUserScoreText")));
        Assert.True(Play.Until(() => Text("animaTotalScoreTexts3") == "0" && Server.Accounts[Acc].score == 100000));

        Do("yazhuByID 5");
        // A round where the bet on 5 is lost, to give a previous bet for the re-bet to repeat.
        Draw(1);
        NextRound();
        Assert.Equal("0", Text("AnimalScoreTexts5"));
        Do("xuya");
        Assert.Equal(("100", "99800"), (Text("AnimalScoreTexts5"), Text("currentUserScoreText")));
        // A re-bet gives back what stands on the board, on its own spot and the others.
        Do("yazhuByID 6");
        Do("xuya");
        Assert.Equal(("100", "0", "99800"), (Text("AnimalScoreTexts5"), Text("AnimalScoreTexts6"), Text("currentUserScoreText")));
        // Auto re-bet is on. After this draw, the next round's re-bet is placed on its own, so
        // xuya leaves one 100 on the board and takes 100 from 99800, not 200.
        Play.Do("click PRIRAVIO/isAutoYazhuToggle");
        Draw(1);
        NextRound();
        Do("xuya");
        Assert.Equal(("100", "99700"), (Text("AnimalScoreTexts5"), Text("currentUserScoreText")));

        // The countdown runs once a second to its end, where bets stop.
        string shown = Text("timeCounterViewText");
        Assert.True(Play.Until(() => Text("timeCounterViewText") != shown));
        int left = int.Parse(Text("timeCounterViewText"));
        // Waiting for a change first puts the reading at the start of a second. 1.5 s later the
        // count is exactly one lower.
        Play.Do("wait 1.5");
        Assert.Equal(left - 1, int.Parse(Text("timeCounterViewText")));
        Play.Do("wait " + left);
        Assert.Equal("", Text("timeCounterViewText"));
        // Once the countdown has ended, a bet is refused and the spot stays at 0.
        Do("yazhuByID 3");
        Assert.Equal("0", Text("AnimalScoreTexts3"));
    }

    [Fact]
    public void ARestartedCountdownCountsOnceASecond()
    {
        Enter();
        // Started twice in a row. After 1.2 s it reads "08", two digits, counting one step per
        // second rather than twice as fast.
        Scene.startTimeCounter(null, 10);
        Scene.startTimeCounter(null, 10);
        Play.Do("wait 1.2");
        Assert.Equal("08", Text("timeCounterViewText"));
    }

    [Fact]
    public void ALastBetBeyondTheLimitStakesTheWholeBalance()
    {
        // 130 with a 1000 base: the first bet stakes 10, and the second, beyond what is left,
        // stakes all 120 remaining.
        Enter(130);
        Do("changeScoreBase 1000");
        Do("yazhuByID 3");
        Assert.Equal(("10", "120"), (Text("AnimalScoreTexts3"), Text("currentUserScoreText")));
        Do("yazhuByID 3");
        Assert.Equal(("130", "0"), (Text("AnimalScoreTexts3"), Text("currentUserScoreText")));
        Assert.True(Play.Until(() => Server.Accounts[Acc].score == 0));
    }

    [Fact]
    public void TheWheelStopsOnTheServersSlotAndTheJackpotRunsItsSecondAndThirdPrize()
    {
        Enter();
        Do("changeScoreBase 100");
        Do("yazhuByID 3");
        Draw(4);
        Assert.Equal(4, Wheel.lastWinAnimalIndex);
        Assert.True(Engine.Find("Wheel/Animal4/win").activeSelf);
        // A 100 stake on spot 3 wins at slot 4 at 12 times, which is 1200. The balance becomes
        // 100000 − 100 + 1200 = 101100.
        Assert.Equal(("12", "1200"), (Text("timeResultText"), Text("scoreResultText")));
        Assert.True(Play.Until(() => Text("currentUserScoreText") == "101100"));
        Assert.Equal(101100, Server.Accounts[Acc].score);
        Assert.True(Play.Until(() => !Shown("kaijiangPanel")));
        // The board's newest entry uses sprite 3 for this result.
        Assert.Equal(Scene.historySprits[3], Scene.historyRenderer[0].sprite);

        NextRound();
        Do("yazhuByID 9");
        Do("yazhuByID 0");
        // The gold shark on slot 0, then animal 4 on slot 5 and animal 0 on slot 10.
        Draw(0, 5, 10);
        Assert.Equal(10, Wheel.lastWinAnimalIndex);
        Assert.Equal(("24", AppConst.prizeScore.ToString()), (Text("timeResultText"), Text("scoreResultText")));
        // The gold shark's stake 50 times with the whole caijin (grown by 1% of both rounds' stakes), animal 0's 6 times.
        Assert.Equal(100 * 50 + 10003 + 100 * 6, AppConst.prizeScore);
        Assert.True(Play.Until(() => Text("currentUserScoreText") == Server.Accounts[Acc].score.ToString()));
        // Both 100 stakes of this round are taken and the whole prize paid. The jackpot is then
        // shown back at its start of 10000.
        Assert.Equal(101100 - 200 + AppConst.prizeScore, Server.Accounts[Acc].score);
        Assert.Equal("10000", Text("currentUserCaijinText"));
    }

    [Fact]
    public void AFishTurnedAwayLinesUpWithItsPathAndTurnsWithIt()
    {
        // Only the engine is reset; no scene or server is needed for a bare fish.
        Engine.Reset();
        var fish = new GameObject("fish", typeof(PRIRAVIO_Fish)).GetComponent<PRIRAVIO_Fish>();
        fish.transform.rotation = Quaternion.Euler(0, 0, 90);
        // At speed 10 the first leg of 10 units along z takes 1 s. After one frame the fish has
        // turned from its 90° start to face along the path.
        fish.path = new[] { Vector3.zero, new Vector3(0, 0, 10), new Vector3(50, 0, 10) };
        fish.speed = 10;
        Play.Frame();
        Assert.True(Vector3.Angle(fish.transform.right, Vector3.forward) < 1);
        // Past the corner (1 s) it turns in the plane of the path, 90 degrees in 1.8 s, to travel along x.
        for (int i = 0; i < 70; i++)
        {
            Play.Frame();
            Assert.True(Mathf.Abs(fish.transform.right.y) < 0.05f);
        }
        Assert.True(Vector3.Angle(fish.transform.right, Vector3.right) < 5);
    }

    [Fact]
    public void TheBoardKeepsTheLastTwentyResultsAndLeavesOutSeatsAndSpotsOffIt()
    {
        Play.Start("game_PRIRAVIO");
        Play.Frame();
        // Seat 7 and spot 11 are out of range. No error may be logged.
        Scene.setPlayersInfo(7, "玩家七");
        Scene.setAnimalTime(11, 5);
        Assert.Empty(Engine.Errors);
        // 21 results, the last marked true. Only 20 are kept, and the oldest (0) is dropped, so
        // the kept list begins with 1.
        for (int i = 0; i < 21; i++) Scene.showHistory(i % 10, i == 20);
        Assert.Equal(20, Scene.historyIndex.Count);
        Assert.Equal(1, Scene.historyIndex[0]);
        // The newest (0), then 9 shown as the shark (8), then 8.
        Assert.Equal(new[] { 0, 8, 8 }.Select(i => Scene.historySprits[i]), Scene.historyRenderer.Take(3).Select(r => r.sprite));
    }

    [Fact]
    public void ScoreIsTakenAndStoredButNotStoredUnderAStakeAndThePanelsAndVolumesWork()
    {
        Enter();
        Server.Accounts[Acc].bank = 5000;
        Do("showOrHideFetchScorePanel");
        Assert.True(Play.Until(() => Text("fetchScore_MoneyText") == "5000"));
        // The fetched 5000 moves from the bank to the score, making 105000.
        Do("fetchScore");
        Assert.True(Play.Until(() => Text("fetchScore_MoneyText") == "0" && Text("currentUserScoreText") == "105000"));

        Do("yazhuByID 2");
        // Storing is refused while a stake stands. The label is set to "?" so that the refresh
        // request shows when a reply has come, and the bank stays 0.
        Do("saveScore");
        Play.Get<Text>("PRIRAVIO/fetchScore_MoneyText").text = "?";
        Play.Do("call PRIRAVIO NetMessageSpreader sendGetPlayCountMessage");
        Assert.True(Play.Until(() => Text("fetchScore_MoneyText") != "?"));
        Assert.Equal(("0", 0), (Text("fetchScore_MoneyText"), Server.Accounts[Acc].bank));
        Do("resetAllAnimaScore");
        Do("saveScore");
        // With the bets cleared the whole 105000 is stored, leaving a score of 0.
        Assert.True(Play.Until(() => Text("fetchScore_MoneyText") == "105000" && Text("currentUserScoreText") == "0"));

        // Closing the bet panel closes the fetch panel too.
        Do("showOrHideYazhuPanel");
        Play.Do("wait 0.5");
        Assert.False(Shown("yazhuPanel") || Shown("fetchScorePanel"));
        Do("showOrHideMusicPanel");
        Do("showOrHideChatPanel");
        Assert.True(Shown("musicPanel") && Shown("chatPanel"));
        Play.Do("type PRIRAVIO/chatInputField 你好");
        Do("sendChatMessage");
        Assert.EndsWith("玩家一:</color>你好", Text("chatContentText"));
        Do("hideAllPanel");
        Play.Do("wait 0.5");
        Assert.False(Shown("musicPanel") || Shown("chatPanel"));

        // Volumes set before the scene reloads come back on its toggles. Two frames let them
        // apply, and the labels show them in tenths.
        Play.Do("call Music PRIRAVIO_MusicManager set_BgVolume 0.3");
        Play.Do("call Music PRIRAVIO_MusicManager set_FxVolume 0.5");
        Play.Do("load game_PRIRAVIO");
        Play.Frame();
        Play.Frame();
        var music = PRIRAVIO_MusicManager.instance;
        Assert.Equal((0.3f, 0.5f, "3", "5"), (music.bgToggle.value, music.fxToggle.value, music.bgText.text, music.fxText.text));
    }

    [Fact]
    public void QuitLeavesTheSeatAndGoesBackToTheHallWithTheStakeReturnedAndTheScoreOfTheGame()
    {
        Enter();
        Do("yazhuByID 1");
        Draw(1);
        NextRound();
        Do("yazhuByID 1");
        // One 10 stake is placed after a first round. Quitting returns it, so the hall and the
        // server both show 99990 and seat 1 is freed.
        Assert.True(Play.Until(() => Server.Accounts[Acc].score == 99980));
        Do("onQuiteClick");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Get<fishHall>("hallScene").bGetTableMessage));
        Assert.Equal("99990", Play.Get<fishHall>("hallScene").userScore.text);
        Assert.True(Play.Until(() => !Table1.seats.ContainsKey(1) && Server.Accounts[Acc].score == 99990));
    }
}
