/*
 * Defines the built-in colors; unknown ids get the constructor's fallback, and the alias follows
 * Black because AddAlias skips missing targets.
 */
using UnityEngine;

namespace Braravex
{
    public class DefaultColorPalette : ColorPalette
    {
        public DefaultColorPalette() : base(new Color32(255, 0, 255, 255))
        {
            AddColor("Black", new Color32(0, 0, 0, 255));
            AddAlias("Noir", "Black");

            AddColor("BraravexGreen", new Color32(94, 166, 36, 255));
        }
    }
}
