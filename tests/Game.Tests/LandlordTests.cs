// The landlord card table (scene "landlord"): the AI seats' turns and rules. The local seat's jobs
// are in LandlordTests.Self.cs.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MusicManager = PRIRAVIO.PRIRAVIO_MusicManager;

[Collection("engine")]
public partial class LandlordTests
{
    /// <summary>
    /// Runs host commands for this class; it is a separate instance from the one Play keeps, so
    /// commands run here do not advance frames on their own.
    /// </summary>
    readonly Commands commands = new Commands();
    /// <summary>
    /// Read in the constructor after the scene has had its first frames; every helper and assertion
    /// below goes through this manager's table state.
    /// </summary>
    readonly GameManager_joker gm;
    /// <summary>
    /// The manager's own player array, so changes made here are the seats the game itself plays.
    /// Each test makes seat 2 the landlord and watches seats 0 and 1 answer in turn.
    /// </summary>
    readonly Player[] seats;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from Play.Start, with a fresh
    /// engine, server state and prefs, and the landlord scene rebuilt.
    /// </summary>
    public LandlordTests()
    {
        Play.Start("landlord");
        // Gives the scene two 0.05 s frames before the manager singleton and its players are read.
        Run(0.1f);
        gm = GameManager_joker.instance;
        seats = gm.players;
    }

