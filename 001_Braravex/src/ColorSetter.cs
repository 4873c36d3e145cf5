/*
 * Base component that recolors its object through UpdateColor: OnValidate in the editor uses a
 * static default palette shared by all setters, while Start prefers the palette system found
 * through Main and falls back to that default when there is no controller or no palette.
 */
using UnityEngine;

namespace Braravex
{
    public abstract class ColorSetter : MonoBehaviour
    {
        protected static ColorPalette defaultColorPalette = new DefaultColorPalette();

        public string colorIdentifier;
        public bool includeChildren;

        public abstract void UpdateColor(ColorPalette palette);

        public void OnValidate()
        {
            UpdateColor(defaultColorPalette);
        }

        private void Start()
        {
            UpdateColor(GetPalette());
        }

        private ColorPalette GetPalette()
        {
            if(Main.Controller == null)
            {
                return defaultColorPalette;
            }

            ColorPalette cp;
            Main.TryGetSystem(out cp);

            if(cp != null)
                return cp;

            return defaultColorPalette;
        }
    }
}
