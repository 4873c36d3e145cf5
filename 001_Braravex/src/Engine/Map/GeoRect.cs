using System;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.Engine.Map
{
    /// <summary>
    /// A longitude/latitude rectangle between two corners, Min (south-west) and Max (north-east),
    /// kept as given.
    /// </summary>
    public class GeoRect
    {
        private readonly GeoPoint min;
        private readonly GeoPoint max;

        public GeoRect(GeoPoint min, GeoPoint max)
        {
            this.min = min;
            this.max = max;
        }

        public GeoPoint Min { get { return min; } }

        public GeoPoint Max { get { return max; } }

        /// <summary>
        /// The smallest rect around the points, padded by AddPadding(paddingX, paddingY).
        /// </summary>
        public static GeoRect FromContainedPoints(float paddingX, float paddingY, IEnumerable<GeoPoint> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
            {
                throw new ArgumentException("At least one point is needed.", "points");
            }

            var rect = new GeoRect(
                new GeoPoint(list.Min(p => p.Longitude), list.Min(p => p.Latitude)),
                new GeoPoint(list.Max(p => p.Longitude), list.Max(p => p.Latitude)));
            return rect.AddPadding(paddingX, paddingY);
        }

        /// <summary>
        /// Widens the rect on each side by the given fraction of its span: x of the longitude span,
        /// y of the latitude span. 0.5 doubles both spans around the same centre.
        /// </summary>
        public GeoRect AddPadding(float x, float y)
        {
            double padLng = (max.Longitude - min.Longitude) * x;
            double padLat = (max.Latitude - min.Latitude) * y;
            return new GeoRect(
                new GeoPoint(min.Longitude - padLng, min.Latitude - padLat),
                new GeoPoint(max.Longitude + padLng, max.Latitude + padLat));
        }

        public GeoPoint RandomInsideArea(System.Random random)
        {
            return new GeoPoint(
                min.Longitude + random.NextDouble() * (max.Longitude - min.Longitude),
                min.Latitude + random.NextDouble() * (max.Latitude - min.Latitude));
        }

        public override string ToString()
        {
            return string.Format("[GeoRect: min={0}, max={1}]", min, max);
        }
    }
}
