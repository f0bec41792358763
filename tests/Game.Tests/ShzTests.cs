/*
 * Drives the SHZ slot scene through the engine harness. Tests log in, queue fixed outcomes for
 * reels, dice and bonus rounds on the server hall's deal queue, then issue scripted clicks and
 * calls. Play.Until waits for UI texts, active objects and sprites to match, and the checks sit
 * next to the server account's score. Each deal must be queued before the action that uses it.
 * Enter clears the queue and sets the score under the server lock before the scene loads. The last
 * tests skip the scene: after Engine.Reset they build a single reel, dice or door component and
 * call its methods directly.
 */
extern alias server;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityNetwork;
using Xunit;
using Account = server::GameServer.Account;
using Hall = server::GameServer.Hall;
using Server = server::GameServer.Server;

/// <summary>
/// xUnit runs the tests of one collection one after another, which these tests need because they
/// all drive the same static Engine, Play and Server state.
/// </summary>
[Collection("engine")]
public class ShzTests
{
    /// <summary>
    /// Paths are built by concatenation, so each constant ends with a slash; Texts hangs under
    /// Level, and the safe-box test trims Safe's trailing slash to look up the panel object itself.
    /// </summary>
    const string Level = "SHZ/Canvas/Level/LevelPanel/", Texts = Level + "LevelText/", Bibei = "SHZ/Canvas/Bibei/BiBeiPanel/",
        Jiangli = "SHZ/Canvas/Jiangli/", Safe = "SHZ/Canvas/Chuqufeng/";

    // Cells are column * 3 + row. Only line 1 (the middle row: cells 1, 4, 7, 10, 13) pays: three of symbol 4 from the left.
    static readonly int[] LineOne = { 0, 4, 1, 1, 4, 2, 2, 4, 3, 3, 5, 0, 5, 6, 7 };
    // Line 1 holds four of symbol 7 (the big prize); no other line pays.
    static readonly int[] FourSevens = { 0, 7, 1, 1, 7, 2, 2, 7, 3, 3, 7, 0, 5, 6, 5 };
    // Line 1 holds three wilds and symbol 5 from the left: a run of four with three wilds, one bonus round.
    static readonly int[] ThreeWilds = { 0, 8, 1, 1, 8, 2, 2, 8, 3, 3, 5, 0, 5, 6, 7 };
    // Each column holds one symbol, 0 to 4: no line pays.
    static readonly int[] NoWin = { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4 };

    static playShareData Share => playShareData.getInstance();
    /// <summary>
    /// Looked up on every read, so assertions see the server's current score and bank for player
    /// one's account.
    /// </summary>
    static Account Player => Server.Accounts["13800000001"];

    /// <summary>
    /// Null when the object or its Text is missing, so Play.Until keeps polling instead of throwing
    /// while a panel is still being built.
    /// </summary>
    static string Shown(string path) => Engine.Find(path)?.GetComponent<Text>()?.text;
    /// <summary>
    /// False for a missing object as well as for one hidden by itself or by any parent.
    /// </summary>
    static bool Active(string path) => Engine.Find(path)?.activeInHierarchy == true;
    /// <summary>
    /// Unlike Shown, this throws when the object is missing, so call it only once the object is
    /// known to exist.
    /// </summary>
    static string Sprite(string path) => Engine.Find(path).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Lists, in sibling order, the direct children whose own active flag is set, even while the
    /// parent itself is hidden.
    /// </summary>
    static string[] Children(string path) => Engine.Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    /// <summary>
    /// Each array is one outcome the server hands out in queue order: fifteen reel cells for a
    /// spin, two dice for a gamble roll, or a lamp stop followed by four doors for a bonus round.
    /// </summary>
    static void Deal(params int[][] deals)
    {
        lock (Server.Lock) foreach (var d in deals) Hall.ShzDeals.Enqueue(d);
    }

