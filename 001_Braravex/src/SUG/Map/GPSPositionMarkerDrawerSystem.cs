/*
 * Keeps one map marker in step with the device location and compass bearing. The marker is created
 * only when the map plugin reports initialization; until then MarkerPosition is null,
 * MarkerRotation is 0 and every location or bearing update is ignored. Input handlers pass through
 * UpdateLocation and UpdateRotation, which skip locked or unchanged values, move the marker
 * through MapControlSystem and then raise OnPositionChanged or OnRotationChanged. The lock
 * overloads that take a value apply it first, bypassing any lock, and then set the lock flag.
 */
using Braravex.Engine.Map;
using Braravex.SUG;
using System;
using UnityEngine;
using Braravex.Unity;

namespace Braravex.SUG.Map
{
	public class GPSPositionMarkerDrawerSystem : ISystem
	{
		private static readonly MarkerType DEFAULT_MARKER_TYPE = MarkerType.GPS_MARKER;

		public event Action<MarkerToken, float> OnRotationChanged;
		public event Action<MarkerToken, GeoPoint> OnPositionChanged;
      
      

		public GeoPoint MarkerPosition
		{ 
			get 
			{
				return GpsMarker == null ? null : GpsMarker.Position;
			}
		}

		public float MarkerRotation
		{
			get
			{
				return GpsMarker == null ? 0 : GpsMarker.Rotation;
			}
		}

		public MarkerToken GpsMarker
		{ 
			get 
			{
				return gpsMarker;
			} 
		}

		public ILocationProvider LocationProvider
		{
			get
			{
				return locationProvider;
			}
			set
			{
				// Unsubscribes from the previous provider so only the current one drives the
				// marker.
				if (locationProvider != null) {
					locationProvider.OnLocationUpdated -= HandleOnLocationInputUpdated;
				}
				locationProvider = value;
				locationProvider.OnLocationUpdated += HandleOnLocationInputUpdated;
			}
		}

		private MarkerType markerType;

		private MapControlSystem mapControlSystem;

		private ILocationProvider locationProvider;

		private MarkerToken gpsMarker;

		private bool lockCompass = false;

		private bool lockPosition = false;

		private bool IsInitialized
		{
			get
			{
				return !(gpsMarker == null);
			}
		}



		public GPSPositionMarkerDrawerSystem() : this (DEFAULT_MARKER_TYPE)
		{
		}

		public GPSPositionMarkerDrawerSystem(MarkerType markerType)
		{
			this.markerType = markerType;
		}

		public void Tick()
		{
		}


		public void PostInitialize()
		{
			LocationProvider = Main.GetSystem<LocationInputProvider> ();

			var compassProvider = Main.GetSystem<CompassInputProvider> ();
			compassProvider.OnBearingUpdated += HandleOnCompassBearingUpdated;

			mapControlSystem = Main.GetSystem<MapControlSystem>();
			mapControlSystem.OnMapPluginInitialized += HandleOnMapControlSystemInitialized;
			Debug.Log("SubscribeToOnMapPluginInitialized@GPSPositionMarkerDrawerSystem");

		}

		public void Reset()
		{
			
		}

		public void EnableLockRotation(bool locked)
		{
			lockCompass = locked;
		}

		public void EnableLockRotation(bool locked, float bearing)
		{
			// The bearing is applied with ignoreLocked true, so it lands even if rotation is
			// already locked; the lock flag is set afterwards.
			UpdateRotation (bearing, true);
			EnableLockRotation (locked);
		}

		public void EnableLockPosition(bool locked)
		{
			lockPosition = locked;
		}

		public void EnableLockPosition(bool locked, GeoPoint position)
		{
			UpdateLocation (position, true);
			EnableLockPosition (locked);
		}

		public void UpdateMarkerType(MarkerType markerType)
		{
			mapControlSystem.UpdateMarkerType (gpsMarker, markerType);
		}

		private void HandleOnLocationInputUpdated(GeoPoint geoPoint)
		{
			UpdateLocation (geoPoint);
		}

		private void UpdateLocation(GeoPoint geoPoint, bool ignoreLocked = false)
		{
			if (!IsInitialized) {
				return;
			}
			if (!ignoreLocked && lockPosition) {
				return;
			}
			var currentLocation = GpsMarker.Position;
			// Equality is decided by GeoPoint's == operator; an equal point neither moves the
			// marker nor raises OnPositionChanged.
			if (currentLocation == geoPoint)
			{
				return;
			}
			mapControlSystem.UpdateMarkerPosition(GpsMarker, geoPoint);
			if (OnPositionChanged != null) {
				OnPositionChanged (GpsMarker, geoPoint);
			}
		}

		private void HandleOnCompassBearingUpdated(float bearing)
		{
			UpdateRotation (bearing);
		}

		private void UpdateRotation(float bearing, bool ignoreLocked = false)
		{
			if (!IsInitialized) {
				return;
			}
			if (!ignoreLocked && lockCompass) {
				return;
			}
			float lastBearing = GpsMarker.Rotation;
			if (lastBearing == bearing) {
				return;
			}
			mapControlSystem.UpdateMarkerRotation (GpsMarker, bearing);
			if (OnRotationChanged != null) {
				// Listeners receive the rotation read back from the marker after the update, not
				// the raw bearing argument.
				OnRotationChanged (GpsMarker, GpsMarker.Rotation);
			}
		}

		private void HandleOnMapControlSystemInitialized(OnlineMaps obj)
		{
			var currentLocation = locationProvider.CurrentLocation;
			// The marker starts at the provider's current location, so the location handler call
			// below may find the point unchanged and raise nothing; the explicit OnPositionChanged
			// at the end covers that, and it fires even when position is locked.
			gpsMarker = mapControlSystem.AddMarker(markerType, currentLocation);

			HandleOnCompassBearingUpdated (Main.GetSystem<CompassInputProvider> ().Bearing);
			HandleOnLocationInputUpdated (Main.GetSystem<LocationInputProvider> ().CurrentLocation);
			mapControlSystem.UpdateMarkerType (GpsMarker, markerType);

			if (OnPositionChanged != null) {
				OnPositionChanged (GpsMarker, currentLocation);
			}
		}
	}
}
