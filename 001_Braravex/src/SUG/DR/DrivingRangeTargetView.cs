/*
 * Pairs a target's map circle with its hole marker and merges the area's OnSelect and the marker's
 * OnPressed into one OnPressed event that passes this view, so a press on either one selects the
 * same target.
 */
using System;
using Braravex.SUG.Map;

namespace Braravex.SUG.DR
{
	public class DrivingRangeTargetView
	{
		private readonly MapArea mapArea;
		private readonly MarkerToken markerToken;

		public event Action<DrivingRangeTargetView> OnPressed;

		public MapArea MapArea { get { return mapArea; } }
		public MarkerToken MarkerToken { get { return markerToken; } }

		public DrivingRangeTargetView(MapArea mapArea, MarkerToken markerToken)
		{
			this.mapArea = mapArea;
			this.markerToken = markerToken;

			// Both lambdas ignore their argument, so subscribers cannot tell whether the area or
			// the marker was pressed.
			this.mapArea.OnSelect += (obj) => { HandleOnPressed(); };
			this.markerToken.OnPressed += (obj) => { HandleOnPressed(); };
		}

		private void HandleOnPressed()
		{
			if( OnPressed != null ) {
				OnPressed.Invoke(this);
			}
		}
	}
}
