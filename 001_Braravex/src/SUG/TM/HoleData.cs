/*
 * Describes one hole by id, name, center point and outline polygons. The JSON constructor builds
 * the center from separate lng and lat values and converts nested coordinate lists through
 * WorldPolygonFactory. The other constructor takes ready-made objects and leaves id at 0 and name
 * null. Equality and hashing use only the id.
 */
using Braravex.Engine.Map;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Braravex.SUG.TM
{
    public class HoleData
    {
		private readonly int id;
		private readonly string name;
		private readonly GeoPoint centerPoint;
		private readonly WorldPolygon[] polygons;

		public HoleData(GeoPoint centerPoint, WorldPolygon[] polygons)
		{
			this.centerPoint = centerPoint;
			this.polygons = polygons;
		}

		[JsonConstructor]
        public HoleData(
			int id, string name,
			double lng, List<List<List<double>>> polygons, double lat)
        {
            centerPoint = new GeoPoint(lng, lat);

			this.id = id;
			this.name = name;

			this.polygons = WorldPolygonFactory.CreatePolygons(polygons);
        }

        public int Id
        {
			get
			{
				return id;
			}
        }

		public string Name
		{
			get
			{
				return name;
			}
		}

        public GeoPoint CenterPoint
        {
            get
            {
                return centerPoint;
            }
        }

        public WorldPolygon[] Polygons
        {
            get
            {
                return polygons;
            }
        }

        public override string ToString()
        {
            return string.Format("[HoleData: id={0}]", id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type check, so an instance of a subclass with the same id is not equal.
            if (obj.GetType() != typeof(HoleData))
            {
                return false;
            }

            HoleData other = (HoleData)obj;
            // Two holes built by the non-JSON constructor both have id 0 and so compare equal,
            // whatever their centers or polygons.
            return id == other.id;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
