namespace Braravex.Engine.Map
{
    /// <summary>
    /// An outline on the map, such as a hole or a tournament boundary, as its corner points.
    /// </summary>
    public class WorldPolygon
    {
        private readonly GeoPoint[] coordinates;

        public WorldPolygon(GeoPoint[] coordinates)
        {
            this.coordinates = coordinates;
        }

        public GeoPoint[] Coordinates { get { return coordinates; } }

        public override string ToString()
        {
            return string.Format("[WorldPolygon: {0} points]", coordinates.Length);
        }
    }
}
