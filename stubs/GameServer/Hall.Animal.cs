// Stand-in of the game server, the animal wheel game (game 7, scene game_animal). A player sits with 27 {game, table, seat},
// bets with 101 {15 spots}, takes or stores score with 205/207 and leaves with 28. Each table runs
// a round loop: betting for the table's betTime (100 start, 101 all bets, 34 a player's total, 105
// a refused bet), 102 stop, 103 the result paid by the multipliers the start sent, then a pause
// for the wheel and the result panel. 104 (history) and 116 (players) go out on sitting and each
// round. Spots 0..11 are animal kind * 3 + colour (kinds rabbit, monkey, panda, lion; colours
// red, green, yellow), spots 12..14 闲, 和, 庄 (the result's zhx 0..2).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityNetwork;

namespace GameServer
{
    public static partial class Hall
    {
        const int AnimalGame = 7, AnimalSpots = 15, AnimalHistory = 21, AnimalCaijin = 5000;
        /// <summary>Seconds from the stop to the result, and from the result to the next round.</summary>
        public static double AnimalStopTime = 1, AnimalShowTime = 14;
        /// <summary>The types (0..10) the next results take, in order; random once it is empty.</summary>
        public static readonly Queue<int> AnimalNextTypes = new Queue<int>();
        static readonly int[] zhxOdds = { 2, 8, 2 };
        static readonly Dictionary<Table, AnimalRound> animalRounds = new Dictionary<Table, AnimalRound>();
        static Timer animalTimer;

        class AnimalRound
        {
            public bool betting, stopped;
            public DateTime next;
            public int caijin = AnimalCaijin;
            public readonly int[] odds = new int[AnimalSpots];
            public readonly Dictionary<Account, int[]> bets = new Dictionary<Account, int[]>();
            /// <summary>Newest first: spot, type, zhx, result count.</summary>
            public readonly List<int[]> history = new List<int[]>();
        }

        static partial void Animal()
        {
            animalTimer?.Dispose();
            animalTimer = new Timer(_ =>
            {
                lock (Server.Lock)
                    try { AnimalTick(); }
                    catch (Exception e) { Console.Error.WriteLine(e); }
            }, null, 100, 100);
            // 27 names its game first; the others go by the game the session sat at.
            handlers.TryGetValue(27, out var enter);
            On(27, (s, m) =>
            {
                var peek = new NetBitStream();
                peek.BeginRead(new NetPacket(m.BYTES), out _);
                peek.ReadInt(out int game);
                if (game % 100 == AnimalGame) AnimalSit(s, m); else enter?.Invoke(s, m);
            });
            OnAnimal(101, AnimalBet);
            OnAnimal(205, (s, m) =>
            {
                var a = s.account;
                if (a == null) return;
                bool ok = a.score > 0;
                a.bank += a.score;
                a.score = 0;
                s.Send(204, ok ? 1 : 0, a.score, a.bank);
            });
            OnAnimal(207, (s, m) =>
            {
                var a = s.account;
                if (a == null) return;
                // Score on this round's spots stays in the game until the result.
                bool ok = !(AnimalTable(s) is Table t && animalRounds.TryGetValue(t, out var r) && r.bets.ContainsKey(a));
                if (ok) { a.score += a.bank; a.bank = 0; }
                s.Send(206, ok ? 1 : 0, a.score, a.bank);
            });
            OnAnimal(28, (s, m) =>
            {
                var t = AnimalTable(s);
                if (t != null && animalRounds.TryGetValue(t, out var r) && r.betting && s.account != null && r.bets.Remove(s.account)) AnimalTotals(t, r);
                Leave(s);
                if (t != null) AnimalHeads(t);
            });
        }

        /// <summary>Handles a message of the animal game's sessions; other games' go to the handler registered before.</summary>
        static void OnAnimal(int id, Action<Session, NetBitStream> handler) => On(id, s => s.game % 100 == AnimalGame, handler);

        static Table AnimalTable(Session s) => s.table == 0 ? null : Server.TablesOf(AnimalGame).FirstOrDefault(t => t.id == s.table);

        static IEnumerable<Session> AnimalPlayers(Table t) =>
            Sessions.Where(o => o.game % 100 == AnimalGame && o.table == t.id && o.account != null).ToArray();

