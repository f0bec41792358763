// The PRIRAVIO wheel game: scene game_PRIRAVIO (the hall's game 9).
using System.Linq;
using PRIRAVIO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the builder of scene game_PRIRAVIO with Engine.AddScene; everything below is made
    /// inside that builder, not when Priravio itself runs.
    /// </summary>
    static partial void Priravio()
    {
        Engine.AddScene("game_PRIRAVIO", () =>
        {
            var root = Add("PRIRAVIO", typeof(PRIRAVIO_SceneManager), typeof(NetMessageSpreader));
            var scene = root.GetComponent<PRIRAVIO_SceneManager>();

            // The clips the scripts play by name.
            var music = Add("Music", typeof(PRIRAVIO_MusicManager)).GetComponent<PRIRAVIO_MusicManager>();
            // Builds 24 effect names: the four named ones, then animal00 to animal09, then bg00 to
            // bg09, since "animal0" + i with i from 0 to 9 gives two digits.
            var effects = new[] { "run00", "run01", "bigprzie", "caijin" }
                .Concat(Enumerable.Range(0, 10).Select(i => "animal0" + i)).Concat(Enumerable.Range(0, 10).Select(i => "bg0" + i)).ToArray();
            var bgs = new[] { "shootfish", "JC", "timeWarnimg" };
            Set(music, "effectClipNames", effects);
            // Each clip is made from the name at the same index, so effectClipNames[i] and
            // effectClips[i] always pair up; the two bg arrays below follow the same rule.
            Set(music, "effectClips", effects.Select(n => new AudioClip { name = n }).ToArray());
            Set(music, "bgClipNames", bgs);
            Set(music, "bgClips", bgs.Select(n => new AudioClip { name = n }).ToArray());

            // The pointer turns to a slot's lookAngle; its first child's first child is the flash bar.
            var center = Add("Center", typeof(PRIRAVIO_CenterOBJ)).GetComponent<PRIRAVIO_CenterOBJ>();
            Add("Center/Light/Flash");
            center.msManager = music;
            center.scManager = scene;
            center.MaxRotateSpeed = 0.05f;
            center.bigPrizeObj = Add("Center/bigPrizeObj", typeof(Animator));
            center.bigPrizeObj.SetActive(false);
            Set(center, "circleEffect", Prefab("circleEffect", null));
            Set(center, "Fish_BigPrizePrefab", Prefab("Fish_BigPrize", null));
            Set(center, "sparkPrefab", Prefab("spark", null));
            // The 28 slots: 0-7 animals, 8 the shark, 9 the gold shark (as the server's wheel).
            int[] ids = { 9, 0, 1, 2, 3, 4, 5, 8, 6, 7, 0, 1, 2, 3, 9, 4, 5, 6, 7, 0, 1, 8, 2, 3, 4, 5, 6, 7 };
            // The slot array is as long as the id table, 28 entries, one per wheel position.
            center.Animals = new PRIRAVIO_Animal[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                var animal = Add("Wheel/Animal" + i, typeof(PRIRAVIO_Animal), typeof(FloatObject)).GetComponent<PRIRAVIO_Animal>();
                animal.AnimalID = ids[i];
                // Slots are spread evenly in the negative direction, 360/28 degrees apart; for
                // example slot 7 gets -360 * 7 / 28 = -90 degrees and slot 14 gets -180.
                animal.lookAngle = -360f * i / ids.Length;
                animal.lightObj = Add("Wheel/Animal" + i + "/light");
                animal.winObj = Add("Wheel/Animal" + i + "/win");
                // Each slot's light and win markers exist from the start but begin hidden.
                animal.lightObj.SetActive(false);
                animal.winObj.SetActive(false);
                center.Animals[i] = animal;
            }

            scene.PRIRAVIO_CenterOBJ = center;
            scene.PRIRAVIO_FishManager = Add("Fish", typeof(PRIRAVIO_FishManager)).GetComponent<PRIRAVIO_FishManager>();
            // The auto re-bet toggle calls setAutoYazhu when it changes.
            scene.isAutoYazhuToggle = Add("PRIRAVIO/isAutoYazhuToggle", typeof(Toggle)).GetComponent<Toggle>();
            // The toggle's new value is ignored; every change calls setAutoYazhu, which must then
            // read the toggle itself.
            scene.isAutoYazhuToggle.onValueChanged.AddListener(on => scene.setAutoYazhu());
            scene.chatInputField = Add("PRIRAVIO/chatInputField", typeof(InputField)).GetComponent<InputField>();
            // Only lengths are given here: 9 history sprites, 20 history renderers, 11 entries for
            // each per-animal text list and 6 for each per-seat list.
            Size(scene, "historySprits", 9);
            Size(scene, "historyRenderer", 20);
            Size(scene, "AnimalTimeTexts", 11);
            Size(scene, "AnimalScoreTexts", 11);
            Size(scene, "animaTotalScoreTexts", 11);
            Size(scene, "playerHeadpotAsset", 6);
            Size(scene, "playerNameRenderers", 6);
            Size(scene, "playerNameTexts", 6);
        });
    }
}
