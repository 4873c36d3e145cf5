/*
 * Keeps one MapAreaOutline per MapArea and redraws all of them whenever MapControlSystem reports a
 * map redraw. The tileset control and the outline root are only captured when the map plugin
 * reports initialization after PostInitialize has subscribed. Outlines created before that receive
 * null for both.
 */
using System.Collections.Generic;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.SUG.Map
{
    /// <summary>
    /// Responsible for drawing the polygon outline.
    /// </summary>
    public class MapAreaOutlineDrawingSystem : ISystem
    {
        private readonly Dictionary<MapArea, MapAreaOutline> outlines;

        private OnlineMapsTileSetControl tilesetControl;

        private Transform rootObject;

        public MapAreaOutlineDrawingSystem()
        {
            outlines = new Dictionary<MapArea, MapAreaOutline>();
        }

        public void Tick()
        {

        }

        public void PostInitialize()
        {
            MapControlSystem mapSystem = Main.GetSystem<MapControlSystem>();
            mapSystem.OnMapRedraw += RedrawOutlines;
            mapSystem.OnMapPluginInitialized += HandleOnMapPluginInitialized;
        }

        private void HandleOnMapPluginInitialized(OnlineMaps map)
        {
            tilesetControl = (OnlineMapsTileSetControl)map.control;
            rootObject = Main.GetSystem<MapControlSystem>().OnlineMapsRootTransform.FindComponent<Transform>("PolygonMarkerOutlineDrawerRoot");
        }

        /// <summary>
        /// The redraw reason is not used; every outline is redrawn for any reason.
        /// </summary>
        private void RedrawOutlines(MapControlSystem.MapRedrawReason reason)
        {
            foreach (MapAreaOutline outline in outlines.Values)
            {
                outline.Redraw();
            }
        }

        public void Reset()
        {

        }

        public void CreateOutline(MapArea referenceArea)
        {
            MapAreaOutline newOutline = new MapAreaOutline(
               referenceArea, 
               tilesetControl,
               rootObject);

            // Dictionary.Add throws if the area already has an outline, so each area holds at most
            // one.
            outlines.Add(referenceArea, newOutline);
        }

        public void DestroyOutline(MapArea referenceArea)
        {
            MapAreaOutline existing = null;

            // Unknown areas are ignored, so a second destroy for the same area does nothing.
            if (!outlines.TryGetValue(referenceArea, out existing))
            {
                return;
            }                

            existing.Destroy();
            outlines.Remove(referenceArea);
        }
    }
}
