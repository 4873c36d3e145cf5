using System;
using UnityEngine;

namespace Braravex
{
    public static class MathUtils
    {
        /// <summary>
        /// Point-in-polygon test by ray casting: a ray from the point crosses the outline an odd
        /// number of times when the point is inside. The polygon may be open or closed.
        /// </summary>
        public static bool ContainsPoint(Vector2[] polygon, Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                Vector2 a = polygon[i], b = polygon[j];
                if ((a.y > point.y) != (b.y > point.y) &&
                    point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public static float Max(float a, float b, float c)
        {
            return Math.Max(a, Math.Max(b, c));
        }
    }
}
