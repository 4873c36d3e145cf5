/*
 * Converts nested server data into WorldPolygon objects. The outer list holds polygons, each a
 * list of two-number pairs read as latitude then longitude, so [52.5, 13.4] becomes GeoPoint(13.4,
 * 52.5). Order is kept, an empty outer list gives an empty array, and a null pair or a pair whose
 * count isn't two throws.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map.Integrations;
using UnityEngine;

namespace Braravex.Engine.Map
{
    public static class WorldPolygonFactory
    {
        #region Static methods
        
        public static WorldPolygon[] CreatePolygons(List<List<List<double>>> data)
        {
            var result = new List<WorldPolygon>(data.Count);


            foreach (var innerData in data)
            {
                var innerResult = new List<GeoPoint>(innerData.Count);

                foreach (var dataPair in innerData)
                {
                    GeoPoint geo = BraravexServerGeoPointConverter.DoublePairToGeoPoint(dataPair);
                    innerResult.Add(geo);
                }

                WorldPolygon polygon = new WorldPolygon(innerResult.ToArray());
                result.Add(polygon);
            }


            return result.ToArray();
        }

        #endregion

    }
}
