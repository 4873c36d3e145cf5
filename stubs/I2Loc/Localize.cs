// Stand-in for the I2 Localization asset (namespace I2.Loc): not the vendor's code; only what the game calls.
// Localize shows its term's translation in the Text component on the same object.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        private string term;

        public string Term
        {
            get { return this.term; }
            set { this.SetTerm(value); }
        }

        public void SetTerm(string primary)
        {
            this.term = primary;
            this.OnLocalize();
        }

        /// <summary>The secondary term names a font in I2; there are no fonts to switch here.</summary>
        public void SetTerm(string primary, string secondary)
        {
            this.SetTerm(primary);
        }

        private void OnEnable()
        {
            this.OnLocalize();
        }

        /// <summary>Applies the translation in the current language; an unknown or empty term leaves the text as it is.</summary>
        public void OnLocalize()
        {
            string translation;
            if (string.IsNullOrEmpty(this.term) || !LocalizationManager.TryGetTermTranslation(this.term, out translation) || string.IsNullOrEmpty(translation))
            {
                return;
            }
            Text text = this.GetComponent<Text>();
            if (text != null)
            {
                text.text = translation;
            }
        }
    }
}
