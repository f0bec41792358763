/*
 * Tests the three-seat card game scene run by its local driver, plus the card grouping, comparison
 * and AI hint code used outside any scene. The constructor mutes the game's sounds, starts
 * game_poker and lets it settle for 1.1 s before each test. DealMeLandlord reaches into the
 * driver's private deal and replaces the random hands with fixed ones. Because of that, the AI
 * seats' answers, the rate changes and the end of the round are the same on every run, and several
 * tests build on that one position. Helpers read labels, card sprite names, raised cards and the
 * current voice clip by hierarchy path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DDZ;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class DdzTests
{
    readonly Commands host = new Commands();

    public DdzTests()
    {
        // Both flags are cleared before the scene starts, so both audio sources begin muted, as
        // the sound test expects.
        DDZ_Data.isPlaySoundEffect = DDZ_Data.isPlaySoundGB = false;
        Play.Start("game_poker");
        Run(1.1f);
    }

    static void Run(float seconds)
    {
        // Runs Math.Round(seconds / 0.05) frames; for example, 4.5 s gives 90 frames.
        for (int i = 0; i < Math.Round(seconds / 0.05f); i++) Engine.Frame(0.05f);
    }

    static void RunUntil(Func<bool> done)
    {
        // Steps frame by frame until the condition holds and fails after 200 frames, which is 10 s
        // of simulated time.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 200, "timed out");
            Engine.Frame(0.05f);
        }
    }

    void Do(string line) => Assert.Equal("", host.Execute(line));

    static bool Shown(string path) => Engine.Find(path).activeInHierarchy;
    /// <summary>
    /// Returns null for a hidden label, so an assertion on a hidden hint fails instead of reading
    /// its old text.
    /// </summary>
    static string Label(string path) => Shown(path) ? Engine.Find(path).GetComponent<UILabel>().text : null;
    static string[] Cards(string path) => Engine.Find(path).GetComponentsInChildren<UI2DSprite>().Select(s => s.sprite2D.name).ToArray();
    static int Count(string path) => Engine.Find(path).transform.childCount;
    static Transform Hand => Engine.Find("Poker/MyPoker/Poker").transform;
    /// <summary>
    /// Selected cards are raised above their row, so any child with a local y above 0.01 counts as
    /// selected. They are listed in child order.
    /// </summary>
    static string[] Raised => Hand.Cast<Transform>().Where(t => t.localPosition.y > 0.01f).Select(t => t.GetComponent<UI2DSprite>().sprite2D.name).ToArray();
    /// <summary>
    /// Model ids start at 1, so id − 1 indexes the sprite table.
    /// </summary>
    static string Face(int id) => DDZ_Assets.instance.pokerSprite[id - 1].name;
    /// <summary>
    /// Root's second AudioSource plays the voice and effect clips. The sound test shows that the
    /// SoundEffect button unmutes it, while SoundBG unmutes the first source.
    /// </summary>
    static string Voice => Engine.Find("Root").GetComponents<AudioSource>()[1].clip.name;
    static DDZ_CardDeal Deal() => (DDZ_CardDeal)typeof(DDZ_LocalDrive).GetField("deal", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DDZ_LocalDrive.instance);

    // Model ids: 1-13 ♦A..K, 14-26 ♣, 27-39 ♥, 40-52 ♠, 53/54 jokers.
    static readonly int[] Straight = { 3, 4, 5, 6, 7 }, FourK = { 13, 26, 39, 52 }, Four8 = { 8, 21, 34, 47 };

    /// <summary>
    /// Starts, replaces the random deal by known hands (me: ♦3-♦7, four K, ♥Q + bottom ♣Q ♣J ♥J;
    /// right: four 8, ♣3, ♥5; left: ♠3) and bids me to landlord, up to my first lead.
    /// </summary>
    void DealMeLandlord()
    {
        Do("click Button/Start");
        var deal = Deal();
        DDZ_PokerControl.instance.Reset();
        deal.playerA.pokerIDList.Clear();
        deal.playerA.pokerIDList.AddRange(Straight.Concat(FourK).Append(38));
        deal.playerB.pokerIDList.Clear();
        deal.playerB.pokerIDList.AddRange(Four8.Append(16).Append(31));
        deal.playerC.pokerIDList.Clear();
        deal.playerC.pokerIDList.Add(42);
        deal.dizhuPoker = new[] { 25, 24, 37 };
        deal.playerA.DisposeCard();
        deal.playerB.DisposeCard();
        deal.playerC.DisposeCard();
        RunUntil(() => Shown("Button/JiaoDiZhu"));
        Do("click Button/JiaoDiZhu");
        RunUntil(() => Shown("Button/QianDiZhu"));
        Do("click Button/QianDiZhu");
        RunUntil(() => Shown("Button/chuPai"));
    }

    // Hand order: K K K K Q Q J J 7 6 5 4 3; drags over the straight and plays it.
    void PlayStraight()
    {
        // Indices 8 to 12 of the hand are ♦7 down to ♦3. The cards are dragged over while the
        // mouse is held, and the drag ends on the first of them, which raises all five before the
        // play.
        Input.Hold(KeyCode.Mouse0);
        Engine.Frame(0.05f);
        for (int i = 8; i < 13; i++) Hand.GetChild(i).gameObject.SendMessage("OnDragOver", Hand.GetChild(8).gameObject);
        Input.Release(KeyCode.Mouse0);
        Hand.GetChild(8).gameObject.SendMessage("OnDragEnd");
        Do("click Button/chuPai");
    }

    [Fact]
    public void StartDealsMyHandAndTheOthersBacks()
    {
        Assert.True(Shown("Button/Start"));
        Do("click Button/Start");
        Assert.False(Shown("Button/Start"));
        // The deal animation finishes within 4.5 s, with 17 backs showing at each other seat and a
        // rate of 1.
        Run(4.5f);
        Assert.Equal(Deal().playerA.pokerIDList.Select(Face), Cards("Poker/MyPoker/Poker"));
        Assert.Equal(17, Count("Poker/leftPoker/Pokerblack"));
        Assert.Equal(17, Count("Poker/rightPoker/Pokerblack"));
        Assert.Equal("1", Label("Info/Rate"));
        Assert.Equal(UnityNetwork.playShareData.getInstance().play_score.ToString(), Label("Info/Score"));
    }

    [Fact]
    public void BiddingSwitchesFromCallToGrabAndTheLandlordTakesTheBottom()
    {
        Do("click Button/Start");
        Run(5.1f);
        Assert.True(Shown("Button/JiaoDiZhu") && Shown("Button/BuJiao"));
        Assert.Equal("10", Label("Hint/MyQiangDiZi"));
        Do("click Button/JiaoDiZhu");
        Assert.Equal("叫地主", Label("Hint/MyHint"));
        // Both AI seats grab within 2.1 s of my call.
        Run(2.1f);
        Assert.Equal("抢地主", Label("Hint/RightHint"));
        Assert.Equal("抢地主", Label("Hint/LeftHint"));
        // The two AI grabs were counted: now 抢 and 不抢 are offered.
        Assert.True(Shown("Button/QianDiZhu") && Shown("Button/buQian"));
        Assert.False(Shown("Button/JiaoDiZhu"));
        Do("click Button/QianDiZhu");
        Run(0.1f);
        // The bottom cards are shown in the hint row and join my hand, 17 + 3 = 20. Being landlord
        // after the grabs puts the rate at 8.
        var bottom = Deal().dizhuPoker.Select(Face).ToArray();
        Assert.Equal(bottom, Cards("Poker/DiZhuHintPoker"));
        Assert.Equal(20, Cards("Poker/MyPoker/Poker").Length);
        Assert.Subset(new HashSet<string>(Cards("Poker/MyPoker/Poker")), new HashSet<string>(bottom));
        Assert.Equal("地主", Label("Hint/MyHint"));
        Assert.Equal("8", Label("Info/Rate"));
    }

    [Fact]
    public void CardsAreSelectedByTapAndDragPlayedPassedAndHinted()
    {
        DealMeLandlord();
        Assert.False(Shown("Button/buChu"));
        // Child #0 is ♠K and #12 is ♦3. A king with a three is no valid group, so the play is
        // refused and all 13 cards stay. Tapping the cards again lowers them.
        Do("click Poker/MyPoker/Poker/#0");
        Do("click Poker/MyPoker/Poker/#12");
        Assert.Equal(new[] { "♠K", "♦3" }, Raised);
        Do("click Button/chuPai");
        Assert.Equal("出牌不符合规则", Label("Hint/MyHint"));
        Assert.Equal(13, Hand.childCount);
        Do("click Poker/MyPoker/Poker/#0");
        Do("click Poker/MyPoker/Poker/#12");
        Assert.Empty(Raised);

        PlayStraight();
        Run(0.1f);
        Assert.Equal(new[] { "♦7", "♦6", "♦5", "♦4", "♦3" }, Cards("Poker/MyPoker/PlayPoker"));
        Assert.Equal(8, Hand.childCount);

        // The right seat bombs, the left passes: now I may pass, and the hint is my bigger bomb.
        RunUntil(() => Shown("Button/buChu"));
        Assert.True(Shown("Button/Hint"));
        Do("click Button/Hint");
        // The hint raises the four kings, listed highest id first because of the hand order.
        Assert.Equal(FourK.Select(Face).Reverse(), Raised);
        Do("click Button/buChu");
        Assert.Equal("不出", Label("Hint/MyHint"));
        Assert.Empty(Raised);
        Assert.False(Shown("Button/chuPai"));
        Assert.Equal("20", Label("Hint/right"));
    }

    [Fact]
    public void AiSeatsPlayWithEffectsVoicesAndCardsLeftWarnings()
    {
        DealMeLandlord();
        PlayStraight();
        Assert.Equal("shunziSound", Voice);
        Assert.True(Shown("Effect/ShunZi(Clone)"));
        Assert.Equal("20", Label("Hint/right"));

        // The right seat answers the straight with its four 8s although it holds no pair or single beside them.
        RunUntil(() => Cards("Poker/rightPoker/PlayPoker").Length > 0);
        // The four 8s come out highest id first. The bomb doubles the rate from 8 to 16.
        Assert.Equal(Four8.Select(Face).Reverse(), Cards("Poker/rightPoker/PlayPoker"));
        Assert.Equal("BombSound", Voice);
        Assert.Equal("16", Label("Info/Rate"));
        // The warning for two cards left plays one frame after the bomb voice.
        Engine.Frame(0.05f);
        Assert.Equal(2, Count("Poker/rightPoker/Pokerblack"));
        Assert.Equal("twoCardSound", Voice);
        RunUntil(() => Engine.Find("Effect/Bomb(Clone)") != null);
        RunUntil(() => Engine.Find("Effect/Bomb(Clone)") == null);

        RunUntil(() => Label("Hint/LeftHint") == "不出");
        Assert.Equal("buyaoSound0", Voice);
        Do("click Button/buChu");
        // After my pass, the right seat leads its lowest card outside the four, ♣3, and the
        // one-card warning follows a frame later.
        RunUntil(() => Cards("Poker/rightPoker/PlayPoker").SequenceEqual(new[] { "♣3" }));
        Assert.Equal("numSound0", Voice);
        Engine.Frame(0.05f);
        Assert.Equal("oneCardSound", Voice);

        // Pair runs and straights pop at the seat that played them: 2 right, 3 left.
        DDZ_AnimEffect.instance.PlayLiandui(2);
        DDZ_AnimEffect.instance.PlayShunZi(3);
        Assert.True(Engine.Find("Effect/LianDui(Clone)").transform.localPosition.x > 0);
        Assert.True(Engine.Find("Effect/ShunZi(Clone)").transform.localPosition.x < 0);
    }

    [Fact]
    public void TheRoundEndsShowingTheOthersHandsAndStartsAgain()
    {
        int score = UnityNetwork.playShareData.getInstance().play_score;
        DealMeLandlord();
        PlayStraight();
        RunUntil(() => Shown("Button/buChu"));
        Do("click Button/buChu");
        RunUntil(() => Shown("Button/buChu"));
        Do("click Button/buChu");
        RunUntil(() => Shown("Hint/Result"));
        // The left seat's last card, ♠3, is turned face up at the end of the round.
        Assert.Equal("失败", Label("Hint/Result"));
        Assert.Equal("lossSound", Voice);
        Assert.Equal(new[] { "♠3" }, Cards("Poker/leftPoker/MingPai"));
        // Landlord, rate 8 after the bids and doubled by the bomb: twice 16 lost.
        Assert.Equal((score - 32).ToString(), Label("Info/Score"));
        Assert.True(Shown("Button/Start"));

        // A new start hides the result, resets the rate to 1, deals 17 cards again and clears the
        // shown hands.
        Do("click Button/Start");
        Assert.False(Shown("Hint/Result"));
        Assert.Equal("1", Label("Info/Rate"));
        Run(4.5f);
        Assert.Equal(17, Cards("Poker/MyPoker/Poker").Length);
        Assert.Empty(Cards("Poker/leftPoker/MingPai"));
    }

    [Fact]
    public void SoundSettingsSwitchAndExitAsksForTheExitScene()
    {
        var audio = Engine.Find("Root").GetComponents<AudioSource>();
        // Both sources are still muted from the constructor's flags.
        Assert.True(audio[0].mute && audio[1].mute);
        Assert.False(Shown("Button/SoundPanel"));
        Do("click Button/Set");
        Assert.True(Shown("Button/SoundPanel"));
        Do("click Button/SoundPanel/SoundEffect");
        Assert.Equal("ON", Engine.Find("Button/SoundPanel/SoundEffect").GetComponent<UIButton>().normalSprite);
        Assert.False(audio[1].mute);
        Assert.True(audio[0].mute);
        Do("click Button/SoundPanel/SoundBG");
        Assert.False(audio[0].mute);
        Do("click Button/SoundPanel/Close");
        Assert.False(Shown("Button/SoundPanel"));

        Do("click Button/Exit");
        Engine.Frame(0.05f);
        Assert.Equal("exitGame", Engine.SceneName);
    }

    static PokerGroupResult Group(params int[] ids)
    {
        // The ids are sorted by DDZ_Card's own ordering before typing, so each row can list its
        // cards in any order.
        var cards = ids.Select(id => new DDZ_Card(id)).ToList();
        cards.Sort();
        return new DealPlayer().GetPokerGroupForID(cards.Select(c => c.id).ToList());
    }

    [Theory]
    [InlineData(PokerGroup.A, 1, 3, 5)]
    [InlineData(PokerGroup.AA, 1, 3, 5, 18)]
    [InlineData(PokerGroup.AA, 3, 3, 3, 16, 4, 17, 5, 18)]
    [InlineData(PokerGroup.AAA, 1, 3, 5, 18, 31)]
    [InlineData(PokerGroup.AAAB, 1, 3, 5, 18, 31, 7)]
    [InlineData(PokerGroup.AAABB, 1, 3, 5, 18, 31, 7, 20)]
    [InlineData(PokerGroup.AAAB, 2, 4, 5, 18, 31, 6, 19, 32, 8, 9)]
    [InlineData(PokerGroup.ABCDE, 5, 5, 3, 4, 5, 6, 7)]
    [InlineData(PokerGroup.AAAABC, 1, 3, 5, 18, 31, 44, 7, 9)]
    [InlineData(PokerGroup.AAAABBCC, 1, 3, 5, 18, 31, 44, 7, 20, 9, 22)]
    [InlineData(PokerGroup.Bomb, 1, 3, 5, 18, 31, 44)]
    [InlineData(PokerGroup.Bomb, 1, 15, 53, 54)]
    [InlineData(PokerGroup.Error, 0, 0, 5, 7)]
    [InlineData(PokerGroup.Error, 0, 0, 11, 12, 13, 1, 2)]
    // Both jokers never ride in a bigger group.
    [InlineData(PokerGroup.Error, 0, 0, 5, 18, 31, 44, 53, 54)]
    [InlineData(PokerGroup.Error, 0, 0, 3, 4, 5, 6, 7, 53, 54)]
    [InlineData(PokerGroup.Error, 0, 0, 5, 18, 31, 53, 54)]
    [InlineData(PokerGroup.Error, 0, 0, 3, 16, 4, 17, 5, 18, 53, 54)]
    public void CardGroupsAreTyped(PokerGroup type, int length, int grade, params int[] ids)
    {
        var r = Group(ids);
        Assert.Equal(type, r.pokerGroupType);
        // Length and grade are checked only for valid groups, so Error rows carry 0 for both.
        if (type == PokerGroup.Error) return;
        Assert.Equal(length, r.length);
        Assert.Equal(grade, r.grade);
    }

    [Theory]
    // Ids as selected, unsorted: equal values apart, and a run with the 2 listed from its low end.
    [InlineData(PokerGroup.AA, 3, 3, 5, 4, 18, 17, 3, 16)]
    [InlineData(PokerGroup.Error, 0, 0, 11, 12, 13, 1, 2)]
    public void SelectionsAreTypedWhateverTheirOrder(PokerGroup type, int length, int grade, params int[] ids)
    {
        // The selection is typed as given, without sorting first, which checks that the grouping
        // code orders the ids itself.
        var r = new DealPlayer().GetPokerGroupForID(ids.ToList());
        Assert.Equal(type, r.pokerGroupType);
        if (type == PokerGroup.Error) return;
        Assert.Equal(length, r.length);
        Assert.Equal(grade, r.grade);
    }

    [Fact]
    public void APlayBeatsOnlyAnEmptyTableTheSameShapeHigherOrAsBomb()
    {
        var nothing = new PokerGroupResult { pokerGroupType = PokerGroup.Nothing };
        var pair5 = Group(5, 18);
        var straight = Group(3, 4, 5, 6, 7);
        var bomb5 = Group(5, 18, 31, 44);
        var rocket = Group(53, 54);
        // Any group beats an empty table. Otherwise only the same shape of the same length with a
        // higher value wins: a pair of 5s does not beat a pair of 5s, and six cards in a row do
        // not beat a five-card straight. Bombs beat other shapes and lower bombs, and the two
        // jokers beat a bomb of 2s.
        Assert.True(Group(9).CompareTo(nothing) > 0);
        Assert.True(Group(6, 19).CompareTo(pair5) > 0);
        Assert.False(Group(31, 44).CompareTo(pair5) > 0);
        Assert.False(Group(6).CompareTo(pair5) > 0);
        Assert.False(Group(4, 5, 6, 7, 8, 9).CompareTo(straight) > 0);
        Assert.True(Group(4, 5, 6, 7, 8).CompareTo(straight) > 0);
        Assert.True(bomb5.CompareTo(straight) > 0);
        Assert.False(straight.CompareTo(bomb5) > 0);
        Assert.True(Group(6, 19, 32, 45).CompareTo(bomb5) > 0);
        Assert.True(rocket.CompareTo(Group(2, 15, 28, 41)) > 0);
    }

    [Theory]
    // A four alone answers a straight, and a higher four a four.
    [InlineData(PokerGroup.ABCDE, 5, 5, new[] { 8, 21, 34, 47 })]
    [InlineData(PokerGroup.Bomb, 1, 6, new[] { 13, 26, 39, 52 })]
    // Both jokers answer a straight.
    [InlineData(PokerGroup.ABCDE, 5, 5, new[] { 53, 54 })]
    public void TheAiAnswersWithABombWithoutASingleInHand(PokerGroup last, int length, int grade, int[] hand)
    {
        // The deal is built without a scene. Player A is made landlord so that player B plays
        // against it, and the hint must be B's whole hand.
        var deal = new DDZ_CardDeal(null);
        deal.playerA.isDiZhu = true;
        deal.playerB.cards.AddRange(hand.Select(id => new DDZ_Card(id)));
        deal.playerB.cards.Sort();
        deal.lastpokerResult = new PokerGroupResult { pokerGroupType = last, length = length, grade = grade, playerDealID = 1 };
        Assert.Equal(hand.OrderBy(id => id), deal.playerB.DealHint().OrderBy(id => id));
    }

    [Fact]
    public void TheAiLeadsItsLowestCardOutsideAFour()
    {
        var deal = new DDZ_CardDeal(null);
        deal.playerB.cards.AddRange(new[] { 9, 3, 16, 29, 42 }.Select(id => new DDZ_Card(id)));
        deal.playerB.cards.Sort();
        // With nothing on the table, B leads ♦9 rather than breaking its four 3s (3, 16, 29, 42).
        deal.lastpokerResult = new PokerGroupResult { pokerGroupType = PokerGroup.Nothing, playerDealID = 2 };
        Assert.Equal(new[] { 9 }, deal.playerB.DealHint());
    }
}
