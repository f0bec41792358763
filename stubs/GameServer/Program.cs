// Plain stand-in of the game's servers, on 127.0.0.1: the web and login HTTP server and the hall
// and game TCP server (see Server). Accounts, tokens, scores and tables live in memory.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int http = 8080, tcp = 10001;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--http") http = int.Parse(args[++i]);
                else if (args[i] == "--tcp") tcp = int.Parse(args[++i]);
            }
            Server.Start(http, tcp);
            Console.WriteLine("serving http://127.0.0.1:" + http + "/games/ and tcp 127.0.0.1:" + tcp);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
