/*
 * Decides whether a recorded swing counts, using thresholds set by the constructor. A swing needs
 * enough samples overall, and enough samples with strong gravity-filtered movement on at least one
 * axis.
 */
using Braravex.Engine.Input;
using System;
using System.Linq;

namespace Braravex.SUG
{
    public class SwingValidator
    {
        private readonly float minStrengthThreshold;
        private readonly int minSampleCount;
        private readonly int minSampleCountAboveStrengthThreshold;

        public SwingValidator(float minStrengthThreshold, int minSampleCount, int minSampleCountAboveStrengthThreshold)
        {
            this.minStrengthThreshold = minStrengthThreshold;
            this.minSampleCount = minSampleCount;
            this.minSampleCountAboveStrengthThreshold = minSampleCountAboveStrengthThreshold;
        }

        public bool Validate(RawSwing swing)
        {
            int sampleCount = swing.SampleCount;
            // make sure a min amount of samples exist
            if (sampleCount < minSampleCount)
                return false;
            
            //make sure a min amount of samples exist above a certain treshold
            var count =
                swing.Samples
                    .Select(sample => new { x = sample.GravityFilteredX,
                        y = sample.GravityFilteredY, z = sample.GravityFilteredZ })
                    .Select(result => new
                    {
                        absX = Math.Abs(result.x),
                        absY = Math.Abs(result.y),
                        absZ = Math.Abs(result.z)
                    })
                    .Select(result => MathUtils.Max(result.absX, result.absY, result.absZ))
                    .Count(result => result > minStrengthThreshold);

            // With the recorder's settings (0.3, 30, 5), a sample of (0.1, −0.4, 0.2) has a
            // strongest axis of 0.4 and counts. A sample of (0.3, 0.2, −0.1) does not count,
            // because the test is strictly greater. A 40-sample swing with only four counted
            // samples fails.
            if (count < minSampleCountAboveStrengthThreshold)
                return false;

            return true;
        }
    }
}
