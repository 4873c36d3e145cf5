/*
 * Base for table rows built from a prefab. It sets the background either from an override colour
 * or by alternating with the row index, and turns every row text white when the background is dark
 * grey.
 */
using System.Linq;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI
{
	public class BaseTableEntryWidget : UIWidget
	{
		public static readonly Color BACKGROUND_GREY = new Color(0.5f, 0.5f, 0.5f, 0.25f);
		public static readonly Color BACKGROUND_DARK_GREY = new Color(0.2f, 0.2f, 0.2f, 0.5f);
		public static readonly Color BACKGROUND_ALPHA = new Color(0f, 0f, 0f, 0f);

		private Color backgroundColor;

		public BaseTableEntryWidget(string prefabPath, int rowIndex, bool useColorOverride = false, Color colorOverride = new Color())
			: base(prefabPath)
		{
			if (useColorOverride) {
				backgroundColor = colorOverride;
			} else {
				// Row 0 gives (0+1)%2 = 1, so grey; row 1 gives 0, so fully clear. Even indexes
				// are grey and odd ones clear.
				backgroundColor = (rowIndex + 1) % 2 == 0 ? BACKGROUND_ALPHA : BACKGROUND_GREY;
			}

			var bg = Root.FindComponent<Image>("ImgBackground");
			bg.color = backgroundColor;

			// Alternation never yields dark grey, so only an override can turn the labels white.
			if (backgroundColor == BACKGROUND_DARK_GREY) {
				UpdateLabelColor(Color.white);
			}
		}

		protected void UpdateLabelColor(Color color)
		{
			var rootTexts = Root.GetComponents<Text>();

			// Unity's GetComponentsInChildren also returns the root's own components, so root
			// texts can appear twice in allText; each just gets the same colour again.
			var childTexts = Root.GetComponentsInChildren<Text>();

			System.Collections.Generic.IEnumerable<Text> allText = null;

			// Lot ot iffery here so that we don't run into any nullpointers.
			if (rootTexts != null) {
				if (childTexts != null) {
					allText = rootTexts.Concat(childTexts);
				} else {
					allText = rootTexts;
				}
			} else {
				allText = childTexts;
			}

			if (allText == null) {
				return;
			}

			foreach (var text in allText) {
				text.color = color;
			}
		}
	}
}
