using System.Globalization;
using System.Threading;

namespace CamtasiaInstallerUI.Localization
{
    public class ApplicationCultureModifier
    {
        /// <summary>
        /// Shows the installer in the given culture: on this thread, on threads started later, and in its resources.
        /// </summary>
        public void SetApplicationCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Properties.Resources.Culture = culture;
        }
    }
}
