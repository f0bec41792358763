// The landlord card table against two AI seats (Player, SelfPlayer, EnermyPlayer, PokerTable) that
// GameManager_joker runs. No code names its scene; it is "landlord", after this game.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MusicManager = PRIRAVIO.PRIRAVIO_MusicManager;

public static partial class Scenes
{
    static partial void Landlord()
    {
        Engine.AddScene("landlord", () =>
        {
            // Started on its own, the table makes the network object as login's DonnotDel does (once,
            // kept across scenes), in time for SelfPlayer.Awake to find it.
            if (!DonnotDel.startOnce)
            {
                DonnotDel.startOnce = true;
                GameObject.DontDestroyOnLoad(GameObject.Instantiate(netMessage));
            }
            var gm = Add("GameManager", typeof(GameManager_joker)).GetComponent<GameManager_joker>();
            var music = Add("MusicManager", typeof(MusicManager)).GetComponent<MusicManager>();
            var effects = Add("EffectManager", typeof(EffectManager)).GetComponent<EffectManager>();
            foreach (var name in new[] { "bomb", "feiji", "liandui", "shunzi" }) Add("EffectManager/" + name).SetActive(false);
            Add("Canvas", typeof(Canvas));
            var table = Add("Canvas/PokerTable", typeof(PokerTable)).GetComponent<PokerTable>();
            var bottom = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                bottom[i] = Add("Canvas/PokerTable/BottomCard" + i, typeof(Image));
                bottom[i].SetActive(false);
            }
            Set(table, "showCards", bottom);

            // Seat 2 is the local player.
            var seats = new Player[3];
            for (int i = 0; i < 3; i++)
            {
                var type = i == 2 ? typeof(SelfPlayer) : typeof(EnermyPlayer);
                var seat = (Player)Add("Canvas/Player" + i, type).GetComponent(type);
                seat.playerIndex = i;
                // Scene references: left empty, each would become a blank placeholder manager whose Awake takes the instance.
                seat.gmManager = gm;
                seat.msManager = music;
                seat.ptManager = table;
                seat.efManager = effects;
                seats[i] = seat;
            }
            Set(gm, "players", seats);
            var timer = Add("Canvas/TimeLeft", typeof(Text));
            timer.SetActive(false);
            Set(gm, "timeLeftText", timer.GetComponent<Text>());
            var window = Add("Canvas/WarningWindow");
            window.SetActive(false);
            Set(gm, "warningWindow", window);

            Set(gm, "pokerCardPrefab", Engine.Prefab(() =>
            {
                var card = new GameObject("PokerCard", typeof(Image), typeof(PokerCard));
                new GameObject("CardBack", typeof(Image)).transform.SetParent(card.transform, false);
                var mark = new GameObject("DizhuMark", typeof(Image));
                mark.transform.SetParent(card.transform, false);
                mark.SetActive(false);
                return card;
            }));
            // Card faces by id: suit * 13 + rank for 3 up to 2 (S3 ... D2), then the two jokers.
            string[] ranks = { "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "2" };
            var faces = new Sprite[54];
            for (int i = 0; i < 52; i++) faces[i] = new Sprite { name = "SHCD"[i / 13] + ranks[i % 13] };
            faces[52] = new Sprite { name = "SmallJoker" };
            faces[53] = new Sprite { name = "BigJoker" };
            Set(gm, "cardSprites", faces);

            // The sounds the seats play by name: a kind, a kind with the card's symbol, pass, bids, warnings.
            var clips = new List<string> { "pass", "qiangdizhu", "buqiang", "wangzha", "zhadan", "4dai2dui", "4dai2", "feijidaidui",
                "feijidaidanzhang", "3dai1dui", "3dai1", "liandui", "shunzi", "left1", "left2", "yige小王", "yige大王" };
            foreach (var rank in ranks) clips.AddRange(new[] { "yige" + rank, "dui" + rank, "3ge" + rank });
            Set(music, "effectClipNames", clips.ToArray());
            Set(music, "effectClips", clips.ConvertAll(n => new AudioClip { name = n }).ToArray());
        });
    }
}
