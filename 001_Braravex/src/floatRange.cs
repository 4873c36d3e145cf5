using Braravex.Extensions;

namespace Braravex
{
    /// <summary>
    /// A range of floats from min to max to draw random values from.
    /// </summary>
    public struct floatRange
    {
        private readonly float min;
        private readonly float max;

        public floatRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float GetRandom(System.Random random)
        {
            return min + random.NextFloat() * (max - min);
        }
    }
}
