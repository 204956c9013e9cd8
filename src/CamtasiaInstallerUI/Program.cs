/*
 * Runs a new bootstrapper application under the WiX managed host and returns the host's result as
 * the process exit code.
 */
using System;
using WixToolset.BootstrapperApplicationApi;

namespace CamtasiaInstallerUI
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            var application = new CamtasiaBootstrapperApplication();
            return ManagedBootstrapperApplication.Run(application);
        }
    }
}
