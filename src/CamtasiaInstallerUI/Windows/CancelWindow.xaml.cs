using System.Windows;

namespace CamtasiaInstallerUI.Windows
{
    /// <summary>
    /// Asks whether to cancel setup: Yes closes it with DialogResult true, No (or closing it) with false.
    /// </summary>
    public partial class CancelWindow : Window
    {
        public CancelWindow()
        {
            InitializeComponent();
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
