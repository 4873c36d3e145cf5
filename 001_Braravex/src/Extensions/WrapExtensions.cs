using System;

namespace Braravex.Extensions
{
    public static class WrapExtensions
    {
        /// <summary>
        /// Wraps the value into [min, max), e.g. 370 into 0..360 gives 10 and -10 gives 350.
        /// </summary>
        public static float Wrap(this float value, float min, float max)
        {
            return (float)Wrap((double)value, min, max);
        }

        public static double Wrap(this double value, double min, double max)
        {
            double range = max - min;
            return value - range * Math.Floor((value - min) / range);
        }
    }
}
