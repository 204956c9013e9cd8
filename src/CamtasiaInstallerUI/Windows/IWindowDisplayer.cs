/*
 * Abstraction for showing a restart window and reporting a boolean outcome.
 */
namespace CamtasiaInstallerUI.Windows
{
    public interface IWindowDisplayer
    {
        bool ShowRestartWindow();
    }
}
