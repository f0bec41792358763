/*
 * Runs the animal game end to end against the game server in the same process. Each test first
 * calls Enter, which sets the hall's round timing and result queue, logs in, puts the player at
 * table 1, seat 1 of game 7 with a chosen bet time and score, and waits for betting to open. The
 * test then presses UI buttons by calling Animal_UIRoot methods, and checks labels, sprites,
 * active objects and server accounts. Server state is changed only under Server.Lock, and
 * Hall.AnimalNextTypes queues the result kinds of the coming rounds in order.
 */
extern alias server;
using System.Linq;
using UnityEngine;
using UnityNetwork;
using Xunit;
using Hall = server::GameServer.Hall;
using Server = server::GameServer.Server;

/// <summary>
/// All tests share the static engine and server, so they sit in one xUnit collection and never run
/// in parallel with each other.
/// </summary>
[Collection("engine")]
public class AnimalTests
{
    const string Acc = "13800000001";
    static playShareData Share => playShareData.getInstance();
    static Animal3d Main => Play.Get<Animal3d>("Main Camera");
    static Animal_UIRoot UI => Play.Get<Animal_UIRoot>("UIRoot");
    static ANIMAL3D_RESULT Result => Share.animal_result;

    /// <summary>
    /// Each UI action calls the named Animal_UIRoot method on UIRoot, just as the button bound to
    /// it would.
    /// </summary>
    static void Do(string method) => Play.Do("call UIRoot Animal_UIRoot " + method);
    static string Text(string path) => Play.Text("UIRoot/" + path);
    static string Sprite(string path) => Play.Get<UISprite>("UIRoot/" + path).spriteName;
    /// <summary>
    /// Gives false both when nothing is found at the path and when the object is inactive in the
    /// hierarchy.
    /// </summary>
    static bool Active(string path) => Engine.Find(path) is GameObject g && g.activeInHierarchy;
    static bool Until(System.Func<bool> condition) => Play.Until(condition);

    /// <summary>
    /// Logs in and sits at table 1, seat 1 as the hall leaves it (the table's bet time and the
    /// in-game score set first); short rounds on both sides; waits for the betting time.
    /// </summary>
    static void Enter(int betTime, int score)
    {
        // Clearing the queue drops result kinds left over from an earlier test, so the kinds a
        // test enqueues are the ones drawn next.
        Hall.AnimalStopTime = 0.1;
        Hall.AnimalShowTime = 0.3;
        Hall.AnimalNextTypes.Clear();
        Play.LogIn();
        lock (Server.Lock)
        {
            Server.TablesOf(7)[0].betTime = betTime;
            // bank is the score the client shows in userScore, as the chip panel test confirms,
            // while score is the chip count.
            Server.Accounts[Acc].bank = score;
        }
        (Share.play_currentGame, Share.play_currentTable, Share.play_currentSeat) = (7, 1, 1);
        Share.play_onLine_count = 7;
        Play.Do("load game_animal");
        Assert.True(Until(() => Engine.SceneName == "game_animal"));
        Play.Frame();
        // The online label shows the online count (7 here, then the server's 1), not the caijin.
        Assert.Contains(Text("userOnline"), new[] { "7", "1" });
        // Shortened client spin, landing and show times, to match the short hall phases set above.
        Main.spinTime = 0.5f;
        Main.landTime = 0.2f;
        Main.showTime = 0.5f;
        // Waits until betting is open and the score label has caught up with the server's bank.
        Assert.True(Until(() => Main.canSendPlayBetMsg && Text("userScore") == score.ToString()));
    }

    /// <summary>Waits for this round to stop and the next one's betting time.</summary>
    static void NextRound()
    {
        // Waiting for betting to close first keeps this from returning at once while the current
        // betting time is still open.
        Assert.True(Until(() => !Main.canSendPlayBetMsg));
        Assert.True(Until(() => Main.canSendPlayBetMsg));
    }

