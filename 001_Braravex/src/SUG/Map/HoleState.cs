/*
 * Defines a closed set of hole display states, each pairing a MapAreaType with whether the hole
 * can be selected; the private constructor means only the six static instances exist, so states
 * compare by reference. Only OPEN and FINAL_OPEN are selectable.
 */
using UnityEngine;

namespace Braravex.SUG.Map
{
	public sealed class HoleState
	{
		public static readonly HoleState OPEN = new HoleState(MapAreaType.TM_HOLE_INCOMPLETE, true);
		public static readonly HoleState COMPLETED = new HoleState(MapAreaType.TM_HOLE_COMPLETE, false);
		public static readonly HoleState SELECTED = new HoleState(MapAreaType.TM_HOLE_HIGHLIGHTED, false);

		public static readonly HoleState FINAL_OPEN = new HoleState(MapAreaType.TM_HOLE_FINAL_INCOMPLETE, true);
		public static readonly HoleState FINAL_COMPLETED = new HoleState(MapAreaType.TM_HOLE_FINAL_COMPLETE, false);
		public static readonly HoleState FINAL_SELECTED = new HoleState(MapAreaType.TM_HOLE_FINAL_HIGHLIGHTED, false);

      

		public MapAreaType MapAreaType
		{
			get
			{
				return mapAreaType;
			}
		}

		public bool IsSelectable
		{ 
			get
			{
				return isSelectable;
			} 
		}

		private readonly MapAreaType mapAreaType;

		private readonly bool isSelectable;

		private HoleState(MapAreaType mapAreaType, bool isSelectable)
		{
			this.mapAreaType = mapAreaType;
			this.isSelectable = isSelectable;
		}
	}
}
