using System;

namespace Braravex.Engine
{
    /// <summary>
    /// Raises OnTick once per elapsed interval of the time its owner passes to Update, so a frame
    /// that spans three intervals ticks three times and the remainder carries over.
    /// </summary>
    public class Ticker
    {
        private double tickRateMs;
        private double elapsedMs;
        private bool running = true;

        public event Action<Ticker> OnTick;

        public Ticker(double tickRateMs)
        {
            this.tickRateMs = tickRateMs;
        }

        public bool IsRunning { get { return running; } }

        public void Update(float deltaMs)
        {
            if (!running)
            {
                return;
            }

            elapsedMs += deltaMs;
            // A rate of zero or less ticks once per update instead of looping forever.
            if (tickRateMs <= 0)
            {
                elapsedMs = 0;
                Tick();
                return;
            }

            while (running && elapsedMs >= tickRateMs)
            {
                elapsedMs -= tickRateMs;
                Tick();
            }
        }

        /// <summary>
        /// Stops counting; Resume goes on from the time already counted.
        /// </summary>
        public void Pause()
        {
            running = false;
        }

        public void Resume()
        {
            running = true;
        }

        /// <summary>
        /// Starts the current interval again, so the next tick comes one full interval from now.
        /// </summary>
        public void Reset()
        {
            elapsedMs = 0;
        }

        public void Stop()
        {
            Pause();
            Reset();
        }

        public void SetTickRate(double tickRateMs)
        {
            this.tickRateMs = tickRateMs;
        }

        /// <summary>
        /// Makes the next Update tick at once, whatever its delta.
        /// </summary>
        protected void TickOnNextUpdate()
        {
            elapsedMs = Math.Max(elapsedMs, tickRateMs);
        }

        private void Tick()
        {
            if (OnTick != null)
            {
                OnTick(this);
            }
        }
    }
}
