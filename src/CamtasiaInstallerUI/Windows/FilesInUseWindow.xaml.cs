using System.Collections.Generic;
using System.Windows;
using CamtasiaInstallerUI.Interfaces;

namespace CamtasiaInstallerUI.Windows
{
    /// <summary>
    /// Lists the files in use and asks whether to close their applications and try again, or to continue.
    /// </summary>
    public partial class FilesInUseWindow : Window
    {
        public enum FilesInUseOption
        {
            Try,
            Continue
        }

        public FilesInUseWindow(ICamtasiaBootstrapperApplication ba, IList<string> files)
        {
            InitializeComponent();
            FilesListBox.ItemsSource = files;
        }

        public FilesInUseOption FilesInUseOptionSelected
        {
            get { return ContinueRadioButton.IsChecked == true ? FilesInUseOption.Continue : FilesInUseOption.Try; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
