/*
 * Declares what the view model and main window call on the bootstrapper application. This covers
 * the actions that start or stop setup, getters and setters for the user's options, restart
 * handling, and a stored internal state name that later pages read back. The main window passes
 * ExitCode to Quit once it has closed.
 */
namespace CamtasiaInstallerUI.Interfaces
{
    /// <summary>
    /// What the windows and view models call on the bootstrapper application.
    /// </summary>
    public interface ICamtasiaBootstrapperApplication
    {
        int ExitCode { get; }

        void Install();
        void Modify();
        void Repair();
        void Uninstall();
        bool Cancel();
        bool CheckCamtasiaRunning();
        void Quit(int exitCode);

        string GetInstallDir();
        void SetInstallDir(string installLocation);
        bool GetCreateDesktopShortcut();
        void SetCreateDesktopShortcut(bool createDesktopShortcut);
        bool GetStartCamtasia();
        void SetStartCamtasia(bool startCamtasia);
        bool IsPowerPointFeatureEnabled();
        void SetPowerPointFeatureEnabled(bool enabled);
        bool GetKeepUserData();
        void SetKeepUserData(bool keepUserData);
        void GetInstallationSize(ref long lInstallSize);

        string GetBootstrapperInternalState();
        void SetBootstrapperInternalState(string state);
        bool RequiresRestart();
        void SetShouldRestartOnExit(bool shouldRestart);
    }
}
