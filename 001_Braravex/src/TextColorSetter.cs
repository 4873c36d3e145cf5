/*
 * Colors Text components from a palette entry, using the includeChildren and colorIdentifier
 * fields inherited from ColorSetter.
 */
namespace Braravex
{
	/// <summary>
	/// Component to set all TextObjects coloring based on the current color palette.
	/// </summary>
    public class TextColorSetter : ColorSetter
    {
        public override void UpdateColor(ColorPalette palette)
        {
            UnityEngine.UI.Text[] textComponents = null;
            // With includeChildren it colors every Text on this object and its children, inactive
            // ones included; otherwise only a Text on this object, and nothing when there is none.
            if (includeChildren)
            {
                textComponents = gameObject.GetComponentsInChildren<UnityEngine.UI.Text>(true);
            }
            else
            {
                var text = gameObject.GetComponent<UnityEngine.UI.Text>();
                if (text != null)
                {
                    textComponents = new UnityEngine.UI.Text[] { text };
                }
            }

            if (textComponents != null)
            {
                foreach (var textComponent in textComponents)
                {
                    textComponent.color = palette.GetColor(colorIdentifier);
                }
            }
        }
    }
}
