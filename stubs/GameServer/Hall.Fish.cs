// Stand-in of the game server, the fish games' table (game_fishfrog, game_fishHappy; fishMain): taking a seat (27), the bet
// (34), taking and storing score (205/207, answered on 204/206), the idle notice (10001,
// answered with the system warning 47) and leaving the table (23).
using System.Collections.Generic;
using System.Linq;
using UnityNetwork;

namespace GameServer
{
    public static partial class Hall
    {
        /// <summary>Seats at a fish table, as the hall lays them out.</summary>
        const int FishSeats = 6;
        /// <summary>A session of a fish game, game_fishfrog (1) or game_fishHappy (2); Leave gives it its game score back.</summary>
        static bool FishGame(Session s) => s.game % 100 is 1 or 2;
        /// <summary>Players who got the idle warning and have not acted since.</summary>
        static readonly HashSet<Session> fishIdle = new HashSet<Session>();

        static partial void Fish()
        {
            fishIdle.Clear();
            // {game, table, seat} → 27 {ok, betMin, betMax, betPlus, exit idle players (1)}
            On(27, (s, m) =>
            {
                m.ReadInt(out int game);
                m.ReadInt(out int table);
                m.ReadInt(out int seat);
                Leave(s);
                var t = Server.TablesOf(game).FirstOrDefault(x => x.id == table);
                if (s.account == null || t == null || seat < 1 || seat > FishSeats || t.seats.ContainsKey(seat))
                {
                    s.Send(27, 0, 0, 0, 0, 0);
                    return;
                }
                (s.game, s.table, s.seat) = (game, table, seat);
                t.seats[seat] = s.account.name;
                s.Send(27, 1, t.minBet, t.maxBet, t.addBet, 1);
                FishSeatsChanged(s.game);
            });
            // {bet} → 34 {seat from 0, bet} to the table; a bet off the table's limits is its minimum.
            On(34, (s, m) =>
            {
                m.ReadInt(out int bet);
                var t = Server.TablesOf(s.game).FirstOrDefault(x => x.id == s.table);
                if (t == null) return;
                FishActed(s);
                if (bet < t.minBet || bet > t.maxBet) bet = t.minBet;
                s.Send(34, s.seat - 1, bet);
                foreach (var o in Others(s)) o.Send(34, s.seat - 1, bet);
            });
            // The carried score goes into the game (205), or the game score back (207): → {score, game score}.
            On(205, (s, m) => FishScore(s, 204, true));
            On(207, (s, m) => FishScore(s, 206, false));
            On(10001, (s, m) =>
            {
                if (s.table == 0) return;
                fishIdle.Add(s);
                s.Send(47, 1, "长时间未操作，即将退出游戏");
            });
            On(23, (s, m) =>
            {
                fishIdle.Remove(s);
                Leave(s);
                FishSeatsChanged(s.game);
            });
        }

        static void FishScore(Session s, int answer, bool take)
        {
            var a = s.account;
            if (a == null) return;
            if (s.table != 0)
            {
                FishActed(s);
                if (take) (a.bank, a.score) = (a.bank + a.score, 0);
                else (a.score, a.bank) = (a.score + a.bank, 0);
            }
            s.Send(answer, a.score, a.bank);
        }

        /// <summary>A player who was warned as idle acts: the warning goes.</summary>
        static void FishActed(Session s)
        {
            if (fishIdle.Remove(s)) s.Send(47, 0, "");
        }

        /// <summary>The game's hall shows the seats again.</summary>
        static void FishSeatsChanged(int game)
        {
            foreach (var o in Sessions.Where(o => o.table == 0 && o.account != null && o.game % 100 == game % 100).ToArray()) Tables(o);
        }
    }
}
