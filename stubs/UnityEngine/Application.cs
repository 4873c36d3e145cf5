// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static bool isEditor
        {
            get { return EngineStandIn.IsEditor; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static RuntimePlatform platform
        {
            get { return EngineStandIn.Platform; }
        }

        /// <summary>The folder EngineStandIn.PersistentDataPath names; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineStandIn.PersistentDataPath);
                return EngineStandIn.PersistentDataPath;
            }
        }

        public static string productName
        {
            // A fixed name in this stub; Unity reads the product name from the project's Player
            // Settings.
            get { return "Braravex"; }
        }

        /// <summary>Records the URL in EngineStandIn.OpenedUrls and logs it (no browser here).</summary>
        public static void OpenURL(string url)
        {
            EngineStandIn.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineStandIn.Quit();
        }

        /// <summary>
        /// Starts "loading" a scene: progress rises over frames up to 0.9; once allowSceneActivation is set the
        /// operation is done. No scene content exists in the stand-in, so nothing else changes.
        /// </summary>
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var operation = new AsyncOperation();
            EngineStandIn.FrameTasks.Add(() =>
            {
                operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                if (operation.progress >= 0.9f && operation.allowSceneActivation)
                {
                    operation.progress = 1f;
                    operation.isDone = true;
                    Debug.Log("Scene '" + levelName + "' activated (the stand-in has no scene content).");
                }
                return operation.isDone;
            });
            return operation;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>Frame time as given to EngineStandIn.RunFrame.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        /// <summary>
        /// There is no timeScale here, so time and unscaledTime always move together, and
        /// realtimeSinceStartup is only the sum of the deltas given; in Unity, time is scaled and
        /// realtimeSinceStartup follows the wall clock.
        /// </summary>
        internal static void Advance(float delta)
        {
            deltaTime = unscaledDeltaTime = delta;
            time += delta;
            unscaledTime += delta;
            realtimeSinceStartup += delta;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
        }
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("", message, null); }
        public static void Log(object message, Object context) { Write("", message, context); }
        public static void LogWarning(object message) { Write("Warning: ", message, null); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
        public static void LogError(object message) { Write("Error: ", message, null); }
        public static void LogError(object message, Object context) { Write("Error: ", message, context); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, null); }

        public static void LogFormat(string format, params object[] args)
        {
            Write("", string.Format(format, args), null);
        }

        /// <summary>
        /// This stub's body is empty, so nothing is drawn; Unity draws the line in the editor's
        /// Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static void Write(string level, object message, Object context)
        {
            Console.WriteLine(level + (message ?? "Null") + (ReferenceEquals(context, null) ? "" : " [" + context.name + "]"));
        }
    }

    /// <summary>Text loaded from the Resources folder.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// The Resources folder on disk (EngineStandIn.ResourcesPath): text assets are read from files of any extension;
    /// art the project does not hold is a blank placeholder (an audio clip is a second of silence); a prefab is read
    /// from a plain ".prefab" text file, one object a line: "Root/Child: Component, Component" (else null).
    /// </summary>
    public static class Resources
    {
        private static readonly Type[] artTypes = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(AudioClip), typeof(Font), typeof(Material) };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (file != null && file.EndsWith(".prefab") && systemTypeInstance == typeof(GameObject))
                return LoadPrefab(file);
            // For an art type with no file, this stub returns a placeholder where Unity returns
            // null because no asset is at the path; other types with no file still give null, as
            // in Unity.
            if (Array.IndexOf(artTypes, systemTypeInstance) < 0)
                return null;
            Object placeholder;
            if (systemTypeInstance == typeof(Sprite))
                placeholder = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            else
                placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
            if (placeholder is AudioClip clip)
                clip.length = 1f;
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        /// <summary>An asset, like Unity's prefabs: outside the scene (no messages, not found, kept by Reset) until instantiated.</summary>
        private static GameObject LoadPrefab(string file)
        {
            var objects = new System.Collections.Generic.Dictionary<string, GameObject>();
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (line.StartsWith("#") || colon < 0)
                    continue;
                string path = line.Substring(0, colon).Trim();
                int slash = path.LastIndexOf('/');
                var go = new GameObject(path.Substring(slash + 1)) { m_ActiveSelf = false };
                EngineStandIn.Objects.Remove(go);
                if (slash >= 0)
                    go.transform.SetParent(objects[path.Substring(0, slash)].transform, false);
                foreach (string type in line.Substring(colon + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    go.AddComponent(ComponentType(type.Trim()));
                objects[path] = go;
            }
            foreach (var go in objects.Values)
                go.m_ActiveSelf = true;
            return objects.Values.FirstOrDefault();
        }

        private static readonly System.Collections.Generic.Dictionary<string, Type> componentTypes = new System.Collections.Generic.Dictionary<string, Type>();

        private static Type ComponentType(string name)
        {
            lock (componentTypes)
            {
                if (!componentTypes.TryGetValue(name, out Type type))
                    componentTypes[name] = type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                        .SelectMany(a => { try { return a.GetExportedTypes(); } catch (Exception) { return Type.EmptyTypes; } })
                        .First(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                return type;
            }
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(EngineStandIn.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        /// <summary>
        /// This stub's body is empty, so the asset stays loaded; Unity frees it from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// This stub hands back an operation that is already done; in Unity the unload runs in the
        /// background and finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { progress = 1f, isDone = true };
        }
    }

    public enum DeviceType
    {
        Desktop = 3
    }

    /// <summary>Plausible values of a desktop machine.</summary>
    public static class SystemInfo
    {
        /// <summary>
        /// These values are fixed in this stub; Unity reports the running device's real model,
        /// processor and memory.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "x86-64"; } }
        public static int systemMemorySize { get { return 8192; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub gives a fixed 1080 by 1920 portrait size whatever the window; Unity reports
        /// the actual screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static bool fullScreen { get; set; } = true;

        internal static void Reset()
        {
            fullScreen = true;
        }
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Map", "PolygonMarkers" };

        /// <summary>The index of a layer of the project's layer table, -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
        }
    }

    /// <summary>An ICMP ping; the stand-in answers from this machine after a frame.</summary>
    public sealed class Ping
    {
        private readonly int startFrame;

        public Ping(string address)
        {
            ip = address;
            startFrame = EngineStandIn.FrameCount;
        }

        public string ip { get; }

        public bool isDone
        {
            get { return EngineStandIn.FrameCount > startFrame; }
        }

        /// <summary>Round-trip milliseconds; -1 while not done.</summary>
        public int time
        {
            // In this stub the address is never contacted and the time is always 1 ms; Unity sends
            // a real ICMP echo and reports the measured round trip.
            get { return isDone ? 1 : -1; }
        }
    }

    public sealed class WWW
    {
        /// <summary>URL-encodes like Uri.EscapeDataString, with '+' for spaces.</summary>
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }
}