    /// <summary>
    /// Steps game time in 0.05 s frames, with no real-time sleep between them. Run(0.1f) gives two
    /// frames; longer spans give about seconds/0.05 frames, and accumulated float error can add
    /// one.
    /// </summary>
    void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) Engine.Frame(0.05f);
    }

    string Do(string command) => commands.Execute(command);

    /// <summary>Replaces a seat's hand with fresh cards of these compare values, made as the game makes them.</summary>
    void Hand(Player seat, params int[] values)
    {
        // Old card objects are destroyed as well as dropped from the list, so no stale card object
        // is left in the scene.
        foreach (var card in seat.cardsList) Object.Destroy(card.gameObject);
        seat.cardsList.Clear();
        foreach (int value in values)
        {
            // Ids 0-12 are ♠3 up to ♠2 (a 2 is 16); the jokers are 52 (17) and 53 (19).
            int id = value == 17 ? 52 : value == 19 ? 53 : value == 16 ? 12 : value - 3;
            // createCard is non-public, so it is reached by reflection with the id worked out
            // above. A value of 5 gives id 2, 16 gives 12 and 19 gives 53.
            var card = (PokerCard)typeof(GameManager_joker).GetMethod("createCard", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gm, new object[] { id });
            card.name = card.cardSymbol;
            card.ownedPlayer = seat;
            // ownedPlayer is set before addCard, so the card already knows its seat when the hand
            // takes it.
            seat.addCard(card);
        }
    }

    /// <summary>Puts a play of <paramref name="seat"/> on the table, as its drop would have left it.</summary>
    void Table(Player seat, DropCardKind kind, int value, int count)
    {
        // The field name is spelled as the manager spells it. Kind, compare value and player
        // together are what an AI seat must beat.
        gm.lastDriopKind = kind;
        gm.lastDropCompareValue = value;
        gm.lastDropPlayer = seat;
        // The array holds only nulls. Only its length stands for the size of the play on the
        // table.
        gm.lastDropCards = new PokerCard[count];
        // Marks the seat as having played rather than passed, as a real drop would leave it.
        seat.isPass = false;
    }

    string Effect => PokerTable.instance.effectText.text;
    /// <summary>
    /// Null-conditional, so a source with no clip yet yields null rather than throwing.
    /// </summary>
    string Sound => Object.FindObjectOfType<MusicManager>().effectSource.clip?.name;
    /// <summary>
    /// Sorted ascending, so assertions do not depend on the order in which a seat laid its cards.
    /// </summary>
    static int[] Values(PokerCard[] cards) => cards.Select(c => c.cardCompareValue).OrderBy(v => v).ToArray();

    [Fact]
    public void AiSeatsAnswerAPlayInTurnWithTheirKindsEffectAndSound()
    {
        seats[2].isDizhu = true;
        Hand(seats[0], 6, 6, 9, 10);
        Hand(seats[1], 8, 8, 11, 12, 13, 14);
        Table(seats[2], DropCardKind._duizi, 5, 2);
        seats[0].myTurn();

        // At 2.9 s seat 0 still holds four cards and by 3.1 s it has played, so an AI seat answers
        // about three seconds after its turn starts.
        Run(2.9f);
        Assert.Equal(4, seats[0].cardsList.Count);
        Run(0.2f);
        // Seat 0 beats the pair of 5s with its 6s: two cards left, so the last sound is the warning.
        Assert.Equal(new[] { 6, 6 }, Values(gm.lastDropCards));
        Assert.Equal("一对6", Effect);
        Assert.Equal("left2", Sound);
        Assert.Same(seats[0], gm.lastDropPlayer);
        // The remaining-card label lives on the seat's EnermyPlayer component and shows the count
        // after the play.
        Assert.Equal("2", seats[0].GetComponent<EnermyPlayer>().Text_cardsLeftCount.text);
        Assert.True(seats[1].isSelfTurn);
        // The turn timer's text is moved under the next seat's timer anchor, which is how the turn
        // is shown passing.
        Assert.Same(seats[1].timeCountPos, gm.timeLeftText.transform.parent);

        Run(3);
        // Its partner beats a low play too; with four cards left nothing warns.
        Assert.Equal(new[] { 8, 8 }, Values(gm.lastDropCards));
        Assert.Equal("一对8", Effect);
        Assert.Equal("dui8", Sound);
        Assert.True(seats[2].isSelfTurn);
        // After 0.6 s more, the table's dropped list holds both plays of two cards, four in all.
        Run(0.6f);
        Assert.Equal(4, PokerTable.instance.dropedCardList.Count);
    }

    [Fact]
    public void AiSeatBeatsAStraightWithAHigherOneAndWarnsOfItsLastCard()
    {
        seats[2].isDizhu = true;
        Hand(seats[0], 4, 5, 6, 7, 8, 13);
        Table(seats[2], DropCardKind._shunzi, 3, 5);
        seats[0].myTurn();
        // Playing 4–8 leaves only the 13 in hand, hence the one-card warning sound.
        Run(3.1f);

        Assert.Equal(new[] { 4, 5, 6, 7, 8 }, Values(gm.lastDropCards));
        Assert.Equal(DropCardKind._shunzi, gm.lastDriopKind);
        Assert.Equal(4, gm.lastDropCompareValue);
        Assert.Equal("顺子", Effect);
        Assert.Equal("left1", Sound);
        Assert.True(Engine.Find("EffectManager/shunzi").activeSelf);
        Run(2);
        // The straight effect object is switched off again within two seconds of being shown.
        Assert.False(Engine.Find("EffectManager/shunzi").activeSelf);
    }

    /// <summary>
    /// Row 1: from an uneven hand the lowest pair run above 4 is 556677. Row 2: 445566 only ties
    /// the table's 4, so 556677 is played. Row 3: the hand has no straight, so the four 5s go down
    /// as a bomb.
    /// </summary>
    [Theory]
    [InlineData(DropCardKind._liandui, 4, 6, new[] { 5, 5, 6, 6, 6, 7, 7, 13 }, new[] { 5, 5, 6, 6, 7, 7 }, DropCardKind._liandui)]
    [InlineData(DropCardKind._liandui, 4, 6, new[] { 4, 4, 5, 5, 6, 6, 7, 7, 13 }, new[] { 5, 5, 6, 6, 7, 7 }, DropCardKind._liandui)]
    [InlineData(DropCardKind._shunzi, 3, 5, new[] { 5, 5, 5, 5, 9, 9 }, new[] { 5, 5, 5, 5 }, DropCardKind._4zhangzhadan)]
    public void AiSeatBeatsAPairRunOrStraightWithTheLowestRunOrABomb(DropCardKind table, int value, int count, int[] hand, int[] play, DropCardKind kind)
    {
        seats[2].isDizhu = true;
        Hand(seats[0], hand);
        Table(seats[2], table, value, count);
        seats[0].myTurn();
        Run(3.1f);

        Assert.Same(seats[0], gm.lastDropPlayer);
        Assert.Equal(play, Values(gm.lastDropCards));
        Assert.Equal(kind, gm.lastDriopKind);
    }

    [Fact]
    public void AiSeatAnswersABombWithTheRocket()
    {
        seats[2].isDizhu = true;
        // The hand holds both a bomb of 5s and the two jokers. The rocket is played, leaving four
        // cards, and passCount stays 0.
        Hand(seats[0], 5, 5, 5, 5, 17, 19);
        Table(seats[2], DropCardKind._4zhangzhadan, 9, 4);
        seats[0].myTurn();
        Run(3.1f);

        Assert.Equal(new[] { 17, 19 }, Values(gm.lastDropCards));
        Assert.Equal(DropCardKind._shuangwangzha, gm.lastDriopKind);
        Assert.Equal("王炸", Effect);
        Assert.Equal(4, seats[0].cardsList.Count);
        Assert.Equal(0, gm.passCount);
    }

    [Fact]
    public void TwoPassesFreeTheTableForTheLastPlayer()
    {
        seats[2].isDizhu = true;
        // Neither farmer holds anything above the single 15 on the table, so both must pass.
        Hand(seats[0], 3, 4, 9);
        Hand(seats[1], 3, 5, 9);
        Table(seats[2], DropCardKind._danzhang, 15, 1);
        seats[0].myTurn();

        // The first pass, by seat 0, shows its text and sound and counts 1, but the table's kind
        // is kept for the next seat to beat.
        Run(3.1f);
        Assert.Equal("不要", Effect);
        Assert.Equal("pass", Sound);
        Assert.Equal(1, gm.passCount);
        Assert.Equal(DropCardKind._danzhang, gm.lastDriopKind);
        Run(3);
        // Both farmers passed: the landlord leads again with nothing to beat.
        Assert.Equal(2, gm.passCount);
        Assert.Equal(DropCardKind._NoDrop, gm.lastDriopKind);
        Assert.True(seats[2].isSelfTurn);
    }
}
