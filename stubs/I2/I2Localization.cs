// Replacement for the I2 Localization library (I2.Loc), written for this project: terms are read from
// the terms file I2Languages.json under the game's Resources ({ "TERM": { "en": "...", "zh": "..." } })
// and looked up in the current language. A term missing from the file gives null.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSource : ScriptableObject { }

    public static class LocalizationManager
    {
        public static string CurrentLanguageCode { get; set; } = "en";

        static Dictionary<string, Dictionary<string, string>> terms;

        internal static string GetTranslation(string term)
        {
            if (terms == null)
            {
                TextAsset file = Resources.Load<TextAsset>("I2Languages");
                terms = file == null ? new Dictionary<string, Dictionary<string, string>>()
                    : JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(file.text);
            }
            if (term == null || !terms.TryGetValue(term, out var translations)) return null;
            return translations.TryGetValue(CurrentLanguageCode, out string text) ? text : null;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term) { return LocalizationManager.GetTranslation(Term); }
    }
}
