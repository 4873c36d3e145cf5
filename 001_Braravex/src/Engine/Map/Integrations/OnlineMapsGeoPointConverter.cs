using UnityEngine;
using System;

namespace Braravex.Engine.Map.Integrations
{
    /// <summary>
    /// Static helpers that map between GeoPoint and a Vector2 laid out as x = longitude, y =
    /// latitude, the order Online Maps uses for positions.
    /// </summary>
    public static class OnlineMapsGeoPointConverter
    {
        /// <summary>
        /// Converts a GeoPoint to a Vector2, where the x value holds the geoPoint's longitude and the y value holds the geoPoint's latitude.
        /// 
        /// For information about the geoPoint type see OnlineMapsControlBase::GetPosition.
		/// For information about the vector2 type see the Unity documentation: http://docs.unity3d.com/ScriptReference/Vector2.html
        /// </summary>
        public static Vector2 GeoPointToVector2(GeoPoint geoPoint)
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
        public static GeoPoint Vector2ToGeoPoint(Vector2 vector2)
        {
            // The GeoPoint constructor is given x first, so it receives longitude then latitude,
            // mirroring the vector layout.
            return new GeoPoint(vector2.x, vector2.y);
        }
    }
}
