/*
 * Adds a single-precision random draw to System.Random by narrowing NextDouble to float.
 */
namespace Braravex.Extensions
{
    public static class RandomExtensions
    {
        /// <summary>
        /// A float in [0, 1).
        /// </summary>
        public static float NextFloat(this System.Random random)
        {
            return (float)random.NextDouble();
        }
    }
}
