/*
 * Turns the nested coordinate lists read from JSON into WorldPolygon objects once, at
 * construction, and exposes only that converted array.
 */
using Braravex.Engine.Map;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Braravex.SUG.TM
{
    public class BoundaryData
    {
		private readonly WorldPolygon[] polygons;

		[JsonConstructor]
        public BoundaryData(
			List<List<List<double>>> polygons)
		{
			this.polygons = WorldPolygonFactory.CreatePolygons(polygons);
		}

		public WorldPolygon[] Polygons
		{
			get
			{ 
				return polygons;
			}
		}
    }
}
