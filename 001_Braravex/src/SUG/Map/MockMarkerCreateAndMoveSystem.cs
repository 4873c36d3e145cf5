/*
 * Places test markers on the map once the map plugin reports it is initialized: ten player-avatar
 * markers and three friend markers at random points inside a fixed geographic rectangle.
 * PostInitialize must run first, since it subscribes to MapControlSystem.OnMapPluginInitialized
 * and looks up the location and compass providers. Tokens returned by AddMarker are kept in
 * staticTokens, which stays null until initialization and so gates IsActive.
 */
using Braravex.Engine.Map;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using Braravex.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.SUG.Map
{
    public class MockMarkerCreateAndMoveSystem : ISystem
    {
        private const bool CREATE_POLY_MARKERS = false;
        private const bool CREATE_HOLE_MARKERS = false;
        private const bool CREATE_SMART_MARKERS = false;
        private const bool CREATE_BALL_MARKERS = false;
        private const bool CREATE_PLAYER_MARKERS = true;

        private const bool MOVE_MARKERS = false;
        private const bool MOVE_SIMULATED_GPS_POSITION = false; 

        private List<MarkerToken> staticTokens;
        private List<HoleToken> holeTokens;
        private Dictionary<MarkerToken, Vector2> movingTokens;
        private MapControlSystem mapControlSystem;
        private LocationInputProvider locationInputProvider;
        private CompassInputProvider compassInputProvider;

        private bool IsActive
        {
            get
            {
                // False until HandleOnMapInitialized has filled staticTokens, and also whenever
                // the map object is inactive.
                return staticTokens != null && mapControlSystem.IsMapActive;
            }
        }

        public void Tick()
        {
            if (!IsActive)
                return;
        }

        public void PostInitialize()
        {
            mapControlSystem = Main.GetSystem<MapControlSystem>();
            // The plugin instance passed by the event is ignored; markers are added through
            // mapControlSystem.
            mapControlSystem.OnMapPluginInitialized += (x) => HandleOnMapInitialized();

            locationInputProvider = Main.GetSystem<LocationInputProvider>();
            compassInputProvider = Main.GetSystem<CompassInputProvider>(); 
        }

        public void Reset()
        {
        }

        private void HandleOnMapInitialized()
        {
            staticTokens = new List<MarkerToken>();

            // Unseeded, so marker positions differ from run to run.
            System.Random random = new System.Random();
            // GeoPoint takes longitude first, then latitude, as in MapControlSystem.
            GeoPoint topLeftGeoPoint = new GeoPoint(8.522, 47.393);
            GeoPoint bottomRightGeoPoint = new GeoPoint(8.5491, 47.3777);
            var geoRect = new GeoRect(topLeftGeoPoint, bottomRightGeoPoint);

            for (int i = 0; i < 10; i++)
            {
                var randomPoint = geoRect.RandomInsideArea(random);  
                // Tokens are stored in creation order: indexes 0 to 9 are avatars, 10 to 12
                // friends, 13 in all.
                staticTokens.Add(mapControlSystem.AddMarker(MarkerType.PLAYER_AVATAR, randomPoint));
            }

            for (int i = 0; i < 3; i++)
            {
                var randomPoint = geoRect.RandomInsideArea(random);
                staticTokens.Add(mapControlSystem.AddMarker(MarkerType.PLAYER_AVATAR_FRIEND, randomPoint));
            }

            // Starts empty; no entries are added here.
            movingTokens = new Dictionary<MarkerToken, Vector2>(); 
        }
    }
}
