// Stand-in of the game server, the SHZ slot game (game_shuiHu, SHZ_netMessage): entry (209 → 208), the spin on the client's nine
// lines (101 → 103), the dice gamble (109 → 110), the bonus rounds (108 → 113), the end of a gamble
// (107), the safe box (205 → 204, 207 → 206) and the exit (23). The score carries every win at once;
// the player's pending win (what a gamble may stake) and bonus rounds are kept here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityNetwork;

namespace GameServer
{
    public static partial class Hall
    {
        /// <summary>Tests: results to deal next, in order: 15 cells (the client's symbols, cell = column * 3 + row)
        /// for a spin, two dice for a gamble, a lamp and four doors for a bonus round. Enqueue under Server.Lock.</summary>
        public static readonly Queue<int[]> ShzDeals = new Queue<int[]>();

        class ShzPlayer
        {
            public int bet, line, win, rounds;
            public int[] cells = new int[15];
        }

        static readonly Dictionary<Session, ShzPlayer> shz = new Dictionary<Session, ShzPlayer>();

        /// <summary>The wild symbol (SHZ_LeveMange.longNum).</summary>
        const int Wild = 8;

        /// <summary>The nine lines' cells, as SHZ_LeveMange.GetShowWinIndex draws them.</summary>
        static readonly int[][] ShzLines =
        {
            new[] { 1, 4, 7, 10, 13 }, new[] { 0, 3, 6, 9, 12 }, new[] { 2, 5, 8, 11, 14 },
            new[] { 0, 4, 8, 10, 12 }, new[] { 2, 4, 6, 10, 14 }, new[] { 0, 3, 7, 9, 12 },
            new[] { 2, 5, 7, 11, 14 }, new[] { 1, 5, 8, 11, 13 }, new[] { 1, 3, 6, 9, 13 },
        };

        /// <summary>The symbol each of the 24 lamps shows, -1 for an exit lamp (SHZ_JiangLiSceneController.FlashNumToMy).</summary>
        static readonly int[] ShzLamps = { -1, 3, 1, 7, 0, 2, -1, 5, 3, 1, 0, 6, -1, 0, 2, 0, 3, 5, -1, 4, 1, 0, 2, 6 };

        /// <summary>A lamp symbol's multiple of the total bet (SHZ_JiangLiText.GetItemBet).</summary>
        static readonly int[] ShzItemBet = { 2, 5, 10, 20, 50, 70, 100, 200 };

        /// <summary>A handler for a player in the SHZ game; other sessions go on to the handler registered before.</summary>
        static void OnShz(int id, Action<Session, NetBitStream, ShzPlayer> handler) => On(id, s => shz.ContainsKey(s), (s, m) => handler(s, m, shz[s]));

        static int[] ShzDeal(Func<int[]> random) => ShzDeals.Count > 0 ? ShzDeals.Dequeue() : random();

        static partial void Shz()
        {
            On(209, (s, m) =>
            {
                m.ReadInt(out s.game);
                m.ReadInt(out s.table);
                m.ReadInt(out s.seat);
                if (s.account == null) return;
                shz[s] = new ShzPlayer();
                Server.TablesOf(s.game).FirstOrDefault(t => t.id == s.table)?.seats.TryAdd(s.seat, s.account.name);
                s.Send(208, s.account.score, s.account.bank, s.account.name);
            });
            OnShz(23, (s, m, p) =>
            {
                shz.Remove(s);
                Leave(s);
            });

            OnShz(101, (s, m, p) =>
            {
                m.ReadInt(out int bet);
                m.ReadInt(out int line);
                var a = s.account;
                var wins = new int[18][];
                for (int i = 0; i < 18; i++) wins[i] = new int[4];
                int total = 0, rounds = 0, big = 0, allWin = -1, special = 0;
                // A stake off the lines or above the score is refused: the reels stop on the last cells, nothing is charged.
                if (bet >= 1 && line >= 1 && line <= 9 && bet * line <= a.score)
                {
                    a.score -= bet * line;
                    p.cells = ShzDeal(ShzCells);
                    p.bet = bet;
                    p.line = line;
                    for (int l = 0; l < line; l++) ShzLine(p.cells, l, bet, wins, ref total, ref rounds, ref big);
                    // A full screen of the first three symbols and wilds (SHZ_LeveMange.GetIntArray) pays 20 times the total bet.
                    if (p.cells.All(c => c <= 2 || c == Wild)) allWin = special = 20 * bet * line;
                    total += special;
                    if (big > 0) big = total;
                    a.score += total;
                    p.win = rounds > 0 ? 0 : total;
                    p.rounds = rounds;
                }
                var fields = new List<object> { a.score, total, line, bet, bet * line };
                for (int i = 0; i < 15; i++) fields.Add(Wild - p.cells[i % 5 * 3 + i / 5]);
                foreach (var w in wins) fields.AddRange(w.Cast<object>());
                fields.AddRange(new object[] { allWin, special, big, rounds });
                s.Send(103, fields.ToArray());
            });

            OnShz(109, (s, m, p) =>
            {
                m.ReadInt(out int choice);
                m.ReadInt(out int rate);
                m.ReadInt(out int stake);
                var a = s.account;
                // The stake is the pending win, its half (rounded up) or its double, and the score holds it.
                if (stake <= 0 || stake > a.score || (stake != p.win && stake != (p.win + 1) / 2 && stake != 2 * p.win)) return;
                var dice = ShzDeal(() => new[] { Server.Next(1, 7), Server.Next(1, 7) });
                int sum = dice[0] + dice[1];
                // 1 big (above 7), 2 tie (7), 3 small; a tie pays 6 times, a pair 4, else 2 (SHZ_GameData.GetBibeiOpenResult).
                int result = sum > 7 ? 1 : sum == 7 ? 2 : 3;
                int won = choice != result ? 0 : stake * (result == 2 ? 6 : dice[0] == dice[1] ? 4 : 2);
                a.score += won - stake;
                p.win = won;
                s.Send(110, dice[0], dice[1], result, won, a.score);
            });
            OnShz(107, (s, m, p) => p.win = 0);

            OnShz(108, (s, m, p) =>
            {
                // The request the client sends when the rounds have run out only closes the bonus.
                if (p.rounds <= 0) return;
                var a = s.account;
                var deal = ShzDeal(() => new[] { Server.Next(0, 24), Server.Next(0, 8), Server.Next(0, 8), Server.Next(0, 8), Server.Next(0, 8) });
                int stop = ShzLamps[deal[0]], totalBet = p.bet * p.line, won = 0;
                var doors = deal.Skip(1).ToArray();
                // The lamp's symbol pays for each door that shows it; four equal doors pay 500 times, three equal from either side 20 (SHZ_JiangLiText).
                if (stop >= 0) won += totalBet * ShzItemBet[stop] * doors.Count(d => d == stop);
                if (doors.All(d => d == doors[0])) won += 500 * totalBet;
                else if ((doors[0] == doors[1] && doors[1] == doors[2]) || (doors[1] == doors[2] && doors[2] == doors[3])) won += 20 * totalBet;
                if (stop < 0) p.rounds--;
                a.score += won;
                s.Send(113, deal[0], doors[0], doors[1], doors[2], doors[3], won, p.rounds, a.score);
            });

            OnShz(207, (s, m, p) =>
            {
                m.ReadInt(out int amount);
                var a = s.account;
                if (amount > 0 && amount <= a.score) { a.score -= amount; a.bank += amount; }
                s.Send(206, a.score, a.bank);
            });
            OnShz(205, (s, m, p) =>
            {
                m.ReadInt(out int amount);
                var a = s.account;
                if (amount > 0 && amount <= a.bank) { a.bank -= amount; a.score += amount; }
                s.Send(204, a.score, a.bank);
            });
        }

