// Stand-in for the Online Maps asset (global namespace): not the vendor's code; only what the game calls.
// The map keeps its centre, zoom, ranges and markers and works out corners and screen positions with Web-Mercator
// math (256-pixel tiles) for a view of ViewWidth x ViewHeight pixels. Nothing is drawn and no tiles are fetched.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum OnlineMapsProviderEnum
{
    custom
}

public class OnlineMapsRange
{
    public float min;
    public float max;

    public OnlineMapsRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public bool InRange(float value)
    {
        return value >= min && value <= max;
    }
}

/// <summary>The area the map's centre may move in.</summary>
public class OnlineMapsPositionRange
{
    public float minLat, minLng, maxLat, maxLng;

    public OnlineMapsPositionRange(float minLat, float minLng, float maxLat, float maxLng)
    {
        this.minLat = minLat;
        this.minLng = minLng;
        this.maxLat = maxLat;
        this.maxLng = maxLng;
    }
}

public class OnlineMaps : MonoBehaviour
{
    public static OnlineMaps instance;

    /// <summary>The view's size in pixels.</summary>
    internal const int ViewWidth = 1080, ViewHeight = 1920;

    public OnlineMapsProviderEnum provider;
    public string customProviderURL;
    public OnlineMapsRange zoomRange;
    public OnlineMapsPositionRange positionRange;

    public Action OnChangePosition;
    public Action OnChangeZoom;

    private double longitude, latitude;
    private int zoomLevel = 16;
    private readonly List<OnlineMapsMarker> markers = new List<OnlineMapsMarker>();

    public OnlineMapsControlBase control
    {
        get { return GetComponent<OnlineMapsControlBase>(); }
    }

    /// <summary>x = longitude, y = latitude.</summary>
    public Vector2 position
    {
        get { return new Vector2((float)longitude, (float)latitude); }
        set { SetPosition(value.x, value.y); }
    }

    /// <summary>Kept inside zoomRange.</summary>
    public int zoom
    {
        get { return zoomLevel; }
        set
        {
            if (zoomRange != null)
                value = (int)Math.Max(Math.Ceiling(zoomRange.min), Math.Min(Math.Floor(zoomRange.max), value));
            if (value == zoomLevel)
                return;
            zoomLevel = value;
            if (OnChangeZoom != null)
                OnChangeZoom();
        }
    }

    public Vector2 topLeftPosition
    {
        get { return ViewPointToLngLat(0, 0); }
    }

    public Vector2 bottomRightPosition
    {
        get { return ViewPointToLngLat(ViewWidth, ViewHeight); }
    }

    /// <summary>Moves the centre, kept inside positionRange, and raises OnChangePosition when it changed.</summary>
    public void SetPosition(double lng, double lat)
    {
        if (positionRange != null)
        {
            lng = Math.Max(positionRange.minLng, Math.Min(positionRange.maxLng, lng));
            lat = Math.Max(positionRange.minLat, Math.Min(positionRange.maxLat, lat));
        }
        lat = Math.Max(-85.0511, Math.Min(85.0511, lat));
        if (lng == longitude && lat == latitude)
            return;
        longitude = lng;
        latitude = lat;
        if (OnChangePosition != null)
            OnChangePosition();
    }

    public OnlineMapsMarker AddMarker(Vector2 markerPosition, Texture2D markerTexture)
    {
        var marker = new OnlineMapsMarker(this) { position = markerPosition, texture = markerTexture };
        marker.Init();
        markers.Add(marker);
        return marker;
    }

    public void RemoveMarker(OnlineMapsMarker marker)
    {
        markers.Remove(marker);
    }

    /// <summary>Puts the markers in the control's order (front first); nothing is drawn.</summary>
    public void Redraw()
    {
        var c = control;
        if (c != null && c.markerComparer != null)
            markers.Sort(c.markerComparer);
    }

    /// <summary>The frontmost enabled marker under the view point, or null.</summary>
    internal OnlineMapsMarker MarkerAt(Vector2 screenPoint)
    {
        foreach (var marker in markers)
            if (marker.enabled && marker.screenRect.Contains(screenPoint))
                return marker;
        return null;
    }

    /// <summary>The view point (pixels from the bottom-left corner, Unity's screen convention) of a place.</summary>
    internal Vector2 GetScreenPosition(double lng, double lat)
    {
        double cx, cy, px, py;
        OnlineMapsUtils.LngLatToPixel(longitude, latitude, zoomLevel, out cx, out cy);
        OnlineMapsUtils.LngLatToPixel(lng, lat, zoomLevel, out px, out py);
        return new Vector2((float)(px - cx + ViewWidth / 2.0), (float)(ViewHeight / 2.0 - (py - cy)));
    }

    /// <summary>Moves the centre by a drag of the given view pixels.</summary>
    internal void DragBy(Vector2 delta)
    {
        double cx, cy, lng, lat;
        OnlineMapsUtils.LngLatToPixel(longitude, latitude, zoomLevel, out cx, out cy);
        OnlineMapsUtils.PixelToLngLat(cx - delta.x, cy + delta.y, zoomLevel, out lng, out lat);
        SetPosition(lng, lat);
    }

    /// <summary>The place at a point given in pixels from the view's top-left corner.</summary>
    private Vector2 ViewPointToLngLat(double x, double y)
    {
        double cx, cy, lng, lat;
        OnlineMapsUtils.LngLatToPixel(longitude, latitude, zoomLevel, out cx, out cy);
        OnlineMapsUtils.PixelToLngLat(cx - ViewWidth / 2.0 + x, cy - ViewHeight / 2.0 + y, zoomLevel, out lng, out lat);
        return new Vector2((float)lng, (float)lat);
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}

public static class OnlineMapsUtils
{
    /// <summary>
    /// The centre of the positions' bounding box and the largest zoom (at most 20) at which the box fits the
    /// map's view.
    /// </summary>
    public static void GetCenterPointAndZoom(Vector2[] positions, out Vector2 center, out int zoom)
    {
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (var p in positions)
        {
            minX = Math.Min(minX, p.x);
            maxX = Math.Max(maxX, p.x);
            minY = Math.Min(minY, p.y);
            maxY = Math.Max(maxY, p.y);
        }
        center = new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f);
        double halfWidth = OnlineMaps.ViewWidth / 2.0, halfHeight = OnlineMaps.ViewHeight / 2.0;
        for (zoom = 20; zoom > 1; zoom--)
        {
            double cx, cy, left, top, right, bottom;
            LngLatToPixel(center.x, center.y, zoom, out cx, out cy);
            LngLatToPixel(minX, maxY, zoom, out left, out top);
            LngLatToPixel(maxX, minY, zoom, out right, out bottom);
            if (cx - left <= halfWidth && right - cx <= halfWidth && cy - top <= halfHeight && bottom - cy <= halfHeight)
                break;
        }
    }

    /// <summary>Web-Mercator: the world is 256 * 2^zoom pixels square, y growing southwards.</summary>
    internal static void LngLatToPixel(double lng, double lat, int zoom, out double px, out double py)
    {
        double size = 256.0 * Math.Pow(2, zoom);
        double sin = Math.Sin(lat * Math.PI / 180.0);
        px = (lng + 180.0) / 360.0 * size;
        py = (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * size;
    }

    internal static void PixelToLngLat(double px, double py, int zoom, out double lng, out double lat)
    {
        double size = 256.0 * Math.Pow(2, zoom);
        lng = px / size * 360.0 - 180.0;
        lat = 90.0 - 360.0 * Math.Atan(Math.Exp((py / size - 0.5) * 2 * Math.PI)) / Math.PI;
    }
}
