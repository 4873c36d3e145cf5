/*
 * Keeps a sliding window of the latest samples in a queue and reports their mean. AddSample drops
 * the oldest sample once the window is full, and InitializeSamples fills the window up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalvavio.Tools.Data
{
    /// <summary>
    /// Plain mean of the last sampleCount samples; 0 without samples.
    /// </summary>
    public class SimpleMovingAverage : IMovingAverage
    {
        private readonly int sampleCount;
        private readonly Queue<float> samples;

        public SimpleMovingAverage(int sampleCount)
        {
            // A window of zero or less could never keep a sample, so it is refused.
            if (sampleCount < 1)
            {
                throw new ArgumentOutOfRangeException("sampleCount");
            }
            this.sampleCount = sampleCount;
            samples = new Queue<float>(sampleCount);
        }

        public float Average
        {
            get { return samples.Count == 0 ? 0f : samples.Average(); }
        }

        public void AddSample(float val)
        {
            // A full window drops its oldest sample first. With sampleCount 3, adding 1, 2, 3, 4
            // leaves 2, 3, 4 in the queue, and Average is 3.
            if (samples.Count == sampleCount)
            {
                samples.Dequeue();
            }
            samples.Enqueue(val);
        }

        public void ClearSamples()
        {
            samples.Clear();
        }

        /// <summary>
        /// Fills the whole window with val, so the average starts there.
        /// </summary>
        public void InitializeSamples(float val)
        {
            samples.Clear();
            for (int i = 0; i < sampleCount; i++)
            {
                samples.Enqueue(val);
            }
        }
    }
}
