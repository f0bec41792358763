// The ATT video poker's scenes: its login (UIRegistAndLogin), its hall (UIHallTable, named after
// SceneName.ATTTable) and the game (game_ATT), whose root carries ViewManager and PokerSprite's 54
// card sprites (ids 0-51 by suit S, H, C, D and rank, then the two kings).
using System.Linq;
using GARSARA.Poker;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Ranks in id order within a suit; an id's rank is attRanks[id % 13].
    /// </summary>
    static readonly string[] attRanks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    static partial void Att()
    {
        Engine.AddScene("ATTLogin", AttLogin);
        // The hall is one object that carries both the table view and its network login script.
        Engine.AddScene("ATTTable", () => Add("Hall", typeof(UIHallTable), typeof(NetworkLoginHall)));
        Engine.AddScene("game_ATT", AttGame);
    }

    static void AttLogin()
    {
        Add("Login", typeof(UIRegistAndLogin));
        for (int i = 0; i < 12; i++)
        {
            // NGUI toggles that share a group number are exclusive, so only one of the twelve
            // users can be picked at a time.
            Add("Login/User" + i, typeof(UIToggle)).GetComponent<UIToggle>().group = 1;
            Add("Login/User" + i + "/Label", typeof(UILabel)).GetComponent<UILabel>().text = "User" + i;
        }
        // The first server address is picked; it points at this machine.
        var ip = Add("Login/IPSelect0", typeof(UIToggle)).GetComponent<UIToggle>();
        // Group 2 keeps the server pick apart from the user picks, so choosing a user does not
        // clear it.
        ip.group = 2;
        ip.startsActive = true;
        Add("Login/IPSelect0/Label", typeof(UILabel)).GetComponent<UILabel>().text = "127.0.0.1";
    }

    static void AttGame()
    {
        var root = Add("ATT", typeof(ViewManager), typeof(PokerSprite), typeof(LocalTest), typeof(DealCommand));
        // Id i takes suit "SHCD"[i / 13] and rank attRanks[i % 13]: id 27 gives 'C' and "2", so
        // "C2". Ids 52 and 53 are both named "King".
        Set(root.GetComponent<PokerSprite>(), "sprite", Enumerable.Range(0, 54)
            .Select(i => new Sprite { name = i >= 52 ? "King" : "SHCD"[i / 13] + attRanks[i % 13] }).ToArray());

        var fx = Add("ATT/Main Camera", typeof(ToolsCameraMain), typeof(ATT_FXManage)).GetComponent<ATT_FXManage>();
        // A one-entry array whose prefab is built by the factory passed to Engine.Prefab.
        Set(fx, "fxPrefabs", new[] { Engine.Prefab(() => new GameObject("Firework")) });

        var audio = Add("ATT/AudioHandle", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioHandle)).GetComponent<AudioHandle>();
        var sources = audio.GetComponents<AudioSource>();
        // audioA and audioB take the first and second AudioSource that GetComponents returns on
        // this object.
        Set(audio, "audioA", sources[0]);
        Set(audio, "audioB", sources[1]);
        // Each Size call makes an array of that length whose empty slots become placeholders.
        Size(audio, "audioBackground", 1);
        Size(audio, "audioDoubleBackground", 1);
        Size(audio, "winPrize", 12);
        Size(audio, "pokers", 5);

        var player = Add("ATT/Player/Player0", typeof(ATT_Player)).GetComponent<ATT_Player>();
        // Only the five Normal cards, ids 0 to 4, go into mPokers.
        Set(player, "mPokers", Enumerable.Range(0, 5).Select(i => AttCard("ATT/Player/Player0/Normal", "Poker" + i, i, player)).ToArray());
        // The six Double cards and the extra one below get their references but are not stored on
        // the player.
        for (int i = 0; i < 6; i++) AttCard("ATT/Player/Player0/Double", "Poker" + i, i, player);
        // Id -1 gives the hold marker the name "Hold-1" under Double.
        AttCard("ATT/Player/Player0/Double", "Poker", -1, player);
        Set(player, "uiGlobal", Add("ATT/UI/Global", typeof(UIGlobal)).GetComponent<UIGlobal>());
        Set(player, "dealCommand", root.GetComponent<DealCommand>());
        Add("ATT/UI/Player0", typeof(UIHandle));
        Add("ATT/UI/Player0/UIWInHint", typeof(UISprite), typeof(UIWInHint));

        // UIEfftect lights PointsFire's children by hand type.
        Add("ATT/UI/UIEfftect", typeof(UIEfftect));
        foreach (var fire in new[] { "SevBetter", "TwoPairs", "ThrOfAKind", "Straight", "Flush", "FullHouse", "FourOfAKind", "StrFlush", "RoyalFlush", "FiveOfAKind" })
            Add("ATT/UI/UIEfftect/PointsFire/" + fire);

        // The on-screen controls DealCommand reads (Easy Touch), with the hold buttons beside Auto.
        foreach (var control in new[] { "Auto", "Hold0", "Hold1", "Hold2", "Hold3", "Hold4", "Large", "Small", "Craps", "Bet", "Get", "Start" })
            Add("ATT/UI/Controls/" + control, typeof(Image), typeof(ETCButton));
        // Five plain uGUI buttons, HoldB0 to HoldB4.
        for (int i = 0; i < 5; i++) Add("ATT/UI/Controls/HoldB" + i, typeof(Button));
    }

    /// <summary>A card (Poker) with its renderer, animator, outline and hold marker.</summary>
    static Poker AttCard(string parent, string name, int id, ATT_Player player)
    {
        // Add makes any missing parents, so the Normal or Double object appears with its first
        // card.
        var g = Add(parent + "/" + name, typeof(SpriteRenderer), typeof(Animator), typeof(Poker));
        var poker = g.GetComponent<Poker>();
        Set(poker, "mPlayer", player);
        Set(poker, "mSpriteRenderer", g.GetComponent<SpriteRenderer>());
        Set(poker, "mAnimator", g.GetComponent<Animator>());
        Set(poker, "mOutline", Add(parent + "/" + name + "/Outline").transform);
        // The hold marker is a sibling of the card, for example "ATT/Player/Player0/Normal/Hold2"
        // for id 2.
        Set(poker, "mHold", Add(parent + "/Hold" + id).transform);
        return poker;
    }
}