    [Fact]
    public void ChipsBetOnTheFifteenSpotsWithinMinMaxAndTheFreeScoreAndHoldingRepeats()
    {
        Enter(30, 2000);
        Do("betIndex_5");
        Do("betButton_0");
        Assert.False(UI.betIndexObj[0].isEnabled);
        Assert.Equal("10", Text("scoreLabel0"));
        Do("betIndex_10");
        for (int i = 1; i < 15; i++) Do("betButton_" + i);
        Assert.True(Until(() => Text("totalLabel14") == "10"));
        // All 15 spots at 10 each cost 150: 2000 - 150 = 1850.
        Assert.Equal("1850", Text("userScore"));

        Do("betIndex_1000");
        Do("betButton_0");
        // Spot 0 goes from 10 up to 1000, the maximum, which costs 990 and leaves 860.
        Assert.Equal("1000", Text("scoreLabel0"));
        Do("betButton_1");
        // With 860 left, the 1000 chip leaves spot 1 at 10.
        Assert.Equal("10", Text("scoreLabel1"));
        Do("betIndex_100");
        Do("betButton_1");
        Assert.Equal("110", Text("scoreLabel1"));

        // Holding spot 2 for 0.5 s adds one chip of 100 (10 to 110), while the 0.2 s hold on spot
        // 3 adds none.
        Do("pressBetButton 2");
        Play.Do("wait 0.5");
        Do("releaseBetButton 2");
        Do("pressBetButton 3");
        Play.Do("wait 0.2");
        Do("releaseBetButton 3");
        Play.Do("wait 0.5");
        // Score: 860 - 100 on spot 1 - 100 on spot 2 = 660.
        Assert.Equal(("110", "10", "660"), (Text("scoreLabel2"), Text("scoreLabel3"), Text("userScore")));
        // The totals follow the server's reply, so they are waited for rather than read at once.
        Assert.True(Until(() => Text("totalLabel0") == "1000" && Text("totalLabel2") == "110"));
        Assert.Equal(new[] { "2", "8", "2" }, new[] { Text("multiLabel12"), Text("multiLabel13"), Text("multiLabel14") });
    }

    [Fact]
    public void LastRoundsBetsRepeatCancelAndComeBackByThemselvesWithAutoAndThePanelSlides()
    {
        Enter(2, 100000);
        Do("dealShow_DispBetPlaneButton");
        Assert.Equal("隐藏押分面板", UI.showBetPlaneSp.spriteName);
        Do("dealShow_DispBetPlaneButton");
        Assert.Equal("展开押分面板", UI.showBetPlaneSp.spriteName);

        Do("betIndex_100");
        Do("betButton_4");
        Do("betButton_13");
        Assert.True(Until(() => Text("totalLabel13") == "100"));
        NextRound();
        // The new round starts with the client's spot labels back at 0.
        Assert.Equal("0", Text("scoreLabel4"));
        // Repeats last round's 100 on spots 4 and 13.
        Do("operator_continue");
        Assert.Equal(("100", "100"), (Text("scoreLabel4"), Text("scoreLabel13")));
        Assert.True(Until(() => Text("totalLabel4") == "100"));
        Do("operator_cancel");
        Assert.Equal("0", Text("scoreLabel13"));
        Assert.True(Until(() => Text("totalLabel4") == "0"));

        // With auto on, the next round repeats the bets without a press, and a second press turns
        // auto off.
        Do("operator_person");
        Assert.True(UI.ob_showAutoOp.activeSelf);
        NextRound();
        Assert.Equal(("100", "100"), (Text("scoreLabel4"), Text("scoreLabel13")));
        Assert.True(Until(() => Text("totalLabel13") == "100"));
        Do("operator_person");
        Assert.False(Main.bShowAutoOp || UI.ob_showAutoOp.activeSelf);
    }