        static void AnimalSit(Session s, NetBitStream m)
        {
            Leave(s);
            m.ReadInt(out s.game);
            m.ReadInt(out s.table);
            m.ReadInt(out s.seat);
            var t = AnimalTable(s);
            if (t == null || s.account == null) { s.table = 0; return; }
            t.seats[s.seat] = s.account.name;
            if (!animalRounds.TryGetValue(t, out var r)) animalRounds[t] = r = new AnimalRound { next = DateTime.Now };
            AnimalHeads(t);
            AnimalSendHistory(s, r);
            if (r.betting)
            {
                AnimalSendStart(s, t, r);
                s.Send(101, AnimalTotal(r).Cast<object>().ToArray());
            }
        }

        static void AnimalHeads(Table t)
        {
            var fields = new List<object> { t.seats.Count };
            foreach (var seat in t.seats) fields.AddRange(new object[] { seat.Key, seat.Value });
            foreach (var o in AnimalPlayers(t)) o.Send(116, fields.ToArray());
        }

        static void AnimalSendHistory(Session s, AnimalRound r)
        {
            var fields = new List<object> { r.history.Count };
            foreach (var h in r.history) fields.AddRange(h.Cast<object>());
            s.Send(104, fields.ToArray());
        }

        static void AnimalSendStart(Session s, Table t, AnimalRound r)
        {
            int left = Math.Max(0, (int)Math.Ceiling((r.next - DateTime.Now).TotalSeconds));
            s.Send(100, new object[] { left, t.minBet, t.maxBet, r.caijin }.Concat(r.odds.Cast<object>()).ToArray());
        }

        static int[] AnimalTotal(AnimalRound r)
        {
            var total = new int[AnimalSpots];
            foreach (var b in r.bets.Values) for (int i = 0; i < AnimalSpots; i++) total[i] += b[i];
            return total;
        }

        static void AnimalTotals(Table t, AnimalRound r)
        {
            var total = AnimalTotal(r).Cast<object>().ToArray();
            foreach (var o in AnimalPlayers(t)) o.Send(101, total);
        }

        /// <summary>The whole bet table: only in betting time, each spot 0 or within min..max, all within the score.</summary>
        static void AnimalBet(Session s, NetBitStream m)
        {
            var bet = new int[AnimalSpots];
            for (int i = 0; i < AnimalSpots; i++) m.ReadInt(out bet[i]);
            var t = AnimalTable(s);
            var a = s.account;
            if (t == null || a == null) return;
            animalRounds.TryGetValue(t, out var r);
            int reason = r == null || !r.betting ? 1
                : bet.Any(b => b < 0 || b > t.maxBet || (b > 0 && b < t.minBet)) ? 2
                : bet.Sum() > a.bank ? 3 : 0;
            if (reason != 0)
            {
                int[] held = r != null && r.bets.TryGetValue(a, out var h) ? h : new int[AnimalSpots];
                s.Send(105, new object[] { reason }.Concat(held.Cast<object>()).ToArray());
                return;
            }
            if (bet.Sum() == 0) r.bets.Remove(a); else r.bets[a] = bet;
            AnimalTotals(t, r);
            foreach (var o in AnimalPlayers(t).Where(o => o != s)) o.Send(34, s.seat, bet.Sum());
        }

        static void AnimalTick()
        {
            if (!Server.Tables.TryGetValue(AnimalGame, out var tables)) tables = new List<Table>();
            foreach (var t in animalRounds.Keys.Where(t => !tables.Contains(t)).ToArray()) animalRounds.Remove(t);
            foreach (var pair in animalRounds)
            {
                Table t = pair.Key;
                AnimalRound r = pair.Value;
                if (DateTime.Now < r.next) continue;
                if (r.betting)
                {
                    r.betting = false;
                    r.stopped = true;
                    r.next = DateTime.Now.AddSeconds(AnimalStopTime);
                    foreach (var o in AnimalPlayers(t)) o.Send(102);
                }
                else if (r.stopped)
                {
                    r.stopped = false;
                    r.next = DateTime.Now.AddSeconds(AnimalShowTime);
                    AnimalResult(t, r);
                }
                else
                {
                    // A new round: multipliers by kind (rabbit 3-8 ... lion 20-46), 庄/和/闲 fixed at 2/8/2.
                    int[] low = { 3, 6, 10, 20 }, high = { 8, 15, 25, 46 };
                    for (int i = 0; i < 12; i++) r.odds[i] = Server.Next(low[i / 3], high[i / 3] + 1);
                    Array.Copy(zhxOdds, 0, r.odds, 12, 3);
                    r.bets.Clear();
                    r.betting = true;
                    r.next = DateTime.Now.AddSeconds(t.betTime);
                    foreach (var o in AnimalPlayers(t))
                    {
                        AnimalSendHistory(o, r);
                        AnimalSendStart(o, t, r);
                    }
                }
            }
        }

