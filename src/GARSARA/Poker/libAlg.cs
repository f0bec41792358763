/*
 * Keeps the poker client's shared session state in static fields and moves it between the network,
 * game logic and UI. Outgoing requests are either encoded and sent on the shared connection or
 * passed to the `local` object. Each GetCmdType call pulls one incoming command into a reused
 * buffer, decodes its fields in a fixed order into `run` or `player`, and then raises the matching
 * callback. Listeners can therefore read the updated fields inside their handler. CLoginGame must
 * run, and the hall login must succeed, before the game-server commands are sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using Network = GARSARA.Net.Network;

namespace GARSARA.Poker
{
    public class LibAlg
    {
        /// <summary>
        /// Nothing in this class assigns this field, so it must be set before calling any method
        /// that delegates to it, such as SendCoinToScore, SendOnceCard or SendWinScore.
        /// </summary>
        public static LocalTest local;
        //-------------------------------------------------
        public static AlgConf run = new AlgConf("");
        /// <summary>
        /// State of the seated player, such as cards, bonuses, win and double-up data. GetCmdType
        /// and the local-update methods write it.
        /// </summary>
        public static PlayerRec player = new PlayerRec(0);
        public static string IP = "127.0.0.1";
        public static ushort hallPort = 9000;
        public static ushort gamePort = 9081;
        public static Network network = new Network();

        /// <summary>
        /// One receive buffer shared by every GetCmdType call. Each command overwrites the previous
        /// contents, so handlers must copy out anything they need before the next call.
        /// </summary>
        static byte[] mCmdBuf = new byte[256];

        /// <summary>
        /// Each callback runs after its command's fields have been stored. All are null-checked
        /// before they are invoked.
        /// </summary>
        public static System.Action onLogin;
        public static System.Action onTableStatus;
        public static System.Action onSit;
        public static System.Action onCoinToScore;
        public static System.Action onScoreToCoin;
        public static System.Action onOnceCard;
        public static System.Action onTwiceCard;
        public static System.Action onWinScore;
        public static System.Action onDouType;
        public static System.Action onDouOpen;

        //-------------------------------------------------
        //客户端发起的消息，也收到消息
        static Network.BasicEvent rx = delegate ()//delegate连事件一起用
        {
            Debug.Log("connected to " + network.ipAddress);
        };
        static Network.BasicEvent ry = delegate ()//delegate连事件一起用
        {
            Debug.Log("disconnected " + network.ipAddress);
        };

        //--------------------------------------------------------------------------------
        static LibAlg()
        {
            // The static constructor runs once, before the first use of LibAlg, so these log
            // handlers are attached exactly once.
            network.connected += rx;
            network.disconnected += ry;
        }

        //--------------------------------------------------------------------------------
        public static CmdType GetCmdType()
        {
            // The command code is cast straight to CmdType. Any code without a matching case below
            // is returned to the caller without being parsed.
            CmdType cmd = (CmdType)network.GetCommand(ref mCmdBuf);
            // Payload fields start at offset 4, so the first four bytes of mCmdBuf are skipped.
            // Each decode call advances n by the width of the field it read.
            ushort n = 4, i;
            if (cmd != CmdType.KeepLive)
            {
                Debug.LogWarning("Receive " + cmd);
            }

            switch (cmd)
            {
                case CmdType.LoginBack:
                    // Fields must be read in exactly this order. Reading one out of place shifts
                    // every later offset.
                    run.nickname = Network.UcToString(mCmdBuf, ref n);
                    run.portrait = mCmdBuf[n++];
                    run.coin = Network.UcToS4(mCmdBuf, ref n);
                    run.score = Network.UcToS4(mCmdBuf, ref n);
                    run.bet_max = Network.UcToU2(mCmdBuf, ref n);
                    run.bet_min = Network.UcToU2(mCmdBuf, ref n);
                    run.one_coin_score = Network.UcToU2(mCmdBuf, ref n);
                    run.table_max = Network.UcToU2(mCmdBuf, ref n);
                    // This is the only place that sets login_game to Success; CLoginGame only
                    // moves it to Logining.
                    run.login_game = LoginStatus.Success;

                    if (onLogin != null) onLogin();
                    break;
                case CmdType.BackTable:
                    // The loop stops at whichever comes first: the server's table count, the local
                    // array size, or the end of the buffer. For example, with table_max 10 and a
                    // 6-slot array, only 6 flags are read.
                    for (i = 0; i < run.table_max && i < run.table_active.Length && n < mCmdBuf.Length; i++)
                        run.table_active[i] = (mCmdBuf[n++] > 0);

                    if (onTableStatus != null) onTableStatus();
                    break;
                case CmdType.SitDownBack:
                    player.active = (mCmdBuf[n++] > 0);
                    player.nickname = Network.UcToString(mCmdBuf, ref n);
                    player.portrait = mCmdBuf[n++];
                    player.coin = Network.UcToS4(mCmdBuf, ref n);
                    player.score = Network.UcToS4(mCmdBuf, ref n);
                    run.expDouScore = Network.UcToS4(mCmdBuf, ref n);
                    run.expDouJP = Network.UcToS4(mCmdBuf, ref n);
                    run.levelScore = Network.UcToS4(mCmdBuf, ref n);
                    run.levelJP = Network.UcToS4(mCmdBuf, ref n);

                    if (onSit != null) onSit();
                    break;

                // Sitting up carries no payload and reuses onSit, so listeners must inspect
                // `player` to tell the two cases apart.
                case CmdType.SitUpBack:
                    if (onSit != null) onSit();
                    break;

                case CmdType.CoinToScoreBack:
                    run.coin = Network.UcToS4(mCmdBuf, ref n);
                    run.score = Network.UcToS4(mCmdBuf, ref n);
                    // The player's balances are mirrored from `run`, so both copies hold the same
                    // coin and score.
                    player.coin = run.coin;
                    player.score = run.score;
                    if (onCoinToScore != null) onCoinToScore();
                    break;

                case CmdType.ScoreToCoinBack:
                    run.coin = Network.UcToS4(mCmdBuf, ref n);
                    run.score = Network.UcToS4(mCmdBuf, ref n);
                    player.coin = run.coin;
                    player.score = run.score;
                    if (onScoreToCoin != null) onScoreToCoin();
                    break;

                case CmdType.OnceCardBack:
                    // Reads CARDS_MAX single-byte card values, followed by the hand type, the odds
                    // and four bonus amounts.
                    for (i = 0; i < AlgDef.CARDS_MAX; i++)
                        player.onceCard[i] = mCmdBuf[n++];

                    player.onceType = (CardType)(mCmdBuf[n++]);
                    player.odds = mCmdBuf[n++];
                    player.bonus5K = Network.UcToS4(mCmdBuf, ref n);
                    player.bonusRS = Network.UcToS4(mCmdBuf, ref n);
                    player.bonusSF = Network.UcToS4(mCmdBuf, ref n);
                    player.bonus4K = Network.UcToS4(mCmdBuf, ref n);

                    if (onOnceCard != null) onOnceCard();
                    break;

                case CmdType.TwiceCardBack:
                    for (i = 0; i < AlgDef.CARDS_MAX; i++)
                        player.twiceCard[i] = mCmdBuf[n++];

                    player.twiceType = (CardType)(mCmdBuf[n++]);
                    player.win = Network.UcToS4(mCmdBuf, ref n);

                    if (onTwiceCard != null) onTwiceCard();
                    break;

                case CmdType.DouTypeBack:
                    // When the flag is zero, the card pairs and history are skipped. passBonus and
                    // expBonus are then read from offset 5 and no callback fires.
                    bool next = ((mCmdBuf[n++] > 0) ? true : false);
                    if (next)
                    {
                        // Fills all five rows of doubleCards with two bytes each, then HISTORY_MAX
                        // history bytes.
                        for (i = 0; i < 5; i++)
                        {
                            player.doubleCards[i, 0] = mCmdBuf[n++];
                            player.doubleCards[i, 1] = mCmdBuf[n++];
                        }
                        for (i = 0; i < AlgDef.HISTORY_MAX; i++)
                            player.doubleHistory[i] = mCmdBuf[n++];
                    }

                    player.passBonus = Network.UcToS4(mCmdBuf, ref n);
                    player.expBonus = Network.UcToS4(mCmdBuf, ref n);

                    if (next)
                        if (onDouType != null) onDouType();

                    break;

                case CmdType.DouOpenBack:
                    // Only row 4 of doubleCards is replaced here. Rows 0 to 3 keep the values from
                    // the last DouTypeBack.
                    player.doubleCards[4, 0] = mCmdBuf[n++];
                    player.doubleCards[4, 1] = mCmdBuf[n++];
                    player.passBonus = Network.UcToS4(mCmdBuf, ref n);
                    player.expBonus = Network.UcToS4(mCmdBuf, ref n);
                    player.douPassFlag = ((mCmdBuf[n++] > 0) ? true : false);//判断结果
                    player.douExpFlag = ((mCmdBuf[n++] > 0) ? true : false);
                    player.win = Network.UcToS4(mCmdBuf, ref n);

                    if (onDouOpen != null) onDouOpen();
                    break;

                case CmdType.WinScoreBack:
                    // The score is set from the server value, not added to.
                    player.score = Network.UcToS4(mCmdBuf, ref n);
                    player.doubleCards[4, 0] = mCmdBuf[n++];
                    player.doubleCards[4, 1] = mCmdBuf[n++];
                    player.douPassFlag = ((mCmdBuf[n++] > 0) ? true : false);

                    if (onWinScore != null) onWinScore();
                    break;
            }
            return cmd;
        }

        // 会话本地Local更新
        public static void DisCoinToScore()
        {
            player.coin = run.coin;
            player.score = run.score;
            if (onCoinToScore != null) onCoinToScore();
        }
        public static void DisOnceCrad()
        {
            if (onOnceCard != null) onOnceCard();
        }
        public static void DisTwiceCrad()
        {
            if (onTwiceCard != null) onTwiceCard();
        }
        public static void DisDouType()
        {
            if (onDouType != null) onDouType();
        }
        public static void DisDouOpen()
        {
            if (onDouOpen != null) onDouOpen();
        }


        /// <summary>
        /// Waits one frame at a time until the hall login succeeds. It only proceeds if login_game
        /// is Idle, and moving it to Logining stops a second run of this coroutine from
        /// reconnecting.
        /// </summary>
        public static IEnumerator CLoginGame()//协程
        {
            //大厅服已登录成功
            byte[] buf = new byte[100];
            ushort cnt = 0;
            while (run.login_hall != LoginStatus.Success)
            {
                yield return null;
            }
            if (run.login_game == LoginStatus.Idle)
            {
                run.login_game = LoginStatus.Logining;
                network.Connect(IP, gamePort);
                // Polls the connection state every 0.1 seconds. If the connection ends
                // Disconnected, the coroutine returns without sending the login.
                while (network.status == Network.State.Connecting)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                if (network.status == Network.State.Disconnected)
                {
                    Debug.Log("Disconnect break");
                    yield break;
                }

                // The id and password are encoded back to back into buf, and cnt tracks the total
                // encoded length.
                Network.StringToUc(run.id, buf, ref cnt);
                Network.StringToUc(run.password, buf, ref cnt);
                network.SendCommand(CmdType.Login, buf, cnt);
            }
        }
        /// <summary>
        /// 发送从服务器端取表的状态
        /// </summary>
        public static void SendGetTableStatus()
        {
            byte[] buf = new byte[10];
            ushort cnt = 0;
            // The request carries no payload, because cnt is zero.
            network.SendCommand(CmdType.ReqTable, buf, cnt);
        }
        /// <summary>
        /// 座位状态
        /// </summary>
        public static void SendSetSitDown(int table)
        {
            byte[] buf = new byte[10];
            ushort cnt = 0;
            // The table index is sent as an unsigned 16-bit value.
            Network.U2ToUc((ushort)table, buf, ref cnt);
            network.SendCommand(CmdType.SitDown, buf, cnt);
        }
        public static void SendSetSitUp()
        {
            byte[] buf = new byte[10];
            ushort cnt = 0;
            network.SendCommand(CmdType.SitUp, buf, cnt);
        }
        public static void SendCoinToScore()
        {
            local.SendCoinToScore();
        }
        public static void SendScoreToCoin()
        {
            local.SendScoreToCoin();
        }
        public static void SendOnceCard(int bet)
        {
            local.SendOnceCard(bet);
        }

        public static void SendTwiceCard(byte[] hold)
        {
            local.SendTwiceCard(hold);
        }

        public static void SendWinScore()
        {
            // Besides delegating, the win is added to the local score and onWinScore is raised
            // here. WinScoreBack later overwrites the score with the server's value.
            local.SendWinScore();
            player.score += player.win;
            if (onWinScore != null) onWinScore();
        }

        public static void SendDouType(int type)
        {
            local.SendDouType(type);
        }

        public static void SendDouOpen(bool small)
        {
            local.SendDouOpen(small);
        }

        /// <summary>
        /// These adjust only the local player score and raise no callback.
        /// </summary>
        public static void BackStageSetPlyIn(int bet)
        {
            player.score -= bet;
        }
        public static void BackStageSetPlyOut(int win)
        {
            player.score += win;
        }
        public static void ApplicationQuit()
        {
            // Resets only the hall login status, not login_game. Only these five callbacks are
            // cleared; the card and double-up callbacks stay attached.
            run.login_hall = LoginStatus.Idle;
            onLogin = null;
            onTableStatus = null;
            onSit = null;
            onCoinToScore = null;
            onScoreToCoin = null;
        }
        public static long GetNowMillisecond()
        {
            System.DateTime cur = System.DateTime.Now;
            System.DateTime base_s = new System.DateTime(1970, 1, 1, 0, 0, 0);
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds since 1970. Taking the
            // result modulo 100000 keeps only the last five digits, so it wraps every 100 seconds.
            // For example, 1234567890123 ms gives 90123.
            return ((cur.Ticks - base_s.Ticks) / 10000) % 100000;
        }
    }
}
