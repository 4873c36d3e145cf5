/*
 * Creates, restyles and removes hole graphics on the map and tracks every live HoleToken in a set.
 * Each hole gets one marker at its center point and one polygon area per polygon, and the
 * MapAreaType of its state picks both the area type and the marker type. Methods taking a token
 * throw ArgumentNullException for null and KeyNotFoundException for a token not in the set, such
 * as one already removed. PostInitialize must run before holes are created.
 */
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.TM;
using Braravex.Unity.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Braravex.SUG.Map
{
	public class MapHoleDrawerSystem : ISystem
	{
		private MapAreaSystem mapAreaSystem;
		private MapControlSystem mapControlSystem;

		private HashSet<HoleToken> holes;

		public MapHoleDrawerSystem()
		{
			holes = new HashSet<HoleToken> ();
		}

		public void Tick()
		{
		}

		public void PostInitialize()
		{
			mapAreaSystem = Main.GetSystem<MapAreaSystem> ();
			mapControlSystem = Main.GetSystem<MapControlSystem> ();
		}

		public void Reset()
		{
			ClearAllHoles ();
		}
		
		public HoleToken CreateHole(HoleData hole, HoleState state)
		{
			if (hole == null) {
				throw new ArgumentNullException ("hole");
			}
			if (state == null) {
				throw new ArgumentNullException ("state");
			}

			var markerToken = mapControlSystem.AddMarker (state.MapAreaType.MarkerType, hole.CenterPoint);
			var mapAreas = new MapArea[hole.Polygons.Length];
			for (var i = 0; i < hole.Polygons.Length; i++) {
				// Areas are named after the hole plus polygon index, e.g. a hole named H3 with two
				// polygons yields H3_0 and H3_1.
				var mapArea = mapAreaSystem.CreatePolygonArea (hole.Polygons[i].Coordinates, state.MapAreaType, hole.Name + "_" + i);
				mapAreas [i] = mapArea;
			}
			var holeToken = new HoleToken (state, markerToken, mapAreas);
			holes.Add (holeToken);

			return holeToken;
		}

		public void RemoveHole(HoleToken token)
		{
			if (token == null) {
				throw new ArgumentNullException ("token");
			}
			if (!holes.Contains(token)) {
				throw new KeyNotFoundException ("token");
			}

			mapControlSystem.RemoveMarker (token.MarkerToken);
			foreach (var mapArea in token.MapAreas) {
				mapAreaSystem.DeleteArea (mapArea);
			}
			holes.Remove (token);
		}

		public void UpdateHoleState(HoleToken token, HoleState state)
		{
			if (token == null) {
				throw new ArgumentNullException ("token");
			}
			if (!holes.Contains(token)) {
				throw new KeyNotFoundException ("token");
			}

			// The token records the previous state before the marker and areas are restyled, so
			// RevertHoleState can undo this call.
			token.SetState (state);
			var markerToken = token.MarkerToken;
			mapControlSystem.UpdateMarkerType (markerToken, state.MapAreaType.MarkerType);
			foreach (var mapArea in token.MapAreas) {
				mapAreaSystem.UpdateAreaType (mapArea, state.MapAreaType);
			}
		}

		public void RevertHoleState(HoleToken token)
		{
			if (token == null) {
				throw new ArgumentNullException ("token");
			}
			if (!holes.Contains(token)) {
				throw new KeyNotFoundException ("token");
			}

			// If the token has no history, its current state is reapplied.
			var oldState = token.RevertToPreviousState ();
			var markerToken = token.MarkerToken;

			mapControlSystem.UpdateMarkerType (markerToken, oldState.MapAreaType.MarkerType);
			foreach (var mapArea in token.MapAreas) {
				mapAreaSystem.UpdateAreaType (mapArea, oldState.MapAreaType);
			}
		}

		private void ClearAllHoles()
		{
			// Iterates over a copy because RemoveHole removes from the set, and changing a HashSet
			// while enumerating it throws.
			foreach (var hole in holes.ToArray ()) {
				RemoveHole (hole);
			}
			holes.Clear ();
		}
	}
}
