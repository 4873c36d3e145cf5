/*
 * Holds named Color32 entries and answers lookups by name, returning one fixed fallback color for
 * any name it does not hold; subclasses fill it through AddColor and AddAlias, and its ISystem
 * hooks do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Braravex
{
    public class ColorPalette : ISystem
    {
        private readonly Color32 fallback;
        private readonly Dictionary<string, Color32> colors;

        public ColorPalette(Color32 fallback)
        {
            this.fallback = fallback;
            this.colors = new Dictionary<string, Color32>();
        }

        #region ISystem
        public void Tick() { }

        public void PostInitialize() { }

        public void Reset() { }
        #endregion

        public Color32 GetColor(string id)
        {
            if(colors.ContainsKey(id))
            {
                return colors[id];
            }
            else
            {
                return fallback;
            }
        }

        protected void AddColor(string id, Color32 color)
        {
            // Dictionary.Add throws on a duplicate key, so each id or alias can be added only
            // once.
            colors.Add(id, color);
        }

        protected void AddAlias(string alias, string target)
        {
            // A missing target is skipped silently, and the alias copies the Color32 value, so the
            // target must be added first.
            if(colors.ContainsKey(target))
            {
                Color32 color = colors[target];
                colors.Add(alias, color);
            }
        }
    }
}
