// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
// The devices are plain settable state: the start or a test sets what the sensors, keys and mouse report.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        Q = 113,
        S = 115,
        W = 119,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> wentDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Compass compass { get; private set; } = new Compass();
        public static LocationService location { get; private set; } = new LocationService();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>True only during the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        /// <summary>Stand-in only: presses or releases a key; GetKeyDown reports it in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                wentDown.Add(key);
            else if (!down)
                held.Remove(key);
        }

        /// <summary>Stand-in only: the value GetAxis returns for the axis (the editor reads "Horizontal" as the phone's tilt).</summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        /// <summary>Stand-in only: presses or releases mouse button 0, 1 or 2.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        internal static void BeginFrame()
        {
            downThisFrame.Clear();
            downThisFrame.UnionWith(wentDown);
            wentDown.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            wentDown.Clear();
            downThisFrame.Clear();
            axes.Clear();
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
            compass = new Compass();
            location = new LocationService();
        }
    }

    public class Gyroscope
    {
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 gravity { get; set; }
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 userAcceleration { get; set; }
        public bool enabled { get; set; }
        public float updateInterval { get; set; } = 0.1f;
    }

    public class Compass
    {
        public float trueHeading { get; set; }
        public float magneticHeading { get; set; }
        public bool enabled { get; set; }
    }

    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3
    }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
        public float horizontalAccuracy { get; set; }
        public double timestamp { get; set; }
    }

    /// <summary>Running only after Start() once a fix was set with the stand-in-only SetFix.</summary>
    public class LocationService
    {
        private bool started;
        private bool hasFix;

        public bool isEnabledByUser { get; set; } = true;
        public LocationInfo lastData { get; private set; }

        public LocationServiceStatus status
        {
            get
            {
                if (!started)
                    return LocationServiceStatus.Stopped;
                if (!isEnabledByUser)
                    return LocationServiceStatus.Failed;
                return hasFix ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;
            }
        }

        public void Start()
        {
            started = true;
        }

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            Start();
        }

        public void Stop()
        {
            started = false;
        }

        /// <summary>Stand-in only: the device's position fix; lastData reports it.</summary>
        public void SetFix(LocationInfo info)
        {
            lastData = info;
            hasFix = true;
        }
    }
}