        /// <summary>
        /// Types: 0 one spot, 1 JP (one spot, its pay times 2..5), 2 caijin (one spot, its winners
        /// share the pool), 3 送灯 (2..5 spots), 4..6 all animals of colour type-4, 7..10 all colours
        /// of kind type-7. Each player gets bet * multiplier on the spots hit and on the zhx spot.
        /// </summary>
        static void AnimalResult(Table t, AnimalRound r)
        {
            int x = Server.Next(0, 100);
            int type = AnimalNextTypes.Count > 0 ? AnimalNextTypes.Dequeue() : x < 50 ? 0 : (x - 50) / 5 + 1;
            int zhx = Server.Next(0, 10) < 2 ? 1 : Server.Next(0, 2) * 2;
            int jp = type == 1 ? Server.Next(2, 6) : 0;
            var spots = new List<int>();
            if (type <= 2) spots.Add(Server.Next(0, 12));
            else if (type == 3) { int n = Server.Next(2, 6); while (spots.Count < n) { int p = Server.Next(0, 12); if (!spots.Contains(p)) spots.Add(p); } }
            else if (type <= 6) for (int k = 0; k < 4; k++) spots.Add(k * 3 + type - 4);
            else for (int c = 0; c < 3; c++) spots.Add((type - 7) * 3 + c);

            // Turntable positions 0..23: kind p % 4, so the i-th spot of a kind gets its own place.
            int turn = Server.Next(0, 6);
            int[] place = new int[12], colour = new int[12], show = new int[12], multi = new int[12];
            for (int i = 0; i < 12; i++)
            {
                bool hit = i < spots.Count;
                place[i] = hit ? 4 * ((turn + i) % 6) + spots[i] / 3 : -1;
                colour[i] = hit ? spots[i] % 3 : -1;
                show[i] = hit ? spots[i] : -1;
                multi[i] = hit ? r.odds[spots[i]] : 0;
            }

            var win = new Dictionary<Account, int>();
            int all = 0;
            var lucky = new List<Account>();
            foreach (var (a, b) in r.bets)
            {
                all += b.Sum();
                win[a] = spots.Sum(p => b[p] * r.odds[p] * (type == 1 ? jp : 1)) + b[12 + zhx] * r.odds[12 + zhx];
                if (spots.Any(p => b[p] > 0)) lucky.Add(a);
            }
            int caijin = r.caijin;
            if (type == 2 && lucky.Count > 0)
            {
                foreach (var a in lucky) win[a] += caijin / lucky.Count;
                r.caijin = AnimalCaijin;
            }
            else r.caijin += all / 100;
            int winners = Math.Min(8, win.Values.Count(w => w > 0));
            foreach (var (a, b) in r.bets) a.bank += win[a] - b.Sum();

            foreach (var o in AnimalPlayers(t))
            {
                win.TryGetValue(o.account, out int w);
                var fields = new List<object> { type, Server.Next(0, 24), spots.Count, caijin, winners, zhx, jp, w, o.account.bank };
                foreach (var list in new[] { place, colour, show, multi }) fields.AddRange(list.Cast<object>());
                o.Send(103, fields.ToArray());
            }
            r.bets.Clear();
            r.history.Insert(0, new[] { spots[0], type, zhx, spots.Count });
            if (r.history.Count > AnimalHistory) r.history.RemoveAt(AnimalHistory);
        }
    }
}
