namespace Braravex.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Whether the value lies between min and max, with or without the bounds themselves.
        /// </summary>
        public static bool IsInRange(this float value, float min, float max, bool inclusive)
        {
            return inclusive ? value >= min && value <= max : value > min && value < max;
        }
    }
}
