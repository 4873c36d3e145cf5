namespace LorriDex.Engine
{
    /// <summary>
    /// The frame's time in seconds, taken from Unity's Time once per frame by AppController before
    /// the systems tick, so every reader sees the same values for the whole frame.
    /// </summary>
    public static class CustomTime
    {
        public static float Time { get; private set; }

        public static float DeltaTime { get; private set; }

        public static void Update()
        {
            Time = UnityEngine.Time.time;
            DeltaTime = UnityEngine.Time.deltaTime;
        }
    }
}
