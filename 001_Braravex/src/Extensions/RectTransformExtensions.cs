/*
 * Shorthands on RectTransform that toggle its GameObject's active state, or zero both offsets so
 * the rect's edges sit on its anchors.
 */
using UnityEngine;

namespace Braravex.Extensions
{
    public static class RectTransformExtensions
    {
        public static void Show(this RectTransform rectTransform)
        {
            rectTransform.gameObject.SetActive(true);
        }

        public static void Hide(this RectTransform rectTransform)
        {
            rectTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Makes the rect fill exactly the area between its anchors.
        /// </summary>
        public static void StretchToAnchoredPosition(this RectTransform rectTransform)
        {
            // offsetMin is the lower-left corner's distance from its anchor, and offsetMax is the
            // upper-right's; zero on both removes any inset.
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }
    }
}
