/*
 * Wraps the OnlineMaps plugin: Tick waits for the plugin instance to appear, then wires plugin
 * events into this system's own events, and the public methods expose position, zoom, range, view
 * angle and marker operations to other systems. Markers are created by AddMarker and referred to
 * by MarkerToken; a two-way dictionary maps tokens to Marker objects so presses can be reported by
 * token. Marker updates set needsRedraw, and the next Tick calls map.Redraw once, batching several
 * updates per frame. PostInitialize must run before Tick, which reads map.
 */
using DG.Tweening;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.Constants;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Braravex.SUG
{
    public class MapControlSystem : ISystem
    {
        /// <summary>
        /// Default zoom bounds; MAX_ZOOM also caps the range set by SetMapRange.
        /// </summary>
        private const int MIN_ZOOM = 8;
        private const int MAX_ZOOM = 22;

        private const bool USE_CUSTOM_TILE_PROVIDER = true;

        public event Action<OnlineMaps> OnMapPluginInitialized;
        public event Action<MarkerToken> OnMarkerPressed;
        public event Action OnPositionChanged;
        public event Action OnAngleChanged;
        public event Action<MapRedrawReason> OnMapRedraw;

        /// <summary>
        /// Looked up both ways: token to marker in GetMarker, marker to token in
        /// HandleOnMarkerPress.
        /// </summary>
        private readonly BiDictionary<MarkerToken, Marker> markers;
        private static readonly MarkerType GpsMarkerType = MarkerType.GPS_MARKER;

        private OnlineMaps map;
        private OnlineMapsTileSetControl onlineMapsControl;
        private Transform onlineMapsRootTransform;

        private bool isMapPluginInitialized;
        /// <summary>
        /// Holds the SetActive request made before the plugin was ready;
        /// HandleOnMapPluginInitialized applies it.
        /// </summary>
        private bool activeStateOnInitialized;

        private MarkerType[] markerRenderMask;

        /// <summary>
        /// AddMarker and UpdateMarkerType consult this set so new or retyped markers follow the
        /// current hiding.
        /// </summary>
        private HashSet<MarkerType> hiddenMarkerTypes;

        /// <summary>
        /// Set by marker changes and cleared in Tick after a single Redraw.
        /// </summary>
        private bool needsRedraw;
        private bool mapMarkerRootInitialized;

        private MapBoxUrlBuilder mapBoxUrlBuilder;

        public OnlineMaps Map { get { return map; } }
        public OnlineMapsControlBase OnlineMapsControl { get { return onlineMapsControl; } }
        public Transform OnlineMapsRootTransform { get { return onlineMapsRootTransform; } }

        /// <summary>
        /// Reads map, so it needs PostInitialize to have run.
        /// </summary>
        public bool IsMapActive { get { return map.gameObject.activeSelf; } }
        public bool IsMapInitialized { get { return isMapPluginInitialized; } }

        public enum MapRedrawReason
        {
            CHANGE_POSITION,
            STEP_ZOOM,
            SMOOTH_ZOOM_BEGIN,
            SMOOTH_ZOOM_PROCESS,
            SMOOTH_ZOOM_FINISH,
            ROTATE
        }

        public GeoRect FieldOfView
        {
            get
            {
                // Swaps the latitudes so the first point holds both minimums: top-left (10, 50)
                // and bottom-right (11, 49) give (10, 49) and (11, 50).
                return new GeoRect(new GeoPoint(map.topLeftPosition.x, map.bottomRightPosition.y), new GeoPoint(map.bottomRightPosition.x, map.topLeftPosition.y));
            }
        }

        public MapControlSystem()
        {
            markers = new BiDictionary<MarkerToken, Marker>();
            hiddenMarkerTypes = new HashSet<MarkerType>();
            activeStateOnInitialized = false; 
        }

        public void Tick()
        {
            // Runs once: HandleOnMapPluginInitialized sets isMapPluginInitialized, and it runs
            // before the public event so subscribers see a configured map.
            if (!isMapPluginInitialized && OnlineMaps.instance != null)
            {
                Debug.Log("OnMapPluginInitialized@MapControlSystem");
                HandleOnMapPluginInitialized(OnlineMaps.instance);
                
                if (OnMapPluginInitialized != null)
                    OnMapPluginInitialized(OnlineMaps.instance); 
            }

            // The "Markers" child may not exist yet, so the lookup repeats each Tick until it
            // succeeds, then sets its sorting layer.
            if (!mapMarkerRootInitialized)
            {
                Transform markerRoot = null;
                if (map.transform.TryFindComponent(out markerRoot, "Markers"))
                {
                    mapMarkerRootInitialized = true; 
                    var meshRenderer = markerRoot.FindComponent<MeshRenderer>();
                    meshRenderer.sortingLayerName = "WORLD_MAP_MARKERS"; 
                }
            }
            
            if (needsRedraw)
            {
                map.Redraw();
                needsRedraw = false; 
            }
        }

        #region Init + Reset
        public void PostInitialize()
        {           
            map = GameObjectUtility.FindObjectOfTypeSecure<OnlineMaps>();
            onlineMapsRootTransform = GameObjectUtility.FindObjectOfTypeSecure<OnlineMapsRootTag>().transform;

            // The rotation system turns RotatableContainer; its rotation updates are also used to
            // rotate the markers.
            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().SetTarget(onlineMapsRootTransform.FindComponent<Transform>("RotatableContainer"));
			Main.GetSystem<RotateTargetWithGPSMarkerSystem>().OnTargetRotationUpdated += HandleOnGPSPositionMarkerRotationChanged;

            // Tile server info may arrive before or after plugin initialization; both paths switch
            // the map to the custom provider.
            Main.GetSystem<ValidationServerControlSystem>().OnTileServerInfoUpdated += HandleOnTileServerUpdated; 
        }

        public void SetMapViewType(MapViewType mapViewType, Action onComplete = null, bool skipAnimation = false)
        {
            // Marker visibility changes either before the rotation starts or, when this is false,
            // in OnSetMapViewTypeTweenComplete.
            if (mapViewType.ToggleMarkerVisibilityOnAnimationStart)
            {
                ShowAllMarkerTypes();
                HideMarkerTypes(mapViewType.HiddenMarkerTypes);
            }

            // Rotates the map root about X to mapViewType.Rotation over one second.
            var tween = onlineMapsRootTransform
                .DOLocalRotate(new Vector3(mapViewType.Rotation, 0, 0), 1)
                .OnComplete(() => OnSetMapViewTypeTweenComplete(mapViewType, onComplete));  
        }

        public void Reset()
        {
        }
        #endregion

        #region Map Control
        public void SetActive(bool active)
        {
            // Before initialization only the requested state is stored; the last call wins.
            if (!isMapPluginInitialized)
            {
                activeStateOnInitialized = active;
                return; 
            }
            
            map.gameObject.SetActive(active); 
        }

        public void SetInteractable(bool interactable)
        {
            onlineMapsControl.allowUserControl = interactable;
            onlineMapsControl.allowZoom = interactable;
        }

        public void SetMapPosition(GeoPoint geoPoint)
        {
            if (!IsMapInitialized)
                return; 

            map.SetPosition(geoPoint.Longitude, geoPoint.Latitude); 
        }

        public void SetMapZoom(int zoom)
        {
            if (!IsMapInitialized)
                return;

            // The current zoomRange may have been raised by SetMapRange, so a zoom valid by
            // default can throw here.
            if (!map.zoomRange.InRange(zoom))
                throw new ArgumentOutOfRangeException("zoom");

            map.zoom = zoom; 
        }

        /// <summary>
        /// Changes the zoom to the given level, kept inside the current zoomRange (a low level shows
        /// the whole area that SetMapRange allows).
        /// </summary>
        public void ChangeCurrentZoom(float zoom)
        {
            if (!IsMapInitialized)
                return;

            // The clamped value is truncated: 23.7 with range 8 to 22 gives 22, and 12.9 gives 12.
            map.zoom = (int)Mathf.Clamp(zoom, map.zoomRange.min, map.zoomRange.max);
        }

        public void SetMapPositionAndZoom(GeoRect geoRect)
        {
            if (!IsMapInitialized)
                return;

            // Pads the rectangle by 0.5 on both axes before fitting it.
            var paddedMapRect = geoRect.AddPadding(0.5f, 0.5f);
            // Corners become Vector2 with longitude as x and latitude as y, the layout the
            // plugin's fitting helper takes.
            var positions = new GeoPoint[]
            {
                paddedMapRect.Min,
                paddedMapRect.Max
            }.Select(x =>
                new Vector2((float)x.Longitude, (float)x.Latitude))
                .ToArray();

            Vector2 position;
            int zoom;
            // Yields the center of both points and a zoom level that fits them.
            OnlineMapsUtils.GetCenterPointAndZoom(positions, out position, out zoom);

            SetMapPosition(new GeoPoint(position.x, position.y));
            // SetMapZoom throws if the fitted zoom lies outside the current zoomRange.
            SetMapZoom(zoom);
        }


        public void SetMapRange(GeoRect geoRect, float viewPaddingAmount)
        {
            if (!IsMapInitialized)
                return;

            Vector2 position;
            int zoom;

            // Fits the padded area as in SetMapPositionAndZoom, but limits the map instead of
            // moving it.
            var paddedMapRect = geoRect.AddPadding(viewPaddingAmount, viewPaddingAmount);
            var positions = new GeoPoint[]
            {
                paddedMapRect.Min,
                paddedMapRect.Max
            }.Select(x =>
                new Vector2((float)x.Longitude, (float)x.Latitude))
                .ToArray();

            OnlineMapsUtils.GetCenterPointAndZoom(positions, out position, out zoom);

            // Argument order is minimum latitude, minimum longitude, maximum latitude, maximum
            // longitude.
            map.positionRange = new OnlineMapsPositionRange(
            paddedMapRect.Min.LatitudeFloat,
            paddedMapRect.Min.LongitudeFloat,
            paddedMapRect.Max.LatitudeFloat,
            paddedMapRect.Max.LongitudeFloat);

            // The fitted zoom becomes the lowest allowed, so zooming out stops at the padded area;
            // the current zoom and position are not changed.
            map.zoomRange = new OnlineMapsRange(zoom, MAX_ZOOM);
        }


        public void ResetMapRange()
        {
            // Unlike the other range methods there is no initialization check, so map must already
            // be set.
            map.positionRange = null;
            map.zoomRange = new OnlineMapsRange(MIN_ZOOM, MAX_ZOOM);
        }

        #endregion

        public void SetRedrawFlag()
        {
            needsRedraw = true; 
        }

        #region Marker Control
        public MarkerToken AddMarker(MarkerType markerType, GeoPoint geoPoint)
        {
            // Each marker reports presses to HandleOnMarkerPress, which maps it back to its token.
            var marker = new Marker(map, markerType, geoPoint); 
            marker.OnPressed += HandleOnMarkerPress;
     
            var token = new MarkerToken(marker); 
            // A new token is made per call, so adding the same type and point twice yields two
            // markers.
            markers.Add(token, marker);

            // Hiding is applied at creation so a marker of a hidden type never shows.
            if (this.hiddenMarkerTypes.Contains(markerType))
                marker.SetVisible(false); 

            return token;
        }

        public void RemoveMarker(MarkerToken token)
        {
            // GetMarker throws for an unknown or null token, so removing the same token twice
            // throws.
            var marker = GetMarker(token);
            marker.Destroy();
            markers.Remove(token);
            SetRedrawFlag(); 
        }

        public void UpdateMarkerType(MarkerToken token, MarkerType type)
        {
            var marker = GetMarker(token);
            marker.UpdateType(type);

            // Visibility is set in both branches, so retyping can show a marker hidden earlier by
            // UpdateMarkerVisibility.
            if (this.hiddenMarkerTypes.Contains(type))
                marker.SetVisible(false); 
            else
                marker.SetVisible(true);

            SetRedrawFlag();
        }

        public void UpdateMarkerPosition(MarkerToken token, GeoPoint geoPoint)
        {
            var marker = GetMarker(token);
            marker.UpdatePosition(geoPoint);
            SetRedrawFlag();
        }

        public void UpdateMarkerPositionLongitude(MarkerToken token, double longitude)
        {
            var marker = GetMarker(token);
            // Keeps the current latitude and replaces only the longitude.
            marker.UpdatePosition(new GeoPoint(longitude, marker.GeoPoint.Latitude));
            SetRedrawFlag();
        }

        public void UpdateMarkerPositionLatitude(MarkerToken token, double latitude)
        {
            var marker = GetMarker(token);
            marker.UpdatePosition(new GeoPoint(marker.GeoPoint.Longitude, latitude));
            SetRedrawFlag();
        }

        public void UpdateMarkerRotation(MarkerToken token, double bearing)
        {
            var marker = GetMarker(token);
            marker.UpdateRotation(bearing);
            SetRedrawFlag();
        }

        public void UpdateMarkerScale(MarkerToken token, float scale)
        {
            var marker = GetMarker(token);
            marker.UpdateScale(scale);
            SetRedrawFlag();
        }

        public void UpdateMarkerVisibility(MarkerToken token, bool isVisible)
        {
            var marker = GetMarker(token);
            // Leaves hiddenMarkerTypes untouched, so a later ShowAllMarkerTypes or
            // UpdateMarkerType can override this.
            marker.SetVisible(isVisible); 
        }

        public void ShowAllMarkerTypes()
        {
            // Shows every marker, including those hidden one by one through
            // UpdateMarkerVisibility.
            hiddenMarkerTypes.Clear();

            foreach (var marker in markers.Values)
                marker.SetVisible(true);
        }

        public void HideMarkerTypes(params MarkerType[] markerTypes)
        {
            // Replaces the set rather than adding to it, and markers of other types are not shown
            // again, so callers pair it with ShowAllMarkerTypes as SetMapViewType does.
            this.hiddenMarkerTypes = new HashSet<MarkerType>(markerTypes);

            var typedMarkers = markers.Values.Where(x => markerTypes.Contains(x.MarkerType));
            foreach (var marker in typedMarkers)
                marker.SetVisible(false);
        }

        

        #endregion

        #region Event handlers - Core
        private void HandleOnMapPluginInitialized(OnlineMaps map)
        {
            Debug.Log("HandleOnMapPluginInitialized@MapControlSystem");

            // The flag is set first so the following SetActive applies the state instead of
            // storing it again.
            isMapPluginInitialized = true;
            SetActive(activeStateOnInitialized);

            onlineMapsControl = OnlineMapsTileSetControl.instance;
            // Dragging and zooming both raise OnPositionChanged.
            onlineMapsControl.OnMapDrag += HandleOnChangePosition;
            onlineMapsControl.OnMapZoom += HandleOnChangePosition;

            this.map.zoomRange = new OnlineMapsRange(MIN_ZOOM, MAX_ZOOM);
            this.map.gameObject.layer = (int)Constant.UnityEngine.Layers.MAP;

            onlineMapsControl.markerComparer = new SUGMarkerComparer(); 

            this.map.OnChangePosition += () => HandleOnMapRedrawOperationTriggered(MapRedrawReason.CHANGE_POSITION);
            this.map.OnChangeZoom += () => HandleOnMapRedrawOperationTriggered(MapRedrawReason.STEP_ZOOM);
            onlineMapsControl.OnSmoothZoomBegin += () => HandleOnMapRedrawOperationTriggered(MapRedrawReason.SMOOTH_ZOOM_BEGIN);
            onlineMapsControl.OnSmoothZoomProcess += () => HandleOnMapRedrawOperationTriggered(MapRedrawReason.SMOOTH_ZOOM_PROCESS);
            onlineMapsControl.OnSmoothZoomFinish += () => HandleOnMapRedrawOperationTriggered(MapRedrawReason.SMOOTH_ZOOM_FINISH);

            // GPS-driven rotation is reported through OnMapRedraw with reason ROTATE.
            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().OnTargetRotationUpdated += (x) => HandleOnMapRedrawOperationTriggered(MapRedrawReason.ROTATE);

            // Covers tile server info that arrived before initialization.
            if(mapBoxUrlBuilder != null)
            {
                this.map.provider = OnlineMapsProviderEnum.custom;
                this.map.customProviderURL = this.mapBoxUrlBuilder.GetUrl();
            }

            needsRedraw = true; 
        }

        private void HandleOnChangePosition()
        {
            if (OnPositionChanged != null)
                OnPositionChanged(); 
        }

        private void HandleOnMarkerPress(Marker marker)
        {
            Debug.Log("HandleOnMarkerPress@MapControlSystem: " + marker.ToString()); 

            // Reverse lookup from Marker to its token.
            if (OnMarkerPressed != null)
                OnMarkerPressed(markers[marker]); 
        }

        private void OnSetMapViewTypeTweenComplete(MapViewType mapViewType, Action onCompleteCallback)
        {
            if(!mapViewType.ToggleMarkerVisibilityOnAnimationStart)
            {
                ShowAllMarkerTypes();
                HideMarkerTypes(mapViewType.HiddenMarkerTypes);
            }

            // The callback runs after visibility is settled, and OnAngleChanged is raised last.
            if (onCompleteCallback != null)
                onCompleteCallback();

            if(this.OnAngleChanged != null)
                this.OnAngleChanged();
        }

        private Marker GetMarker(MarkerToken token)
        {
            Marker marker = null;

            // A missing marker throws a general Exception, and a null token throws
            // ArgumentNullException from TryGetMarker.
            if (!TryGetMarker(token, out marker))
                throw new Exception("Marker not found: " + token.ToString());

            return marker;
        }

        private bool TryGetMarker(MarkerToken token, out Marker marker)
        {
            if (token == null)
                throw new ArgumentNullException("token");       

            return markers.TryGetValue(token, out marker);
        }       

        private void HandleOnMapRedrawOperationTriggered(MapRedrawReason reason)
        {                       
            // Locks the rotation system from the start of a smooth zoom until it finishes; every
            // reason is still forwarded to OnMapRedraw.
            if(reason == MapRedrawReason.SMOOTH_ZOOM_BEGIN)
            {
			    Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(true);
            }
            else if(reason == MapRedrawReason.SMOOTH_ZOOM_FINISH)
            {
			    Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(false);
            }

            if (OnMapRedraw != null)
                OnMapRedraw(reason); 
        }

        private void HandleOnGPSPositionMarkerRotationChanged(float bearing)
        {           
            var gpsMarkerToken = Main.GetSystem<GPSPositionMarkerDrawerSystem>().GpsMarker; 

            // Turns every marker except the GPS marker to the bearing; each call sets needsRedraw,
            // so all of them are drawn in one Redraw on the next Tick.
            foreach(var token in markers.Keys)
                if(token != gpsMarkerToken)
                    UpdateMarkerRotation(token, bearing);
        }

        private void HandleOnTileServerUpdated(TileServerInfo info)
        {
            // The builder is stored so HandleOnMapPluginInitialized can apply it if the plugin is
            // not ready yet, and is also applied here at once.
            mapBoxUrlBuilder = new Engine.Map.MapBoxUrlBuilder(
                info.account, 
                info.mapId, 
                info.accessToken, 
                info.version, 
                info.encoding);

            if(mapBoxUrlBuilder != null)
            {
                this.map.provider = OnlineMapsProviderEnum.custom;
                this.map.customProviderURL = this.mapBoxUrlBuilder.GetUrl();
            }
        }
        #endregion
    }
}
