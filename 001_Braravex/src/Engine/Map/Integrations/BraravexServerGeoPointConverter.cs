using System;
using System.Collections.Generic;

namespace Braravex.Engine.Map.Integrations
{
    /// <summary>
    /// Converts between GeoPoint and the server's coordinate pair, which is ordered latitude first,
    /// then longitude.
    /// </summary>
    public static class BraravexServerGeoPointConverter
    {
        /// <summary>
        /// Converts a GeoPoint to a List of 2 doubles.
        /// 
        /// For information about the geoPoint type see OnlineMapsControlBase::GetPosition.
        /// </summary>
        public static List<double> GeoPointToDoublePair(GeoPoint geoPoint)
        {
            if (geoPoint == null)
            {
                throw new ArgumentNullException("geoPoint");
            }

            // Values pass through the float properties, so precision beyond float is lost before
            // widening to double.
            return new List<double>
            {
                geoPoint.LatitudeFloat,
                geoPoint.LongitudeFloat
            };
        }
        

        /// <summary>
        /// Converts a List of 2 doubles to a GeoPoint.
        /// </summary>
        public static GeoPoint DoublePairToGeoPoint(List<double> doublePair)
        {
            if (doublePair == null)
            {
                throw new ArgumentNullException("doublePair");
            }

            // Only exact pairs are accepted; an empty list or a list with a third value throws.
            if (doublePair.Count != 2)
            {
                throw new Exception("doublePair.Count != 2");
            }
            
            // Index 1 (longitude) goes first and index 0 (latitude) second, undoing the order
            // written by GeoPointToDoublePair.
            return new GeoPoint(doublePair[1], doublePair[0]);
        }

    }
}
