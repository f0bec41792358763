extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityNetwork;
using Server = server::GameServer.Server;

/// <summary>
/// Runs the program as the host does (its scene table and commands) against the server stand-in
/// on loopback, with game time driven frame by frame.
/// </summary>
public static class Play
{
    public static int HttpPort, TcpPort;
    static readonly Commands commands = new Commands();

    /// <summary>A fresh engine, server state and player prefs; then SCENE built as the first scene.</summary>
    public static void Start(string scene)
    {
        Reset();
        Engine.LoadScene(scene);
    }

    /// <summary>A fresh engine, server state and player prefs, the host's settings pointing at the server.</summary>
    public static void Reset()
    {
        if (HttpPort == 0)
        {
            HttpPort = FreePort();
            TcpPort = FreePort();
            Server.Start(HttpPort, TcpPort, FreePort(), FreePort());
        }
        Commands.Setup("http://127.0.0.1:" + HttpPort + "/games/");
        ChatClient.GetSingleton()?._chatMgr.client.Disconnect(0);
        Engine.Reset();
        var manager = new NetworkManager();
        while (manager.GetPacket() != null) { }
        Server.Reset();
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        PlayerPrefs.Reload();
        DonnotDel.startOnce = false;
        playShareData.GAME_LOAD_GAME = 0;
    }

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A host command; `wait` runs that many seconds of game time.</summary>
    public static string Do(string command)
    {
        string output = commands.Execute(command);
        for (float t = 0; t < commands.Wait; t += 0.05f) Frame();
        return output;
    }

    public static void Frame()
    {
        Engine.Frame(0.05f);
        Thread.Sleep(1);
    }

    /// <summary>Runs frames until the condition holds (at most ten seconds of real time).</summary>
    public static bool Until(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > 10) return false;
            Frame();
        }
        return true;
    }

    public static T Get<T>(string path) => Engine.Find(path).GetComponent<T>();

    public static string Text(string path) => Get<UILabel>(path).text;

    /// <summary>Logs in from the login scene and waits for the game list.</summary>
    public static void LogIn(string account = "13800000001")
    {
        Start("login");
        Do("type login/login_username " + account);
        Do("type login/login_password 123456");
        Do("call login login loginSubmit");
        Until(() => Engine.SceneName == "selectGame" && Text("selectGame/labelText") != "");
    }
}
