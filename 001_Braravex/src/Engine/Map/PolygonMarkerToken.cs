/*
 * Handle returned to callers for one polygon marker. It exposes the marker's outline and transform
 * and re-raises the marker's selection event with itself as the sender. It is compared by
 * reference, so only the original instance finds its marker.
 */
using System;
using UnityEngine;

namespace Braravex.Engine.Map
{
    public class PolygonMarkerToken
    {
        public event Action<PolygonMarkerToken> OnSelect;
        
        private readonly PolygonMarker polygonMarker;

        public GeoPoint[] Coordinates
        {
            get { return polygonMarker.Coordinates; }
        }
        
        public Transform Transform
        {
            get { return polygonMarker.transform; }
        }
        
        public PolygonMarkerToken(PolygonMarker polygonMarker)
        {
            this.polygonMarker = polygonMarker;
            
            this.polygonMarker.OnSelect += HandleOnSelect;
        }


        private void HandleOnSelect(PolygonMarker obj)
        {
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }
    }
}
