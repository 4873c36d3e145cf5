using UnityEngine;
using System;

namespace Braravex.Engine.Map.Integrations
{
    /// <summary>
    /// Same x = longitude, y = latitude layout as OnlineMapsGeoPointConverter, kept as its own
    /// entry point for polygon marker coordinates.
    /// </summary>
    public static class PolygonMarkerGeoPointConverter
    {
        /// <summary>
        /// Converts a GeoPoint to a Vector2, where the x value holds the geoPoint's longitude and the y value holds the geoPoint's latitude.
        /// 
        /// For information about the geoPoint type see OnlineMapsControlBase::GetPosition.
		/// For information about the vector2 type see the Unity documentation: http://docs.unity3d.com/ScriptReference/Vector2.html
        /// </summary>
        public static Vector2 GeoPointToPolygonMarkerCoordinates(GeoPoint geoPoint)
        {
            if (geoPoint == null)
            {
                throw new ArgumentNullException("geoPoint");
            }

            // vector.x = longitude, verctor.y = latitude
            return new Vector2(geoPoint.LongitudeFloat, geoPoint.LatitudeFloat);
        }
        
        
        /// <summary>
        /// Converts a Vector2, where the x value holds the longitude and the y value holds the latitude, to a GeoPoint.
        /// </summary>
        public static GeoPoint PolygonMarkerCoordinatesToGeoPoint(Vector2 polygonMarkerCoordinates)
        {
            // The GeoPoint constructor is given x first, so it receives longitude then latitude,
            // matching GeoPointToPolygonMarkerCoordinates.
            return new GeoPoint(polygonMarkerCoordinates.x, polygonMarkerCoordinates.y);
        }
    }
}