    /// <summary>Logged in with this score, seated at table 1 of the game and shown the score.</summary>
    static void Enter(int score = 100000)
    {
        // The queue is cleared after logging in so an outcome left unused by an earlier test
        // cannot answer this test's first spin; the score is set before the scene loads so the
        // credit text can be checked against it.
        Play.LogIn();
        lock (Server.Lock)
        {
            Hall.ShzDeals.Clear();
            Player.score = score;
        }
        Share.play_currentGame = playShareData.GAME_FISH_MARGIN;
        Share.play_currentTable = Share.play_currentSeat = 1;
        Play.Do("load game_shuiHu");
        // Waiting on the credit text confirms the scene has loaded and received the score before
        // any action is issued.
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == score.ToString()));
        Assert.Equal("玩家一", Shown(Level + "RightTop/playerName"));
    }

    static void Spin(int[] cells)
    {
        // The outcome must be queued before Play is called so the server already has it when the
        // spin request arrives.
        Deal(cells);
        Play.Do("call SHZ/Canvas/Level SHZ_LevelSceneController Play");
    }

    /// <summary>Spins LineOne at bet 5 and waits for the win show to end: win 75.</summary>
    static void SpinAWin()
    {
        Spin(LineOne);
        Assert.True(Play.Until(() => Active(Level + "Button/Button_GainReturn") && Active(Level + "Button/Button_Once")));
        Assert.Equal("75", Shown(Texts + "Text_TotalWin"));
    }

    [Fact]
    public void ASpinShowsItsLineWinsTheFullScreenAndTheBigPrizeAndPaysTheCredit()
    {
        Enter();
        // One click raises the bet from 5 to 10; the total bet is 10 × 9 lines = 90.
        Play.Do("click " + Level + "Button/Button_Bet");
        Assert.Equal(("10", "90", "9"), (Shown(Texts + "Text_Bet"), Shown(Texts + "Text_TotalBet"), Shown(Texts + "Text_Line")));

        Spin(LineOne);
        // The credit drops to 100000 − 90 = 99910 as soon as the spin starts, while the reels are
        // still running.
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == "99910" && Engine.Find(Level + "Items/0/ItemScroll") != null));
        Assert.True(Play.Until(() => Active(Level + "Line/1")));
        Assert.Equal(new[] { 1, 4, 7 }, Enumerable.Range(0, 15).Where(i => Active(Level + "Borders/" + i + "/Border")));
        Assert.Equal("kuang3", Sprite(Level + "Borders/4/Border"));
        Assert.Equal("150", Shown(Texts + "Cue/CueScore"));
        Assert.True(Play.Until(() => Active(Level + "Button/Button_GainReturn")));
        Assert.Equal(new[] { "Item4" }, Children(Level + "Items/7"));
        // The server already holds 99910 + 150 = 100060 while the credit text still shows 99910;
        // the text catches up only after Gain is clicked.
        Assert.Equal(("150", 100060), (Shown(Texts + "Text_TotalWin"), Player.score));
        Play.Do("click " + Level + "Button/Button_GainReturn");
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == "100060" && Shown(Texts + "Text_TotalWin") == "0"));

        // A full screen of symbol 0: five on each of the nine lines (9 × 50) and 20 times the total bet.
        Spin(Enumerable.Repeat(0, 15).ToArray());
        Assert.True(Play.Until(() => Children(Level + "Line").Length == 9 && Enumerable.Range(0, 15).All(i => Active(Level + "Borders/" + i + "/Border"))));
        Assert.True(Play.Until(() => Active(Texts + "Text_PrizeWinScore")));
        // 2250 = 9 × 50 on the lines plus 20 × 90 = 1800; the server score is 100060 − 90 + 2250 =
        // 102220, which the credit shows after Gain.
        Assert.Equal(("W2250", 100060 - 90 + 2250), (Shown(Texts + "Text_PrizeWinScore"), Player.score));
        Play.Do("click " + Level + "Button/Button_GainReturn");
        Assert.True(Play.Until(() => !Active(Texts + "Text_PrizeWinScore") && Shown(Texts + "Text_Credit") == "102220"));

        // Four sevens show the win as the big-prize text W320; the credit becomes 102220 − 90 +
        // 320 = 102450.
        Spin(FourSevens);
        Assert.True(Play.Until(() => Active(Texts + "Text_PrizeWinScore")));
        Assert.Equal("W320", Shown(Texts + "Text_PrizeWinScore"));
        // Cell 10, the fourth cell of the run, carries kuang4 where the three-run above showed
        // kuang3 on cell 4.
        Assert.Equal("kuang4", Sprite(Level + "Borders/10/Border"));
        Play.Do("click " + Level + "Button/Button_GainReturn");
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == "102450"));
        Assert.Equal(102450, Player.score);
        // Any error logged by the engine during the run fails the test.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGambleBetsBigTieOrSmallAtARateRollsTheDiceAndReturnsToTheReels()
    {
        Enter();
        SpinAWin();
        // Once stakes the whole win of 75 and swaps the reels panel for the gamble panel.
        Play.Do("click " + Level + "Button/Button_Once");
        Assert.True(Active("SHZ/Canvas/Bibei") && !Active("SHZ/Canvas/Level"));
        // One frame lets the gamble panel fill its texts: 99955 = 100000 − 45, the spin's total
        // bet at bet 5, with the 75 win held as the stake.
        Play.Frame();
        Assert.Equal(("99955", "75", "0"), (Shown(Bibei + "BibeiText/Text_Credit"), Shown(Bibei + "BibeiText/Text_TotalBet"), Shown(Bibei + "BibeiText/Text_TotalWin")));
        // Nothing is won in the gamble yet: no rate is offered.
        Assert.Equal(new[] { "Button_Start", "Button_Xiao", "Button_He", "Button_Da" }, Children(Bibei + "Button"));

        // 4 + 5 is big and no pair: twice the stake.
        Deal(new[] { 4, 5 });
        // YaDa bets big on the dealt 4 and 5.
        Play.Do("call SHZ/Canvas/Bibei SHZ_bibeiSceneController YaDa");
        Assert.True(Play.Until(() => Active(Bibei + "shaizi/ShaiZi")));
        Assert.Equal("4-5", Sprite(Bibei + "shaizi/ShaiZi"));
        Assert.True(Play.Until(() => Engine.Find(Bibei + "Button/Button_Start").GetComponent<Button>().interactable));
        // 150 = 75 × 2; the stake text returns to 0 after the roll.
        Assert.Equal(("150", "0"), (Shown(Bibei + "BibeiText/Text_TotalWin"), Shown(Bibei + "BibeiText/Text_TotalBet")));
        // Each roll adds one sign to the record grid.
        Assert.Equal(new[] { "Sign" }, Children(Bibei + "RecordGrid"));
        Assert.Equal("da_win", Sprite(Bibei + "RecordGrid/Sign"));
        // 100105 = 99955 + 150: the spin's cost taken, the gamble's payout added.
        Assert.Equal(100105, Player.score);

        // The won 150 is staked again at double; 5 + 6 is big: 600.
        Play.Do("click " + Bibei + "Button/Button_Duble");
        // Doubling stakes 300, twice the 150 won, and the big button becomes pressable again.
        Assert.True(Play.Until(() => Shown(Bibei + "BibeiText/Text_TotalBet") == "300" && Engine.Find(Bibei + "Button/Button_Da").GetComponent<Button>().interactable));
        Deal(new[] { 5, 6 });
        Play.Do("call SHZ/Canvas/Bibei SHZ_bibeiSceneController YaDa");
        Assert.True(Play.Until(() => Shown(Bibei + "BibeiText/Text_TotalWin") == "600" && Engine.Find(Bibei + "Button/Button_Start").GetComponent<Button>().interactable));
        // 100405 = 100105 − 300 + 600.
        Assert.Equal(100405, Player.score);
        // GianReturn leaves the gamble; the reels show the updated credit with no win pending.
        Play.Do("call SHZ/Canvas/Bibei SHZ_bibeiSceneController GianReturn");
        Assert.True(Play.Until(() => Active("SHZ/Canvas/Level") && !Active("SHZ/Canvas/Bibei")));
        Assert.Equal(("100405", "0"), (Shown(Texts + "Text_Credit"), Shown(Texts + "Text_TotalWin")));

        // Half the win (75, rounded up) on small; 3 + 4 is a tie: lost.
        SpinAWin();
        Play.Do("click " + Level + "Button/Button_Half");
        Play.Frame();
        // After this spin the credit is 100405 − 45 = 100360; half of 75 rounded up, 38, is staked
        // and the other 37 credited: 100397.
        Assert.Equal(("100397", "38"), (Shown(Bibei + "BibeiText/Text_Credit"), Shown(Bibei + "BibeiText/Text_TotalBet")));
        Deal(new[] { 3, 4 });
        Play.Do("call SHZ/Canvas/Bibei SHZ_bibeiSceneController YaXiao");
        // The lost stake goes to 0 and the dice show 3-4; the gamble then returns to the reels by
        // itself, without GianReturn.
        Assert.True(Play.Until(() => Shown(Bibei + "BibeiText/Text_TotalBet") == "0" && Sprite(Bibei + "shaizi/ShaiZi") == "3-4"));
        Assert.True(Play.Until(() => Active("SHZ/Canvas/Level")));
        Assert.Equal(("100397", 100397), (Shown(Texts + "Text_Credit"), Player.score));
        // Passing true includes hidden images, so all three signs count: the two big wins and this
        // tie.
        Assert.Equal(new[] { "da_win", "da_win", "he" }, Engine.Find(Bibei + "RecordGrid").GetComponentsInChildren<Image>(true).Select(i => i.sprite.name));

        // The hall shows the score the game ended with.
        Play.Do("click " + Level + "RightTop/Button_Return");
        // bGetTableMessage marks that the hall has received its table data; its score text then
        // shows the server's 100397.
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Get<fishHall>("hallScene").bGetTableMessage));
        Assert.Equal("100397", Play.Get<fishHall>("hallScene").userScore.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartPressedAgainWhileTheReelsRunTakesNoSecondBetAndAutoPlayGoesOn()
    {
        Enter();
        Play.Do("wait 0.5");
        // Two no-win outcomes: one for the spin started here, one for the spin auto play starts
        // after it.
        Deal(NoWin, NoWin);
        Play.Do("click " + Level + "Button/Button_Auto");
        // A second Play while the reels run: the credit shows only one bet of 45 taken.
        Play.Do("call SHZ/Canvas/Level SHZ_LevelSceneController Play");
        Assert.Equal("99955", Shown(Texts + "Text_Credit"));
        // 99910 = 100000 − 2 × 45: the second bet comes from auto play's next spin, not from the
        // extra press.
        Assert.True(Play.Until(() => Player.score == 99910));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABonusRunsTheLampAndTheDoorsRoundByRoundThenPaysAndReturnsToTheReels()
    {
        Enter();
        // Round 1: the lamp stops on symbol 4 (lamp 19), three doors show it from the left: 45 × 50 × 3 and 45 × 20.
        // Round 2: an exit lamp (0), no door pays; the one round is used up.
        Deal(ThreeWilds, new[] { 19, 4, 4, 4, 2 }, new[] { 0, 1, 2, 3, 5 });
        Play.Do("call SHZ/Canvas/Level SHZ_LevelSceneController Play");
        Assert.True(Play.Until(() => Active("SHZ/Canvas/Jiangli")));
        Assert.False(Active("SHZ/Canvas/Level"));
        // The bonus stake is the spin's total bet of 45; 120 is the spin's win carried in, with
        // one round to go.
        Assert.Equal(("99955", "45", "120", "1"), (Shown(Jiangli + "TextJiangli/Text_Credit"), Shown(Jiangli + "TextJiangli/Text_ToatalBet"),
            Shown(Jiangli + "TextJiangli/Text_ToatalWin"), Shown(Jiangli + "TextJiangli/Text_Times")));
        Assert.True(Play.Until(() => Children(Jiangli + "JiangliPanel/FlashItems").Length > 0));
        Assert.True(Play.Until(() => Active(Jiangli + "JiangliPanel/DoorRate/left")));
        // The first four door slots show round 1's dealt doors.
        Assert.Equal(new[] { "Door4", "Door4", "Door4", "Door2" }, Enumerable.Range(0, 4).Select(i => Engine.Find(Jiangli + "JiangliPanel/ScrollItems/" + i).transform.GetChild(0).name));
        Assert.True(Play.Until(() => Active(Jiangli + "JiangliPanel/ItemRate/4")));
        Assert.True(Play.Until(() => Children(Jiangli + "JiangliPanel/FlashItems").SequenceEqual(new[] { "19" })));
        Assert.Equal(new[] { "0", "1", "2" }, Children(Jiangli + "JiangliPanel/BorderItems"));
        // 7770 = 120 + 45 × 50 × 3 + 45 × 20 = 120 + 6750 + 900.
        Assert.Equal("7770", Shown(Jiangli + "TextJiangli/Text_ToatalWin"));

        Assert.True(Play.Until(() => Active(Jiangli + "TextJiangli/Text_EndWinScore")));
        Assert.Equal(("W7770", "0"), (Shown(Jiangli + "TextJiangli/Text_EndWinScore"), Shown(Jiangli + "TextJiangli/Text_Times")));
        // The assertion accepts any one of lamps 0, 6, 12 or 18 for the dealt exit stop 0.
        Assert.Contains(Assert.Single(Children(Jiangli + "JiangliPanel/FlashItems")), new[] { "0", "6", "12", "18" });
        // Gain ends the bonus; the credit becomes 99955 + 7770 = 107725.
        Play.Do("click " + Jiangli + "GainButton");
        Assert.True(Play.Until(() => Active("SHZ/Canvas/Level")));
        Assert.Equal(("107725", "0", 107725), (Shown(Texts + "Text_Credit"), Shown(Texts + "Text_TotalWin"), Player.score));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSafeBoxStoresAndTakesScoreTheServerHoldsAndTheVolumeSliderSetsTheSounds()
    {
        Enter(100);
        Play.Do("click " + Level + "Button/Button_Cunqufeng");
        Play.Frame();
        // Fenzhi shows the score and BiZhi the bank.
        Assert.Equal(("100", "0"), (Shown(Safe + "Fenzhi"), Shown(Safe + "BiZhi")));
        // Storing moves the whole score into the bank: score 0 and bank 100, on screen and on the
        // server.
        Play.Do("click " + Safe + "Button_cunfeng");
        Assert.True(Play.Until(() => Shown(Safe + "BiZhi") == "100"));
        Assert.Equal(("0", "0", 0, 100), (Shown(Safe + "Fenzhi"), Shown(Texts + "Text_Credit"), Player.score, Player.bank));
        // Storing again with nothing left changes neither value.
        Play.Do("click " + Safe + "Button_cunfeng");
        Play.Do("wait 0.5");
        Assert.Equal((0, 100), (Player.score, Player.bank));

        // With no credit the start button asks for score and opens the safe box.
        Play.Do("click " + Level + "Button/Button_Cunqufeng");
        // With zero credit Play opens the safe box and shows the add-score cue instead of
        // spinning.
        Play.Do("call SHZ/Canvas/Level SHZ_LevelSceneController Play");
        Assert.True(Active(Safe.TrimEnd('/')) && Active(Texts + "Cue/CueAddCores"));
        // Taking moves the bank back into the score.
        Play.Do("click " + Safe + "Button_qufeng");
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == "100"));
        // A second take with an empty bank leaves 100 and 0.
        Play.Do("click " + Safe + "Button_qufeng");
        Play.Do("wait 0.5");
        Assert.Equal(("100", "0", 100, 0), (Shown(Safe + "Fenzhi"), Shown(Safe + "BiZhi"), Player.score, Player.bank));

        var sounds = SHZAudio.instance;
        // Opens the volume control; audio2 starts at 0.8.
        Play.Do("call SHZ SHZ_SceneManager SetAudioContorlAcitve");
        Play.Frame();
        Assert.Equal(0.8f, sounds.audio2.volume);
        // Setting the slider's value through its property setter sets all three sources to 0.3.
        Play.Do("call SHZ/Canvas/AudioControl/Slider Slider set_value 0.3");
        Play.Frame();
        Assert.Equal(new[] { 0.3f, 0.3f, 0.3f }, new[] { sounds.audio1, sounds.audio2, sounds.audio3 }.Select(a => a.volume));
        // A spin then plays the levelStart clip on audio1.
        Spin(LineOne);
        Play.Do("wait 0.5");
        Assert.True(sounds.audio1.isPlaying);
        Assert.Equal("levelStart", sounds.audio1.clip.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReturnClosesTheHelpThenLeavesTheSeatForTheHall()
    {
        Play.LogIn();
        // The first pick of game 9 sets its PlayerPrefs flag; the second opens the hall.
        Play.Do("call selectGame selectGame onclck 9");
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("SelectGameObject9") == 1));
        Play.Do("call selectGame selectGame onclck 9");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Get<fishHall>("hallScene").bGetTableMessage));
        // This seats player one: the credit shows the default 100000 and game 10's first table
        // lists the name at seat 2.
        Play.Do("call hallScene fishHall sixLionButtonClick2");
        Assert.True(Play.Until(() => Shown(Texts + "Text_Credit") == "100000"));
        Assert.Equal("玩家一", Server.TablesOf(10)[0].seats[2]);

        // Return while the help is open only closes the help; the scene stays.
        Play.Do("click " + Level + "RightTop/Button_Explain");
        Play.Do("click " + Level + "RightTop/Button_Return");
        Assert.False(Active(Level + "RightTop/Explain"));
        Assert.Equal("game_shuiHu", Engine.SceneName);
        // A second Return leaves the seat, emptying that table's seats.
        Play.Do("click " + Level + "RightTop/Button_Return");
        Assert.True(Play.Until(() => Engine.SceneName == "hallScene" && Play.Get<fishHall>("hallScene").bGetTableMessage));
        Assert.Empty(Server.TablesOf(10)[0].seats);
    }

    [Fact]
    public void TheLocalReelsPayAMixedLineOfWildsForItsLongestRunOfOneSymbol()
    {
        Enter();
        var reels = Play.Get<SHZ_LeveMange>("SHZ/Canvas/Level");
        // Line 1 holds wild, 3, wild, wild, 5: four of symbol 3 from the left at bet 5.
        reels.test = true;
        reels.linearray = new[] { 1, 4, 7, 10, 13 };
        reels.proArray = new[] { 8, 3, 8, 8, 5 };
        // GetIntArray gives parallel lists of paying line numbers and their link types, and for
        // each line its symbol, count and win.
        reels.GetIntArray(out var lines, out var links, out var wins, out _, out _);
        int i = lines.IndexOf(1);
        // The three wilds join symbol 3 for a run of four from the left: win 80 at bet 5.
        Assert.Equal((LinkType.left4, 3, 4, 80), (links[i], wins[i][0], wins[i][1], wins[i][2]));
    }

    [Fact]
    public void AStoppedReelSpinsAgainWhenShownAgainAndDriftsIntoItsNextStop()
    {
        Engine.Reset();
        // A lone reel on a fresh engine, with no scene around it.
        var reel = new GameObject("Reel", typeof(SHZ_LevelItemScroll)).GetComponent<SHZ_LevelItemScroll>();
        // After StopRun(3) two frames of 0.05 s settle the strip at y 123.
        reel.StopRun(3);
        Engine.Frame(0.05f);
        Engine.Frame(0.05f);
        Assert.Equal(123f, reel.transform.localPosition.y, 2);
        // Hiding and showing the object starts the spin again: one 0.05 s frame moves it 100 down,
        // 2000 units per second.
        reel.gameObject.SetActive(false);
        reel.gameObject.SetActive(true);
        float start = reel.transform.localPosition.y;
        Engine.Frame(0.05f);
        Assert.Equal(start - 100f, reel.transform.localPosition.y, 2);
        // Symbol 5 stands at -287; the strip drifts past it at a fifth of the speed.
        reel.StopRun(5);
        // Under StopRun(5) the frame moves only 20, a fifth of 100: −287 − 20 = −307.
        Engine.Frame(0.05f);
        Assert.Equal(-307f, reel.transform.localPosition.y, 2);
    }

    [Theory]
    [InlineData(4, 5, BetType.da, 2)]
    [InlineData(3, 4, BetType.he, 6)]
    public void ARollWithoutAStakePaysAsTheServerDoesATieSixTimesAndNoPairTwice(int s1, int s2, BetType type, int times)
    {
        Engine.Reset();
        var dice = new GameObject("Bibei", typeof(SHZ_BibeiManage)).GetComponent<SHZ_BibeiManage>();
        dice.test = true;
        dice.s1 = s1;
        dice.s2 = s2;
        // GetOpenResult returns s1 + s2 and reports the result type and, in winBet, the payout
        // multiple.
        Assert.Equal(s1 + s2, dice.GetOpenResult(out BetType open, out _, out _, out int winBet));
        Assert.Equal((type, times), (open, winBet));
    }

    [Theory]
    [InlineData(3, new[] { 3, 1, 3, 2 }, new[] { 0, 2 }, DoorWinRate.notWin, 2)]
    [InlineData(4, new[] { 4, 4, 4, 2 }, new[] { 0, 1, 2 }, DoorWinRate.left, 3)]
    [InlineData(2, new[] { 1, 4, 4, 4 }, new[] { 1, 2, 3 }, DoorWinRate.right, 0)]
    [InlineData(-1, new[] { 5, 5, 5, 5 }, new[] { 0, 1, 2, 3 }, DoorWinRate.mid, 0)]
    [InlineData(5, new[] { 5, 5, 5, 5 }, new[] { 0, 1, 2, 3 }, DoorWinRate.mid, 4)]
    [InlineData(0, new[] { 1, 2, 1, 2 }, new int[0], DoorWinRate.notWin, 0)]
    public void TheLampsSymbolPaysForEachDoorShowingItAndEqualDoorsPayByTheirSide(int stop, int[] doors, int[] flash, DoorWinRate rate, int many)
    {
        Engine.Reset();
        var manager = new GameObject("Jiangli", typeof(SHZ_JiangLiManager)).GetComponent<SHZ_JiangLiManager>();
        // CheckDoorWin returns the doors to flash and reports the side rate and how many doors
        // show the lamp's symbol. Stop 3 on doors 3, 1, 3, 2 flashes doors 0 and 2 with no side
        // rate. Stop 2 on doors 1, 4, 4, 4 flashes the right three for their side while none
        // matches. Stop −1 matches no door, yet four equal doors still rate mid.
        var shown = manager.CheckDoorWin(stop, doors, out DoorWinRate door, out bool itemWin, out int itemMany);
        Assert.Equal(flash, shown);
        // itemWin is expected true exactly when the count is above zero.
        Assert.Equal((rate, many > 0, many), (door, itemWin, itemMany));
    }
}
