/*
 * Test sampler that puts one time-driven value on all three axes and zero gravity, so its filtered
 * and raw readings are equal.
 */
namespace Braravex.Engine.Input
{
    public class MockAccelerometerSampler : AccelerometerSampler
    {
        public MockAccelerometerSampler() {}

        public override string Version
        {
            get
            {
                return base.Version;
            }
        }

        public override AccelerometerSample GetSample ()
        {
            // Swings between -5 and 5 with a period of about 18.85 seconds; it is 0 at time 0 and
            // 5 at about 4.71 seconds.
            var alpha = 5f * (float)System.Math.Sin(UnityEngine.Time.time/3f);
            return new AccelerometerSample(alpha, alpha, alpha, 0, 0, 0);
        }
    }
}
