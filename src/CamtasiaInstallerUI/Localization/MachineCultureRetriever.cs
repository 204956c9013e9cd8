using System.Globalization;

namespace CamtasiaInstallerUI.Localization
{
    public interface IMachineCultureRetriever
    {
        CultureInfo GetMachineCulture();
    }

    public class MachineCultureRetriever : IMachineCultureRetriever
    {
        /// <summary>
        /// The language of the operating system's own user interface.
        /// </summary>
        public CultureInfo GetMachineCulture()
        {
            return CultureInfo.InstalledUICulture;
        }
    }
}
