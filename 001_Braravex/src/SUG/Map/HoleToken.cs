/*
 * Bundles a hole's map marker and polygon areas, turns a press on the marker or a selection of any
 * area into one OnHoleSelected event carrying this token, and records past states on a stack so a
 * state change can be undone. Changing the state here does not restyle the map; callers apply the
 * new state's visuals themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braravex.Engine.Map;
using Braravex.Extensions;

namespace Braravex.SUG.Map
{
	public class HoleToken
	{
		public event Action<HoleToken> OnHoleSelected;

		public HoleState State
		{
			get
			{
				return state;
			}
		}

		public MarkerToken MarkerToken
		{
			get
			{
				return markerToken;
			}
		}

		public MapArea[] MapAreas
		{
			get
			{
				return mapAreas;
			}
		}

		private readonly MarkerToken markerToken;

		private readonly MapArea[] mapAreas;

		private Stack<HoleState> stateHistory;

		private HoleState state;

		public HoleToken(HoleState state, MarkerToken markerToken, MapArea[] mapAreas)
		{
			this.state = state;
			this.markerToken = markerToken;
			this.mapAreas = mapAreas;
			this.stateHistory = new Stack<HoleState> ();

			this.markerToken.OnPressed += HandleOnMarkerPressed;

			foreach (var mapArea in mapAreas) {
				mapArea.OnSelect += HandleOnMapAreaSelected;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[HoleToken: markerToken={0}, mapAreas={1}]", markerToken,mapAreas.ToString(","));
		}


		public void SetState(HoleState state)
		{
			stateHistory.Push (this.state);
			this.state = state;
		}

		public HoleState RevertToPreviousState()
		{
			// With no history the current state is returned unchanged, so reverting more times
			// than SetState was called leaves the state as it is.
			if (stateHistory.Count == 0) {
				return state;
			}
			var lastState = stateHistory.Pop ();
			this.state = lastState;
			return lastState;
		}


		private void HandleOnMarkerPressed(MarkerToken markerToken)
		{
			HandleOnSelect ();
		}

		private void HandleOnMapAreaSelected(MapArea mapArea)
		{
			HandleOnSelect ();
		}

		private void HandleOnSelect()
		{
			if (OnHoleSelected != null) {
				OnHoleSelected (this);
			}
		}
	}
}
