using System;
using System.Collections.Generic;
using DeadlyRun.Core.Resources;

namespace DeadlyRun
{
    /// <summary>
    /// Texts by key in the current language, from Resources/Localization/l10n.json (language name, then key).
    /// </summary>
    public static class L10n
    {
        private static Dictionary<Language, Dictionary<string, string>> texts;

        public static IList<Language> Languages { get; } = Array.AsReadOnly((Language[])Enum.GetValues(typeof(Language)));

        public static Language CurrentLanguage { get; set; } = Language.English;

        /// <summary>
        /// The current language's text for the key, or null when it has none.
        /// </summary>
        public static string Localize(string key)
        {
            if (texts == null)
            {
                texts = JsonResource.Load<Dictionary<Language, Dictionary<string, string>>>("Localization/l10n");
            }

            return key != null && texts.TryGetValue(CurrentLanguage, out var table) && table.TryGetValue(key, out var text)
                ? text
                : null;
        }
    }
}
