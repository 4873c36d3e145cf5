using Braravex.Engine;
using Braravex.SUG;
using Braravex.SUG.TM.Networking;
using UnityEngine;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>A polling service that only counts its polls (TimingTests, TournamentTests).</summary>
    internal class CountingPollingService : PollingService<string>
    {
        public int Polls;

        /// <summary>
        /// Rate in milliseconds between polls.
        /// </summary>
        public CountingPollingService(double rate) : base(rate, false) {}

        protected override void HandleOnConfigUpdated(Config config) {}

        protected override void Poll()
        {
            Polls++;
        }
    }

    public class TimingTests
    {

        private static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++)
            {
                EngineStandIn.RunFrame(deltaTime);
            }
        }

        [Fact]
        public void TickerTicksOncePerElapsedIntervalAndCarriesTheRest()
        {
            // Interval 100: 60 gives no tick; 60 + 60 = 120 gives one and carries 20; 20 + 250 =
            // 270 gives two more and carries 70.
            var ticker = new Ticker(100);
            int ticks = 0;
            ticker.OnTick += t => ticks++;

            ticker.Update(60);
            Assert.Equal(0, ticks);
            ticker.Update(60);
            Assert.Equal(1, ticks);
            ticker.Update(250);
            Assert.Equal(3, ticks);

            ticker.Pause();
            // Time passed while paused is dropped: after resuming, 70 + 30 = 100 gives exactly one
            // tick.
            ticker.Update(500);
            Assert.Equal(3, ticks);
            ticker.Resume();
            ticker.Update(30);
            Assert.Equal(4, ticks);
        }

        [Fact]
        public void PollingRunsOnTheFrameLoopOnlyWhileResumed()
        {
            EngineStandIn.Reset();
            // A 1000 ms rate against 0.1 s frames.
            var service = new CountingPollingService(1000);

            RunFrames(30, 0.1f);
            Assert.Equal(0, service.Polls);

            service.Resume(7);
            // 2.5 s after Resume gives 2 polls, so the first one waits a full interval.
            RunFrames(25, 0.1f);
            Assert.Equal(2, service.Polls);

            // Polls at once and starts the interval again: the next timed poll is a full second later.
            service.PollInstantly();
            Assert.Equal(3, service.Polls);
            RunFrames(9, 0.1f);
            Assert.Equal(3, service.Polls);
            RunFrames(1, 0.1f);
            Assert.Equal(4, service.Polls);

            service.Pause();
            RunFrames(30, 0.1f);
            Assert.Equal(4, service.Polls);
            EngineStandIn.Reset();
        }

        [Fact]
        public void AutostartTicksOnTheFirstFrameAndDestroyEndsTicking()
        {
            EngineStandIn.Reset();
            // The first 0.02 s frame ticks at once; 50 frames more make 1.0 s and the second tick.
            var ticker = new AutoTicker(1000, autostart: true);
            int ticks = 0;
            ticker.OnTick += t => ticks++;

            RunFrames(1, 0.02f);
            Assert.Equal(1, ticks);
            RunFrames(50, 0.02f);
            Assert.Equal(2, ticks);

            ticker.Destroy();
            // Two seconds after Destroy bring no tick.
            RunFrames(100, 0.02f);
            Assert.Equal(2, ticks);
            EngineStandIn.Reset();
        }

        [Fact]
        public void CompassBearingIsTheCircularMeanOfTheLastWrappedSamples()
        {
            EngineStandIn.Reset();
            // A window of two samples.
            var compass = new CompassInputProvider(100d, 2);

            Input.compass.trueHeading = 350;
            EngineStandIn.RunFrame(0.1f);
            compass.Tick();
            Assert.Equal(350f, compass.Bearing, 3);

            Input.compass.trueHeading = 10;
            EngineStandIn.RunFrame(0.1f);
            compass.Tick();
            // The mean of 350 and 10 is 0, which may read 0 or nearly 360, so both sides are
            // checked.
            Assert.True(Mathf.Min(compass.Bearing, 360f - compass.Bearing) < 0.01f);

            // -20 wraps to 340; the window keeps only 10 and 340.
            Input.compass.trueHeading = -20;
            EngineStandIn.RunFrame(0.1f);
            compass.Tick();
            Assert.Equal(355f, compass.Bearing, 2);
            EngineStandIn.Reset();
        }
    }
}
