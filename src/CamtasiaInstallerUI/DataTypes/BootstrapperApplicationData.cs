using System.Collections.Generic;

namespace CamtasiaInstallerUI.DataTypes
{
    /// <summary>
    /// What the bundle's build writes for the bootstrapper application: its launch conditions and the main package.
    /// </summary>
    public class BootstrapperApplicationData
    {
        private readonly string _msiProductCode;
        private readonly long _installationSize;

        public BootstrapperApplicationData(string msiProductCode, long installationSize)
        {
            _msiProductCode = msiProductCode;
            _installationSize = installationSize;
        }

        public IList<BalCondition> LaunchConditions { get; } = new List<BalCondition>();

        public string GetMSIProductCode()
        {
            return _msiProductCode;
        }

        public long GetInstallationSize()
        {
            return _installationSize;
        }
    }
}
