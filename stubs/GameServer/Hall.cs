// Stand-in of the game's hall and game TCP server, in the client's NetBitStream framing: a session
// per connection, handlers by message id (Hot_CFG's ids). Each game adds its handlers in a file
// of its own (partial class Hall).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityNetwork;

namespace GameServer
{
    public class Session
    {
        readonly Socket socket;
        public Account account;
        public int game, table, seat;

        public Session(Socket socket) { this.socket = socket; }

        /// <summary>Sends a message: the id, then ints and strings in order.</summary>
        public void Send(int id, params object[] fields)
        {
            var s = new NetBitStream();
            s.WriteInt(id);
            foreach (var f in fields)
                if (f is string text) s.WriteString(text); else s.WriteInt(Convert.ToInt32(f));
            s.EncodeHeader();
            try { lock (socket) socket.Send(s.BYTES); }
            catch (Exception) { }
        }

        public void Close() => socket.Close();
    }

    public static partial class Hall
    {
        static TcpListener listener;
        static readonly Dictionary<int, Action<Session, NetBitStream>> handlers = new Dictionary<int, Action<Session, NetBitStream>>();
        public static readonly List<Session> Sessions = new List<Session>();

        static void On(int id, Action<Session, NetBitStream> handler) => handlers[id] = handler;

        /// <summary>A handler for one game's sessions; the others go on to the handler registered before.</summary>
        static void On(int id, Func<Session, bool> mine, Action<Session, NetBitStream> handler)
        {
            handlers.TryGetValue(id, out var other);
            On(id, (s, m) => { if (mine(s)) handler(s, m); else other?.Invoke(s, m); });
        }

