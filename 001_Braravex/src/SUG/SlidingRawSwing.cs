using System.Linq;
using Braravex.Collections.Generic;
using Braravex.Engine.Input;
using Braravex.Extensions;
using System;
using System.Collections.Generic;
using SwingSample = Braravex.Engine.Input.AccelerometerSample;

namespace Braravex.SUG
{
    /// <summary>
    /// Keeps only the most recent samples, up to the given capacity, and turns them into RawSwing
    /// snapshots on request.
    /// </summary>
    public class SlidingRawSwing
    {
        private readonly int sampleRateMs;
        private readonly string accelerometerSamplerVersion;

        private readonly SlidingWindow<SwingSample> samples;

        public SlidingRawSwing(int capacity, int sampleRateMs, string accelerometerSamplerVersion)
        {
            this.sampleRateMs = sampleRateMs;
            this.accelerometerSamplerVersion = accelerometerSamplerVersion;
            samples = new SlidingWindow<SwingSample>(capacity);

        }

        /// <summary>
        /// Derived from the sample count, not from real timestamps; 40 samples at 10 ms give 400
        /// ms.
        /// </summary>
        private TimeSpan Duration
        {
            get
            {
                var durationMs = sampleRateMs * samples.Count;
                return TimeSpan.FromMilliseconds(durationMs);
            }
        }


        /// <summary>
        /// Copies the samples into a list, so later adds or clears do not change a snapshot already
        /// taken.
        /// </summary>
        public RawSwing GetSnapshot()
        {
            var snapshot = samples.ToList();
            return GetRawSwing(snapshot);
        }

        /// <summary>
        /// Takes the newest sampleCount samples; asking for more than are held yields all of them.
        /// </summary>
        public RawSwing GetSnapshot(int sampleCount)
        {
            var snapshot = samples.TakeLast(sampleCount).ToList();
            return GetRawSwing(snapshot);
        }


        public void AddSample(SwingSample sample)
        {
            samples.Add(sample);
        }

        public void ClearSamples()
        {
            samples.Clear();
        }

        public override string ToString()
        {
            return string.Format("[SlidingRawSwing: sampleRateMs={0}, accelerometerSamplerVersion={1}, samples={2}]", sampleRateMs, accelerometerSamplerVersion, samples.ToString(","));
        }


        /// <summary>
        /// The start time is worked back from now by the snapshot's own sample count, so it assumes
        /// samples arrived at a steady sampleRateMs. DateTime.Now is read twice, so the end can be a tick
        /// later than the start plus the duration.
        /// </summary>
        private RawSwing GetRawSwing(List<SwingSample> snapshot)
        {
            return new RawSwing(snapshot, DateTime.Now - TimeSpan.FromMilliseconds(sampleRateMs * snapshot.Count), DateTime.Now, sampleRateMs, accelerometerSamplerVersion);
        }
    }
}
