/*
 * Sets the background color of Cameras on this GameObject to the palette entry named by
 * colorIdentifier; ColorSetter chooses the palette and when this runs.
 */
using UnityEngine;

namespace Braravex
{
    public class CameraColorSetter : ColorSetter
    {
        public override void UpdateColor (ColorPalette palette)
        {
            Camera[] cameras = null;

            if(includeChildren)
            {
                // The true argument includes inactive children, and the result also contains this
                // GameObject's own Camera.
                cameras = gameObject.GetComponentsInChildren<Camera>(true);
            }
            else
            {
                Camera camera = gameObject.GetComponent<Camera>();

                if(camera != null)
                {
                    cameras = new Camera[] { camera };
                }
            }

            if (cameras != null)
            {
                foreach (Camera camera in cameras)
                {
                    camera.backgroundColor = palette.GetColor(colorIdentifier);
                }
            }
        }
    }
}
