/*
 * Wraps a PolygonMarkerToken as a map area with a type. Coordinates are read live from the token.
 * The token's select event is raised again with this MapArea as the argument, so listeners get the
 * area rather than the marker.
 */
using System;
using Braravex.Engine.Map;
using UnityEngine;
using Vectrosity;

namespace Braravex.SUG.Map
{
    /// <summary>
    /// Represents a map area. Is independent of UI.
    /// </summary>
    public class MapArea
    {
        private readonly PolygonMarkerToken token;

        private MapAreaType areaType;

        public event Action<MapArea> OnSelect;

        public GeoPoint[] Coordinates
        {
            get
            {
                return token.Coordinates;
            }
        }

        public MapAreaType AreaType
        {
            get
            {
                return areaType;
            }
            // Only code in the same assembly can change an area's type.
            internal set
            {
                areaType = value;
            }
        }

        public MapArea(MapAreaType areaType, PolygonMarkerToken token)
        {
            this.areaType = areaType;
            this.token = token;

            this.token.OnSelect += HandleOnSelect;
        }

        private void HandleOnSelect(PolygonMarkerToken token)
        {
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }
    }
}
