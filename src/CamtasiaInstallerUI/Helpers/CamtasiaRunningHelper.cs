using System.Diagnostics;
using CamtasiaInstallerUI.DataTypes;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.Helpers
{
    public static class CamtasiaRunningHelper
    {
        /// <summary>
        /// The running applications that must be closed before setup changes the installation.
        /// </summary>
        public static BlockingApplication DetectCamtasia()
        {
            Process[] editors = Process.GetProcessesByName(NeverTranslateClass.NeverTranslate("CamtasiaStudio"));
            foreach (Process editor in editors)
            {
                editor.Dispose();
            }

            return editors.Length > 0 ? BlockingApplication.Editor : BlockingApplication.None;
        }
    }
}
