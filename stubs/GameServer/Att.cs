// Stand-in of the ATT hall (9000) and game (9081) servers, in the frames of the client's
// GARSARA.Net.Network ([u2 cmd][u2 length][body], its codecs): register and login on the hall,
// login, table status and sitting down on the game server. Users and seats live in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GARSARA.Net;

namespace GameServer
{
    public static class Att
    {
        class User
        {
            public string name, nickname, pass;
            public int coin = 10000, score;
        }

        const int TableMax = 10, BetMax = 1000, BetMin = 10, OneCoinScore = 100;
        static readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        /// <summary>Table number to the user sitting there, or null.</summary>
        public static readonly string[] Seats = new string[TableMax];
        static TcpListener hall, game;

        public static void Start(int hallPort, int gamePort)
        {
            hall?.Stop();
            game?.Stop();
            lock (Users)
            {
                Users.Clear();
                Array.Clear(Seats);
                // The seed holds the nickname the client sends when no user is picked (its address
                // and "User"), so a register without a pick is refused as a taken nickname.
                Users["guest"] = new User { name = "guest", nickname = LocalAddress() + "User", pass = "123456" };
                Seats[3] = "guest";
            }
            hall = Listen(hallPort, Hall);
            game = Listen(gamePort, Game);
        }

        /// <summary>The address the client names itself by (UnityEngine.Network.player.ipAddress).</summary>
        static string LocalAddress() =>
            Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";

        class Session
        {
            public Socket socket;
            public User user;
            public int table = -1;
        }

        static TcpListener Listen(int port, Action<Session, CmdType, byte[]> handle)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Socket s;
                    try { s = listener.AcceptSocket(); }
                    catch (Exception) { return; }
                    new Thread(() => Serve(new Session { socket = s }, handle)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(Session s, Action<Session, CmdType, byte[]> handle)
        {
            try
            {
                var head = new byte[4];
                while (Read(s.socket, head))
                {
                    ushort n = 0;
                    var cmd = (CmdType)Network.UcToU2(head, ref n);
                    var body = new byte[Network.UcToU2(head, ref n)];
                    if (!Read(s.socket, body)) break;
                    lock (Users) handle(s, cmd, body);
                }
            }
            catch (Exception) { }
            lock (Users)
                if (s.table >= 0 && Seats[s.table] == s.user?.name) Seats[s.table] = null;
            s.socket.Close();
        }

        static bool Read(Socket socket, byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
                if ((n = socket.Receive(buffer, got, buffer.Length - got, SocketFlags.None)) <= 0) return false;
            return true;
        }

        /// <summary>Sends a frame: bytes, ushorts (u2), ints (s4) and strings, in order.</summary>
        static void Send(Session s, CmdType cmd, params object[] fields)
        {
            var buf = new byte[512];
            ushort n = 4;
            foreach (var f in fields)
            {
                switch (f)
                {
                    case byte b: buf[n++] = b; break;
                    case ushort u: Network.U2ToUc(u, buf, ref n); break;
                    case int i: Network.S4ToUc(i, buf, ref n); break;
                    case string text: Network.StringToUc(text, buf, ref n); break;
                }
            }
            ushort h = 0;
            Network.U2ToUc((ushort)cmd, buf, ref h);
            Network.U2ToUc((ushort)(n - 4), buf, ref h);
            try { s.socket.Send(buf, n, SocketFlags.None); }
            catch (Exception) { }
        }

        static void Hall(Session s, CmdType cmd, byte[] body)
        {
            ushort n = 0;
            switch (cmd)
            {
                case CmdType.Regist:
                {
                    string name = Network.UcToString(body, ref n), nickname = Network.UcToString(body, ref n), pass = Network.UcToString(body, ref n);
                    byte status = 0;
                    if (Users.ContainsKey(name)) status = 1;
                    else if (Users.Values.Any(u => u.nickname == nickname)) status = 2;
                    else Users[name] = new User { name = name, nickname = nickname, pass = pass };
                    Send(s, CmdType.Regist, status);
                    break;
                }
                case CmdType.Login:
                {
                    string name = Network.UcToString(body, ref n), pass = Network.UcToString(body, ref n);
                    Send(s, CmdType.Login, (byte)(!Users.TryGetValue(name, out var u) ? 1 : u.pass != pass ? 2 : 0));
                    break;
                }
            }
        }

        static void Game(Session s, CmdType cmd, byte[] body)
        {
            ushort n = 0;
            switch (cmd)
            {
                case CmdType.Login:
                {
                    string name = Network.UcToString(body, ref n), pass = Network.UcToString(body, ref n);
                    if (!Users.TryGetValue(name, out var u) || u.pass != pass) { s.socket.Close(); return; }
                    s.user = u;
                    Send(s, CmdType.LoginBack, u.nickname, (byte)0, u.coin, u.score, (ushort)BetMax, (ushort)BetMin, (ushort)OneCoinScore, (ushort)TableMax);
                    break;
                }
                case CmdType.ReqTable:
                    Send(s, CmdType.BackTable, Seats.Select(x => (object)(byte)(x != null ? 1 : 0)).ToArray());
                    break;
                case CmdType.SitDown:
                {
                    int table = Network.UcToU2(body, ref n);
                    bool free = s.user != null && table < TableMax && (Seats[table] == null || Seats[table] == s.user.name);
                    if (free)
                    {
                        if (s.table >= 0) Seats[s.table] = null;
                        Seats[table] = s.user.name;
                        s.table = table;
                    }
                    var u = s.user ?? new User { nickname = "" };
                    Send(s, CmdType.SitDownBack, (byte)(free ? 1 : 0), u.nickname, (byte)0, u.coin, u.score, 200000, 0, 75000, 0);
                    break;
                }
            }
        }
    }
}
