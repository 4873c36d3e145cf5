// The start: runs the game as Unity's editor play mode on the engine stand-in, frames at real time.
// Usage: Player [--seconds N] [--data DIR]   (N = 0 runs until stopped; DIR holds the saved files)
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Braravex.Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            double seconds = 0;
            string data = Path.Combine(Environment.CurrentDirectory, "save");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                else if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
            }
            Directory.CreateDirectory(data);
            EngineStandIn.PersistentDataPath = data;
            EngineStandIn.IsEditor = true;

            var stop = false;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

            Scene.Build();
            Scene.Start();

            var clock = Stopwatch.StartNew();
            double last = 0;
            while (!stop && (seconds <= 0 || clock.Elapsed.TotalSeconds < seconds))
            {
                Thread.Sleep(16);
                double now = clock.Elapsed.TotalSeconds;
                EngineStandIn.RunFrame((float)(now - last));
                last = now;
            }
            EngineStandIn.Quit();
        }
    }
}
