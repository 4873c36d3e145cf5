namespace Braravex.SUG.Map {
  /**
   * This is a sealed class because we like to pass around these types as a miniature 'enum'.
   * As such we don't want anyone to write other map area view types (or the game will crash)
   * 
   */
  public sealed class MapViewType {

    /// <summary>
    /// TOP_DOWN has no tilt and hides no markers.
    /// </summary>
    public static readonly MapViewType TOP_DOWN = new MapViewType("TOP_DOWN", 0.0f, false, new MarkerType[] {});
    /// <summary>
    /// ANGLED tilts by 55 and hides the listed marker types.
    /// </summary>
    public static readonly MapViewType ANGLED = new MapViewType("ANGLED", 55.0f, true, new [] {
      MarkerType.HOLE, MarkerType.HOLE_COMPLETED, MarkerType.HOLE_FINAL,
      MarkerType.HOLE_SELECTED, MarkerType.GOLF_BALL_OTHER_PLAYER,
      MarkerType.PLAYER_AVATAR, MarkerType.PLAYER_AVATAR_FRIEND,
      MarkerType.POWERUP_SMART, MarkerType.POWERUP_STATIC
    });

    private readonly string name;
    private readonly float rotation;
    private readonly bool toggleMarkerVisibilityOnAnimationStart;
    private readonly MarkerType[] hiddenMarkerTypes;

    public string Name { get { return name; } }
    public float Rotation { get { return rotation; } }
    public bool ToggleMarkerVisibilityOnAnimationStart { get { return toggleMarkerVisibilityOnAnimationStart; } }
    public MarkerType[] HiddenMarkerTypes { get { return hiddenMarkerTypes; } }


    /// <summary>
    /// The params array is stored as is, not copied, and HiddenMarkerTypes returns the same array,
    /// so changing it changes the shared static instance.
    /// </summary>
    private MapViewType(string name, float rotation, bool toggleMarkerVisibilityOnAnimationStart, params MarkerType[] hiddenMarkers) {
      this.name = name;
      this.rotation = rotation;
      this.toggleMarkerVisibilityOnAnimationStart = toggleMarkerVisibilityOnAnimationStart;
      this.hiddenMarkerTypes = hiddenMarkers;
    }
  }
}
