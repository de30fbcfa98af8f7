// Stand-in for I2 Localization's LocalizationManager: translations looked up in the terms of the
// loaded language sources. No language source ships, so every lookup misses.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";

        /// <summary>The terms of the loaded language sources: term, then language, then translation.</summary>
        public static readonly Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();

        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthAtRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Translation = null;
            return Term != null && Terms.TryGetValue(Term, out Dictionary<string, string> languages)
                && languages.TryGetValue(overrideLanguage ?? CurrentLanguage, out Translation);
        }
    }
}
