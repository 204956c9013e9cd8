/*
 * Tests the installer's helpers: reading the bundle data, normalizing and comparing versions,
 * turning engine error hints and dialog answers into buttons and results, building error text, and
 * escaping redirect links. Each test builds or calls one helper and compares its output with
 * literal expected values, so the tests share no state and can run in any order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CamtasiaInstallerUI.Helpers;
using WixToolset.BootstrapperApplicationApi;
using Xunit;

namespace CamtasiaInstallerUI.Tests
{
    public class HelperTests
    {
        [Fact]
        public void LoaderReadsTheMainPackageAndLaunchConditionsOfTheBundleData()
        {
            // Load takes no argument. The assertions pin the main package's product code, a size
            // of 1610612736 bytes (1.5 × 1024³), and exactly one launch condition whose message is
            // a localization id rather than finished text.
            var data = BootstrapperApplicationDataLoader.Load();

            Assert.Equal("{7C0A6C1E-2D4B-4F0E-9A51-3B8E6F2D9C47}", data.GetMSIProductCode());
            Assert.Equal(1610612736L, data.GetInstallationSize());
            var condition = Assert.Single(data.LaunchConditions);
            Assert.Equal("VersionNT64", condition.Condition);
            Assert.Equal("LaunchCondition_64BitWindows", condition.Message);
        }

        /// <summary>
        /// The rows show the rules: "v27.0.1-beta" loses the leading v and the "-beta" label, then
        /// three parts are padded with one ".0". "V27.1+build.7" shows that an upper-case V and a
        /// "+" label are dropped too, with two zero parts added. A full four-part version passes
        /// through unchanged.
        /// </summary>
        [Theory]
        [InlineData("v27.0.1-beta", "27.0.1.0")]
        [InlineData("V27.1+build.7", "27.1.0.0")]
        [InlineData("27.0.1.5", "27.0.1.5")]
        public void NormalizeVersionDropsPrefixAndLabelsAndPadsToFourParts(string version, string expected)
        {
            Assert.Equal(expected, UpgradeUtil.NormalizeVersion(version));
        }

        [Theory]
        [InlineData("27.0.1.100", "27.0.1.200", true, false)]
        [InlineData("27.0.1", "27.0.1.5", true, false)]
        [InlineData("27.0.1", "27.0.1.0", false, false)]
        [InlineData("27.1.0.0", "27.0.5.9", false, true)]
        [InlineData("27.0.5.9", "27.1.0.0", false, false)]
        public void UpgradeUtilTellsSilentReleasesAndDowngrades(string installed, string current, bool silent, bool downgrade)
        {
            Assert.Equal(silent, UpgradeUtil.IsSilentRelease(new Version(installed), new Version(current)));
            Assert.Equal(downgrade, UpgradeUtil.IsDowngrade(new Version(installed), new Version(current)));
        }

        /// <summary>
        /// The buttons come from the hint's low bits. 0x35 still gives RetryCancel because its
        /// higher bits are dropped, leaving 5, the same value as MessageBoxButtons.RetryCancel.
        /// </summary>
        [Theory]
        [InlineData(0x0, MessageBoxButtons.OK)]
        [InlineData(0x1, MessageBoxButtons.OKCancel)]
        [InlineData(0x2, MessageBoxButtons.AbortRetryIgnore)]
        [InlineData(0x3, MessageBoxButtons.YesNoCancel)]
        [InlineData(0x4, MessageBoxButtons.YesNo)]
        [InlineData(0x35, MessageBoxButtons.RetryCancel)]
        public void UIHintLowBitsNameTheButtons(int uiHint, MessageBoxButtons expected)
        {
            Assert.Equal(expected, new ErrorMessageRetriever().GetMessageBoxButtonsForUIHint(uiHint));
        }

        [Fact]
        public void ErrorMessageFallsBackToSystemTextAndAppendsData()
        {
            var retriever = new ErrorMessageRetriever();

            // Non-empty engine text is returned as it is, even when the data list is null.
            Assert.Equal("Engine text", retriever.GetErrorMessageForErrorCode(1603, "Engine text", null));
            // With empty engine text, the Windows message for the code (5 here) is used, and each
            // data entry follows on its own line. The trailing empty entry adds no extra newline.
            string expected = new Win32Exception(5).Message + Environment.NewLine + "C:\\file.txt";
            Assert.Equal(expected, retriever.GetErrorMessageForErrorCode(5, string.Empty, new[] { "C:\\file.txt", "" }));
        }

        /// <summary>
        /// Every WinForms answer maps to the engine Result of the same name, and None stays None.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.OK, Result.Ok)]
        [InlineData(DialogResult.Cancel, Result.Cancel)]
        [InlineData(DialogResult.Abort, Result.Abort)]
        [InlineData(DialogResult.Retry, Result.Retry)]
        [InlineData(DialogResult.Ignore, Result.Ignore)]
        [InlineData(DialogResult.Yes, Result.Yes)]
        [InlineData(DialogResult.No, Result.No)]
        [InlineData(DialogResult.None, Result.None)]
        public void DialogResultsMapToEngineResults(DialogResult dialogResult, Result expected)
        {
            Assert.Equal(expected, new ErrorMessageRetriever().GetWixResultForDialogResult(dialogResult));
        }

        [Fact]
        public void RedirectUriEscapesEachValue()
        {
            // Each value is escaped on its own: the space becomes %20, "&" becomes %26 and "+"
            // becomes %2B. Because of this, the values cannot break the target, lang, product and
            // ver query pairs, which keep their argument order.
            string uri = CamtasiaRedirects.RedirectHelper.FormRedirectUri("net install", "ENU", "a&b", "27.0.1+2");

            Assert.Equal(CamtasiaRedirects.RedirectDefines.RedirectBaseUrl + "?target=net%20install&lang=ENU&product=a%26b&ver=27.0.1%2B2", uri);
        }
    }
}
