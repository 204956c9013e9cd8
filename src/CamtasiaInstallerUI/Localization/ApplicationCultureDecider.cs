/*
 * Picks the language the installer is shown in. It checks the command line, the language of an
 * existing installation, the machine's UI language and the edition's default, in that order,
 * against the supported list. Unless the run is quiet, the language selector then lets the user
 * confirm or change that pick.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EditionConstantsCS;

namespace CamtasiaInstallerUI.Localization
{
    public class ApplicationCultureDecider
    {
        private readonly EditionConstantsWrapper _editionConstants;
        private readonly SupportedLanguageProvider _supportedLanguageProvider;
        private readonly IMachineCultureRetriever _machineCultureRetriever;
        private readonly ILanguageSelector _languageSelector;

        public ApplicationCultureDecider(EditionConstantsWrapper editionConstants, SupportedLanguageProvider supportedLanguageProvider,
            IMachineCultureRetriever machineCultureRetriever, ILanguageSelector languageSelector)
        {
            _editionConstants = editionConstants;
            _supportedLanguageProvider = supportedLanguageProvider;
            _machineCultureRetriever = machineCultureRetriever;
            _languageSelector = languageSelector;
        }

        /// <summary>
        /// A supported command-line language, else a supported installed one, else the machine's language when supported,
        /// else the edition's default. A quiet run takes it; otherwise the user is asked with it preselected, and null
        /// means no language was chosen.
        /// </summary>
        public CultureInfo DecideApplicationCulture(string commandLineLanguage, string installedLanguage, bool isQuiet)
        {
            IList<CultureInfo> supported = _supportedLanguageProvider.GetSupportedLanguages();
            CultureInfo machineCulture = _machineCultureRetriever.GetMachineCulture();
            // Command-line and installed names are matched as three-letter Windows names, ignoring
            // case. The machine culture is matched only on its two-letter ISO language, so a de-AT
            // machine matches de-DE. If nothing matches and the default is unsupported too,
            // culture is null.
            CultureInfo culture = FindByWindowsName(supported, commandLineLanguage)
                ?? FindByWindowsName(supported, installedLanguage)
                ?? supported.FirstOrDefault(c => string.Equals(c.TwoLetterISOLanguageName, machineCulture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))
                ?? FindByWindowsName(supported, _editionConstants.DefaultLanguage);

            // A quiet run shows no window, so a null culture is returned as it is.
            return isQuiet ? culture : _languageSelector.SelectLanguage(supported, culture);
        }

        private static CultureInfo FindByWindowsName(IList<CultureInfo> supported, string threeLetterWindowsName)
        {
            return supported.FirstOrDefault(c => string.Equals(c.ThreeLetterWindowsLanguageName, threeLetterWindowsName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
