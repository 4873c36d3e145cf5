/*
 * Returns a random power value for testing and ignores the swing data.
 */
using Braravex.Engine.Input;
using Braravex.Extensions;
using System;

namespace Braravex.SUG
{
    public class MockSwingRawPowerEvaluator : SwingRawPowerEvaluator
    {
        private readonly Random rnd;

        public MockSwingRawPowerEvaluator()
        {
            rnd = new Random();
        }

        public override string GetVersion()
        {
            return "0.0.0";
        }

        public override float Evaluate(RawSwing swingData)
        {
            // The swing is never read; for a NextFloat value of 0.5 the result is 0.8 + 0.15 =
            // 0.95.
            return 0.8f + rnd.NextFloat() * 0.3f;
        }
    }
}
