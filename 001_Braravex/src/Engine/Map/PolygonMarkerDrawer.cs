/*
 * Turns geographic outlines and circles into flat, triangulated meshes on the map. Each mesh is
 * kept as a PolygonMarker under a root object, and callers get a token that serves as the key to
 * it. PostInitialize must run before any marker is created, because it finds the root transform;
 * redraws are subscribed only once the map plugin reports initialization. After that, each redraw
 * outside smooth zoom reprojects every marker. The point queries test against the stored
 * latitude/longitude outlines, not world positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Core;
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.Map;
using Braravex.Utility;
using UnityEngine;

namespace Braravex.Engine.Map
{
    public class PolygonMarkerDrawer : ISystem
    {
        #region Private read-only static fields

        private const string NAME_MARKER_BASE = "PolygonMarker_";
        /// <summary>
        /// Depth offset along Vector3.forward given to every marker, both at creation and in each
        /// Rebuild.
        /// </summary>
        private const float Z_POS_MARKER = -0.0011f;
        /// <summary>
        /// Passed to GetCircleArea as its third argument, alongside the radius and edge spacing.
        /// </summary>
        private const int MIN_CIRCLE_EDGES = 24;

        #endregion

        #region Private fields

        private Transform root;

        #endregion

        #region Private read-write fields

        /// <summary>
        /// PolygonMarkerToken does not override equality, so lookups match only the exact token
        /// instance returned by CreatePolygonMarker.
        /// </summary>
        private readonly Dictionary<PolygonMarkerToken, PolygonMarker> polygonMarkers =
            new Dictionary<PolygonMarkerToken, PolygonMarker>();

        #endregion

        #region ISystem implementation

        public void Tick()
        {
        }


        public void PostInitialize()
        {
            root = GameObjectUtility.FindObjectOfTypeSecure<PolygonMarkerRootTag>().transform;
            
            SUG.MapControlSystem mapControlSystem = Main.GetSystem<SUG.MapControlSystem>();
            mapControlSystem.OnMapPluginInitialized += HandleOnMapInitialized;
        }


        private void HandleOnMapInitialized(OnlineMaps map)
        {
            SUG.MapControlSystem mapControlSystem = Main.GetSystem<SUG.MapControlSystem>();
            mapControlSystem.OnMapRedraw += OnMapRedraw;
        }


        public void Reset()
        {
        }

        #endregion

        #region Public methods

        public void RebuildMarkers()
        {
            foreach (var polygonMarker in polygonMarkers.Values)
            {
                polygonMarker.Rebuild();
            }
        }


        /// <summary>
        /// Averages the outline's vertices rather than computing an area centroid, so sides with
        /// denser vertices pull the result toward them. The square (0,0), (2,0), (2,2), (0,2) gives
        /// (1,1). An empty array divides zero by zero and yields NaN.
        /// </summary>
        private static GeoPoint CalculateCentroid(GeoPoint[] points)
        {
            double latitude = 0;
            double longitude = 0;

            for (int i = 0; i < points.Length; i++)
            {
                longitude += points[i].Longitude;
                latitude += points[i].Latitude;
            }

            longitude /= points.Length;
            latitude /= points.Length;

            return new GeoPoint(longitude, latitude);
        }


        public PolygonMarkerToken CreatePolygonMarker(
            string displayName,
            GeoPoint centerCoords,
            double radiusMeters,
            double edgeSpacingMeters,
            Material material,
            bool addCollider = false)
        {
            // The circle outline then goes through the same duplicate, winding and triangulation
            // steps as any outline passed in directly.
            GeoPoint[] polygonMarkerCoords = centerCoords.GetCircleArea(radiusMeters, edgeSpacingMeters, MIN_CIRCLE_EDGES);

            return CreatePolygonMarker(displayName, polygonMarkerCoords, material, addCollider);
        }


        public PolygonMarkerToken CreatePolygonMarker(
            string displayName,
            GeoPoint[] outlineCoords,
            Material material,
            bool addCollider = false)
        {
            // erstmal Duplikate entfernen
            outlineCoords = outlineCoords.NonConsecutive().ToArray();

            // alles draufhauen was man so braucht
            GameObject go = new GameObject(NAME_MARKER_BASE + displayName);
            go.transform.SetParent(root);

            // entferne den letzten punkt falls er identisch mit dem ersten ist
            GeoPoint first = outlineCoords[0], last = outlineCoords[outlineCoords.Length - 1];

            if (first.Equals(last))
            {
                outlineCoords = outlineCoords.Take(outlineCoords.Length - 1).ToArray();
            }

            // berechne ein zentrum der marker welches das neue 0-level darstellt
            // positionen im shader werden relativ zum zentrum berechnet
            GeoPoint centerGeoPoint = CalculateCentroid(outlineCoords);

            // Vertices are offsets from the projected center, so the mesh stays small in local
            // coordinates and the object's position carries the placement.
            Vector3[] vertices = new Vector3[outlineCoords.Length];
            Vector3 centerCoords = OnlineMapsTileSetControl.instance.GetRealWorldPosition(centerGeoPoint.Longitude, centerGeoPoint.Latitude);
            
            for (int i = 0; i < outlineCoords.Length; i++)
            {
                GeoPoint point = outlineCoords[i];
                Vector3 coords = OnlineMapsTileSetControl.instance.GetRealWorldPosition(point.Longitude, point.Latitude);

                vertices[i] = coords - centerCoords;
            }
            
            // berechne winding order
            float winding = 0;

            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 p1 = vertices[i];
                Vector3 p2 = vertices[(i + 1) % vertices.Length];

                // Shoelace-style sum over the edges in the x-z plane. For the square (0,0), (1,0),
                // (1,1), (0,1), only the edge (1,1)→(0,1) contributes: (0-1)*(1+1) = -2. This
                // counterclockwise order (x right, z up) is therefore kept.
                winding += (p2.x - p1.x) * (p2.z + p1.z);
            }

            // korrigiere winding order falls diese falsch ist - also größer gleich null ist
            if (winding >= 0)
            {
                // A non-negative sum (clockwise, or zero area) reverses both arrays together, so
                // the outline order that Rebuild later uses still matches the mesh vertex order.
                Array.Reverse(vertices);
                Array.Reverse(outlineCoords);
            }
            
            // einfaches 2D triangulieren um drawCalls zu sparen, braucht keine unterstützung
            // für z-fighting oder sonstiges
            Vector2[] vertices2D = vertices.Select(vertex => new Vector2(vertex.x, vertex.z)).ToArray();
            // Triangulation uses the x-z projection only; the y values stay in the vertices but
            // play no part in the indices.
            var triangulator = new Triangulator(vertices2D);
            int[] indices = triangulator.Triangulate();

            // erstelle uvs für mapping des surface-materials
            Vector2[] uvs = new Vector2[vertices.Length];

            for (int i = 0; i < vertices.Length; i++)
            {
                // UVs are the same x-z offsets, at one UV unit per world unit, and Rebuild does
                // not update them.
                uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
            }

            Mesh mesh = new Mesh();
            mesh.name   = NAME_MARKER_BASE + displayName;
            mesh.vertices = vertices;
            mesh.triangles = indices;
            mesh.uv = uvs;
            // Marked dynamic because Rebuild rewrites the vertex positions after map redraws.
            mesh.MarkDynamic();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            
            MeshFilter meshFilter = go.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;

            MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
            meshRenderer.material = material;
            meshRenderer.castShadows = false;
            meshRenderer.receiveShadows = false;

            if (addCollider)
            {
                MeshCollider meshCollider = go.AddComponent<MeshCollider>();
                meshCollider.sharedMesh = mesh;

                Rigidbody rigidbody = go.AddComponent<Rigidbody>();
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
            }

            // das neue zentrum dem parent objetk aufzwingen
            // alle teildreiecke brauchen die dreieckspositionen relativ zum zentrum
            go.transform.position = centerCoords + Vector3.forward * Z_POS_MARKER;

            PolygonMarker component = go.AddComponent<PolygonMarker>();

            PolygonMarkerToken result = new PolygonMarkerToken(component); 
            
            // The token subscribed to the component's OnSelect in its constructor, so the token
            // exists before Init wires up the click handler.
            component.Init(centerGeoPoint, outlineCoords, mesh, Z_POS_MARKER);
            
            polygonMarkers.Add(result, component);

            return result;
        }


        public void DestroyPolygonMarker(PolygonMarkerToken token)
        {
            PolygonMarker polygonMarker = null;
            
            if (!polygonMarkers.TryGetValue(token, out polygonMarker))
            {
                // Unknown or already destroyed tokens throw. The entry is removed before Unity's
                // deferred Destroy takes effect at the end of the frame.
                throw new KeyNotFoundException("token");
            }
            
            polygonMarkers.Remove(token);
            GameObject.Destroy(polygonMarker.gameObject);
        }


        public void UpdateMaterial(PolygonMarkerToken token, Material material)
        {
            PolygonMarker polygonMarker = null;
            
            if (!polygonMarkers.TryGetValue(token, out polygonMarker))
            {
                throw new KeyNotFoundException("token");
            }
            
            polygonMarker.GetComponent<Renderer>().material = material;
        }


        public void UpdateCollider(PolygonMarkerToken token, bool addCollider)
        {
            PolygonMarker polygonMarker = null;
            
            if (!polygonMarkers.TryGetValue(token, out polygonMarker))
            {
                throw new KeyNotFoundException("token");
            }
            
            // Disabling the collider instead of removing it lets a later call turn it back on
            // without rebuilding it. A collider added here gets no Rigidbody, unlike the one added
            // at creation.
            Collider collider = polygonMarker.GetComponent<Collider>();
            
            if (addCollider)
            {
                if (collider == null)
                {
                    Mesh mesh = polygonMarker.GetComponent<MeshFilter>().sharedMesh;
                    MeshCollider meshCollider = polygonMarker.gameObject.AddComponent<MeshCollider>();
                    meshCollider.sharedMesh = mesh;
                    
                    collider = meshCollider;
                }
                
                collider.enabled = true;
            }
            else if (collider != null)
            {
                collider.enabled = false;
            }
        }


        public bool IsPointInPolygons(Vector2 point)
        {
            // Returns true if any marker contains the point and false when there are no markers.
            // The point must be given as longitude (x) and latitude (y), because each outline is
            // converted that way on every call.
            return polygonMarkers
                .Select(kvp => kvp.Value)
                .Any(marker => MathUtils.ContainsPoint(marker.Coordinates
                    .Select(geoPoint => new Vector2(geoPoint.LongitudeFloat, geoPoint.LatitudeFloat))
                    .ToArray(),
                    point));
        }


        public bool IsPointInPolygon(Vector2 point, PolygonMarkerToken token)
        {
            PolygonMarker polygonMarker = null;
            
            if (!polygonMarkers.TryGetValue(token, out polygonMarker))
            {
                throw new KeyNotFoundException("token");
            }
            
            // Same conversion as IsPointInPolygons but for a single marker; an unknown token
            // throws instead of returning false.
            Vector2[] vectors = polygonMarker.Coordinates.Select(x => new Vector2(x.LongitudeFloat, x.LatitudeFloat)).ToArray();
            
            return MathUtils.ContainsPoint(vectors, point);
        }

        #endregion

        #region Private/Protected methods

        private void OnMapRedraw(SUG.MapControlSystem.MapRedrawReason reason)
        {
            // All three smooth-zoom phases, including the finish, skip the rebuild; any other
            // redraw reason reprojects every marker.
            if (reason == SUG.MapControlSystem.MapRedrawReason.SMOOTH_ZOOM_BEGIN ||
                reason == SUG.MapControlSystem.MapRedrawReason.SMOOTH_ZOOM_PROCESS ||
                reason == SUG.MapControlSystem.MapRedrawReason.SMOOTH_ZOOM_FINISH)
            {
                return;
            }
            
            RebuildMarkers();
        }

        #endregion

    }
}
