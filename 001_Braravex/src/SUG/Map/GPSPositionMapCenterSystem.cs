/*
 * Keeps the map centred on the GPS marker while following is on. After PostInitialize, each
 * position change from the GPS marker drawer recentres the map if following is enabled, and any
 * map-control position change turns following off when autoDisableOnUserInteraction is set.
 * Enabling recentres at once on the marker's current position, and OnUpdateEnabled fires only when
 * the state actually changes.
 */
namespace Braravex.SUG.Map {

  using System;
  using UnityEngine;

  using Braravex.Engine;
  using Braravex.Engine.Map;

  /**
   * Moves the camera to match the GPS position of the player
   */
  public class GPSPositionMapCenterSystem : ISystem {

    /// <summary>
    /// Used by the parameterless constructor, so following switches off on map interaction unless
    /// the caller passes false.
    /// </summary>
    const bool AUTO_DISABLE_ON_USER_INTERACTION_DEFAULT = true;

    private MapControlSystem mapControlSystem;
    private bool isEnabled;

    private bool autoDisableOnUserInteraction;

    public event Action<bool> OnUpdateEnabled;


    public GPSPositionMapCenterSystem(bool autoDisableOnUserInteraction) {
      this.autoDisableOnUserInteraction = autoDisableOnUserInteraction;
    }

    public GPSPositionMapCenterSystem() : this(AUTO_DISABLE_ON_USER_INTERACTION_DEFAULT) {

    }

    public bool IsEnabled {
      get { return isEnabled; }
      private set {
        if(isEnabled == value) {
          return;
        }
        isEnabled = value;
      }
    }

    public void Tick() {
    }


    public void PostInitialize() {

      // The GPS marker drawer's position updates drive recentering.
      var gpsMarkerDrawerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
      gpsMarkerDrawerSystem.OnPositionChanged += (marker, geoPoint) => HandleOnLocationUpdated(geoPoint);

      this.mapControlSystem = Main.GetSystem<MapControlSystem>();
      this.mapControlSystem.OnPositionChanged += HandleOnMapControlPositionChanged;
    }

    private void HandleOnMapControlPositionChanged() {
      if(!autoDisableOnUserInteraction) {
        return;
      }

      this.EnableCameraFollowGPSPosition(false);
    }

    public void Reset() {

    }

    public void ToggleCameraFollowGPSPosition() {
      this.EnableCameraFollowGPSPosition(!IsEnabled);
    }

    public void EnableCameraFollowGPSPosition(bool enabled) {

      // Repeated calls with the same value return here, with no recentre and no OnUpdateEnabled.
      if (isEnabled == enabled) {
        return;
      }

      IsEnabled = enabled;

      if (IsEnabled) {
        var system = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
        CenterOnPosition(system.MarkerPosition);
      }

      if(this.OnUpdateEnabled != null) {
        this.OnUpdateEnabled(enabled);
      }

    }

    private void HandleOnLocationUpdated(GeoPoint geoPoint) {
      if (!this.IsEnabled) {
        return;
      }

      this.CenterOnPosition(geoPoint);
    }

    private void CenterOnPosition(GeoPoint geoPoint) {

      // A null position throws even when the map is inactive; an inactive map only skips the move,
      // without error.
      if (geoPoint == null) {
        throw new ArgumentNullException("geoPoint");
      }

      if (!this.mapControlSystem.IsMapActive) {
        return;
      }

      this.mapControlSystem.SetMapPosition(geoPoint);
    }

  }
}