    [Fact]
    public void ARepeatThatDoesNotAllFitCountsTheBetsAlreadyOnLaterSpots()
    {
        Enter(2, 500);
        // Kind 3 wins (spots 9-11), so last round's 100 on spot 0 and 200 on spot 5 are lost: 200 left.
        Hall.AnimalNextTypes.Enqueue(10);
        Do("betIndex_100");
        // Spots 0, 5 and 5 take 300 of the 500.
        foreach (int spot in new[] { 0, 5, 5 }) Do("betButton_" + spot);
        NextRound();
        Assert.True(Until(() => Text("userScore") == "200"));
        Do("betButton_5");
        Do("betButton_5");
        // 200 already stands on spot 5, so spot 0 no longer fits.
        Do("operator_continue");
        Assert.Equal(("0", "200", "0"), (Text("scoreLabel0"), Text("scoreLabel5"), Text("userScore")));
        Assert.True(Until(() => Text("totalLabel5") == "200"));
    }

    [Fact]
    public void TheChipPanelTakesAllChipsAndStoresTheScoreUnlessItIsBet()
    {
        Enter(30, 0);
        Do("button_ShowScorePlane");
        Assert.True(UI.go_getScore.activeSelf);
        // The panel's coin is the account's score and the shown score is its bank, as the check on
        // Server.Accounts below shows.
        Assert.Equal(("100000", "0"), (Text("go_getScore/value_coin"), Text("go_getScore/value_score")));
        Do("button_getScore");
        Assert.True(Until(() => Text("go_getScore/value_score") == "100000"));
        Assert.Equal(("0", "100000"), (Text("go_getScore/value_coin"), Text("userScore")));
        Assert.Equal((0, 100000), (Server.Accounts[Acc].score, Server.Accounts[Acc].bank));
        // All the chips are already taken, so the server refuses a second take.
        Do("button_getScore");
        Assert.True(Until(() => Text("systemmessage") == "取分失败: 没有筹码"));

        Do("betIndex_100");
        Do("betButton_0");
        Assert.True(Until(() => Text("totalLabel0") == "100"));
        Do("button_saveScore");
        // Storing is refused while a bet stands in this round; cancelling it first lets the 100000
        // go back to chips.
        Assert.True(Until(() => Text("systemmessage") == "存分失败: 本局已押分"));
        Do("operator_cancel");
        Assert.True(Until(() => Text("totalLabel0") == "0"));
        Do("button_saveScore");
        Assert.True(Until(() => Text("go_getScore/value_coin") == "100000"));
        Assert.Equal(("0", 100000), (Text("userScore"), Server.Accounts[Acc].score));
        Do("button_ShowScorePlane");
        Assert.False(UI.go_getScore.activeSelf);
    }

    /// <summary>Bets 100 on every spot, so every result pays.</summary>
    static void BetAll()
    {
        Do("betIndex_100");
        for (int i = 0; i < 15; i++) Do("betButton_" + i);
        Assert.True(Until(() => Text("totalLabel14") == "100"));
    }

    /// <summary>What a result pays 100 on every spot: bet * multiplier (JP times), and caijin to the one winner.</summary>
    static int Pay(ANIMAL3D_RESULT r)
    {
        // Spots 12 to 14 are indexed by animal3d_type_zhx; for example, kind 0 with one result on
        // a spot of multiplier 5 and a zhx spot of multiplier 2 pays 100*2 + 100*5 = 700.
        int win = 100 * r.play_3d_animal[12 + r.animal3d_type_zhx];
        for (int i = 0; i < r.animal3d_result_length; i++)
            win += 100 * r.play_3d_animal[r.animal3d_showPos[i]] * (r.animal3d_result_type == 1 ? r.animal3d_jp_multi : 1);
        return win + (r.animal3d_result_type == 2 ? r.animal3d_caiJing : 0);
    }

