/*
 * Shows a marker for every other player in the world data. Each update from
 * WorldDataPollingService becomes a map of ids to positions, with the local user left out, and is
 * handed to MarkerUpdater. MarkerUpdater adds, moves or removes markers against the previous
 * result kept in currentState.
 */
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.Map;
using Braravex.SUG.Networking;

namespace Braravex.SUG.Map
{
    public class PlayersMarkerDrawerSystem : ISystem
    {
        private MapControlSystem mapControlSystem;
        private SUGUserManagementSystem userManagementSystem;

        private Dictionary<long, MarkerToken> currentState = new Dictionary<long, MarkerToken>();
        private MarkerUpdater updater;

        public PlayersMarkerDrawerSystem()
        {
            currentState = new Dictionary<long, MarkerToken>();
        }

        private static readonly MarkerType MARKER_TYPE_REGULAR = MarkerType.PLAYER_AVATAR;
        private static readonly MarkerType MARKER_TYPE_FRIEND = MarkerType.PLAYER_AVATAR_FRIEND;

        public void PostInitialize()
        {
            Main.GetSystem<WorldDataPollingService>().OnUpdate += OnWorldRetrieved;
            mapControlSystem = Main.GetSystem<MapControlSystem>();
            userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();
            updater = new MarkerUpdater(mapControlSystem);
        }

        private void OnWorldRetrieved(WorldStateResponse response)
        {
            // GeoPoint takes longitude first. If two players share an id, ToDictionary throws and
            // the markers stay as they were.
            var newState = response.data.players
                .Where(x => !userManagementSystem.IsPlayer(x.id))
                .ToDictionary(x => x.id, x => new GeoPoint(x.lng, x.lat));

            // The selector runs only for ids new to the map, so a player who becomes a friend
            // keeps the regular marker until they drop out of a response and reappear.
            currentState = updater.UpdateMarkers(currentState, newState, (x) =>
            {
                return userManagementSystem.Friends.IsFriend(x) ?
                    MARKER_TYPE_FRIEND :
                    MARKER_TYPE_REGULAR;
            });
        }

        public void Reset()
        {
        }

        public void Tick()
        {
        }
    }
}
