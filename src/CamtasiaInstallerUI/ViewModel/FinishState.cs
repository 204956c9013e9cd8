/*
 * Lists five end states: install, modify, repair, uninstall or cancel.
 */
namespace CamtasiaInstallerUI.ViewModel
{
    public enum FinishState
    {
        Install,
        Modify,
        Repair,
        Uninstall,
        Cancel
    }
}