    [Fact]
    public void ARoundCountsDownStopsTurnsTheWheelShowsTheWinAddsItAndKeepsTheHistory()
    {
        Enter(2, 10000);
        Hall.AnimalNextTypes.Enqueue(0);
        // The countdown starts at the bet time given to Enter.
        Assert.Equal("2", Text("EndTime/showEndTime"));
        BetAll();
        Assert.True(Until(() => Text("EndTime/showEndTime") == "0"));
        Assert.True(Until(() => !Main.canSendPlayBetMsg));
        // The countdown is hidden once betting closes.
        Assert.False(Active("UIRoot/EndTime"));

        var wheel = Engine.Find("Wheel").transform;
        Assert.True(Until(() => Main.bDealShowEnd));
        var angle = wheel.localRotation;
        Play.Frame();
        // The wheel is still turning a frame after the show starts.
        Assert.NotEqual(angle, wheel.localRotation);
        // The win is not added yet: 10000 - 1500 from BetAll.
        Assert.Equal("8500", Text("userScore"));

        Assert.True(Until(() => Active("UIRoot/showWinPlane")));
        var r = Result;
        int spot = r.animal3d_showPos[0];
        Assert.True(Active("UIRoot/showWinPlane/normal_result"));
        Assert.Equal(UI.historySprite[spot], Sprite("showWinPlane/normal_result/win_Sprite"));
        Assert.Equal(r.play_3d_animal[spot].ToString(), Text("showWinPlane/normal_result/win_Sprite/Label"));
        Assert.Equal(Pay(r).ToString(), Text("showWinPlane/mc_winScore"));
        var animal = Play.Get<AnimalScript>("Wheel/dizuo_" + r.animal3d_result[0]);
        Assert.True(animal.roleAnimation.isPlaying);
        Assert.Equal(new[] { Color.red, Color.green, Color.yellow }[r.animal3d_color[0]], animal.ring.material.color);

        Assert.True(Until(() => !Main.bDealShowEnd));
        // After the show the win is added, and the label matches the server's bank.
        Assert.Equal((10000 - 1500 + Pay(r)).ToString(), Text("userScore"));
        Assert.Equal(Server.Accounts[Acc].bank.ToString(), Text("userScore"));
        Assert.True(Until(() => Main.canSendPlayBetMsg));
        Do("button_showHistory");
        Assert.True(UI.mc_historyObj.activeSelf);
        Assert.Equal(UI.historySprite[spot], Sprite("mc_historyObj/head0"));
        Assert.Equal(UI.history_zxh[r.animal3d_type_zhx], Sprite("mc_historyObj/head0/type"));
        Assert.Equal("", Sprite("mc_historyObj/head1"));
    }

