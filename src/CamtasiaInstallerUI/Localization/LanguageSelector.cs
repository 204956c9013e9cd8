using System.Collections.Generic;
using System.Globalization;

namespace CamtasiaInstallerUI.Localization
{
    public interface ILanguageSelector
    {
        CultureInfo SelectLanguage(IList<CultureInfo> supportedLanguages, CultureInfo preselectedLanguage);
    }

    public class LanguageSelector : ILanguageSelector
    {
        private readonly ApplicationCultureModifier _cultureModifier;

        public LanguageSelector(ApplicationCultureModifier cultureModifier)
        {
            _cultureModifier = cultureModifier;
        }

        /// <summary>
        /// Asks the user for a language, with the window shown in the preselected one; null when the window is dismissed.
        /// </summary>
        public CultureInfo SelectLanguage(IList<CultureInfo> supportedLanguages, CultureInfo preselectedLanguage)
        {
            _cultureModifier.SetApplicationCulture(preselectedLanguage);
            var window = new Windows.LanguageWindow(supportedLanguages, preselectedLanguage);
            return window.ShowDialog() == true ? window.SelectedLanguage : null;
        }
    }
}
