// Stand-in of the game's servers: what they keep in memory (accounts, tokens, scores, tables) and
// the start of the HTTP (Web) and TCP (Hall) listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Account
    {
        public string acc, name, pass, token = "";
        /// <summary>Score carried by the player, and score stored in the game (the warehouse).</summary>
        public int score, bank;
        /// <summary>The remark of an up- or down-score request waiting for an operator, else null.</summary>
        public string pending;
    }

    public class Table
    {
        public int id, minBet, maxBet, addBet, bossBet, betTime, scale, limit;
        /// <summary>Seat number (from 1) to the nickname sitting there.</summary>
        public readonly Dictionary<int, string> seats = new Dictionary<int, string>();
    }

    public static class Server
    {
        public static readonly object Lock = new object();
        public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>Game id to its tables.</summary>
        public static readonly Dictionary<int, List<Table>> Tables = new Dictionary<int, List<Table>>();
        /// <summary>The games the list offers, by their button index in selectGame.</summary>
        public static readonly int[] GameList = { 0, 1, 6, 8, 9, 10, 11, 14 };
        /// <summary>Payment stand-in: answers unpaid unless a test's own call sets it.</summary>
        public static bool Paid;
        public static int HttpPort, TcpPort;
        static readonly Random random = new Random();

        public static void Start(int httpPort, int tcpPort, int attHallPort = 9000, int attGamePort = 9081)
        {
            HttpPort = httpPort;
            TcpPort = tcpPort;
            Reset();
            Web.Start(httpPort);
            Hall.Start(tcpPort);
            Att.Start(attHallPort, attGamePort);
        }

        /// <summary>Back to the first state: two accounts, no tables yet.</summary>
        public static void Reset()
        {
            lock (Lock)
            {
                Accounts.Clear();
                Tables.Clear();
                Paid = false;
                Add("13800000001", "玩家一", "123456", 100000);
                Add("13800000002", "玩家二", "123456", 50000);
            }
        }

        public static Account Add(string acc, string name, string pass, int score)
        {
            var a = new Account { acc = acc, name = name, pass = pass, score = score };
            Accounts[acc] = a;
            return a;
        }

        public static int Next(int min, int max)
        {
            lock (random) return random.Next(min, max);
        }

        /// <summary>The account holding this token, or null.</summary>
        public static Account ByToken(string acc, string token) =>
            Accounts.TryGetValue(acc ?? "", out var a) && a.token != "" && a.token == token ? a : null;

        public static int Online => Accounts.Values.Count(a => a.token != "");

        /// <summary>The tables of a game: three, with limits that grow by table.</summary>
        public static List<Table> TablesOf(int game)
        {
            game %= 100;
            if (!Tables.TryGetValue(game, out var list))
            {
                list = Enumerable.Range(1, 3).Select(i => new Table
                {
                    id = i, minBet = 10 * i, maxBet = 1000 * i, addBet = 10, bossBet = 100000 * i,
                    betTime = 20, scale = 1, limit = 50000 * i
                }).ToList();
                Tables[game] = list;
            }
            return list;
        }
    }
}
