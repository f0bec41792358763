/*
 * Holds the shared game constants and two value structs: PlayerRec, the per-player record of
 * credits, bets, the two five-card hands with their hand types, double-game history and bonus
 * amounts, and AlgConf, the login, table and sound/screen settings. AlgConf's coin, score and bet
 * properties store nothing of their own; they read and write LibAlg.player, so they act on
 * whatever player record LibAlg holds. The Set methods keep each setting flag, PlayerPrefs and an
 * optional listener callback in step.
 */
using System;
using UnityEngine;

namespace GARSARA.Poker
{
    //--------------------------------------------------
    // 各種定義
    //--------------------------------------------------
    public class AlgDef
    {
        public const int ALG_PLAYER_MAX = 1;  // 筐体内プレイヤ数
        /// <summary>
        /// The hand arrays and the first dimension of doubleCards are sized with a literal 5 rather
        /// than this constant, so changing it alone does not resize them.
        /// </summary>
        public const int CARDS_MAX = 5;       // カードの枚数
        /// <summary>
        /// Length of doubleHistory in PlayerRec, so six double-game results are kept.
        /// </summary>
        public const int HISTORY_MAX = 6;     // ゲームのヒストリー
    }
    //--------------------------------------------------
    // プレーヤー情報（公開情報）
    //--------------------------------------------------
    public struct PlayerRec
    {
        public bool active;          // アクティブかどうか
        public string nickname;      // プレーヤーの名前
        public int portrait;         // プレーヤーのポートレート
        public long coin;            // プレーヤーの残高クレジット
        public long score;           // 現在のクレジット数
        public int win;              // 前回の獲得クレジット
        public int maxbet;           // ベット上限クレジット
        public int minbet;           // ベット下限クレジット
        public int bullet_plus;      // 残高クレジットに掛け算する追加数値

        public byte[] onceCard;      // １回目のカード
        public byte[] twiceCard;     // ２回目のカード
        /// <summary>
        /// Raw hand types as stored; the public properties below fold FourOfAKindB into FourOfAKind
        /// on read, so callers see one four-of-a-kind type while the field keeps the variant.
        /// </summary>
        CardType mOnceType;
        CardType mTwiceType;

        /// <summary>
        /// For example, setting onceType to FourOfAKindB and reading it back yields FourOfAKind;
        /// every other value passes through unchanged.
        /// </summary>
        public CardType onceType { get { return mOnceType == CardType.FourOfAKind || mOnceType == CardType.FourOfAKindB ? CardType.FourOfAKind : mOnceType; } set { mOnceType = value; } }
        public CardType twiceType { get { return mTwiceType == CardType.FourOfAKind || mTwiceType == CardType.FourOfAKindB ? CardType.FourOfAKind : mTwiceType; } set { mTwiceType = value; } }
        public byte[] doubleHistory; // ダブルゲームの結果履歴
        public byte[,] doubleCards;  // ダブルゲームのカード
        public int passBonus;        // 自分が所属しているパスボーナスの全獲得クレジット
        public int expBonus;         // PP1% 獲得クレジット
        public int passPrize;        // PP2% 獲得クレジット
        public bool douPassFlag;     // 二回目のゲームが終了するまでは表示しない
        public bool douExpFlag;      // 二回目のゲームが終了するまでは表示しない
        public byte odds;            // ダブルゲームの倍率Odds
        public byte ratio;           // ダブルゲームの倍率Ratio
        public int bonus5K;
        public int bonusRS;
        public int bonusSF;
        public int bonus4K;


        /// <summary>
        /// A struct constructor must assign every field, so each one gets a starting value here; id
        /// only feeds the default nickname, so 3 gives User3. Bets start within 10 to 1000 and the
        /// four bonus fields hold fixed starting amounts.
        /// </summary>
        public PlayerRec(int id)
        {
            active = false;
            nickname = "User" + id;
            portrait = 0;
            coin = 0;
            score = 0;
            win = 0;
            minbet = 10;
            maxbet = 1000;
            bullet_plus = 1;

            onceCard = new byte[5];
            twiceCard = new byte[5];
            mOnceType = mTwiceType = CardType.Disorder;

            doubleHistory = new byte[AlgDef.HISTORY_MAX];
            doubleCards = new byte[5, 2];
            passBonus = 0;
            expBonus = 0;
            douPassFlag = false;
            douExpFlag = false;
            passPrize = 0;
            odds = 0;
            ratio = 0;

            bonus5K = 5000;
            bonusRS = 4000;
            bonusSF = 500;
            bonus4K = 300;

        }
    }

