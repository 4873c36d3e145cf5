using UnityEngine;
using UnityEngine.UI;

namespace DorlaVio.STUUI.Flexible
{
    /// <summary>
    /// One pairing of a template's component (source) with a skinned component (target);
    /// childLevel is the depth below the skinned object.
    /// </summary>
    public class Comp2Comp
    {
        public Component source;
        public Component target;
        public int childLevel;

        /// <summary>
        /// The components whose style is copied: graphics (colour), with the sprite of images and
        /// the font, size and alignment of texts.
        /// </summary>
        public static bool IsSupportedType(Component component)
        {
            return component is Graphic;
        }

        /// <summary>
        /// Copies the source's style onto the target; false when either has been destroyed.
        /// </summary>
        public bool ApplySourceToTarget()
        {
            if (source == null || target == null)
            {
                return false;
            }

            var flexible = source as FlexibleComponent;
            if (flexible != null)
            {
                flexible.ApplyTo(target);
                return true;
            }

            var sourceGraphic = source as Graphic;
            var targetGraphic = target as Graphic;
            if (sourceGraphic != null && targetGraphic != null)
            {
                targetGraphic.color = sourceGraphic.color;
            }

            var sourceImage = source as Image;
            var targetImage = target as Image;
            if (sourceImage != null && targetImage != null)
            {
                targetImage.sprite = sourceImage.sprite;
                targetImage.preserveAspect = sourceImage.preserveAspect;
            }

            var sourceText = source as Text;
            var targetText = target as Text;
            if (sourceText != null && targetText != null)
            {
                targetText.font = sourceText.font;
                targetText.fontSize = sourceText.fontSize;
                targetText.alignment = sourceText.alignment;
            }
            return true;
        }
    }
}
