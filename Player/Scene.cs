// The start's scene: the objects that Unity's scene holds and the game's systems look up at start.
// Panels and their widgets are scene content and are not built here; UISystem logs the ones it can't find.
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.Map;
using UnityEngine;

namespace Braravex.Player
{
    public static class Scene
    {
        /// <summary>Builds camera, UI root, map and polygon root; returns the UI root for panels to be added under.</summary>
        public static Transform Build()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            var uiRoot = new GameObject("UIRoot", typeof(RectTransform));
            uiRoot.AddComponent<Canvas>();
            uiRoot.AddComponent<UIRootTag>();

            var map = new GameObject("OnlineMaps");
            map.AddComponent<OnlineMaps>();
            map.AddComponent<OnlineMapsTileSetControl>();
            map.AddComponent<OnlineMapsRootTag>();
            foreach (var name in new[] { "RotatableContainer", "PolygonMarkerOutlineDrawerRoot", "BallFlightLineDrawerRoot", "ClubPreviewLineDrawerRoot", "GPSBallLineDrawerRoot" })
            {
                new GameObject(name).transform.SetParent(map.transform);
            }
            var markers = new GameObject("Markers");
            markers.AddComponent<MeshRenderer>();
            markers.transform.SetParent(map.transform);

            new GameObject("PolygonMarkers").AddComponent<PolygonMarkerRootTag>();
            return uiRoot.transform;
        }

        /// <summary>Adds the game's bootstrapper (its Awake starts the app controller) and logs the state machine's moves.</summary>
        public static void Start()
        {
            new GameObject("Bootstrapper").AddComponent<SUGUnityBootstrapper>();
            Main.GetSystem<GameStateSystem>().OnGameStateTransition += (from, to, trigger) =>
                Debug.Log(string.Format("State: {0} -> {1}: {2}", from.Name, to.Name, trigger.Name));
        }
    }
}
