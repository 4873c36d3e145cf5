using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Braravex.Core;
using UnityEngine;

namespace Braravex.Tests
{
    /// <summary>
    /// Runs the game as the start does (Player.Scene), on the engine stand-in's frame loop, with time under the test's control.
    /// </summary>
    public static class Harness
    {
        public const float Frame = 0.05f;

        /// <summary>Empties the scene and points the saved files at a fresh folder (or the given one, to see a "next start").</summary>
        public static string Reset(string dataDir = null)
        {
            EngineStandIn.Reset();
            EngineStandIn.IsEditor = true;
            EngineStandIn.Platform = RuntimePlatform.WindowsEditor;
            EngineStandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            dataDir ??= Path.Combine(Path.GetTempPath(), "braravex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            EngineStandIn.PersistentDataPath = dataDir;
            return dataDir;
        }

        /// <summary>Builds the start's scene, lets the test add panels under the UI root, then adds the bootstrapper.</summary>
        public static void Start(Action<Transform> addPanels = null)
        {
            var uiRoot = Player.Scene.Build();
            addPanels?.Invoke(uiRoot);
            Player.Scene.Start();
            Step();
        }

        /// <summary>Runs frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Frame)
                Step();
        }

        public static void Step()
        {
            EngineStandIn.RunFrame(Frame);
        }

        /// <summary>Runs frames (with a little real time between them, for HTTP answers) until the condition holds.</summary>
        public static void RunUntil(Func<bool> condition, float realSeconds = 15, string what = null)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > realSeconds)
                    throw new TimeoutException("Timed out waiting for " + (what ?? "the condition"));
                Thread.Sleep(2);
                Step();
            }
        }

        public static GameState State => Main.GetSystem<GameStateSystem>().CurrentState;

        public static T System<T>() where T : ISystem => Main.GetSystem<T>();

        /// <summary>Adds a panel of type T under the parent with the named children it looks up; Awake runs once all are there.</summary>
        public static T Panel<T>(Transform parent, params (string name, Type type)[] children) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            var panel = go.AddComponent<T>();
            foreach (var (name, type) in children)
                Child(go.transform, name, type);
            go.SetActive(true);
            return panel;
        }

        /// <summary>Adds (or finds, for "A/B" paths) a named child with a component of the given type (null: none).</summary>
        public static GameObject Child(Transform parent, string name, Type type = null)
        {
            foreach (var part in name.Split('/'))
            {
                var existing = parent.Find(part);
                parent = existing != null ? existing : NewChild(parent, part);
            }
            if (type != null && parent.GetComponent(type) == null)
                parent.gameObject.AddComponent(type);
            return parent.gameObject;
        }

        private static Transform NewChild(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        private static Process server;

        /// <summary>Makes sure the stand-in server answers (the README's hosts entry points validation.server.example here).</summary>
        public static void EnsureServer()
        {
            if (ServerAnswers())
                return;
            var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
            string dll = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs", "Server", "bin", bin.Parent.Name, "net10.0", "Server.dll");
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.GetFullPath(dll)}\"") { RedirectStandardOutput = true, UseShellExecute = false });
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
            var clock = Stopwatch.StartNew();
            while (!ServerAnswers())
            {
                if (clock.Elapsed.TotalSeconds > 30)
                    throw new TimeoutException("The stand-in server did not start: " + dll);
                Thread.Sleep(200);
            }
        }

        private static bool ServerAnswers()
        {
            using var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(2) };
            try { return client.GetAsync("https://validation.server.example/status7.json").Result.IsSuccessStatusCode; }
            catch { return false; }
        }
    }
}
