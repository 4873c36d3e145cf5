/*
 * Mirrors the power-up items from each world data update onto the map through MarkerUpdater. The
 * type of each new marker comes from the item's t code. Reset removes every marker it placed and
 * empties the state, so the next update rebuilds them all.
 */
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.Networking;

namespace Braravex.SUG.Map
{
    public class PowerupMarkerDrawerSystem : ISystem
    {
        private static readonly MarkerType MARKER_TYPE_EXTRA_SWING = MarkerType.POWERUP_STATIC;
        private static readonly MarkerType MARKER_TYPE_SMART = MarkerType.POWERUP_SMART;

        /// <summary>
        /// Only codes 0 and 1 are mapped, so any other t makes the lookup in OnWorldRetrieved throw
        /// before any marker is touched.
        /// </summary>
        private static readonly Dictionary<long, MarkerType> typeMap = new Dictionary<long, MarkerType>
        {
            {0, MARKER_TYPE_EXTRA_SWING},
            {1, MARKER_TYPE_SMART}
        };

        private MapControlSystem mapControlSystem;
        private SUGUserManagementSystem userManagementSystem;

        private Dictionary<long, MarkerToken> currentState = new Dictionary<long, MarkerToken>();
        private MarkerUpdater updater;

        public PowerupMarkerDrawerSystem()
        {
            currentState = new Dictionary<long, MarkerToken>();
        }

        public void PostInitialize()
        {
            Main.GetSystem<WorldDataPollingService>().OnUpdate += OnWorldRetrieved;
            mapControlSystem = Main.GetSystem<MapControlSystem>();
            userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();
            updater = new MarkerUpdater(mapControlSystem);
        }

        private void OnWorldRetrieved(WorldStateResponse response)
        {
            var newState = response.data.items
                .ToDictionary(x => x.id, x => new GeoPoint(x.lng, x.lat));

            // This second map from item id to marker type lets the selector, which receives only
            // an id, find the type of a newly added item.
            var powerupIdMap = response.data.items
                .ToDictionary(x => x.id, x => typeMap[x.t]);

            // The type is chosen only when an id first appears, so an item that keeps its id but
            // changes t keeps its old marker.
            currentState = updater.UpdateMarkers(currentState, newState, (x) =>
            {
                return powerupIdMap[x];
            });
        }

        public void Reset()
        {
            foreach (var entry in currentState)
            {
                mapControlSystem.RemoveMarker(entry.Value);
            }
            // Clearing is needed: without it the next update would still hold tokens for markers
            // already removed and would try to move them.
            currentState.Clear();
        }

        public void Tick()
        {
        }
    }
}
