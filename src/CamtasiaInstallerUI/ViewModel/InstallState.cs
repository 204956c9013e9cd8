namespace CamtasiaInstallerUI.ViewModel
{
    /// <summary>
    /// The page the main window shows. Initializing comes first, so a new view model starts on it.
    /// </summary>
    public enum InstallState
    {
        Initializing,
        Install,
        Change,
        Uninstall,
        Uninstalled,
        Progress,
        Finished,
        ErrorMessage,
        CSIsRunning
    }
}
