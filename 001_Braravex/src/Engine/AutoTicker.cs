using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// A Ticker that drives itself on the frame loop through a small behaviour, on its own
    /// GameObject or on the given host (then it ends with the host).
    /// autostart: the first tick comes on the first frame instead of one interval later.
    /// active: counts from the start; false waits for Resume.
    /// </summary>
    public class AutoTicker : Ticker
    {
        private AutoTickerDriver driver;
        private readonly bool ownsGameObject;

        public AutoTicker(double tickRateMs, bool autostart = false, bool active = true, GameObject host = null)
            : base(tickRateMs)
        {
            ownsGameObject = host == null;
            if (ownsGameObject)
            {
                host = new GameObject("AutoTicker");
                Object.DontDestroyOnLoad(host);
            }

            driver = host.AddComponent<AutoTickerDriver>();
            driver.Ticker = this;

            if (!active)
            {
                Pause();
            }

            if (autostart)
            {
                TickOnNextUpdate();
            }
        }

        /// <summary>
        /// Stops for good and removes the driver.
        /// </summary>
        public void Destroy()
        {
            Stop();
            if (driver != null)
            {
                Object.Destroy(ownsGameObject ? (Object)driver.gameObject : driver);
            }
            driver = null;
        }
    }

    /// <summary>
    /// Feeds its AutoTicker the frame time in milliseconds.
    /// </summary>
    public class AutoTickerDriver : MonoBehaviour
    {
        public Ticker Ticker { get; set; }

        private void Update()
        {
            if (Ticker != null)
            {
                Ticker.Update(Time.deltaTime * 1000f);
            }
        }
    }
}
