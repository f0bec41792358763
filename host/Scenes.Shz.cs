// The SHZ slot game (SHZ_*): scene game_shuiHu. One root carries the scene manager, the game data, the
// network messages and the sounds; under its Canvas are the reels (Level), the dice gamble (Bibei), the
// bonus (Jiangli, saved inactive like Bibei), the transition into the bonus, the volume and the safe box.
// Fields that the scripts look up themselves when they are null are left empty, as the scene leaves them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the builder of scene game_shuiHu; the objects are made when that builder runs.
    /// </summary>
    static partial void Shz()
    {
        Engine.AddScene("game_shuiHu", () =>
        {
            var root = Add("SHZ", typeof(SHZ_SceneManager), typeof(SHZ_GameData), typeof(SHZ_netMessage), typeof(SHZAudio));
            Engine.Unassigned(root.GetComponent<SHZ_GameData>(), "net", "leveMange", "bibeiMange", "leveText", "jiangliText",
                "bibeiText", "jiangliMange", "rightTop", "JLController", "levelcontroller", "bibeiController");
            Engine.Unassigned(root.GetComponent<SHZ_SceneManager>(), "CurrentScene", "audioControl", "cunqufeng", "levelController");
            var audio = root.GetComponent<SHZAudio>();
            // The three child AudioSources are created in the order audio1, audio2, audio3, so
            // sources[0..2] match the three fields set next and the same array later goes to the
            // volume control.
            var sources = new[] { "audio1", "audio2", "audio3" }.Select(n => Add("SHZ/" + n, typeof(AudioSource)).GetComponent<AudioSource>()).ToArray();
            Set(audio, "audio1", sources[0]);
            Set(audio, "audio2", sources[1]);
            Set(audio, "audio3", sources[2]);
            // Each pair is an array field of SHZAudio and the length it gets, for example 11
            // dice-number sounds and 9 win-line sounds.
            foreach (var (field, length) in new[] { ("bibeiYaoshai", 1), ("bibeiNum", 11), ("bibeiWait", 2), ("bibeiWin", 1), ("winLine", 9), ("levelMotion", 9) })
                Size(audio, field, length);

            // The reels: 15 cells (column * 3 + row) under Items and Borders, 9 lines and line numbers, 5 column stops.
            const string panel = "SHZ/Canvas/Level/LevelPanel/";
            var text = Add(panel + "LevelText", typeof(SHZ_LevelText)).GetComponent<SHZ_LevelText>();
            Engine.Unassigned(text, "Credit", "line", "bet", "totalBet", "totalWin", "prizeScore", "CueScore", "nowFlicker");
            // The prize-win text and the seven cue texts below start hidden.
            Add(panel + "LevelText/Text_PrizeWinScore", typeof(Text)).SetActive(false);
            foreach (var cue in new[] { "CuePleaseStart", "CueGian", "CueBIbei", "CueStopAll", "CueGoodLuck", "CueAddCores", "CueScore" })
                Add(panel + "LevelText/Cue/" + cue, typeof(Text)).SetActive(false);
            // One Level object carries both the reel controller and its manager; its GameObject is
            // later given to the scene manager as levelSceneObj and, unlike Bibei and Jiangli, is
            // left active.
            var level = Add("SHZ/Canvas/Level", typeof(SHZ_LevelSceneController), typeof(SHZ_LeveMange)).GetComponent<SHZ_LevelSceneController>();
            Engine.Unassigned(level, "levelText", "ItemBorderPrefab");
            // Nine item prefabs, Item0 to Item8, each with an Animator.
            Set(level, "itemPrefabs", Enumerable.Range(0, 9).Select(i => Prefab("Item" + i, null, typeof(Animator))).ToArray());
            Set(level, "itemScrollPrefab", ShzReel("ItemScroll"));
            Size(level, "AutoSprite", 4);
            Set(level, "StartBtn", Add(panel + "Button/Button_Start", typeof(Button)).GetComponent<Button>());
            Add(panel + "Button/Button_GainReturn", typeof(Button)).SetActive(false);
            var borders = Add(panel + "Borders", typeof(SHZ_BorederController)).GetComponent<SHZ_BorederController>();
            Set(borders, "border", Prefab("Border", null, typeof(Image)));
            Set(borders, "kuang", new[] { "kuang3", "kuang4", "kuang5", "", "kuangAll" }.Select(n => new Sprite { name = n }).ToArray());
            // Cell children are named 0 to 14 under both Items and Borders, so cell 7 is column 2,
            // row 1.
            for (int i = 0; i < 15; i++)
            {
                Add(panel + "Items/" + i);
                Add(panel + "Borders/" + i);
            }
            // Lines and line numbers are named 1 to 9, not from 0; the lines start hidden and the
            // numbers visible.
            for (int i = 1; i <= 9; i++)
            {
                Add(panel + "Line/" + i).SetActive(false);
                Add(panel + "LineNumble/" + i);
            }
            // Five column stop buttons, named 1 to 5.
            for (int i = 1; i <= 5; i++) Add(panel + "StopListButton/" + i, typeof(Button));
            Size(Add(panel + "RightTop", typeof(SHZ_RightTop)).GetComponent<SHZ_RightTop>(), "explianSprite", 2);
            Add(panel + "RightTop/Explain", typeof(Image)).SetActive(false);
            Add(panel + "RightTop/playerName", typeof(Text));

            // The dice gamble. Its main role's clips call the role's script (see ShzAnimationEvents).
            const string bibeiPanel = "SHZ/Canvas/Bibei/BiBeiPanel/";
            var bibei = Add("SHZ/Canvas/Bibei", typeof(SHZ_bibeiSceneController), typeof(SHZ_BibeiManage));
            var controller = bibei.GetComponent<SHZ_bibeiSceneController>();
            Set(controller, "daxiaoSignPrefabs", Prefab("Sign", null, typeof(Image)));
            Set(controller, "daxiaoSprites", new[] { "xiao", "he", "da", "xiao_win", "he_win", "da_win" }.Select(n => new Sprite { name = n }).ToArray());
            var dice = Add(bibeiPanel + "shaizi", typeof(SHZ_ShaiziManger)).GetComponent<SHZ_ShaiziManger>();
            Add(bibeiPanel + "shaizi/ShaiZi", typeof(Image)).SetActive(false);
            var pairs = new List<Sprite>();
            // Every unordered dice pair with a <= b, 21 sprites in all, ordered 1-1 to 1-6, then
            // 2-2 to 2-6 and so on; for example 2-2 is index 6 and 6-6 is index 20.
            for (int a = 1; a <= 6; a++)
                for (int b = a; b <= 6; b++) pairs.Add(new Sprite { name = a + "-" + b });
            Set(dice, "shaiziSprites", pairs.ToArray());
            Add(bibeiPanel + "RecordGrid", typeof(SHZ_RecorGrid), typeof(GridLayoutGroup));
            Add(bibeiPanel + "RolesParent", typeof(SHZ_BibeiAnimator));
            // Each trigger's messages are timed from the moment the trigger is seen: after open,
            // ShouwShaizi goes at 1 s and GetResult at 1.5 s; after lost, GotuLevel at 2.5 s;
            // after yaoshai, ConSealShaizi at 0.3 s.
            Add(bibeiPanel + "RolesParent/MainRole", typeof(Animator), typeof(SHZ_MainRole), typeof(ShzAnimationEvents)).GetComponent<ShzAnimationEvents>()
                .On("open", (1f, "ShouwShaizi"), (1.5f, "GetResult"))
                .On("lost", (2.5f, "GotuLevel"))
                .On("yaoshai", (0.3f, "ConSealShaizi"));
            Engine.Unassigned(Add(bibeiPanel + "BibeiText", typeof(SHZ_BibeiText)).GetComponent<SHZ_BibeiText>(), "credit", "totalWin", "totalBet");
            var highlight = Add(bibeiPanel + "Highlight", typeof(Image), typeof(Animator), typeof(SHZ_BibeiHighlight)).GetComponent<SHZ_BibeiHighlight>();
            // Six sprites named 1 to 6, one per die face.
            Set(highlight, "shaiziS", Enumerable.Range(1, 6).Select(n => new Sprite { name = n.ToString() }).ToArray());
            // Only the xiao area puts its dice under ShaiZi1; he and da both use ShaiZi.
            foreach (var (area, dicePath) in new[] { ("xiao", "ShaiZi1"), ("he", "ShaiZi"), ("da", "ShaiZi") })
            {
                Add(bibeiPanel + "Highlight/" + area, typeof(Animator));
                Add(bibeiPanel + "Highlight/" + area + "/Stake", typeof(Text)).SetActive(false);
                Add(bibeiPanel + "Highlight/" + area + "/" + dicePath, typeof(Image)).SetActive(false);
                Add(bibeiPanel + "Highlight/" + area + "/" + dicePath + "/ShaiZi2", typeof(Image));
            }
            Add(bibeiPanel + "Highlight/WinOperate").SetActive(false);
            // Children 0-6 are locked while the dice roll; the rates (4-6) show only after a won roll.
            var buttons = new[] { "Button_Start", "Button_Xiao", "Button_He", "Button_Da", "Button_Half", "Button_Once", "Button_Duble" };
            // With i < 4 the Start, Xiao, He and Da buttons (children 0 to 3) begin visible, and
            // Half, Once and Duble (4 to 6) begin hidden.
            for (int i = 0; i < buttons.Length; i++) Add(bibeiPanel + "Button/" + buttons[i], typeof(Button)).SetActive(i < 4);
            // The panel is hidden only after all its children are made, so each child keeps its
            // own active flag for when the panel is shown again.
            bibei.SetActive(false);

            // The bonus: 24 lamps round 4 doors, the door and lamp symbol multiples, the texts and the collect button.
            const string jiangliPanel = "SHZ/Canvas/Jiangli/JiangliPanel/";
            var jiangli = Add("SHZ/Canvas/Jiangli", typeof(SHZ_JiangLiSceneController), typeof(SHZ_JiangLiManager));
            var lamps = jiangli.GetComponent<SHZ_JiangLiSceneController>();
            Engine.Unassigned(lamps, "data", "lastFlashOBJ", "startBtn", "scrollItemParent", "flashItemParent", "borderItems");
            Set(lamps, "scrollPrefab", ShzReel("DoorScroll"));
            // Eight door symbol prefabs, Door0 to Door7, each with an Animator.
            Set(lamps, "scrollItemPrefabs", Enumerable.Range(0, 8).Select(i => Prefab("Door" + i, null, typeof(Animator))).ToArray());
            // The 24 lamps are named 0 to 23 and all start unlit.
            for (int i = 0; i < 24; i++) Add(jiangliPanel + "FlashItems/" + i).SetActive(false);
            // Four doors, each with a scroll slot and a hidden border.
            for (int i = 0; i < 4; i++)
            {
                Add(jiangliPanel + "ScrollItems/" + i);
                Add(jiangliPanel + "BorderItems/" + i).SetActive(false);
            }
            for (int i = 0; i < 8; i++) Add(jiangliPanel + "ItemRate/" + i).SetActive(false);
            foreach (var door in new[] { "left", "mid", "right" }) Add(jiangliPanel + "DoorRate/" + door).SetActive(false);
            Engine.Unassigned(Add("SHZ/Canvas/Jiangli/TextJiangli", typeof(SHZ_JiangLiText)).GetComponent<SHZ_JiangLiText>(),
                "credit", "totalwin", "totalBet", "times", "endWinScroe", "GainButton");
            Add("SHZ/Canvas/Jiangli/TextJiangli/Text_EndWinScore", typeof(Text)).SetActive(false);
            jiangli.SetActive(false);

            // The transition's clip switches to the bonus, then hides the transition.
            Add("SHZ/Canvas/guochang", typeof(Animator), typeof(SHZ_Guochang), typeof(ShzAnimationEvents)).GetComponent<ShzAnimationEvents>()
                .On("", (1f, "HuanJiangli"), (2f, "UnActive"))
                .gameObject.SetActive(false);

            var volume = Add("SHZ/Canvas/AudioControl", typeof(SHZ_AudioControl));
            Engine.Unassigned(volume.GetComponent<SHZ_AudioControl>(), "bar");
            // The volume control gets the same three AudioSources that SHZAudio plays on.
            Set(volume.GetComponent<SHZ_AudioControl>(), "AS", sources);
            Add("SHZ/Canvas/AudioControl/Slider", typeof(Slider));
            volume.SetActive(false);
            var safe = Add("SHZ/Canvas/Chuqufeng", typeof(SHZcunqufen));
            Engine.Unassigned(safe.GetComponent<SHZcunqufen>(), "cunfengBtn", "qufengBtn", "biZhi", "fengZhi", "creditText");
            safe.SetActive(false);

            // The scene manager gets the three panel objects: the reels, the dice gamble and the
            // bonus.
            var manager = root.GetComponent<SHZ_SceneManager>();
            Set(manager, "levelSceneObj", level.gameObject);
            Set(manager, "bibeiSceneObj", bibei);
            Set(manager, "jiangliSceneObj", jiangli);
        });
    }

    /// <summary>A spinning reel: its child holds the reel's SHZ_ItemZhun and Animator.</summary>
    static GameObject ShzReel(string name) => Engine.Prefab(() =>
    {
        // The reel prefab is a root with one child, Zhun, which carries both SHZ_ItemZhun and an
        // Animator.
        var g = Engine.Placeholder(name, null);
        Engine.Placeholder("Zhun", g.transform).AddComponent<SHZ_ItemZhun>().gameObject.AddComponent<Animator>();
        return g;
    });
}

