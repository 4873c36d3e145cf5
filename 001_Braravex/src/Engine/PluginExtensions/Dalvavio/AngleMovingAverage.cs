using System;
using System.Collections.Generic;

namespace Braravex.Engine.PluginExtensions.Dalvavio
{
    /// <summary>
    /// Mean direction of the last sampleCount angles, taken on the circle (by summing their sines
    /// and cosines), so 350 and 10 average to 0 rather than 180.
    /// </summary>
    public class AngleMovingAverage
    {
        private readonly int sampleCount;
        private readonly Queue<double> samples;

        public AngleMovingAverage(int sampleCount)
        {
            if (sampleCount < 1)
            {
                throw new ArgumentOutOfRangeException("sampleCount");
            }
            this.sampleCount = sampleCount;
            samples = new Queue<double>(sampleCount);
        }

        public bool HasSamples { get { return samples.Count > 0; } }

        /// <summary>
        /// In degrees 0..360; 0 without samples.
        /// </summary>
        public float AverageDeg
        {
            get
            {
                double sin = 0, cos = 0;
                foreach (double radians in samples)
                {
                    sin += Math.Sin(radians);
                    cos += Math.Cos(radians);
                }

                double degrees = Math.Atan2(sin, cos) * 180.0 / Math.PI;
                return (float)((degrees + 360.0) % 360.0);
            }
        }

        public void AddSampleDeg(float degrees)
        {
            if (samples.Count == sampleCount)
            {
                samples.Dequeue();
            }
            samples.Enqueue(degrees * Math.PI / 180.0);
        }
    }
}
