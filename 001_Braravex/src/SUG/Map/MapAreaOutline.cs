/*
 * Draws a closed, textured outline around a MapArea with a Vectrosity VectorLine placed under a
 * given transform. The constructor styles the line and draws it once. Redraw projects the area's
 * current coordinates again through the stored tileset control, and Destroy releases the line.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;
using Braravex.Extensions;
using Braravex.SUG.Constants;
using UnityEngine;
using Vectrosity;

namespace Braravex.SUG.Map
{
    /// <summary>
    /// Responsible for drawing the outline using VectorLine library.
    /// </summary>
    public class MapAreaOutline
    {
        private const string TEXTURE_RESOURCE_PATH = "Images/Textures/MapAreaOutlines/T_Map_MapAreaOutline";

        private readonly MapArea referenceArea;

        private readonly OnlineMapsTileSetControl tilesetControl;

        private VectorLine line;

        private float LineWidth
        {
            get
            {
                // Scales a 10-pixel width to the screen, e.g. a height of 2160 with a reference
                // height of 1080 gives 20; it is read only once, when the line is built.
                return 10 * (Screen.height / Main.GetSystem<CanvasSetupSystem>().ReferenceHeight);
            }
        }

        private GeoPoint[] CircularCoordinates
        {
            get
            {
                GeoPoint[] newCoordinates = new GeoPoint[referenceArea.Coordinates.Length + 1];
                Array.Copy(referenceArea.Coordinates, newCoordinates, referenceArea.Coordinates.Length);
                // Repeating the first point closes the polygon, e.g. A, B, C becomes A, B, C, A;
                // the array is rebuilt on every read, so coordinate changes are picked up.
                newCoordinates[newCoordinates.Length - 1] = newCoordinates[0];

                return newCoordinates;
            }
        }

        public MapAreaOutline(MapArea referenceArea, OnlineMapsTileSetControl tilesetControl, Transform root)
        {
            this.referenceArea = referenceArea;
            this.tilesetControl = tilesetControl;

            MapControlSystem mapControlSystem = Main.GetSystem<MapControlSystem>();

            Texture2D texture = Braravex.Unity.Engine.ResourceManager.Self.Get<Texture2D>(TEXTURE_RESOURCE_PATH);

            line = new VectorLine("PolyOutline", new List<Vector3>(), LineWidth);
            line.lineType = LineType.Continuous;
            line.joins = Joins.Weld;
            line.texture = texture;
            line.textureScale = 1f;
            line.Draw3D();
            // false keeps the line's local layout instead of preserving its world position when it
            // is given a new parent.
            line.rectTransform.SetParent(root, false);

            // The first draw takes the tileset control from MapControlSystem, while Redraw uses
            // the one passed to the constructor.
            VectrosityOnlineMapsDrawUtility.DrawLine(
                line,
                (OnlineMapsTileSetControl)Main.GetSystem<MapControlSystem>().OnlineMapsControl,
                CircularCoordinates,
                Constant.Map.MapElementOffset.MAP_AREA_OUTLINE);
        }

        public void Redraw()
        {
            VectrosityOnlineMapsDrawUtility.DrawLine(
                line,
                tilesetControl,
                CircularCoordinates,
                Constant.Map.MapElementOffset.MAP_AREA_OUTLINE);
        }

        public void Destroy()
        {           
            VectorLine.Destroy(ref line);
        }
    }
}