    [Fact]
    public void EachKindOfResultShowsItsPanelPaysByTheMultipliersAndEntersTheHistory()
    {
        Enter(1, 100000);
        int[] types = { 1, 2, 3, 4, 7, 8, 9, 10 };
        foreach (int t in types) Hall.AnimalNextTypes.Enqueue(t);
        BetAll();
        // With auto on, BetAll's 1500 is repeated in every round, so every result pays.
        Do("operator_person");
        var music = Play.Get<Animal_music>("Music");
        // The fifth AudioSource is the one that plays the zhx sound.
        var zhxSound = music.GetComponents<AudioSource>()[4];
        foreach (int type in types)
        {
            // Matching the kind as well keeps the previous round's panel, if still shown, from
            // passing the wait.
            Assert.True(Until(() => Active("UIRoot/showWinPlane") && Result.animal3d_result_type == type));
            var r = Result;
            Assert.Equal(Pay(r).ToString(), Text("showWinPlane/mc_winScore"));
            Assert.Equal(new[] { music.mWin_x, music.mWin_h, music.mWin_z }[r.animal3d_type_zhx], zhxSound.clip);
            if (type <= 3)
            {
                // One player won: the single panel with lucky number 1.
                Assert.True(Active("UIRoot/showWinPlane/single_result"));
                Assert.Equal("玩家数字_001", Sprite("showWinPlane/single_result/win_luck/Sprite"));
                Assert.Equal(type == 1, Active("UIRoot/showWinPlane/single_result/win_JP"));
                Assert.Equal(type == 2, Active("UIRoot/showWinPlane/single_result/win_caijin"));
                Assert.Equal(type == 2, Active("Caijin"));
                Assert.Equal(r.animal3d_result_length > 1, Active("UIRoot/showWinPlane/single_result/win_multi/win_Sprite1"));
            }
            else
            {
                Assert.True(Active("UIRoot/showWinPlane/manay_result"));
                // Kinds 4 to 6 show the badge in slot 4, and kinds 7 and up in slot 3.
                string badge = "showWinPlane/manay_result/win_multi/win_Sprite" + (type < 7 ? 4 : 3);
                Assert.Equal(UI.history_zxh[r.animal3d_type_zhx], Sprite(badge));
                Assert.Equal(type >= 7, Active("SameAnimal"));
                if (type >= 7)
                    Assert.True(Active("SameAnimal/" + new[] { "Rabbit", "Monkey", "Panda", "Lion" }[type - 7]));
            }
            if (type == 1) Assert.Equal("JP_" + r.animal3d_jp_multi, Sprite("showWinPlane/single_result/win_JP"));
            if (type == 2) Assert.Equal(r.animal3d_caiJing.ToString(), Text("showWinPlane/single_result/win_caijin/Label"));
        }
        Assert.True(Until(() => !Main.bDealShowEnd && Main.canSendPlayBetMsg));
        // Newest first: JP, caijin, 送灯 badges; same colour red; the four same kinds.
        string[] heads = Enumerable.Range(0, types.Length).Select(i => "mc_historyObj/head" + (types.Length - 1 - i)).ToArray();
        Assert.Equal(UI.history_big, heads.Take(3).Select(h => Sprite(h + "/big")));
        Assert.Equal(UI.history_tongSe[0], Sprite(heads[3]));
        Assert.Equal(UI.history_tongLei, heads.Skip(4).Select(Sprite));
    }

    [Fact]
    public void ExitLeavesTheTableForTheHall()
    {
        Enter(30, 0);
        // Seat 1 of the table is taken after Enter and must be freed by the exit.
        Assert.True(Server.TablesOf(7)[0].seats.ContainsKey(1));
        Assert.Equal("玩家一", Text("playName0"));
        Do("button_exit");
        Assert.True(Until(() => Engine.SceneName == "hallScene"));
        Assert.True(Until(() => !Server.TablesOf(7)[0].seats.ContainsKey(1)));
    }

    [Fact]
    public void TheServerRefusesASpotUnderTheMinimumAndBetsOverTheScoreAndTheClientKeepsItsBets()
    {
        Enter(30, 5);
        // The server refuses this first bet as under the spot minimum, and the client leaves spot
        // 0 at 0 and the score at 5.
        Do("betButton_0");
        Assert.True(Until(() => Text("systemmessage") == "押注失败: 押分不在 10-1000 之内"));
        Assert.Equal(("0", "5"), (Text("scoreLabel0"), Text("userScore")));

        // The client still shows 2000, so it sends the 100 bet, which the server refuses against a
        // bank of 50.
        lock (Server.Lock) Server.Accounts[Acc].bank = 50;
        Share.game_show_score = 2000;
        Do("betIndex_100");
        Do("betButton_1");
        Assert.True(Until(() => Text("systemmessage") == "押注失败: 分数不够"));
        Assert.Equal("0", Text("scoreLabel1"));
    }

    [Fact]
    public void TheResultPanelAndTheHistoryShowOneSpriteForEachSpot()
    {
        Enter(30, 0);
        // Shows the panel and calls showResult directly, with no round played.
        UI.showWinPlane.SetActive(true);
        for (int spot = 0; spot < 12; spot++)
        {
            Share.animal_result.animal3d_result_type = 0;
            Share.animal_result.animal3d_showPos[0] = spot;
            UI.animal_winPlane.showResult();
            Assert.Equal(UI.historySprite[spot], Sprite("showWinPlane/normal_result/win_Sprite"));
        }
    }
}
