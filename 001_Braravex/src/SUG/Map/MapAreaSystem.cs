/*
 * Creates and tracks filled map areas. Each create call loads the area type's material, asks the
 * polygon marker drawer for a circle or polygon marker, wraps the returned token in a MapArea,
 * optionally adds an outline, and records the area-to-token pair; later type updates, deletion and
 * point tests look the token up by area. The drawer and outline systems are fetched in
 * PostInitialize, so creating areas before it runs dereferences null fields. MapAreaType acts as a
 * closed set of presets for material, outline, collider and marker type.
 */
namespace Braravex.SUG.Map {

  using System;
  using System.Linq;
  using System.Collections.Generic;

  using UnityEngine;
  using Vectrosity;

  using Braravex.Engine;
  using Braravex.Engine.Map;
  using Braravex.Unity.Engine;

  public class MapAreaSystem : ISystem {


    private const double CIRCLE_SEGMENT_DISTANCE_METERS = 5;
    private PolygonMarkerDrawer polygonMarkerDrawer;
    private MapAreaOutlineDrawingSystem outlineDrawingSystem;

    /// <summary>
    /// Keyed by the MapArea instance; each indexer lookup throws KeyNotFoundException for an area
    /// not created here or already deleted.
    /// </summary>
    private Dictionary<MapArea, PolygonMarkerToken> tokens;

    private MapArea[] MapAreas {
      get {
        // Returns a fresh array of keys, so GetContainingAreas iterates a snapshot rather than the
        // live dictionary.
        return tokens.Keys.ToArray();
      }
    }

    public MapAreaSystem() {
      tokens = new Dictionary<MapArea, PolygonMarkerToken>();
    }


    public void Tick() {

    }

    public void PostInitialize() {
      polygonMarkerDrawer = Main.GetSystem<PolygonMarkerDrawer>();
      outlineDrawingSystem = Main.GetSystem<MapAreaOutlineDrawingSystem>();
    }

    public void Reset() {

    }

    public MapArea CreateCircleArea(GeoPoint geoPoint, double radiusMeters, MapAreaType areaType) {
      // The type's DisplayName becomes the marker name when none is given; the polygon overload
      // does the same.
      return this.CreateCircleArea(geoPoint, radiusMeters, areaType, areaType.DisplayName);
    }

    public MapArea CreateCircleArea(GeoPoint geoPoint, double radiusMeters, MapAreaType areaType, string displayName) {

      var material = ResourceManager.Self.Get<Material>(areaType.MaterialPath);
      // The drawer builds the circle from centre, radius and the 5 m segment distance; the type's
      // CreateCollider flag decides whether it gets a collider.
      var token = this.polygonMarkerDrawer
        .CreatePolygonMarker(displayName, geoPoint, radiusMeters, CIRCLE_SEGMENT_DISTANCE_METERS, material, areaType.CreateCollider);

      var area = new MapArea(areaType, token);

      if (areaType.CreateOutline) {
        this.outlineDrawingSystem.CreateOutline(area);
      }

      tokens.Add(area, token);
      return area;
    }

    public MapArea CreatePolygonArea(GeoPoint[] geoPoints, MapAreaType areaType) {
      return this.CreatePolygonArea(geoPoints, areaType, areaType.DisplayName);
    }

    public MapArea CreatePolygonArea(GeoPoint[] geoPoints, MapAreaType areaType, string displayName) {

      var material = ResourceManager.Self.Get<Material>(areaType.MaterialPath);
      var token = this.polygonMarkerDrawer.CreatePolygonMarker(displayName, geoPoints, material, areaType.CreateCollider);

      var area = new MapArea(areaType, token);

      if (areaType.CreateOutline) {
        this.outlineDrawingSystem.CreateOutline(area);
      }

      tokens.Add(area, token);
      return area;
    }

    public void UpdateAreaType(MapArea area, MapAreaType type) {

      var oldType = area.AreaType;
      // The lookup comes first, so an unknown area throws before any material or collider change
      // is made.
      var token = tokens[area];

      var material = ResourceManager.Self.Get<Material>(type.MaterialPath);
      polygonMarkerDrawer.UpdateMaterial(token, material);
      polygonMarkerDrawer.UpdateCollider(token, type.CreateCollider);

      // Outlines are only created or destroyed when the flag differs between old and new type:
      // TM_HOLE_INCOMPLETE to TM_HOLE_COMPLETE keeps the existing outline, while
      // DR_TARGET_INCOMPLETE to DR_TARGET_COMPLETE destroys it.
      if (oldType.CreateOutline != type.CreateOutline) {
        if (type.CreateOutline) {
          this.outlineDrawingSystem.CreateOutline(area);
        }
        else {
          this.outlineDrawingSystem.DestroyOutline(area);
        }
      }

      // AreaType is assigned last, so oldType above still held the previous type during the
      // comparison.
      area.AreaType = type;
    }

    public void DeleteArea(MapArea area) {

      if (area == null) {
        throw new ArgumentNullException("area");
      }

      // An area already deleted throws here, since its entry is removed at the end of this method.
      var token = tokens[area];
      polygonMarkerDrawer.DestroyPolygonMarker(token);

      this.outlineDrawingSystem.DestroyOutline(area);

      tokens.Remove(area);
    }

