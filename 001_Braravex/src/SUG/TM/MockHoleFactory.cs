/*
 * Builds a HoleData from a center point alone, as a single polygon from center.GetCircleArea with
 * a 50 m radius and 5 m edge spacing, leaving id 0 and name null.
 */
using Braravex.Engine.Map;

namespace Braravex.SUG.TM
{
    public static class MockHoleFactory
    {
        private const double AREA_RADIUS_METERS = 50;
        private const double EDGE_SPACING_METERS = 5;

        public static HoleData Create(GeoPoint center)
        {
            var area = center.GetCircleArea(AREA_RADIUS_METERS, EDGE_SPACING_METERS);
            var polygons = new WorldPolygon[] { new WorldPolygon(area) };

            return new HoleData(center, polygons);
        }
    }
}
