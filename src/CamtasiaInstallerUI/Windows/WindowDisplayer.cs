/*
 * Asks in a Yes/No message box, with text and title from resources, whether to restart, and
 * returns true only for Yes.
 */
using System.Windows;

namespace CamtasiaInstallerUI.Windows
{
    public class WindowDisplayer : IWindowDisplayer
    {
        public bool ShowRestartWindow()
        {
            return MessageBox.Show(Properties.Resources.Restart_Text, Properties.Resources.Window_Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
