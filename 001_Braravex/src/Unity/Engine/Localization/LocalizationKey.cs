/*
 * Wraps one I2 Localization term, or a numbered family of terms, and turns it into display text.
 * GetTranslation picks the term, looks it up in LocalizationManager and fills in nested
 * placeholder keys recursively. It returns "NOT_TRANSLATED" when the term is unknown. Implicit
 * conversions let plain strings act as keys and keys act as translated strings. SetLanguage
 * switches the global language and falls back to English.
 */
using UnityEngine;
using I2.Loc;
using Braravex.Extensions;

namespace Braravex.Unity.Engine.Localization
{
    public class LocalizationKey
    {
        private const string PLACEHOLDER = "NOT_TRANSLATED";
        private const string DEFAULT_LANGUAGE_CODE = "en";

        private readonly string key;
        private readonly string[] keys;
        private readonly LocalizationKey[] placeholders;

        /// <summary>
        /// Builds keys numbered from 1; for example, the prefix "hint_" with count 3 gives
        /// "hint_1", "hint_2" and "hint_3". The single key stays null, so Key returns null.
        /// </summary>
        public LocalizationKey(string keyPrefix, int count, LocalizationKey[] placeholders = null) 
        {
            this.keys = new string[count];
            this.placeholders = placeholders;
            for (var i = 0; i < count; i++) 
            {
                this.keys[i] = keyPrefix + (i + 1).ToString();
            }
        }

        public LocalizationKey(string key, LocalizationKey[] placeholders = null) 
        {
            this.key = key;
            this.placeholders = placeholders;
        }

        public string Key
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        /// If the code maps to no language, including the default empty string, the language for
        /// "en" is set instead.
        /// </summary>
        public static void SetLanguage(string languageCode = "") 
        {
            Debug.Log("SetLanguage@LocalizationKey: " + languageCode);
            var language = LocalizationManager.GetLanguageFromCode(languageCode);
            if (string.IsNullOrEmpty(language)) {
                language = LocalizationManager.GetLanguageFromCode(LocalizationKey.DEFAULT_LANGUAGE_CODE);
            }
            LocalizationManager.CurrentLanguage = language;
            Debug.Log("<color=green>I2Language: " + LocalizationManager.CurrentLanguage + " / " + LocalizationManager.CurrentLanguageCode + "</color>");
        }

        public string GetTranslation() 
        {
            var key = this.key;
            if (this.keys != null) 
            {
                // Chosen on every call by the Random extension, so repeated calls can return
                // different texts.
                key = this.keys.Random();
            }
            var translation = string.Empty;
            if (LocalizationManager.TryGetTermTranslation(key, out translation)) 
            {
                if (this.placeholders != null) 
                {
                    foreach (var placeholder in this.placeholders) 
                    {
                        // Placeholders are applied in array order, each one translated first and
                        // then used as the only format argument of the text so far; braces in the
                        // text that are not format items make string.Format throw.
                        translation = string.Format(translation, placeholder.GetTranslation());
                    }
                }

                // A known term with an empty translation is returned as the empty string, not as
                // the placeholder.
                if (string.IsNullOrEmpty(translation))
                {
                    Debug.LogWarning("Translation for requested Term not found: " + key + ", LanguageCode=" + LocalizationManager.CurrentLanguageCode + ", Language=" + LocalizationManager.CurrentLanguage);
                }

                return translation;
            }
            else 
            {
                Debug.LogWarning("Key for requested Term not found: " + key + ", LanguageCode=" + LocalizationManager.CurrentLanguageCode + ", Language=" + LocalizationManager.CurrentLanguage);
                return LocalizationKey.PLACEHOLDER;
            }
        }

        /// <summary>
        /// Translates again on every conversion, and converting a null key throws because
        /// GetTranslation is called on it.
        /// </summary>
        public static implicit operator string(LocalizationKey key) 
        {
            return key.GetTranslation();
        }

        public static implicit operator LocalizationKey(string key) 
        {
            return new LocalizationKey(key);
        }
    }
}
