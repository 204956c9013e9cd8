/*
 * Gives two choices for user data: keep it or delete it.
 */
namespace CamtasiaInstallerUI.ViewModel
{
    public enum UserDataState {
        Keep,
        Delete
    }
}
