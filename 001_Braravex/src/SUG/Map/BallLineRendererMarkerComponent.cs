/*
 * Draws a fading trail for a marker as a Vectrosity line on the map. One ticker samples the
 * marker's position into a fixed-length history at the caller's rate, and map redraw events also
 * mark the line dirty; a second ticker at 1 ms redraws only when dirty, so several changes between
 * ticks cost one redraw. The line is reparented under the map's draw root once the map is
 * initialized, and subscriptions, tickers and the line are released when the marker is destroyed.
 */
namespace Braravex.SUG.Map {
  using UnityEngine;
  using Vectrosity;

  using Braravex.Engine;
  using Braravex.Engine.Map;
  using Braravex.Extensions;
  using Braravex.Unity.Engine;
  using Braravex.Engine.Map.Integrations;
  using Braravex.Collections.Generic;
  using Braravex.SUG.Constants;

  public class BallLineRendererMarkerComponent : MarkerComponent {
    private const string RESOURCE_PATH_TEXTURE = "Images/Textures/BallFlightLine/T_Map_BallFlightLine";
    private const float LINE_WIDTH_BASE = 25;
    private const double UPDATE_RATE_MS = 1;

    private readonly Color32 startColor = new Color32(255, 255, 255, 255);
    private readonly Color32 endColor = new Color32(255, 255, 255, 0);

    private readonly int queueSize;
    private readonly AutoTicker addPositionTicker;
    private readonly AutoTicker updateTicker;

    private SlidingWindow<GeoPoint> history;
    private MapControlSystem mapControlSystem;
    private VectorLine line;
    private bool redrawFlag;

    public BallLineRendererMarkerComponent(Marker marker, int lineLength, int tickRateMs) : base (marker) {
      
      this.mapControlSystem = Main.GetSystem<MapControlSystem>();

      this.addPositionTicker = new AutoTicker(tickRateMs, false);
      this.addPositionTicker.OnTick += HandleOnAddPositionTick;

      this.updateTicker = new AutoTicker(UPDATE_RATE_MS, false);
      this.updateTicker.OnTick += HandleOnUpdateTick;

      var startGeoPoint = marker.GeoPoint;

      history = new SlidingWindow<GeoPoint>(lineLength);
      var lineGeoPoints = new System.Collections.Generic.List<Vector3>();
      var colors = new System.Collections.Generic.List<Color32>();

      // The history starts as lineLength copies of the start position so the line has its full
      // point count at once; colours are per segment, so only lineLength - 1 of them are added.
      for (var i = 0; i < lineLength; i++) {

        history.Add(startGeoPoint);
        lineGeoPoints.Add(Vector3.zero);

        if (i < (lineLength - 1)) {
          // t falls from 1 at the first segment to 1/(lineLength - 1) at the last, so the first
          // segment takes the transparent end colour; with lineLength 5, t is 1, 0.75, 0.5, 0.25,
          // giving alpha of about 0, 64, 128, 191.
          var t = (1f - (i / (lineLength - 1f)));
          var color = Color32.Lerp(startColor, endColor, t);
          colors.Add(color);
        }

      }

      this.line = new VectorLine("BallLineRenderer", lineGeoPoints, LineWidth);
      this.line.lineType = LineType.Continuous;
      this.line.texture = ResourceManager.Self.Get<Texture2D>(RESOURCE_PATH_TEXTURE);

      this.line.textureScale = 1f;
      this.line.SetColors(colors);
      this.line.Draw3D();

      this.mapControlSystem.OnMapRedraw += HandleOnMapViewUpdated;
      if (this.mapControlSystem.IsMapInitialized) {
        HandleOnMapInitialized(this.mapControlSystem.Map);
      }
      else {
        this.mapControlSystem.OnMapPluginInitialized += HandleOnMapInitialized;
      }

      this.RedrawLine();
    }

    private float LineWidth { get { return (LINE_WIDTH_BASE * (Screen.height / Main.GetSystem<CanvasSetupSystem>().ReferenceHeight)); } }

    protected override void HandleOnDestroyed(Marker obj) {
      this.mapControlSystem.OnMapRedraw -= HandleOnMapViewUpdated;
      this.mapControlSystem.OnMapPluginInitialized -= HandleOnMapInitialized;
      VectorLine.Destroy(ref line);
      addPositionTicker.Destroy();
      updateTicker.Destroy();
    }

    public override void SetVisible(bool visible) {
      line.rectTransform.gameObject.SetActive(visible);
    }

    private void HandleOnUpdateTick(Ticker ticker) {
      if (!this.redrawFlag) {
        return;
      }

      // The flag is cleared before drawing, so if RedrawLine returns early because the map is
      // inactive, the pending redraw is dropped until a new position sample or map redraw sets the
      // flag again.
      this.redrawFlag = false;
      this.RedrawLine();

    }

    private void HandleOnAddPositionTick(Ticker ticker) {
      var lastGeoPoint = this.Marker.GeoPoint;
      history.Add(lastGeoPoint);
      this.redrawFlag = true;
    }

    private void HandleOnMapInitialized(OnlineMaps map) {
      var drawRoot = map.transform.FindComponent<Transform>("BallFlightLineDrawerRoot");
      line.rectTransform.SetParent(drawRoot);
    }

    private void HandleOnMapViewUpdated(MapControlSystem.MapRedrawReason reason) {
      this.redrawFlag = true;
    }


    private void RedrawLine() {

      if (!this.mapControlSystem.IsMapActive) {
        return;
      }

      VectrosityOnlineMapsDrawUtility.DrawLine(line, (OnlineMapsTileSetControl)this.mapControlSystem.OnlineMapsControl, history, Constant.Map.MapElementOffset.BALL_FLIGHT_LINE);
    }

  }
}
