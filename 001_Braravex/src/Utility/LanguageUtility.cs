using System.Collections.Generic;

namespace Braravex.Utility
{
    public static class LanguageUtility
    {
        /// <summary>
        /// The languages the game offers, each named in its own language.
        /// </summary>
        private static readonly Dictionary<string, string> LANGUAGE_NAMES = new Dictionary<string, string>
        {
            { "de", "Deutsch" },
            { "fr", "Français" },
            { "it", "Italiano" },
            { "en", "English" }
        };

        /// <summary>
        /// Gives the language's own name for a two-letter code such as "de"; false for an unknown
        /// code.
        /// </summary>
        public static bool TryParseLanguageCode(string languageCode, out string languageDescription)
        {
            languageDescription = null;
            return languageCode != null &&
                LANGUAGE_NAMES.TryGetValue(languageCode.Trim().ToLowerInvariant(), out languageDescription);
        }
    }
}
