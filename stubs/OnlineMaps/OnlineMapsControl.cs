// Stand-in for the Online Maps asset's control and markers (global namespace): not the vendor's code; only what
// the game calls. The control sits on the map's object: a press and release on a marker (Input's mouse) clicks it,
// a press and move drags the map (there is no wheel to zoom with). World positions lie in the map object's
// x-z plane, one unit per view pixel, the view's centre at the object's origin.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum OnlineMapsAlign
{
    Bottom,
    Center
}

public class OnlineMapsControlBase : MonoBehaviour
{
    public bool allowUserControl = true;
    public bool allowZoom = true;
    /// <summary>Orders the markers front first when the map redraws.</summary>
    public IComparer<OnlineMapsMarker> markerComparer;

    public Action OnMapDrag;
    public Action OnMapZoom;
    public Action OnSmoothZoomBegin;
    public Action OnSmoothZoomProcess;
    public Action OnSmoothZoomFinish;

    private bool pressed, dragged;
    private Vector2 lastPointer;

    protected OnlineMaps map
    {
        get { return GetComponent<OnlineMaps>(); }
    }

    /// <summary>The view point of a place (x = longitude, y = latitude), in pixels from the bottom-left corner.</summary>
    public Vector2 GetScreenPosition(Vector2 position)
    {
        return map.GetScreenPosition(position.x, position.y);
    }

    /// <summary>Starts a press on the map at the pointer, as if it went down on the map itself.</summary>
    public void InvokeBasePress()
    {
        pressed = true;
        dragged = false;
        lastPointer = Input.mousePosition;
    }

    private void Update()
    {
        if (!allowUserControl)
        {
            pressed = false;
            return;
        }
        Vector2 pointer = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            InvokeBasePress();
        }
        else if (pressed && Input.GetMouseButton(0))
        {
            if (pointer != lastPointer)
            {
                map.DragBy(pointer - lastPointer);
                lastPointer = pointer;
                dragged = true;
                if (OnMapDrag != null)
                    OnMapDrag();
            }
        }
        else if (pressed)
        {
            pressed = false;
            var marker = dragged ? null : map.MarkerAt(pointer);
            if (marker != null && marker.OnClick != null)
                marker.OnClick(marker);
        }
    }
}

public class OnlineMapsTileSetControl : OnlineMapsControlBase
{
    public static OnlineMapsTileSetControl instance;

    /// <summary>The world position of a place on the map's plane.</summary>
    public Vector3 GetRealWorldPosition(double lng, double lat)
    {
        Vector2 p = map.GetScreenPosition(lng, lat);
        return transform.TransformPoint(new Vector3(p.x - OnlineMaps.ViewWidth / 2f, 0, p.y - OnlineMaps.ViewHeight / 2f));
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

public class OnlineMapsMarkerBase
{
    /// <summary>x = longitude, y = latitude.</summary>
    public Vector2 position;
    public float scale = 1f;
    public bool enabled = true;
    public object customData;
    public Action<OnlineMapsMarkerBase> OnClick;
}

public class OnlineMapsMarker : OnlineMapsMarkerBase
{
    private readonly OnlineMaps map;
    private int width, height;

    public Texture2D texture;
    public OnlineMapsAlign align = OnlineMapsAlign.Bottom;
    /// <summary>Turn as a fraction of a full circle (0 to 1).</summary>
    public float rotation;
    public bool isCollisionEnabled = true;

    internal OnlineMapsMarker(OnlineMaps map)
    {
        this.map = map;
    }

    /// <summary>The texture's rectangle, scaled, at the marker's view point (its bottom or centre there).</summary>
    public Rect screenRect
    {
        get
        {
            Vector2 p = map.GetScreenPosition(position.x, position.y);
            float w = width * scale, h = height * scale;
            return new Rect(p.x - w / 2f, align == OnlineMapsAlign.Bottom ? p.y : p.y - h / 2f, w, h);
        }
    }

    /// <summary>Reads the marker's size from its texture.</summary>
    public void Init()
    {
        width = texture != null ? texture.width : 0;
        height = texture != null ? texture.height : 0;
    }
}
