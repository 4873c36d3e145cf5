// Stand-in for the I2 Localization asset (namespace I2.Loc): not the vendor's code; only what the game calls.
// Languages and terms come from the table "I2Languages" in the game's Resources folder (a CSV text asset):
// a header "Key,English [en],German [de],..." (one column per language, its name and code), then one row per term.
// The chosen language is kept in a small file beside the saved data, as the plug-in keeps it in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string TABLE_RESOURCE = "I2Languages";
        private const string SAVED_LANGUAGE_FILE = "I2Language.txt";

        private static List<string> languageNames;
        private static List<string> languageCodes;
        private static Dictionary<string, string[]> terms;
        private static int current = -1;
        private static string savedLanguageFolder;

        /// <summary>The current language by name; the saved one, else the table's first. Unknown names are ignored.</summary>
        public static string CurrentLanguage
        {
            get { Load(); return current < 0 ? string.Empty : languageNames[current]; }
            set { Load(); Select(languageNames.IndexOf(value)); }
        }

        /// <summary>The current language by code, e.g. "en".</summary>
        public static string CurrentLanguageCode
        {
            get { Load(); return current < 0 ? string.Empty : languageCodes[current]; }
        }

        /// <summary>The name of the language with this code (in any case), or null.</summary>
        public static string GetLanguageFromCode(string code)
        {
            Load();
            int index = languageCodes.FindIndex(c => string.Equals(c, code, StringComparison.OrdinalIgnoreCase));
            return index < 0 ? null : languageNames[index];
        }

        /// <summary>True when the table holds the term; translation is its text in the current language (may be empty).</summary>
        public static bool TryGetTermTranslation(string Term, out string Translation)
        {
            Load();
            Translation = null;
            string[] row;
            if (Term == null || current < 0 || !terms.TryGetValue(Term, out row))
            {
                return false;
            }
            Translation = current < row.Length ? row[current] : string.Empty;
            return true;
        }

        private static void Select(int index)
        {
            if (index < 0 || index == current)
            {
                return;
            }
            current = index;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, SAVED_LANGUAGE_FILE), languageNames[index]);
            // Shown texts follow the new language.
            foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>())
            {
                localize.OnLocalize();
            }
        }

        private static void Load()
        {
            if (terms == null)
            {
                LoadTable();
            }
            // A start with another data folder (a new start in the tests) reads that folder's saved language.
            if (savedLanguageFolder != Application.persistentDataPath)
            {
                savedLanguageFolder = Application.persistentDataPath;
                string saved = Path.Combine(savedLanguageFolder, SAVED_LANGUAGE_FILE);
                int index = File.Exists(saved) ? languageNames.IndexOf(File.ReadAllText(saved).Trim()) : -1;
                current = index >= 0 ? index : (languageNames.Count > 0 ? 0 : -1);
            }
        }

        private static void LoadTable()
        {
            languageNames = new List<string>();
            languageCodes = new List<string>();
            terms = new Dictionary<string, string[]>();
            TextAsset table = Resources.Load<TextAsset>(TABLE_RESOURCE);
            if (table == null)
            {
                Debug.LogError("I2 Localization: the table Resources/" + TABLE_RESOURCE + " is missing");
                return;
            }
            List<List<string>> rows = ParseCsv(table.text);
            if (rows.Count == 0)
            {
                return;
            }
            // Header cells after the key column read "Name [code]".
            foreach (string cell in rows[0].GetRange(1, rows[0].Count - 1))
            {
                int open = cell.LastIndexOf('[');
                int close = cell.LastIndexOf(']');
                bool hasCode = open >= 0 && close > open;
                languageNames.Add(hasCode ? cell.Substring(0, open).Trim() : cell.Trim());
                languageCodes.Add(hasCode ? cell.Substring(open + 1, close - open - 1).Trim() : string.Empty);
            }
            for (int i = 1; i < rows.Count; i++)
            {
                List<string> row = rows[i];
                if (row[0].Length > 0)
                {
                    terms[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
                }
            }
        }

        /// <summary>Splits CSV text into rows of cells; quoted cells may hold commas, line breaks and doubled quotes.</summary>
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Length = 0;
                    if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                    row = new List<string>();
                }
                else cell.Append(c);
            }
            row.Add(cell.ToString());
            if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
            return rows;
        }
    }
}