    public bool IsGeoPointInsideArea(GeoPoint geoPoint, MapArea area) {
      var token = tokens[area];
      // The geo point is converted into the drawer's coordinate space before the polygon test.
      var point = Braravex.Engine.Map.Integrations.PolygonMarkerGeoPointConverter.GeoPointToPolygonMarkerCoordinates(geoPoint);

      return polygonMarkerDrawer.IsPointInPolygon(point, token);
    }

    public MapArea[] GetContainingAreas(GeoPoint geoPoint) {
      // Tests every tracked area in turn, so cost grows with the number of areas; returns an empty
      // array when none contains the point.
      return MapAreas.Where(x => IsGeoPointInsideArea(geoPoint, x)).ToArray();
    }



  }







  /**
   * This is a sealed class because we like to pass around these types as a miniature 'enum'.
   * As such we don't want anyone to write other map area types (or the game will crash)
   * 
   */
  public sealed class MapAreaType {
        
    /// <summary>
    /// Constructor arguments are displayName, materialPath, createOutline, createCollider,
    /// markerType in that order, so the third flag is the outline and the fourth the collider;
    /// every preset here passes false for the collider.
    /// </summary>
    public static readonly MapAreaType DR_TARGET_INCOMPLETE      = new MapAreaType("DR_TARGET_INCOMPLETE", "Materials/PolygonMarker/MapAreaIncomplete", true, false, MarkerType.HOLE);

    public static readonly MapAreaType DR_TARGET_COMPLETE        = new MapAreaType("DR_TARGET_COMPLETE", "Materials/PolygonMarker/MapAreaComplete", false, false, MarkerType.HOLE_COMPLETED);
    public static readonly MapAreaType DR_TARGET_HIGHLIGHTED     = new MapAreaType("DR_TARGET_HIGHLIGHTED", "Materials/PolygonMarker/MapAreaHighlighted", true, false, MarkerType.HOLE_SELECTED_DR);
    public static readonly MapAreaType DR_TARGET_ON_HIT          = new MapAreaType("DR_TARGET_ON_HIT", "Materials/PolygonMarker/MapAreaOnHit", true, false, MarkerType.HOLE_SELECTED_DR);
    public static readonly MapAreaType DR_TARGET_ON_MISS         = new MapAreaType("DR_TARGET_ON_MISS", "Materials/PolygonMarker/MapAreaOnMiss", true, false, MarkerType.HOLE_SELECTED_DR);

    public static readonly MapAreaType TM_HOLE_INCOMPLETE        = new MapAreaType("TM_HOLE_INCOMPLETE", "Materials/PolygonMarker/MapAreaIncomplete", true, false, MarkerType.HOLE);
    public static readonly MapAreaType TM_HOLE_COMPLETE          = new MapAreaType("TM_HOLE_COMPLETE", "Materials/PolygonMarker/MapAreaOnHit", true, false, MarkerType.HOLE_COMPLETED);
    public static readonly MapAreaType TM_HOLE_HIGHLIGHTED       = new MapAreaType("TM_HOLE_HIGHLIGHTED", "Materials/PolygonMarker/MapAreaHighlighted", true, false, MarkerType.HOLE_SELECTED_DR);

    public static readonly MapAreaType TM_HOLE_FINAL_INCOMPLETE  = new MapAreaType("TM_HOLE_FINAL_INCOMPLETE", "Materials/PolygonMarker/MapAreaIncomplete", true, false, MarkerType.HOLE_FINAL);
    public static readonly MapAreaType TM_HOLE_FINAL_COMPLETE    = new MapAreaType("TM_HOLE_FINAL_COMPLETE", "Materials/PolygonMarker/MapAreaOnHit", true, false, MarkerType.HOLE_FINAL_COMPLETED);
    public static readonly MapAreaType TM_HOLE_FINAL_HIGHLIGHTED = new MapAreaType("TM_HOLE_FINAL_HIGHLIGHTED", "Materials/PolygonMarker/MapAreaHighlighted", true, false, MarkerType.HOLE_FINAL_SELECTED_DR);

    /// <summary>
    /// TM_BOUNDARY and GENERIC carry no marker type.
    /// </summary>
    public static readonly MapAreaType TM_BOUNDARY               = new MapAreaType("TM_BOUNDARY", "Materials/PolygonMarker/MapAreaOnMiss", true, false, null);

    public static readonly MapAreaType GENERIC                   = new MapAreaType("GENERIC", "Materials/PolygonMarker/MapAreaHighlighted", false, false, null);


    private readonly string displayName;
    private readonly string materialPath;
    private readonly bool createCollider;
    private readonly bool createOutline;
    private readonly MarkerType markerType;

    public string DisplayName { get { return displayName; } }
    public string MaterialPath { get { return materialPath; } }
    public bool CreateCollider { get { return createCollider; }}
    public bool CreateOutline { get { return createOutline; } }
    public MarkerType MarkerType { get { return markerType; } }


    /// <summary>
    /// Private, so the static fields above are the only instances and types can be compared by
    /// reference.
    /// </summary>
    private MapAreaType(string displayName, string materialPath, bool createOutline, bool createCollider, MarkerType markerType = null) {
      this.displayName = displayName;
      this.materialPath = materialPath;
      this.createCollider = createCollider;
      this.createOutline = createOutline;
      this.markerType = markerType;
    }
    

  }
}
