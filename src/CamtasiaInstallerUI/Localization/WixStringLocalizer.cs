/*
 * Looks up installer strings that are loaded once in the constructor. The search falls back from
 * the exact culture to related cultures and finally to the id itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.Localization
{
    public class WixStringLocalizer
    {
        private readonly IDictionary<string, IDictionary<string, string>> _stringsByCulture;

        public WixStringLocalizer(WixLocalizationStringsLoader loader)
        {
            _stringsByCulture = loader.Load();
        }

        /// <summary>
        /// The string in the culture, else in another culture of its language, else in en-US, else the id itself.
        /// </summary>
        public string Localize(string id, CultureInfo culture)
        {
            // Candidates are tried in order: the exact name, then every loaded culture of the same
            // two-letter language in dictionary order, then en-US. E.g. fr-CA with only fr-FR
            // loaded ends at fr-FR. Each key is parsed with new CultureInfo on every call.
            IEnumerable<string> cultureNames = new[] { culture.Name }
                .Concat(_stringsByCulture.Keys.Where(name => string.Equals(new CultureInfo(name).TwoLetterISOLanguageName, culture.TwoLetterISOLanguageName, System.StringComparison.OrdinalIgnoreCase)))
                .Concat(new[] { NeverTranslateClass.NeverTranslate("en-US") });
            foreach (string cultureName in cultureNames)
            {
                if (_stringsByCulture.TryGetValue(cultureName, out IDictionary<string, string> strings) && strings.TryGetValue(id, out string value))
                {
                    return value;
                }
            }

            return id;
        }
    }
}
