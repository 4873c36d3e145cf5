/*
 * Sets the color of UI Images to the palette entry named by colorIdentifier, on this object only
 * or, with includeChildren, on it and every child including inactive ones; if no Image is found,
 * nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Braravex
{
    public class ImageColorSetter : ColorSetter
    {
        public override void UpdateColor(ColorPalette palette)
        {
            Image[] images = null;

            if (includeChildren)
            {
                images = gameObject.GetComponentsInChildren<Image>(true);
            }
            else
            {
                Image image = gameObject.GetComponent<Image>();

                if (image != null)
                {
                    images = new Image[] { image };
                }
            }

            if (images != null)
            {
                foreach (Image image in images)
                {
                    image.color = palette.GetColor(colorIdentifier);
                }
            }
        }
    }
}
