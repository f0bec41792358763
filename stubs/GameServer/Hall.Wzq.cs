// Stand-in of the game server, five-in-a-row (game 15) at the hall's tables, two players a table, in WZQ_Network's layouts:
// sitting down (1509), ready with a bet (1501, refused below the table's minimum or above the
// score), colours and turns (1502, black first), stones relayed (1503) and judged for five in a
// row here too (1504), concede (1505), draws (1506, 1507, 1508), the turn timer (1510) and
// leaving, which counts as conceding. The stake is the lower of the two bets; it moves from the
// loser's score to the winner's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public static partial class Hall
    {
        /// <summary>Seconds a player has for each stone.</summary>
        public static int WzqTurnSeconds = 30;

        class WzqTable
        {
            public Table table;
            public readonly List<Session> players = new List<Session>();
            public readonly Dictionary<Session, int> bets = new Dictionary<Session, int>();
            /// <summary>0 empty, 1 black, 2 white; null between games.</summary>
            public int[,] board;
            public Session black, turn, offer;
            public int stake;
            public DateTime deadline;
        }

        static readonly Dictionary<Table, WzqTable> wzq = new Dictionary<Table, WzqTable>();
        static Thread wzqTimer;

        static partial void Wzq()
        {
            On(1509, (s, m) =>
            {
                m.ReadInt(out int game);
                m.ReadInt(out int table);
                m.ReadInt(out int seat);
                var t = Server.TablesOf(game).FirstOrDefault(x => x.id == table);
                WzqTick();
                if (t == null || s.account == null || WzqOf(s) != null) return;
                if (!wzq.TryGetValue(t, out var w)) wzq[t] = w = new WzqTable { table = t };
                if (w.players.Count == 2) return;
                Leave(s);
                s.game = game;
                s.table = table;
                s.seat = seat;
                t.seats[seat] = s.account.name;
                w.players.Add(s);
                foreach (var p in w.players)
                {
                    WzqSeat(w, s, p);
                    if (p != s) WzqSeat(w, p, s);
                }
                foreach (var b in w.bets) s.Send(1501, b.Key.seat, 1);
            });
            On(1501, (s, m) =>
            {
                m.ReadInt(out int bet);
                var w = WzqOf(s);
                if (w == null || w.board != null) return;
                if (bet < w.table.minBet || bet > s.account.score) { s.Send(1501, s.seat, 0); return; }
                w.bets[s] = bet;
                foreach (var p in w.players) p.Send(1501, s.seat, 1);
                if (w.bets.Count < 2) return;
                w.stake = w.bets.Values.Min();
                w.bets.Clear();
                w.board = new int[15, 15];
                w.black = w.turn = w.players[Server.Next(0, 2)];
                w.offer = null;
                w.deadline = DateTime.Now.AddSeconds(WzqTurnSeconds);
                foreach (var p in w.players) p.Send(1502, w.black.seat, w.stake, WzqTurnSeconds);
            });
            On(1503, (s, m) =>
            {
                m.ReadInt(out int x);
                m.ReadInt(out int y);
                var w = WzqOf(s);
                if (w?.board == null || w.turn != s || x < 0 || y < 0 || x >= 15 || y >= 15 || w.board[x, y] != 0) return;
                w.board[x, y] = s == w.black ? 1 : 2;
                foreach (var p in w.players) p.Send(1503, x, y, s == w.black ? 1 : 0);
                if (Five(w.board, x, y)) WzqEnd(w, s, WzqRival(w, s), 1504);
                else if (w.board.Cast<int>().All(c => c != 0)) WzqDraw(w);
                else
                {
                    w.turn = WzqRival(w, s);
                    w.deadline = DateTime.Now.AddSeconds(WzqTurnSeconds);
                }
            });
            On(1505, (s, m) =>
            {
                var w = WzqOf(s);
                if (w?.board != null) WzqEnd(w, WzqRival(w, s), s, 1505);
            });
            On(1506, (s, m) =>
            {
                var w = WzqOf(s);
                if (w?.board == null) return;
                w.offer = s;
                WzqRival(w, s).Send(1506);
            });
            On(1507, (s, m) =>
            {
                m.ReadInt(out int agree);
                var w = WzqOf(s);
                if (w?.board == null || w.offer == null || w.offer == s) return;
                w.offer = null;
                if (agree == 1) WzqDraw(w);
                else WzqRival(w, s).Send(1507, 0);
            });
            if (wzqTimer != null) return;
            wzqTimer = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(100);
                    lock (Server.Lock) WzqTick();
                }
            }) { IsBackground = true };
            wzqTimer.Start();
        }

        /// <summary>Drops players who left (a game in play goes to the one who stays) and ends turns past the timer.</summary>
        static void WzqTick()
        {
            foreach (var w in wzq.Values.ToArray())
            {
                if (!Server.TablesOf(15).Contains(w.table)) { wzq.Remove(w.table); continue; }
                foreach (var gone in w.players.Where(p => !Sessions.Contains(p) || p.table != w.table.id).ToArray())
                {
                    w.players.Remove(gone);
                    w.bets.Remove(gone);
                    if (w.board != null) WzqEnd(w, w.players[0], gone, 1505);
                    foreach (var p in w.players) p.Send(1509, gone.seat, "", 0, w.table.minBet, w.table.maxBet);
                }
                if (w.board != null && DateTime.Now > w.deadline) WzqEnd(w, WzqRival(w, w.turn), w.turn, 1510);
            }
        }

        static WzqTable WzqOf(Session s) => wzq.Values.FirstOrDefault(w => w.players.Contains(s));

        static Session WzqRival(WzqTable w, Session s) => w.players.FirstOrDefault(p => p != s);

        /// <summary>Tells <paramref name="to"/> who sits at the table.</summary>
        static void WzqSeat(WzqTable w, Session to, Session who) =>
            to.Send(1509, who.seat, who.account.name, who.account.score, w.table.minBet, w.table.maxBet);

        /// <summary>The stake moves from loser to winner; 1504 carries the stake, 1505 and 1510 a win flag and the stake.</summary>
        static void WzqEnd(WzqTable w, Session winner, Session loser, int id)
        {
            w.board = null;
            winner.account.score += w.stake;
            loser.account.score = Math.Max(0, loser.account.score - w.stake);
            foreach (var p in w.players)
                if (id == 1504) p.Send(id, w.stake);
                else p.Send(id, p == winner ? 1 : 0, w.stake);
        }

        static void WzqDraw(WzqTable w)
        {
            w.board = null;
            foreach (var p in w.players) p.Send(1508);
        }

        /// <summary>Five or more stones of one colour in a row through (x, y), in any of the four directions.</summary>
        static bool Five(int[,] board, int x, int y)
        {
            foreach (var (dx, dy) in new[] { (1, 0), (0, 1), (1, 1), (1, -1) })
            {
                int n = 1;
                for (int side = -1; side <= 1; side += 2)
                    for (int k = 1; ; k++)
                    {
                        int i = x + side * k * dx, j = y + side * k * dy;
                        if (i < 0 || j < 0 || i >= 15 || j >= 15 || board[i, j] != board[x, y]) break;
                        n++;
                    }
                if (n >= 5) return true;
            }
            return false;
        }
    }
}
