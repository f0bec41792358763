// The start: does the Unity host's part. It points the code's fixed addresses at this machine,
// builds a scene of the table (default: the boot scene), runs frames at about 60 a second and
// reads typed commands from standard input between frames (see Commands).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string web = Commands.DefaultWeb, scene = "boot";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--web" && i + 1 < args.Length) web = args[++i];
            else scene = args[i];
        }
        Commands.Setup(web);
        Engine.LoadScene(scene);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        var commands = new Commands();
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (true)
        {
            while (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out var line))
            {
                Console.Write(commands.Execute(line));
                if (commands.Quit) return 0;
                if (commands.Wait > 0) { waitUntil = clock.Elapsed.TotalSeconds + commands.Wait; break; }
            }
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            double sleep = 1.0 / 60 - (clock.Elapsed.TotalSeconds - now);
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
        }
    }
}
