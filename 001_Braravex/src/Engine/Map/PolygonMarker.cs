/*
 * Component on each polygon mesh object that holds the geographic outline and center the mesh was
 * built from. Init must run before anything else: it stores that state, moves the object to the
 * polygon-marker layer and hooks a click dispatcher. A click first triggers the map control's base
 * press, then raises OnSelect. Rebuild reprojects the outline into world space when it is called
 * after a map redraw.
 */
using System;
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.SUG.Constants;
using Braravex.SUG.Map;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Braravex.Engine.Map
{
    public class PolygonMarker : MonoBehaviour
    {
        public event Action<PolygonMarker> OnSelect;
        
        private GeoPoint geoCenter;
        private GeoPoint[] coordinates;
        private Mesh mesh;
        private float depthOffset;

        public GeoPoint[] Coordinates
        {
            get { return coordinates; }
        }
        
        
        public void Init(GeoPoint geoCenter, GeoPoint[] coordinates, Mesh mesh, float depthOffset)
        {
            this.geoCenter = geoCenter;
            this.coordinates = coordinates;
            this.mesh = mesh;
            this.depthOffset = depthOffset;
            
            gameObject.layer = (int) Constant.UnityEngine.Layers.POLYGON_MARKER;
            MBEventDispatcher eventDispatcher = gameObject.AddComponent<MBEventDispatcher>();
            eventDispatcher.OnPointerClickMB += HandleOnPointerClick;
        }


        private void HandleOnPointerClick(PointerEventData eventData)
        {
            Main.GetSystem<Braravex.SUG.MapControlSystem>().OnlineMapsControl.InvokeBasePress();

            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }


        public void Rebuild()
        {   
            Vector3 center = OnlineMapsTileSetControl.instance.GetRealWorldPosition(geoCenter.Longitude, geoCenter.Latitude);

            // Only vertex positions change here; the triangle indices built at creation stay as
            // they are, so the coordinate array must keep the same length and order as the mesh
            // vertices.
            Vector3[] vertices = new Vector3[Coordinates.Length];

            for (int i = 0; i < Coordinates.Length; i++)
            {
                Vector3 coord = OnlineMapsTileSetControl.instance.GetRealWorldPosition(Coordinates[i].Longitude, Coordinates[i].Latitude);

                vertices[i] = coord - center;

                if (i > 0)
                {
                    // Debug lines join consecutive points only, leaving out the closing edge, and
                    // last about one frame.
                    Debug.DrawLine(vertices[i - 1] + center, vertices[i] + center, Color.yellow, Time.deltaTime);
                }
            }

            transform.position = center + Vector3.forward * depthOffset;
            transform.localEulerAngles = new Vector3(90, 180 + Main.GetSystem<RotateTargetWithGPSMarkerSystem>().TargetRotation, 0);
           
            mesh.vertices = vertices;
            mesh.RecalculateBounds();
        }
    }
}
