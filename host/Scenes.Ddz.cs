// The landlord game against two AI seats (DDZ_*): scene game_poker and the card sprites.
using UnityEngine;

public static partial class Scenes
{
    static partial void Ddz()
    {
        // 54 card faces in card id order (id 1 = index 0): ♦A..K, ♣A..K, ♥A..K, ♠A..K, small and big joker.
        Engine.AddResources("PokerSprite", () =>
        {
            string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
            var sprites = new Object[54];
            for (int i = 0; i < 52; i++) sprites[i] = new Sprite { name = "♦♣♥♠"[i / 13] + ranks[i % 13] };
            sprites[52] = new Sprite { name = "SJ" };
            sprites[53] = new Sprite { name = "BJ" };
            return sprites;
        });

        Engine.AddScene("game_poker", () =>
        {
            // DDZ_Sound plays music, voices and effect sounds on the first three AudioSources of its object.
            var root = Add("Root", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource),
                typeof(DDZ_Root), typeof(DDZ_Data), typeof(DDZ_Assets), typeof(DDZ_Sound), typeof(DDZ_LocalDrive));
            Add("Poker", typeof(DDZ_PokerControl));
            Add("Button", typeof(DDZ_Button));
            Add("Button/SoundPanel").SetActive(false);
            Add("Hint", typeof(DDZ_PlayerHint));
            Add("Info", typeof(DDZ_Info));
            // The bomb flies along the points under each path (the three need the same count).
            Add("Effect", typeof(DDZ_AnimEffect));
            foreach (var path in new[] { "MyBombPath", "LeftBombPath", "RightBombPath" })
                for (int i = 0; i < 2; i++) Add("Effect/" + path + "/" + i);

            var ass = root.GetComponent<DDZ_Assets>();
            Set(ass, "myPokerPrefed", Prefab("Card", null, typeof(UI2DSprite), typeof(BoxCollider)));
            Set(ass, "oppPokerBackPrefed", Prefab("CardBack", null));
            Set(ass, "feijiPrefed", Prefab("Feiji", null));
            Set(ass, "shunZiPrefed", Prefab("ShunZi", null));
            Set(ass, "lianDuiPrefed", Prefab("LianDui", null));
            // A bomb is shown while its animation plays: 12 frames at 30 a second, once.
            var bomb = Prefab("Bomb", null, typeof(UI2DSpriteAnimation));
            var anim = bomb.GetComponent<UI2DSpriteAnimation>();
            anim.loop = false;
            Size(anim, "frames", 12);
            Set(ass, "bombPrefed", bomb);
            Size(ass, "numSound", 15);
            Size(ass, "pairSound", 13);
            Size(ass, "threeSound", 13);
            Size(ass, "BGSound", 1);
            Size(ass, "buyaoSound", 1);
            Size(ass, "qiangDiZhuSound", 3);
        });
    }
}