        public static void Start(int port)
        {
            listener?.Stop();
            lock (Server.Lock) Sessions.Clear();
            handlers.Clear();
            Lobby();
            Fish();
            Animal();
            Priravio();
            Shz();
            Wzq();
            Landlord();
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var l = listener;
            new Thread(() =>
            {
                while (true)
                {
                    Socket s;
                    try { s = l.AcceptSocket(); }
                    catch (Exception) { return; }
                    new Thread(() => Serve(new Session(s), s)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        // The games' handlers, each in a file of its own.
        static partial void Fish();
        static partial void Animal();
        static partial void Priravio();
        static partial void Shz();
        static partial void Wzq();
        static partial void Landlord();

        static void Serve(Session session, Socket socket)
        {
            lock (Server.Lock) Sessions.Add(session);
            try
            {
                var header = new byte[NetBitStream.HEADER];
                while (Read(socket, header))
                {
                    var body = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
                    if (!Read(socket, body)) break;
                    var stream = new NetBitStream();
                    stream.BeginRead(new NetPacket(body), out int id);
                    if (handlers.TryGetValue(id, out var handler))
                        lock (Server.Lock)
                            try { handler(session, stream); }
                            catch (IndexOutOfRangeException) { Console.Error.WriteLine("message " + id + " too short"); }
                }
            }
            catch (Exception) { }
            lock (Server.Lock)
            {
                Sessions.Remove(session);
                Leave(session);
            }
            socket.Close();
        }

        static bool Read(Socket socket, byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
                if ((n = socket.Receive(buffer, got, buffer.Length - got, SocketFlags.None)) <= 0) return false;
            return true;
        }

        /// <summary>Takes the session's player off its seat; off a fish table the game score goes back to the carried score.</summary>
        static void Leave(Session s)
        {
            if (s.table == 0) return;
            if (FishGame(s) && s.account is Account a) (a.score, a.bank) = (a.score + a.bank, 0);
            Server.TablesOf(s.game).FirstOrDefault(t => t.id == s.table)?.seats.Remove(s.seat);
            s.table = s.seat = 0;
        }

        /// <summary>The other sessions at the same game and table.</summary>
        static IEnumerable<Session> Others(Session s) =>
            Sessions.Where(o => o != s && o.table != 0 && o.table == s.table && o.game % 100 == s.game % 100).ToArray();

        static void Lobby()
        {
            On(99, (s, m) => s.Send(99, 1));
            On(36, (s, m) => s.Send(36, Server.Online, s.account?.score ?? 0, s.account?.bank ?? 0));
            On(201, (s, m) => s.Send(200, s.account?.score ?? 0, ""));
            On(22, (s, m) => { m.ReadInt(out s.game); Tables(s); });
            On(10, (s, m) =>
            {
                m.ReadString(out string acc);
                m.ReadString(out string token);
                s.account = Server.ByToken(acc, token);
            });
            On(37, (s, m) =>
            {
                m.ReadInt(out s.game);
                try
                {
                    m.ReadString(out string acc);
                    m.ReadString(out string token);
                    s.account = Server.ByToken(acc, token);
                    if (s.account == null) { s.Send(29, 2); return; }
                }
                catch (IndexOutOfRangeException) { if (s.account == null) return; }
                Tables(s);
                // The fish hall never asks for the score a fish table gave back (36): it is told on entry.
                if (FishGame(s)) s.Send(36, Server.Online, s.account.score, s.account.bank);
            });
            On(28, (s, m) =>
            {
                m.ReadInt(out int game);
                m.ReadInt(out int table);
                var seats = Server.TablesOf(game).FirstOrDefault(t => t.id == table)?.seats;
                foreach (var seat in seats?.Where(x => x.Value == s.account?.name).ToArray() ?? new KeyValuePair<int, string>[0])
                    seats.Remove(seat.Key);
                Leave(s);
            });
            On(11, (s, m) =>
            {
                m.ReadInt(out s.game);
                m.ReadInt(out s.table);
                m.ReadInt(out s.seat);
                m.ReadString(out string text);
                foreach (var o in Others(s)) o.Send(11, text);
            });
            On(41, (s, m) =>
            {
                m.ReadString(out string to);
                m.ReadInt(out int score);
                if (s.account == null || !Server.Accounts.TryGetValue(to, out var target)) s.Send(41, 0, 1);
                else if (score > s.account.score) s.Send(41, 0, 2);
                else { s.account.score -= score; target.score += score; s.Send(41, 1, 0); }
            });
            On(42, (s, m) =>
            {
                m.ReadString(out string acc);
                m.ReadString(out string pass);
                m.ReadInt(out int score);
                if (!Server.Accounts.TryGetValue(acc, out var a)) s.Send(42, 0, 1);
                else if (!Server.Paid) s.Send(42, 0, 0);
                else { a.score += score; s.Send(42, 1, 0); }
            });
            On(43, (s, m) =>
            {
                m.ReadString(out string acc);
                // No point card is on sale here: every card number is unknown.
                s.Send(43, 0, Server.Accounts.ContainsKey(acc) ? 4 : 1);
            });
            On(45, (s, m) => Request(s, m, false));
            On(46, (s, m) => Request(s, m, true));
        }

        /// <summary>An up- or down-score request: one may wait at a time, a down-score needs the score.</summary>
        static void Request(Session s, NetBitStream m, bool down)
        {
            m.ReadString(out string acc);
            m.ReadInt(out int score);
            m.ReadString(out string remark);
            int id = down ? 46 : 45;
            if (!Server.Accounts.TryGetValue(acc, out var a)) s.Send(id, 0, 2);
            else if (a.pending != null) s.Send(id, 0, 1);
            else if (down && score > a.score) s.Send(id, 0, 3);
            else { a.pending = remark; s.Send(id, 1, 0); }
        }

        /// <summary>The hall's tables: 22 (the count), then for each table 49 (its limits) and 21 (who sits where).</summary>
        static void Tables(Session s)
        {
            var tables = Server.TablesOf(s.game);
            s.Send(22, 1, tables.Count, 4, Server.Online);
            foreach (var t in tables)
            {
                s.Send(49, t.id, t.minBet, t.maxBet, t.addBet, t.bossBet, t.betTime, t.scale, t.limit);
                var fields = new List<object> { t.id, t.seats.Count };
                foreach (var seat in t.seats) fields.AddRange(new object[] { t.id, seat.Key, 0, seat.Value, 1 });
                s.Send(21, fields.ToArray());
            }
        }
    }
}
