using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace CamtasiaInstallerUI.Windows
{
    /// <summary>
    /// Lets the user pick the setup language, each shown by its own name.
    /// </summary>
    public partial class LanguageWindow : Window
    {
        public LanguageWindow(IEnumerable<CultureInfo> languages, CultureInfo preselected)
        {
            InitializeComponent();
            LanguagesListBox.ItemsSource = languages;
            LanguagesListBox.SelectedItem = preselected;
        }

        public CultureInfo SelectedLanguage
        {
            get { return LanguagesListBox.SelectedItem as CultureInfo; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
