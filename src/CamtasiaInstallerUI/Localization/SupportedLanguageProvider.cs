/*
 * Builds a new list of CultureInfo objects on each call, in the fixed order of the names below.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.Localization
{
    /// <summary>
    /// The languages the installer can be shown in.
    /// </summary>
    public class SupportedLanguageProvider
    {
        private static readonly string[] CultureNames = { "en-US", "de-DE", "fr-FR", "es-ES", "ja-JP" };

        public IList<CultureInfo> GetSupportedLanguages()
        {
            // GetCultureInfo returns cached, read-only instances.
            return CultureNames.Select(name => CultureInfo.GetCultureInfo(NeverTranslateClass.NeverTranslate(name))).ToList();
        }
    }
}
