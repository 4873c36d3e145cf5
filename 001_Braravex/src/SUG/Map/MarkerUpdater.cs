/*
 * Brings a set of map markers in line with a new snapshot of ids and positions. Markers whose id
 * is gone are removed, new ids get a marker whose type comes from the caller's selector, and kept
 * ids are moved only when their position differs. All three groups are worked out from
 * currentState before anything changes, and the caller replaces its state with the returned
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Braravex.Engine.Map;

namespace Braravex.SUG.Map
{
    public class MarkerUpdater
    {
        private readonly MapControlSystem mapControlSystem;

        public MarkerUpdater(MapControlSystem mapControlSystem)
        {
            this.mapControlSystem = mapControlSystem;
        }

        public Dictionary<long, MarkerToken> UpdateMarkers(Dictionary<long, MarkerToken> currentState, Dictionary<long, GeoPoint> newState, Func<long, MarkerType> markerTypeSelector)
        {
            // Working on a copy leaves the caller's dictionary untouched, and removals and
            // additions apply only to the copy.
            var resultState = new Dictionary<long, MarkerToken>(currentState);

            var toDeleteIds = currentState.Select(x => x.Key).Where(x => !newState.ContainsKey(x)).ToList();

            var toAddPlayers = newState.Where(x => !currentState.ContainsKey(x.Key)).ToDictionary(x => x.Key, x => x.Value);

            var toUpdate = currentState
                .Select(x => x.Key)
                .Where(x => newState.ContainsKey(x))
                .ToDictionary(x => x, x => newState[x]);

            foreach (var deleteKey in toDeleteIds)
            {
                var marker = currentState[deleteKey];
                mapControlSystem.RemoveMarker(marker);
                resultState.Remove(deleteKey);
            }

            foreach (var createEntry in toAddPlayers)
            {
                var type = markerTypeSelector(createEntry.Key);
                var marker = mapControlSystem.AddMarker(type, createEntry.Value);
                resultState.Add(createEntry.Key, marker);
            }

            // Example: with current {1, 2} and new {2, 3}, marker 1 is removed, 3 is added, and 2
            // is moved only if its new point does not Equal marker.Position.
            foreach (var keyPair in toUpdate)
            {
                var marker = currentState[keyPair.Key];
                if (keyPair.Value.Equals(marker.Position))
                    continue;
                mapControlSystem.UpdateMarkerPosition(marker, keyPair.Value);
            }

            return resultState;
        }
    }
}
