// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
// EngineStandIn is stand-in-only: it does the engine's player loop, which the start and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The player loop of the stand-in engine: RunFrame advances time and calls the behaviours, Post hands work
    /// to the frame loop (Unity's main thread), Reset clears the world between tests.
    /// </summary>
    public static class EngineStandIn
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Func<bool>> FrameTasks = new List<Func<bool>>();
        private static readonly Queue<Action> posted = new Queue<Action>();
        internal static int FrameCount;

        public static string PersistentDataPath { get; set; }
        public static string ResourcesPath { get; set; }
        public static bool IsEditor { get; set; }
        public static RuntimePlatform Platform { get; set; }
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Raised once per RunFrame after the behaviours' Update.</summary>
        public static event Action FrameUpdating;

        static EngineStandIn()
        {
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "persistent");
            ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            IsEditor = true;
            Platform = RuntimePlatform.WindowsEditor;
        }

        /// <summary>Thread-safe: the action runs on the next RunFrame, on the thread that calls RunFrame.</summary>
        public static void Post(Action action)
        {
            lock (posted)
                posted.Enqueue(action);
        }

        /// <summary>Runs one frame that lasted deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime)
        {
            FrameCount++;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Action[] actions;
            lock (posted)
            {
                actions = posted.ToArray();
                posted.Clear();
            }
            foreach (var action in actions)
                Guard(action);
            foreach (var task in FrameTasks.ToArray())
                if (task())
                    FrameTasks.Remove(task);

            var behaviours = Behaviours();
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.m_Started)
                {
                    b.m_Started = true;
                    b.Send("Start");
                }
            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled)
                    b.Send("FixedUpdate");
            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled)
                    b.Send("Update");
            Guard(() => FrameUpdating?.Invoke());
            StepCoroutines(false);
            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled)
                    b.Send("LateUpdate");
            StepCoroutines(true);
            DestroyPending();
        }

        /// <summary>
        /// Destroys every object, clears the queues, FrameUpdating and OpenedUrls, and sets time and devices back.
        /// The settings (paths, IsEditor, Platform) stay as they are.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray())
                if (go.transform.parent == null)
                    Object.DestroyNow(go);
            Objects.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            FrameTasks.Clear();
            lock (posted)
                posted.Clear();
            FrameUpdating = null;
            FrameCount = 0;
            OpenedUrls.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
        }

        /// <summary>Sends OnApplicationQuit to the active behaviours (what Unity does when the application ends).</summary>
        public static void Quit()
        {
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled)
                    b.Send("OnApplicationQuit");
        }

        /// <summary>Sends OnApplicationPause(paused) to the active behaviours.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled)
                    b.Send("OnApplicationPause", paused);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Objects.ToArray())
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
            return list;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
                if (!co.m_Done && co.m_EndOfFrame == endOfFrame && co.Ready())
                    co.Step();
            Coroutines.RemoveAll(c => c.m_Done);
        }

        private static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var list = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in list)
                    Object.DestroyNow(o);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
