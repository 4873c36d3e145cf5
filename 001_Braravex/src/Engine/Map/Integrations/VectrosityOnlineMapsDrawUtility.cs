/*
 * Converts geographic points into local 3D positions under a Vectrosity line's RectTransform, then
 * draws the line. DrawLine checks its arguments and passes the line's own rectTransform to
 * GeoPointToVectorCoordinates. It stores the result as points3 and only then calls Draw3D.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

namespace Braravex.Engine.Map.Integrations
{
    public static class VectrosityOnlineMapsDrawUtility
    {
        public static void DrawLine(
            VectorLine vectorLine,
            OnlineMapsTileSetControl tilesetControl,
            IEnumerable<GeoPoint> geoPoints,
            float offset)
        {
            if (vectorLine == null)
                throw new System.ArgumentNullException("vectorLine");
            
            if (tilesetControl == null)
                throw new System.ArgumentNullException("tilesetControl");

            if (geoPoints == null)
                throw new System.ArgumentNullException("geoPoints");

            // Replaces the line's whole point list, so each call draws only the points passed in.
            vectorLine.points3 = GeoPointToVectorCoordinates(vectorLine.rectTransform, tilesetControl, geoPoints, offset);

            vectorLine.Draw3D();
        }

        public static List<Vector3> GeoPointToVectorCoordinates(
            RectTransform referenceTransform,
            OnlineMapsTileSetControl tilesetControl,
            IEnumerable<GeoPoint> geoPoints,
            float offset = 0f)
        {
            if (referenceTransform == null)
                throw new System.ArgumentNullException("referenceTransform");

            if (tilesetControl == null)
                throw new System.ArgumentNullException("tilesetControl");

            if (geoPoints == null)
                throw new System.ArgumentNullException("geoPoints");

            // Each point becomes a world position from the tileset, then a local position in the
            // reference transform, then is shifted along -Z; offset 2 turns local (x, y, 0) into
            // (x, y, -2).
            return  geoPoints
                .Select(x => tilesetControl.GetRealWorldPosition(x.Longitude, x.Latitude))
                .Select(x => referenceTransform.InverseTransformPoint(x))
                .Select(x => x = x - Vector3.forward * offset)
                .ToList();
        }
   }
}
