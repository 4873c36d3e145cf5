namespace Braravex.SUG.Map {
  using System;
  using System.Linq;

  using UnityEngine;

  using Braravex.Engine;
  using Braravex.Engine.Map;

  /**
   * A "clean" type for to prevent unity/ game logic from getting coupled to the internals of the map
   */
  public class MarkerToken {

    private readonly Marker marker;

    public Rect Rect { get { return this.marker.Rect; } }
    public MarkerType Type { get { return this.marker.MarkerType; } }
    public GeoPoint Position { get { return this.marker.GeoPoint; } }
    public float Rotation { get { return this.marker.Rotation; } }
    public float Scale { get { return this.marker.Scale; } }


    public event Action<MarkerToken> OnPressed;

    /// <summary>
    /// Forwards presses with the token as sender instead of the marker.
    /// </summary>
    public MarkerToken(Marker marker) {
      this.marker = marker;
      this.marker.OnPressed += HandleOnPressed;
    }

    private void HandleOnPressed(Marker marker) {
      if(this.OnPressed != null) {
        this.OnPressed(this);
      }
    }

  }
}
