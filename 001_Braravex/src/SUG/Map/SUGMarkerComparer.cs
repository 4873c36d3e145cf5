using System.Collections.Generic;

namespace Braravex.SUG.Map
{
	/// <summary>
	/// Orders markers by layer (higher first), then by their vertical screen position
	/// </summary>
	public class SUGMarkerComparer : IComparer<OnlineMapsMarker>
	{
		private static OnlineMapsControlBase Control
		{
			get { return OnlineMaps.instance.control; }
		}
		
		/// <summary>
		/// Both markers must carry a boxed int layer in customData. Any other value makes the
		/// unboxing cast throw.
		/// </summary>
		public int Compare(OnlineMapsMarker m1, OnlineMapsMarker m2)
		{
			int layer1 = (int)m1.customData;
			int layer2 = (int)m2.customData;
			
			// Within one layer, a marker with a smaller screen y comes first.
			if (layer1 == layer2)
			{
				float y1 = Control.GetScreenPosition(m1.position).y;
				float y2 = Control.GetScreenPosition(m2.position).y;
				if (y1 == y2)
				{
					return 0;
				}
				return y1 < y2 ? -1 : 1;
			}
			// Layers compare in descending order, so the higher layer sorts first.
			return layer1 > layer2 ? -1 : 1;
		}
	}
}
