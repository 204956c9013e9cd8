using System.Globalization;
using System.Resources;

namespace CamtasiaInstallerUI.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx; kept by hand and committed so the XAML pass sees it.
    /// </summary>
    public class Resources
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("CamtasiaInstallerUI.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string InstallAlreadyInProgress => ResourceManager.GetString("InstallAlreadyInProgress", Culture);
        public static string ErrorMessageDialog_ErrorTextBlock => ResourceManager.GetString("ErrorMessageDialog_ErrorTextBlock", Culture);
        public static string ErrorMessageDialog_GenericErrorTextBlock => ResourceManager.GetString("ErrorMessageDialog_GenericErrorTextBlock", Culture);
        public static string ErrorMessageDialog_GeneralError => ResourceManager.GetString("ErrorMessageDialog_GeneralError", Culture);
        public static string ErrorMessageDialog_UninstallRequiredTextBlock => ResourceManager.GetString("ErrorMessageDialog_UninstallRequiredTextBlock", Culture);
        public static string ErrorMessageDialog_Downgrade => ResourceManager.GetString("ErrorMessageDialog_Downgrade", Culture);
        public static string ErrorMessageDialog_WebView2InstallFailed => ResourceManager.GetString("ErrorMessageDialog_WebView2InstallFailed", Culture);
        public static string ErrorMessageDialog_MSVCRedistInstallFailed => ResourceManager.GetString("ErrorMessageDialog_MSVCRedistInstallFailed", Culture);
        public static string ErrorMessageDialog_DotNetDesktopRuntimeInstallFailed => ResourceManager.GetString("ErrorMessageDialog_DotNetDesktopRuntimeInstallFailed", Culture);
        public static string ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallFailed => ResourceManager.GetString("ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallFailed", Culture);
        public static string ErrorMessageDialog_DotNetDesktopRuntimeInstallNotAvailable => ResourceManager.GetString("ErrorMessageDialog_DotNetDesktopRuntimeInstallNotAvailable", Culture);
        public static string ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallNotAvailable => ResourceManager.GetString("ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallNotAvailable", Culture);
        public static string ErrorMessageDialog_OriginalSourceMissing => ResourceManager.GetString("ErrorMessageDialog_OriginalSourceMissing", Culture);
        public static string Window_Title => ResourceManager.GetString("Window_Title", Culture);
        public static string Initializing_Text => ResourceManager.GetString("Initializing_Text", Culture);
        public static string Install_Folder => ResourceManager.GetString("Install_Folder", Culture);
        public static string Install_DesktopShortcut => ResourceManager.GetString("Install_DesktopShortcut", Culture);
        public static string Install_StartWhenDone => ResourceManager.GetString("Install_StartWhenDone", Culture);
        public static string Install_PowerPointAddIn => ResourceManager.GetString("Install_PowerPointAddIn", Culture);
        public static string Install_SpaceNeeded => ResourceManager.GetString("Install_SpaceNeeded", Culture);
        public static string Change_Text => ResourceManager.GetString("Change_Text", Culture);
        public static string Uninstall_KeepUserData => ResourceManager.GetString("Uninstall_KeepUserData", Culture);
        public static string Uninstall_DeleteUserData => ResourceManager.GetString("Uninstall_DeleteUserData", Culture);
        public static string Uninstalled_Text => ResourceManager.GetString("Uninstalled_Text", Culture);
        public static string ErrorMessage_LogFile => ResourceManager.GetString("ErrorMessage_LogFile", Culture);
        public static string CSIsRunning_Text => ResourceManager.GetString("CSIsRunning_Text", Culture);
        public static string Restart_Text => ResourceManager.GetString("Restart_Text", Culture);
        public static string Cancel_Text => ResourceManager.GetString("Cancel_Text", Culture);
        public static string FilesInUse_Text => ResourceManager.GetString("FilesInUse_Text", Culture);
        public static string FilesInUse_Try => ResourceManager.GetString("FilesInUse_Try", Culture);
        public static string FilesInUse_Continue => ResourceManager.GetString("FilesInUse_Continue", Culture);
        public static string Language_Text => ResourceManager.GetString("Language_Text", Culture);
        public static string Button_Install => ResourceManager.GetString("Button_Install", Culture);
        public static string Button_Modify => ResourceManager.GetString("Button_Modify", Culture);
        public static string Button_Repair => ResourceManager.GetString("Button_Repair", Culture);
        public static string Button_Uninstall => ResourceManager.GetString("Button_Uninstall", Culture);
        public static string Button_Retry => ResourceManager.GetString("Button_Retry", Culture);
        public static string Button_Close => ResourceManager.GetString("Button_Close", Culture);
        public static string Button_Cancel => ResourceManager.GetString("Button_Cancel", Culture);
        public static string Button_OK => ResourceManager.GetString("Button_OK", Culture);
        public static string Button_Yes => ResourceManager.GetString("Button_Yes", Culture);
        public static string Button_No => ResourceManager.GetString("Button_No", Culture);
        public static string ProgressState_Prepare => ResourceManager.GetString("ProgressState_Prepare", Culture);
        public static string ProgressState_InstallDotNetDesktopRuntime => ResourceManager.GetString("ProgressState_InstallDotNetDesktopRuntime", Culture);
        public static string ProgressState_InstallDotNetAspNetCoreRuntime => ResourceManager.GetString("ProgressState_InstallDotNetAspNetCoreRuntime", Culture);
        public static string ProgressState_InstallWebView2 => ResourceManager.GetString("ProgressState_InstallWebView2", Culture);
        public static string ProgressState_InstallMSVCRedist => ResourceManager.GetString("ProgressState_InstallMSVCRedist", Culture);
        public static string ProgressState_InstallCamtasia => ResourceManager.GetString("ProgressState_InstallCamtasia", Culture);
        public static string ProgressState_Modify => ResourceManager.GetString("ProgressState_Modify", Culture);
        public static string ProgressState_Repair => ResourceManager.GetString("ProgressState_Repair", Culture);
        public static string ProgressState_Uninstall => ResourceManager.GetString("ProgressState_Uninstall", Culture);
        public static string ProgressState_Cancel => ResourceManager.GetString("ProgressState_Cancel", Culture);
        public static string FinishState_Install => ResourceManager.GetString("FinishState_Install", Culture);
        public static string FinishState_Modify => ResourceManager.GetString("FinishState_Modify", Culture);
        public static string FinishState_Repair => ResourceManager.GetString("FinishState_Repair", Culture);
        public static string FinishState_Uninstall => ResourceManager.GetString("FinishState_Uninstall", Culture);
        public static string FinishState_Cancel => ResourceManager.GetString("FinishState_Cancel", Culture);
    }
}
