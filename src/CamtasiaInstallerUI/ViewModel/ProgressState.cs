/*
 * Lists installer progress stages, from preparation through prerequisite runtimes and product
 * install, plus modify, repair, uninstall, cancel.
 */
namespace CamtasiaInstallerUI.ViewModel
{
    public enum ProgressState
    {
        Prepare,
        InstallDotNetDesktopRuntime,        
        InstallDotNetAspNetCoreRuntime,
        InstallWebView2,
        InstallMSVCRedist,
        InstallCamtasia,
        Modify,
        Repair,
        Uninstall,
        Cancel
    }
}
