// The landlord card table's jobs at the local seat (SelfPlayer): ready and bid, select and play,
// pass, hint, the timeout play, the round's end, leaving.
extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class LandlordTests
{
    /// <summary>
    /// The local seat; seats 0 and 1 play on their own and bid before it.
    /// </summary>
    SelfPlayer Me => (SelfPlayer)seats[2];

    /// <summary>The left button goes down: for one frame, cards can be chosen and buttons clicked.</summary>
    void Press()
    {
        // Input.Press holds the left button for one 0.02 s frame; cards can be chosen only while
        // that frame lasts, as the 0.05 s wait in the timeout test shows.
        Input.Press(KeyCode.Mouse0);
        Engine.Frame(0.02f);
    }

    /// <summary>
    /// A button counts only if it is both active and its Button is interactable.
    /// </summary>
    bool Interactable(GameObject button) => button.activeSelf && button.GetComponent<Button>().interactable;

    /// <summary>Ready, and the local seat, bidding last, takes the landlord.</summary>
    void BecomeLandlord()
    {
        Do("call Canvas/Player2 SelfPlayer set_IsReadToPlay true");
        // 4.1 s covers the two AI bids of 2 s each, so the local bid buttons are showing.
        Run(4.1f);
        Do("call Canvas/Player2 SelfPlayer isQiangdizhu true");
    }

    [Fact]
    public void ReadyDealsAndEachSeatBidsInTurn()
    {
        Assert.True(Me.prepareBtn.activeSelf);
        Do("call Canvas/Player2 SelfPlayer set_IsReadToPlay true");
        Assert.All(seats, s => Assert.Equal(17, s.cardsList.Count));
        Assert.False(Me.prepareBtn.activeSelf);
        // The bid timer sits on seat 0 first and counts down from 5.
        Assert.Same(seats[0].timeCountPos, gm.timeLeftText.transform.parent);
        Assert.Equal("5", gm.timeLeftText.text);

        Run(2.1f);
        // The AI seats bid on their own after 2 seconds each.
        Assert.Contains(Effect, new[] { "抢地主", "不抢" });
        Assert.Same(seats[1].timeCountPos, gm.timeLeftText.transform.parent);
        Run(2);
        Assert.True(Me.qiangdizhuBtn.activeSelf && Me.buqiangBtn.activeSelf);
        Assert.Same(seats[2].timeCountPos, gm.timeLeftText.transform.parent);
        Run(1);
        // One second into the local bid, the timer reads 4.
        Assert.Equal("4", gm.timeLeftText.text);

        Do("call Canvas/Player2 SelfPlayer isQiangdizhu true");
        Assert.Equal("抢地主", Effect);
        Assert.Equal("qiangdizhu", Sound);
        Assert.True(Me.isDizhu);
        Assert.False(seats[0].isDizhu || seats[1].isDizhu);
        // The landlord takes the three bottom cards, which the table shows, and leads.
        Assert.Equal(20, Me.cardsList.Count);
        var faces = Me.cardsList.Select(c => c.texture).ToList();
        Assert.All(PokerTable.instance.showCards, c => Assert.Contains(c.GetComponent<Image>().sprite, faces));
        Assert.False(Me.qiangdizhuBtn.activeSelf);
        Assert.True(Me.isSelfTurn && Me.dropBtn.activeSelf);
        Assert.False(Me.passBtn.activeSelf);
        // Leading, the landlord has no pass button and a 20-second turn.
        Assert.Equal("20", gm.timeLeftText.text);
    }

    [Fact]
    public void TheBidTimerDeclinesForTheLocalSeat()
    {
        Do("call Canvas/Player2 SelfPlayer set_IsReadToPlay true");
        Run(4.1f);
        Assert.True(Me.qiangdizhuBtn.activeSelf);
        // Another 5 s runs out the local bid timer, so the local seat declines.
        Run(5);
        Assert.False(Me.isDizhu);
        Assert.False(Me.qiangdizhuBtn.activeSelf);
        Assert.Equal(17, Me.cardsList.Count);
        var dizhu = seats.Where(s => s.isDizhu).ToArray();
        if (dizhu.Length == 1)
        {
            Assert.Equal(20, dizhu[0].cardsList.Count);
            Assert.True(dizhu[0].isSelfTurn);
        }
        else
        {
            // Nobody bid: the cards are dealt again and seat 0 bids first.
            Assert.Empty(dizhu);
            // If nobody bid, the cards are dealt again: 3 hands of 17 plus 3 bottom cards make 54.
            Assert.Equal(54, seats.Sum(s => s.cardsList.Count) + 3);
            Assert.Same(seats[0].timeCountPos, gm.timeLeftText.transform.parent);
        }
    }

    [Fact]
    public void LocalSeatPlaysOnTimeoutSelectsWithTheMouseTakesAHintAndPasses()
    {
        BecomeLandlord();
        Hand(Me, 3, 4, 9, 13, 14);
        Hand(seats[0], 7, 12, 12, 14);
        Hand(seats[1], 8, 10, 10, 11);

        // Leading, the turn's timeout plays the lowest card.
        Run(20.1f);
        Assert.Equal(new[] { 3 }, Values(gm.lastDropCards));
        Assert.Equal(DropCardKind._danzhang, gm.lastDriopKind);
        Assert.Equal(4, Me.cardsList.Count);
        Assert.Same(seats[0].timeCountPos, gm.timeLeftText.transform.parent);
        // After 6.1 s both AI seats have acted and the last drop is 8.
        Run(6.1f);
        Assert.Equal(new[] { 8 }, Values(gm.lastDropCards));
        Assert.True(Me.isSelfTurn && Me.passBtn.activeSelf && Me.adviseBtn.activeSelf);

        // The hint picks the lowest single that beats the 8.
        Press();
        Do("call Canvas/Player2 SelfPlayer advise");
        Assert.Equal(new[] { 9 }, Me.choosenCardList.Select(c => c.cardCompareValue));
        Assert.True(Interactable(Me.dropBtn));
        // The hint changes only the selection; the table's compare value stays 8.
        Assert.Equal(8, gm.lastDropCompareValue);

        // Cards toggle only while the button is held.
        Run(0.05f);
        // The press frame has passed, so this toggle is ignored; after a new press, 9 toggles off
        // and K on.
        Do("call Canvas/Player2/cardsParentObj/9 PokerCard SetIsChosen");
        Assert.Single(Me.choosenCardList);
        Press();
        Do("call Canvas/Player2/cardsParentObj/9 PokerCard SetIsChosen");
        Do("call Canvas/Player2/cardsParentObj/K PokerCard SetIsChosen");
        Assert.Equal(new[] { 13 }, Me.choosenCardList.Select(c => c.cardCompareValue));
        // A chosen card is raised to y 10.
        Assert.Equal(10, Engine.Find("Canvas/Player2/cardsParentObj/K").transform.localPosition.y);
        Do("call Canvas/Player2 SelfPlayer dropCard");
        Assert.Equal(new[] { 13 }, Values(gm.lastDropCards));
        Assert.Equal(13, gm.lastDropCompareValue);
        Assert.Equal("一个K", Effect);
        Assert.False(Me.dropBtn.activeSelf);

        // An ace beats it and the partner passes; the pass frees the table for seat 0.
        Run(6.1f);
        Assert.Equal(new[] { 14 }, Values(gm.lastDropCards));
        // seats[0] beats the K with an ace and seats[1] passes, so passCount is 1.
        Assert.Equal(1, gm.passCount);
        Assert.True(Me.isSelfTurn);
        Do("call Canvas/Player2 SelfPlayer pass");
        Assert.Equal("不要", Effect);
        Assert.Equal(DropCardKind._NoDrop, gm.lastDriopKind);
        Assert.False(Me.isSelfTurn || Me.passBtn.activeSelf);
        Assert.True(seats[0].isSelfTurn);
    }

    [Fact]
    public void AnEmptyHandEndsTheRoundShowingTheHandsAndReadyStartsANewOne()
    {
        BecomeLandlord();
        Hand(Me, 5);
        Hand(seats[0], 3, 4);
        Hand(seats[1], 6, 7, 8);
        Press();
        Do("call Canvas/Player2/cardsParentObj/5 PokerCard SetIsChosen");
        // The right button plays the selection.
        Input.Press(KeyCode.Mouse1);
        Run(0.6f);

        Assert.Empty(Me.cardsList);
        Assert.False(gm.timeLeftText.gameObject.activeSelf);
        var left = (EnermyPlayer)seats[0];
        Assert.Equal("0", left.Text_cardsLeftCount.text);
        // seats[0] still holds 2 cards, shown face up with a remaining count of 0; seats[1]'s
        // cards lose their back and turn to 270° around z.
        Assert.Equal(2, left.showAllParentObj.childCount);
        Assert.All(seats[1].cardsList, c =>
        {
            Assert.False(c.transform.Find("CardBack").gameObject.activeSelf);
            Assert.Equal(270, c.transform.localEulerAngles.z, 1);
        });
        Assert.True(Me.prepareBtn.activeSelf && Me.leaveBtn.activeSelf);
        Assert.DoesNotContain(seats, s => s.isSelfTurn);

        Do("call Canvas/Player2 SelfPlayer set_IsReadToPlay true");
        // Ready clears the dropped cards and the shown hands, then deals 17 to each seat.
        Run(0.1f);
        Assert.Empty(PokerTable.instance.dropedCardList);
        Assert.Equal(0, left.showAllParentObj.childCount);
        Assert.All(seats, s => Assert.Equal(17, s.cardsList.Count));
        Assert.False(Me.prepareBtn.activeSelf);
    }

    [Fact]
    public void LeavingAsksFirstThenLeavesTheTable()
    {
        Play.LogIn();
        var share = UnityNetwork.playShareData.getInstance();
        // Game 11, table 2, is TablesOf(11)[1]; the local name goes in seat 3 first.
        share.play_currentGame = 11;
        share.play_currentTable = 2;
        var seats = server::GameServer.Server.TablesOf(11)[1].seats;
        seats[3] = "玩家一";
        Do("load landlord");
        Run(0.2f);
        var window = Engine.Find("Canvas/WarningWindow");
        Assert.True(Me.leaveBtn.activeSelf);
        // QuitRoom only opens the confirm window; Cancel closes it and the scene stays landlord.
        Do("call Canvas/Player2 SelfPlayer QuitRoom");
        Assert.True(window.activeSelf);
        Assert.Equal("确定退出游戏?????", window.transform.Find("Text").GetComponent<Text>().text);
        Do("click Canvas/WarningWindow/CancelBtn");
        Assert.False(window.activeSelf);
        Run(0.1f);
        Assert.Equal("landlord", Engine.SceneName);

        Do("call Canvas/Player2 SelfPlayer QuitRoom");
        // OK leads to exitGame, and the server table's seats end up empty.
        Do("click Canvas/WarningWindow/OkBtn");
        Run(0.05f);
        Assert.Equal("exitGame", Engine.SceneName);
        Assert.True(Play.Until(() => seats.Count == 0));
    }

    [Theory]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 17, 19 }, "wangzha")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 5, 5, 5, 5 }, "zhadan")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 7, 7, 7, 7, 9, 9, 11, 11 }, "4dai2dui")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 7, 7, 7, 7, 9, 11 }, "4dai2")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 5, 5, 5, 6, 6, 6, 8, 8, 9, 9 }, "feijidaidui")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 5, 5, 5, 6, 6, 6, 8, 9 }, "feijidaidanzhang")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 5, 5, 5, 7, 7, 7, 9, 10 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 8, 8, 8 }, "3ge8")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 8, 8, 8, 4, 4 }, "3dai1dui")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 8, 8, 8, 4 }, "3dai1")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 9, 9 }, "dui9")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 4, 4, 5, 5, 6, 6 }, "liandui")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 12 }, "yigeQ")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 3, 4, 5, 6, 7 }, "shunzi")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 4, 4, 5, 5 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 3, 4, 5, 6 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 3, 4, 5, 6, 8 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 3, 17, 19 }, null)]
    [InlineData(DropCardKind._duizi, 9, new[] { 10, 10 }, "dui10")]
    [InlineData(DropCardKind._duizi, 9, new[] { 8, 8 }, null)]
    [InlineData(DropCardKind._duizi, 9, new[] { 10 }, null)]
    [InlineData(DropCardKind._duizi, 9, new[] { 3, 3, 3, 3 }, "zhadan")]
    [InlineData(DropCardKind._4zhangzhadan, 9, new[] { 5, 5, 5, 5 }, null)]
    [InlineData(DropCardKind._4zhangzhadan, 9, new[] { 10, 10, 10, 10 }, "zhadan")]
    [InlineData(DropCardKind._4zhangzhadan, 9, new[] { 17, 19 }, "wangzha")]
    [InlineData(DropCardKind._shuangwangzha, 0, new[] { 14, 14, 14, 14 }, null)]
    [InlineData(DropCardKind._shunzi, 3, new[] { 4, 5, 6, 7, 8 }, "shunzi")]
    [InlineData(DropCardKind._shunzi, 3, new[] { 3, 4, 5, 6, 7 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 10, 11, 12, 13, 14 }, "shunzi")]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 11, 12, 13, 14, 16 }, null)]
    [InlineData(DropCardKind._NoDrop, 0, new[] { 13, 13, 14, 14, 16, 16 }, null)]
    [InlineData(DropCardKind._3daidanzhang, 8, new[] { 9, 9, 9, 3 }, "3dai1")]
    [InlineData(DropCardKind._3daidanzhang, 8, new[] { 9, 9, 9, 3, 3 }, null)]
    public void ASelectionIsAKindThatBeatsOnlyTheSameKindHigherOrAsABomb(DropCardKind table, int value, int[] cards, string kind)
    {
        // Sets the table's kind and value, makes the whole hand the selection and clears
        // dropKindString; CheckChoosenCard returns true exactly when it names a kind, and null
        // means the play is refused. For example, a pair of 10s beats a pair of 9s but 8s do not;
        // a bomb of 3s beats a pair; a bomb of 5s loses to a bomb of 10s; the rocket 17, 19 beats
        // bombs; nothing beats the rocket; a run from 4 beats a run from 3 but an equal run does
        // not; 16 breaks a run.
        gm.lastDriopKind = table;
        gm.lastDropCompareValue = value;
        Hand(Me, cards);
        Me.choosenCardList = new List<PokerCard>(Me.cardsList);
        Me.dropKindString = null;
        Assert.Equal(kind != null, Me.CheckChoosenCard());
        Assert.Equal(kind, Me.dropKindString);
    }

    [Fact]
    public void TheHintForAThreeLeavesTheTableValueAlone()
    {
        BecomeLandlord();
        Hand(Me, 4, 7, 7, 7, 9);
        Table(seats[0], DropCardKind._3budai, 5, 3);
        Press();
        Do("call Canvas/Player2 SelfPlayer advise");
        Assert.Equal(new[] { 7, 7, 7 }, Me.choosenCardList.Select(c => c.cardCompareValue));
        // The table value stays 5 while tempLastCompareValue holds the hinted triple's 7.
        Assert.Equal(5, gm.lastDropCompareValue);
        Assert.Equal(7, Me.tempLastCompareValue);
        Assert.True(Interactable(Me.dropBtn));
    }

    [Theory]
    [InlineData(DropCardKind._liandui, 4, 6, new[] { 4, 4, 5, 5, 6, 6, 7, 7 }, new[] { 5, 5, 6, 6, 7, 7 }, "liandui")]
    [InlineData(DropCardKind._liandui, 4, 6, new[] { 5, 5, 6, 6, 6, 7, 7 }, new[] { 5, 5, 6, 6, 7, 7 }, "liandui")]
    [InlineData(DropCardKind._shunzi, 3, 5, new[] { 3, 4, 5, 6, 7, 9, 10, 11, 12, 13 }, new[] { 9, 10, 11, 12, 13 }, "shunzi")]
    [InlineData(DropCardKind._shunzi, 3, 5, new[] { 5, 5, 5, 5, 9, 9 }, new[] { 5, 5, 5, 5 }, "zhadan")]
    public void TheHintFindsTheLowestRunOrBombThatBeatsTheTable(DropCardKind table, int value, int count, int[] hand, int[] play, string kind)
    {
        // Each case hints the lowest play that beats the table: a 6-card pair run at 4 gets pairs
        // 5 to 7, even with a spare 6; a 5-card run at 3 skips 3 to 7, which only ties, and takes
        // 9 to 13; with no run available, the bomb of 5s.
        BecomeLandlord();
        Hand(Me, hand);
        Table(seats[0], table, value, count);
        Press();
        Do("call Canvas/Player2 SelfPlayer advise");
        Assert.Equal(play, Me.choosenCardList.Select(c => c.cardCompareValue).OrderBy(v => v));
        Assert.Equal(kind, Me.dropKindString);
        Assert.True(Interactable(Me.dropBtn));
    }

    [Fact]
    public void TheHintAnswersABombWithTheRocket()
    {
        BecomeLandlord();
        Hand(Me, 3, 5, 5, 5, 5, 17, 19);
        // A bomb at 9 beats the hand's only bomb, the 5s, so the hint offers the rocket; playing
        // it sets _shuangwangzha and shows the bomb effect.
        Table(seats[0], DropCardKind._4zhangzhadan, 9, 4);
        Press();
        Do("call Canvas/Player2 SelfPlayer advise");
        Assert.Equal(new[] { 17, 19 }, Me.choosenCardList.Select(c => c.cardCompareValue).OrderBy(v => v));
        Assert.Equal("wangzha", Me.dropKindString);
        Do("call Canvas/Player2 SelfPlayer dropCard");
        Assert.Equal(DropCardKind._shuangwangzha, gm.lastDriopKind);
        Assert.Equal("王炸", Effect);
        Assert.True(Engine.Find("EffectManager/bomb").activeSelf);
    }
}