/// <summary>
/// Stands in for the events of the clips an Animator plays (the stand-in Animator plays none): when its object
/// becomes active (state "") or one of the table's triggers is set, each message goes to the object's scripts
/// after its time, while the object stays active.
/// </summary>
public class ShzAnimationEvents : MonoBehaviour
{
    /// <summary>
    /// Maps a trigger name to its timed messages; the key "" holds the list sent when the object
    /// becomes active.
    /// </summary>
    readonly Dictionary<string, (float at, string message)[]> events = new Dictionary<string, (float, string)[]>();

    /// <summary>
    /// Calling On again with the same state replaces its list; returning this lets calls be
    /// chained.
    /// </summary>
    public ShzAnimationEvents On(string state, params (float at, string message)[] list)
    {
        events[state] = list;
        return this;
    }

    void OnEnable() => Fire("");

    /// <summary>
    /// Any state other than "" is read with the Animator on this same object, so such states need
    /// an Animator there.
    /// </summary>
    void Update()
    {
        var animator = GetComponent<Animator>();
        foreach (var state in events.Keys)
            if (state != "" && animator.GetBool(state))
            {
                // The trigger is reset before firing, so one set trigger sends its messages once
                // and not again on the next frame.
                animator.ResetTrigger(state);
                Fire(state);
            }
    }

    void Fire(string state)
    {
        // A state with no list does nothing.
        if (events.TryGetValue(state, out var list))
            foreach (var (at, message) in list) StartCoroutine(Send(at, message));
    }

    IEnumerator Send(float at, string message)
    {
        yield return new WaitForSeconds(at);
        // DontRequireReceiver means a message with no matching method on this object is dropped
        // without an error.
        SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}
