// Stand-in of the game server, the PRIRAVIO wheel game (game 9): a seat at a table, each table's round loop (the bet phase,
// then the draw on the 28-slot wheel), the bets, and taking and storing score in the warehouse.
// Layouts as the client's NetMessageSpreader reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public static partial class Hall
    {
        public const int PriravioGame = 9;
        /// <summary>Seconds a draw lasts before the next bet phase (the wheel's show on the client), and those of a jackpot draw.</summary>
        public static int PriravioDrawSeconds = 40, PriravioJackpotSeconds = 120;
        /// <summary>The slots of the next draw (where the wheel stops, then a jackpot's second and third prize); null for random ones.</summary>
        public static int[] PriravioNextDraw;
        /// <summary>The animal on each slot of the wheel: 0-7 animals, 8 the shark, 9 the gold shark (the jackpot).</summary>
        public static readonly int[] PriravioSlots = { 9, 0, 1, 2, 3, 4, 5, 8, 6, 7, 0, 1, 2, 3, 9, 4, 5, 6, 7, 0, 1, 8, 2, 3, 4, 5, 6, 7 };
        /// <summary>What a stake on each of the 11 spots pays, times the stake: spot N wins when animal N is drawn, spot 10 when any of the animals 4-7 is.</summary>
        public static readonly int[] PriravioTimes = { 6, 8, 8, 12, 12, 8, 8, 6, 24, 50, 2 };
        /// <summary>The caijin (jackpot pool) a table starts with; it grows by 1% of the stakes and goes to the stakes on the gold shark.</summary>
        public const int PriravioCaijin = 10000;

        class PriravioRound
        {
            public int number, caijin = PriravioCaijin, lastSlot;
            public bool drawing, jackpot;
            public DateTime start = DateTime.Now;
            public string seats = "";
            public readonly Dictionary<Session, int[]> stakes = new Dictionary<Session, int[]>();
            public readonly List<int> history = new List<int>();
        }

        static readonly Dictionary<Table, PriravioRound> priravio = new Dictionary<Table, PriravioRound>();
        static Thread priravioLoop;

        static partial void Priravio()
        {
            // Sit down: game, table, seat.
            On(21, (s, m) =>
            {
                m.ReadInt(out int game);
                m.ReadInt(out int table);
                m.ReadInt(out int seat);
                var t = Server.TablesOf(game).FirstOrDefault(x => x.id == table);
                if (s.account == null || t == null) return;
                Leave(s);
                s.game = game;
                s.table = table;
                s.seat = seat;
                t.seats[seat] = s.account.name;
                if (game % 100 == PriravioGame) PriravioEnter(s, t);
            });
            On(101, s => s.game % 100 == PriravioGame, (s, m) =>
            {
                var t = PriravioTable(s);
                if (t == null) return;
                var r = Round(t);
                var stakes = new int[PriravioTimes.Length];
                for (int i = 0; i < stakes.Length; i++) m.ReadInt(out stakes[i]);
                r.stakes.TryGetValue(s, out var held);
                int free = s.account.score + (held?.Sum() ?? 0);
                if (r.drawing || stakes.Any(v => v < 0 || v > t.maxBet) || stakes.Sum() > free)
                {
                    var back = new List<object> { s.account.score };
                    back.AddRange((held ?? new int[stakes.Length]).Cast<object>());
                    s.Send(105, back.ToArray());
                    s.Send(47, r.drawing ? "本局已停止下注" : "下注超出限额");
                    return;
                }
                s.account.score = free - stakes.Sum();
                r.stakes[s] = stakes;
                PriravioSend(t, 101, Totals(r));
            });
            On(205, s => s.game % 100 == PriravioGame, (s, m) =>
            {
                if (s.account == null) return;
                s.account.score += s.account.bank;
                s.account.bank = 0;
                s.Send(204, s.account.score, s.account.bank);
            });
            On(207, s => s.game % 100 == PriravioGame, (s, m) =>
            {
                if (s.account == null) return;
                s.account.bank += s.account.score;
                s.account.score = 0;
                s.Send(206, s.account.score, s.account.bank);
            });
            if (priravioLoop != null) return;
            priravioLoop = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(100);
                    lock (Server.Lock) PriravioTick();
                }
            }) { IsBackground = true };
            priravioLoop.Start();
        }

        static Table PriravioTable(Session s) =>
            s.account == null || s.game % 100 != PriravioGame ? null : Server.TablesOf(s.game).FirstOrDefault(t => t.id == s.table);

        static IEnumerable<Session> PriravioPlayers(Table t) =>
            Sessions.Where(s => s.account != null && s.game % 100 == PriravioGame && s.table == t.id).ToArray();

        static void PriravioSend(Table t, int id, params object[] fields)
        {
            foreach (var s in PriravioPlayers(t)) s.Send(id, fields);
        }

        static PriravioRound Round(Table t)
        {
            if (!priravio.TryGetValue(t, out var r)) priravio[t] = r = new PriravioRound();
            return r;
        }

        static object[] Totals(PriravioRound r) =>
            Enumerable.Range(0, PriravioTimes.Length).Select(i => (object)r.stakes.Values.Sum(v => v[i])).ToArray();

        static object[] BetStart(Table t, PriravioRound r)
        {
            int left = Math.Max(0, t.betTime - (int)(DateTime.Now - r.start).TotalSeconds);
            return new object[] { r.number, left, r.caijin }.Concat(PriravioTimes.Cast<object>()).ToArray();
        }

        static object[] Players(Table t)
        {
            var fields = new List<object> { t.id, t.seats.Count };
            foreach (var seat in t.seats) fields.AddRange(new object[] { t.id, seat.Key, 0, seat.Value, 1 });
            return fields.ToArray();
        }

        /// <summary>A player sat down: the table, the players, the own info, the history and the bet phase if one is open.</summary>
        static void PriravioEnter(Session s, Table t)
        {
            var r = Round(t);
            if (r.stakes.Remove(s, out var held)) s.account.score += held.Sum();
            s.Send(49, t.id, t.minBet, t.maxBet, t.addBet, t.bossBet, t.betTime, t.scale, t.limit);
            s.Send(208, s.account.name, s.account.score, r.caijin);
            s.Send(104, new object[] { r.history.Count }.Concat(r.history.Cast<object>()).ToArray());
            if (!r.drawing)
            {
                s.Send(100, BetStart(t, r));
                s.Send(101, Totals(r));
            }
        }

        static void PriravioTick()
        {
            // Only tables that exist: the hall or a player made them.
            var tables = Server.Tables.TryGetValue(PriravioGame, out var list) ? list : new List<Table>();
            foreach (var gone in priravio.Keys.Except(tables).ToArray()) priravio.Remove(gone);
            foreach (var t in tables)
            {
                var r = Round(t);
                string seats = string.Join(",", t.seats.Select(x => x.Key + x.Value));
                if (seats != r.seats)
                {
                    r.seats = seats;
                    PriravioSend(t, 21, Players(t));
                }
                // The stakes of a player who left go back to the player.
                var players = PriravioPlayers(t).ToList();
                foreach (var gone in r.stakes.Keys.Except(players).ToArray())
                {
                    gone.account.score += r.stakes[gone].Sum();
                    r.stakes.Remove(gone);
                }
                // An empty table waits in a bet phase that starts with the first player.
                bool empty = players.Count == 0;
                double elapsed = (DateTime.Now - r.start).TotalSeconds;
                if (empty && !r.drawing) r.start = DateTime.Now;
                else if (!r.drawing && elapsed >= t.betTime) Draw(t, r);
                else if (r.drawing && (empty || elapsed >= (r.jackpot ? PriravioJackpotSeconds : PriravioDrawSeconds)))
                {
                    r.drawing = false;
                    r.start = DateTime.Now;
                    r.number++;
                    PriravioSend(t, 100, BetStart(t, r));
                }
            }
        }

        /// <summary>The bet phase ends: the wheel's slot (and for the gold shark a second and maybe a third prize), the pay and the result to each player.</summary>
        static void Draw(Table t, PriravioRound r)
        {
            var prizes = PriravioNextDraw?.ToList() ?? new List<int> { Server.Next(0, 28) };
            PriravioNextDraw = null;
            if (PriravioSlots[prizes[0]] == 9 && prizes.Count == 1)
            {
                var others = Enumerable.Range(0, 28).Where(i => PriravioSlots[i] != 9).ToArray();
                for (int n = Server.Next(1, 3); n > 0; n--) prizes.Add(others[Server.Next(0, others.Length)]);
            }
            var animals = prizes.Select(p => PriravioSlots[p]).ToList();
            int start = r.lastSlot;
            r.lastSlot = prizes.Last();
            r.history.Add(animals[0]);
            if (r.history.Count > 20) r.history.RemoveAt(0);
            r.caijin += r.stakes.Values.Sum(v => v.Sum()) / 100;
            int onShark = r.stakes.Values.Sum(v => v[9]);
            int pool = animals[0] == 9 && onShark > 0 ? r.caijin : 0;
            foreach (var s in PriravioPlayers(t))
            {
                var stakes = r.stakes.TryGetValue(s, out var v) ? v : new int[PriravioTimes.Length];
                int win = animals.Sum(a => stakes[a] * PriravioTimes[a] + (a >= 4 && a <= 7 ? stakes[10] * PriravioTimes[10] : 0));
                if (pool > 0) win += (int)((long)pool * stakes[9] / onShark);
                s.account.score += win;
                var fields = new List<object> { animals[0] == 9 ? 1 : 0, start, win, s.account.score, pool > 0 ? PriravioCaijin : r.caijin, prizes.Count };
                for (int i = 0; i < prizes.Count; i++) fields.AddRange(new object[] { prizes[i], animals[i] });
                s.Send(103, fields.ToArray());
            }
            if (pool > 0) r.caijin = PriravioCaijin;
            r.stakes.Clear();
            r.drawing = true;
            r.start = DateTime.Now;
            r.jackpot = animals[0] == 9;
        }
    }
}
