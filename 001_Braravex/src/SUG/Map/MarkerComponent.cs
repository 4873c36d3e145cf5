/*
 * Base for marker add-ons: construction subscribes to the marker's OnDestroyed, and Destroy
 * unsubscribes and runs the same cleanup directly, so subclasses' HandleOnDestroyed covers both
 * paths.
 */
namespace Braravex.SUG.Map {
  public abstract class MarkerComponent {
    private readonly Marker marker;

    public MarkerComponent(Marker marker) {
      this.marker = marker;
      this.marker.OnDestroyed += HandleOnDestroyed;
    }
    protected Marker Marker { get { return marker; } }

    /**
     * Destroy this instance
     */
    public void Destroy() {
      this.marker.OnDestroyed -= HandleOnDestroyed;
      this.HandleOnDestroyed(this.marker);
    }

    public abstract void SetVisible(bool visible);
    protected abstract void HandleOnDestroyed(Marker obj);

  }
}