    //--------------------------------------------------
    // ログイン状態
    //--------------------------------------------------
    public struct AlgConf
    {
        public string id;           // ユーザID
        public string password;     // パスワード
        public string nickname;     // ニックネーム
        public int portrait;        // アイコン画像番号
        public LoginStatus login_hall;    // ハロールーム登録状態
        public LoginStatus login_game;    // ゲーム部屋登録状態
        public int table_max;       // 最大台数
        public bool[] table_active; // 稼働状態
        public int player_num;      // プレーヤー数
        public int table;           // 台番号
        public int one_coin_score;  // 台のクレジット単価

        public int expDouScore;       // ダブル期待値からJPを減らした値
        public int expDouJP;          // ダブル獲得(３のみで)J1㌫
        public int levelScore;
        public int levelJP;

        public bool bgm;            // ＢＧＭ on/off
        public bool se;             // ＳＥ on/off
        public bool screen_on;      // 常時画面を表示する

        public System.Action<bool> onSetBGM;
        public System.Action<bool> onSE;
        public System.Action<bool> onScreenOn;

        /// <summary>
        /// Every field gets a fixed default, and table_active is sized from table_max at this
        /// point, so changing table_max later leaves the array at ten entries.
        /// </summary>
        public AlgConf(string name)
        {
            id = "test";
            password = "123456";
            nickname = "nickname";
            portrait = 0;
            login_hall = LoginStatus.Idle;
            login_game = LoginStatus.Idle;
            table_max = 10;
            table_active = new bool[table_max];
            player_num = 1;
            table = 0;
            one_coin_score = 100;

            expDouScore = 200000;
            expDouJP = 0;
            levelScore = 75000;
            levelJP = 0;

            bgm = true;
            se = true;
            screen_on = true;
            onSetBGM = null;
            onSE = null;
            onScreenOn = null;

        }

        /// <summary>
        /// Narrows the player's long balance to int on read; like score and the bet properties
        /// below, it works on LibAlg.player directly, so a write shows in that record at once.
        /// </summary>
        public int coin
        {
            get { return (int)(LibAlg.player.coin); }
            set { LibAlg.player.coin = value; }
        }

        public int score
        {
            get { return (int)LibAlg.player.score; }
            set { LibAlg.player.score = value; }
        }

        public int bet_max
        {
            get { return LibAlg.player.maxbet; }
            set { LibAlg.player.maxbet = value; }
        }

        public int bet_min
        {
            get { return LibAlg.player.minbet; }
            set { LibAlg.player.minbet = value; }
        }

        public int bullet_plus
        {
            get { return LibAlg.player.bullet_plus; }
            set { LibAlg.player.bullet_plus = value; }
        }

        /// <summary>
        /// Stores the flag, persists it under the key bgm as 1 or 0, then tells the listener if one
        /// is attached; SetSE and SetScreenOn follow the same steps with their own keys and
        /// callbacks.
        /// </summary>
        public void SetBGM(bool on)
        {
            bgm = on;
            PlayerPrefs.SetInt("bgm", on ? 1 : 0);
            if (onSetBGM != null)
                onSetBGM(on);
        }

        public void SetSE(bool on)
        {
            se = on;
            PlayerPrefs.SetInt("se", on ? 1 : 0);
            if (onSE != null)
                onSE(on);
        }

        public void SetScreenOn(bool on)
        {
            screen_on = on;
            PlayerPrefs.SetInt("screen_on", on ? 1 : 0);
            if (onScreenOn != null)
                onScreenOn(on);
        }

        /// <summary>
        /// Re-applies the current flags through the setters, which writes all three to PlayerPrefs
        /// and fires every attached callback, so listeners hooked up after loading can pick up the
        /// present state.
        /// </summary>
        public void UpdateAllSetting()
        {
            SetBGM(bgm);
            SetSE(se);
            SetScreenOn(screen_on);
        }
    }
}
