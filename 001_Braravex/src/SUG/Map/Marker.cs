/*
 * Wraps one OnlineMaps marker for a game marker: the constructor converts the GeoPoint to map
 * coordinates, adds the marker with the type's icon, copies layer, scale modifier, alignment and
 * collision from the MarkerType, and builds the type's components. Position, rotation and type
 * updates write through to the map marker and then raise their events, and a click on the map
 * marker is forwarded as OnPressed. Destroy removes the map marker and raises OnDestroyed, which
 * is how components clean up.
 */
namespace Braravex.SUG.Map {

  using System;
  using System.Collections.Generic;

  using Braravex.Engine.Map;
  using Braravex.Unity.Engine;

  using Braravex.Extensions;

  using UnityEngine;

  public class Marker {


    private readonly OnlineMapsMarker onlineMapsMarker;
    private readonly OnlineMaps apiInstance;

    private MarkerType markerType;
    private MarkerComponent[] components;

    private GeoPoint geoPoint;
    private Queue<GeoPoint> locationHistory;

    public event UpdatePositionHandler OnPositionUpdated;
    public event Action<Marker, double> OnRotationUpdated;
    public event Action<Marker, MarkerType> OnTypeUpdated;
    public event Action<Marker> OnDestroyed;
    public event Action<Marker> OnPressed;

    public MarkerType MarkerType { get {return markerType;} }
    public GeoPoint GeoPoint { get { return geoPoint; } }
    private Vector2 Vector2Position { get { return Braravex.Engine.Map.Integrations.OnlineMapsGeoPointConverter.GeoPointToVector2(GeoPoint); } }
    public Rect Rect { get { return onlineMapsMarker.screenRect; } }

    /// <summary>
    /// Degrees outside, fraction of a turn inside: a bearing of 90 is stored as 0.25 and read back
    /// as 90. The setter passes the fraction through Wrap with bounds 0 and 1 before storing.
    /// </summary>
    public float Rotation {
      get {
        return onlineMapsMarker.rotation * 360;
      }
      private set {
        var rotation = value / 360f;
        rotation = Braravex.Extensions.WrapExtensions.Wrap(rotation, 0f, 1f);
        onlineMapsMarker.rotation = rotation;
      }
    }

    public float Scale {
      get {
        return onlineMapsMarker.scale;
      }
      private set {
        onlineMapsMarker.scale = value;
      }
    }


    public Marker(OnlineMaps apiInstance, MarkerType markerType, GeoPoint geoPoint) {

      if (apiInstance == null) {
        throw new ArgumentNullException("apiInstance");
      }

      if (markerType == null) {
        throw new ArgumentNullException("markerType");
      }

      if (geoPoint == null) {
        throw new ArgumentNullException("geoPoint");
      }

      this.apiInstance = apiInstance;
      this.markerType = markerType;
      this.geoPoint = geoPoint;

      var icon = ResourceManager.Self.Get<Texture2D>(this.markerType.IconPath);
      this.onlineMapsMarker = this.apiInstance.AddMarker(this.Vector2Position, icon);

      this.onlineMapsMarker.customData = markerType.Layer;
      // Multiplies rather than assigns, so the modifier applies on top of the default scale the
      // map marker was created with.
      this.onlineMapsMarker.scale *= this.markerType.ScaleModifier;
      this.onlineMapsMarker.align = this.markerType.Alignment;
      this.onlineMapsMarker.isCollisionEnabled = this.markerType.IsCollisionEnabled;

      this.onlineMapsMarker.OnClick += HandleOnMarkerPress;

      // Create Components
      components = markerType.CreateComponents(this);

    }

    public void Destroy() {
      OnlineMaps.instance.RemoveMarker(this.onlineMapsMarker);

      if(this.OnDestroyed != null) {
        this.OnDestroyed(this);
      }
    }

    public void UpdatePosition(GeoPoint geoPoint) {
      var oldGeoPoint = this.geoPoint;
      this.geoPoint = geoPoint;
      this.onlineMapsMarker.position = this.Vector2Position;

      if (this.OnPositionUpdated != null) {
        // Subscribers get both the previous and the new position, and the map marker has already
        // moved when the event fires.
        this.OnPositionUpdated(this, oldGeoPoint, this.geoPoint);
      }
    }

    public void UpdateRotation(double bearing) {
      // The event passes the double bearing as given, while Rotation reads back the stored float.
      this.Rotation = (float)bearing;

      if (this.OnRotationUpdated != null) {
        this.OnRotationUpdated(this, bearing);
      }
    }


    /// <summary>
    /// Old components are destroyed, which drops their OnDestroyed subscriptions, and new ones
    /// built for the new type. The scale keeps any change made since, swapping only the modifier.
    /// </summary>
    public void UpdateType(MarkerType markerType) {
      var oldScaleModifier = this.markerType.ScaleModifier;
      this.markerType = markerType;

      var icon = ResourceManager.Self.Get<Texture2D>(this.markerType.IconPath);
      onlineMapsMarker.texture = icon;
      onlineMapsMarker.Init();

      this.onlineMapsMarker.customData = markerType.Layer;
      // With an old modifier of 2 and a new one of 1, a scale of 3 becomes 3 × 1 / 2 = 1.5.
      this.onlineMapsMarker.scale *= this.markerType.ScaleModifier / oldScaleModifier;
      this.onlineMapsMarker.align = this.markerType.Alignment;
      this.onlineMapsMarker.isCollisionEnabled = this.markerType.IsCollisionEnabled;

      foreach (var component in components) {
        component.Destroy();
      }

      components = markerType.CreateComponents(this);

      if (this.OnTypeUpdated != null) {
        this.OnTypeUpdated(this, this.markerType);
      }
    }

    public void UpdateScale(float scale) {
      this.Scale = scale;
    }

    /// <summary>
    /// Hides the map marker and forwards the flag to every component, such as the ball trail line.
    /// </summary>
    public void SetVisible(bool visible) {
      this.onlineMapsMarker.enabled = visible;
      foreach (var component in components) {
        component.SetVisible(visible);
      }
    }

    public override string ToString() {
      return string.Format("[Marker: MarkerType={0}, GeoPoint={1}, Vector2Position={2}]", MarkerType, GeoPoint, Vector2Position);
    }


    /// <summary>
    /// The OnlineMaps marker argument is ignored; listeners receive this wrapper.
    /// </summary>
    private void HandleOnMarkerPress(OnlineMapsMarkerBase marker) {
      if(this.OnPressed != null) {
        this.OnPressed(this);
      }
    }


    public delegate void UpdatePositionHandler(Marker marker, GeoPoint oldPosition, GeoPoint newPosition);
  }
}