        /// <summary>Random cells; one spin in twenty is dealt a full screen, one three wilds on a line (a bonus) and
        /// one four of symbol 7 on a line (the big prize).</summary>
        static int[] ShzCells()
        {
            int feature = Server.Next(0, 20), line = Server.Next(0, 9);
            var cells = new int[15];
            for (int i = 0; i < 15; i++) cells[i] = feature == 0 ? new[] { 0, 1, 2, Wild }[Server.Next(0, 4)] : Server.Next(0, 9);
            for (int i = 0; i < 4 && feature == 2; i++) cells[ShzLines[line][i]] = 7;
            for (int i = 0; i < 3 && feature == 1; i++) cells[ShzLines[line][i]] = Wild;
            return cells;
        }

        /// <summary>The symbol of cells from..from+count-1 of a line when they match (a wild matches any), else -1.</summary>
        static int ShzRun(int[] run, int from, int count)
        {
            int symbol = Wild;
            for (int i = from; i < from + count; i++)
                if (run[i] != Wild)
                {
                    if (symbol == Wild) symbol = run[i];
                    else if (run[i] != symbol) return -1;
                }
            return symbol;
        }

        /// <summary>A line's wins as SHZ_LeveMange.CheckeArray finds them: five, else four or three from the left
        /// (with three from the right too), else four or three from the right. A run pays bet × count × (symbol + 1);
        /// a run with three or more wilds gives wilds − 2 bonus rounds; four or five of symbol 7 is the big prize.
        /// The left run goes to wins[2 * line], the right one to wins[2 * line + 1]: count, server symbol, start, payout.</summary>
        static void ShzLine(int[] cells, int line, int bet, int[][] wins, ref int total, ref int rounds, ref int big)
        {
            var run = ShzLines[line].Select(i => cells[i]).ToArray();
            var found = new List<(int slot, int from, int count)>();
            if (ShzRun(run, 0, 5) >= 0) found.Add((0, 0, 5));
            else if (ShzRun(run, 0, 4) >= 0) found.Add((0, 0, 4));
            else if (ShzRun(run, 0, 3) >= 0)
            {
                found.Add((0, 0, 3));
                if (ShzRun(run, 2, 3) >= 0) found.Add((1, 2, 3));
            }
            else if (ShzRun(run, 1, 4) >= 0) found.Add((1, 1, 4));
            else if (ShzRun(run, 2, 3) >= 0) found.Add((1, 2, 3));
            foreach (var (slot, from, count) in found)
            {
                int symbol = ShzRun(run, from, count), pay = bet * count * (symbol + 1);
                int wilds = run.Skip(from).Take(count).Count(c => c == Wild);
                if (wilds >= 3) rounds += wilds - 2;
                if (symbol == 7 && count >= 4) big = 1;
                total += pay;
                wins[2 * line + slot] = new[] { count, Wild - symbol, from, pay };
            }
        }
    }
}
