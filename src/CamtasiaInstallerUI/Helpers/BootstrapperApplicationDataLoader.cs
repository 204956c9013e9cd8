/*
 * Reads the bundle data file in the running application's base folder into a
 * BootstrapperApplicationData. It takes the product code and installed size of the bundle's MSI
 * package, plus every launch condition with its message id. Elements are matched by local name
 * within the v4 bootstrapper data namespace, and elements outside it are ignored.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CamtasiaInstallerUI.DataTypes;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.Helpers
{
    public static class BootstrapperApplicationDataLoader
    {
        private static readonly XNamespace DataNamespace = NeverTranslateClass.NeverTranslate("http://wixtoolset.org/schemas/v4/BootstrapperApplicationData");

        /// <summary>
        /// Reads the bundle's BootstrapperApplicationData.xml in the application folder.
        /// </summary>
        public static BootstrapperApplicationData Load()
        {
            string folder = System.AppDomain.CurrentDomain.BaseDirectory;
            XElement root = XDocument.Load(Path.Combine(folder, NeverTranslateClass.NeverTranslate("BootstrapperApplicationData.xml"))).Root;

            // The main package is the one MSI of the bundle.
            XElement msiPackage = root.Elements(DataNamespace + "WixPackageProperties")
                .First(p => string.Equals((string)p.Attribute("PackageType"), NeverTranslateClass.NeverTranslate("Msi"), System.StringComparison.Ordinal));
            // When no package has PackageType exactly "Msi" (ordinal, case-sensitive), First above
            // throws InvalidOperationException. A missing InstalledSize becomes 0 through the
            // nullable cast, and a missing ProductCode gives null.
            var data = new BootstrapperApplicationData((string)msiPackage.Attribute("ProductCode"), (long?)msiPackage.Attribute("InstalledSize") ?? 0);

            foreach (XElement condition in root.Elements(DataNamespace + "WixBalCondition"))
            {
                data.LaunchConditions.Add(new BalCondition { Condition = (string)condition.Attribute("Condition"), Message = (string)condition.Attribute("Message") });
            }

            return data;
        }
    }
}
