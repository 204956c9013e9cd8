/*
 * Tests how the installer picks its UI language, looks up localized strings and switches the
 * running culture. The decider weighs a command-line language, the installed language and the
 * machine culture against the supported list. Only the machine culture and the language prompt are
 * faked here, so both the quiet path and the interactive path can be observed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CamtasiaInstallerUI.Localization;
using EditionConstantsCS;
using Xunit;

namespace CamtasiaInstallerUI.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// Returns whatever Culture was set, so each test fixes the machine culture it needs.
        /// </summary>
        private class FixedMachineCulture : IMachineCultureRetriever
        {
            public CultureInfo Culture { get; set; }

            public CultureInfo GetMachineCulture()
            {
                return Culture;
            }
        }

        /// <summary>
        /// Preselected stays null until SelectLanguage is called. That is how the quiet-run test
        /// proves no prompt appeared. The call hands back Answer unchanged.
        /// </summary>
        private class RecordingSelector : ILanguageSelector
        {
            public CultureInfo Preselected { get; private set; }
            public CultureInfo Answer { get; set; }

            public CultureInfo SelectLanguage(IList<CultureInfo> supportedLanguages, CultureInfo preselectedLanguage)
            {
                Preselected = preselectedLanguage;
                return Answer;
            }
        }

        /// <summary>
        /// Uses the real edition constants and the real supported-language list, and fakes only the
        /// machine culture and the prompt.
        /// </summary>
        private static ApplicationCultureDecider Decider(string machineCulture, RecordingSelector selector)
        {
            return new ApplicationCultureDecider(new EditionConstantsWrapper(), new SupportedLanguageProvider(),
                new FixedMachineCulture { Culture = new CultureInfo(machineCulture) }, selector);
        }

        /// <summary>
        /// The rows show the order of precedence. A valid command-line code (DEU) beats the
        /// installed one. An unknown "xyz" is passed over and a lower-case installed "fra" still
        /// gives fr-FR. RUS is not taken, and the machine's es-MX is mapped to the supported es-ES.
        /// A machine culture of ru-RU with nothing else falls back to en-US.
        /// </summary>
        [Theory]
        [InlineData("DEU", "FRA", "ja-JP", "de-DE")]
        [InlineData("xyz", "fra", "ja-JP", "fr-FR")]
        [InlineData(null, "RUS", "es-MX", "es-ES")]
        [InlineData(null, null, "ru-RU", "en-US")]
        public void QuietRunTakesTheDecidedCultureWithoutAsking(string commandLineLanguage, string installedLanguage, string machineCulture, string expected)
        {
            var selector = new RecordingSelector();

            CultureInfo culture = Decider(machineCulture, selector).DecideApplicationCulture(commandLineLanguage, installedLanguage, true);

            Assert.Equal(expected, culture.Name);
            Assert.Null(selector.Preselected);
        }

        [Fact]
        public void InteractiveRunAsksWithTheDecidedCulturePreselected()
        {
            // A null answer, as from a cancelled prompt, is what the decider returns, not the
            // preselected culture.
            var selector = new RecordingSelector { Answer = null };

            CultureInfo culture = Decider("fr-FR", selector).DecideApplicationCulture(null, null, false);

            Assert.Equal("fr-FR", selector.Preselected.Name);
            Assert.Null(culture);
        }

        /// <summary>
        /// The de-DE and en-GB rows still get the English text, so a lookup that finds no match
        /// falls back to English. An unknown id comes back as the id itself.
        /// </summary>
        [Theory]
        [InlineData("LaunchCondition_64BitWindows", "en-US", "Setup needs a 64-bit version of Windows.")]
        [InlineData("LaunchCondition_64BitWindows", "en-GB", "Setup needs a 64-bit version of Windows.")]
        [InlineData("LaunchCondition_64BitWindows", "de-DE", "Setup needs a 64-bit version of Windows.")]
        [InlineData("UnknownString", "en-US", "UnknownString")]
        public void LocalizerFallsBackToLanguageThenEnglishThenTheId(string id, string culture, string expected)
        {
            var localizer = new WixStringLocalizer(new WixLocalizationStringsLoader());

            Assert.Equal(expected, localizer.Localize(id, new CultureInfo(culture)));
        }

        [Fact]
        public void ModifierSetsTheThreadAndResourceCulture()
        {
            var culture = new CultureInfo("de-DE");
            // The modifier also changes the process-wide default for new threads. The previous
            // culture is therefore restored in finally so it does not leak into other tests.
            CultureInfo previous = Thread.CurrentThread.CurrentUICulture;
            try
            {
                new ApplicationCultureModifier().SetApplicationCulture(culture);

                Assert.Equal(culture, Properties.Resources.Culture);
                Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture);
                Assert.Equal(culture, CultureInfo.DefaultThreadCurrentUICulture);
            }
            finally
            {
                new ApplicationCultureModifier().SetApplicationCulture(previous);
            }
        }
    }
}
