/*
 * Hosts the setup pages. The constructor builds the view model around the bootstrapper application
 * and makes visible the child of Pages whose Tag equals CurrentInstallState, repeating this each
 * time that property changes. Closing while IsWorking is set and the progress page is showing
 * becomes a cancel prompt. After the window has closed, the application quits with its exit code.
 * IsWorking and IsCancelling are set from outside and read here, and SetupFinishedPanelState
 * clears IsWorking.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CamtasiaInstallerUI.Interfaces;
using CamtasiaInstallerUI.ViewModel;
using CamtasiaInstallerUI.Windows;

namespace CamtasiaInstallerUI
{
    /// <summary>
    /// The setup window: shows the page of the view model's current state.
    /// </summary>
    public partial class InstallerMainWindow : Window
    {
        private readonly ICamtasiaBootstrapperApplication _ba;
        private CancelWindow _cancelWindow;

        // Read from the engine thread, so every read sees the latest answer.
        private volatile bool _isCancelling;

        public InstallerMainWindow(ICamtasiaBootstrapperApplication ba)
        {
            _ba = ba;
            InitializeComponent();

            var windowEventAggregator = new WindowEventAggregator();
            // The view model asks for a close through the aggregator rather than holding the
            // window, so CloseCommand ends in Close and therefore in the Closing check below.
            windowEventAggregator.CloseMainWindowRequested += (sender, e) => Close();
            ViewModel = new InstallerMainWindowViewModel(ba, new WindowDisplayer(), windowEventAggregator);
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            DataContext = ViewModel;

            Closing += InstallerMainWindow_Closing;
            Closed += InstallerMainWindow_Closed;
            // Shows the starting page now, because no change event fires for the initial state.
            ShowCurrentPage();
        }

        public InstallerMainWindowViewModel ViewModel { get; }

        public bool HasError { get; set; }

        public bool IsWorking { get; set; }

        public bool IsCancelling
        {
            get { return _isCancelling; }
            set { _isCancelling = value; }
        }

        public void SetupProgressPanelState()
        {
            ViewModel.SetupProgressPanelState();
        }

        public void SetupFinishedPanelState()
        {
            IsWorking = false;
            ViewModel.SetupFinishedPanelState();
        }

        public bool ShowCancelWindow()
        {
            _cancelWindow = new CancelWindow { Owner = this };
            if (_cancelWindow.ShowDialog() == true)
            {
                // Once set, IsCancelling is never cleared here, so later close attempts no longer
                // show the prompt.
                IsCancelling = true;
                ViewModel.ProgressVM.ProgressState = ProgressState.Cancel;
            }

            _cancelWindow = null;
            // Returns the flag rather than the dialog result, so a dismissed prompt still returns
            // true if a cancel was confirmed earlier.
            return IsCancelling;
        }

        public void CloseCancelWindow()
        {
            _cancelWindow?.Close();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(InstallerMainWindowViewModel.CurrentInstallState), StringComparison.Ordinal))
            {
                ShowCurrentPage();
            }
        }

        private void ShowCurrentPage()
        {
            foreach (FrameworkElement page in Pages.Children)
            {
                // Uses Equals on the boxed tag, so a page's Tag must hold an InstallState value,
                // not its name as a string, for that page ever to be shown.
                page.Visibility = Equals(page.Tag, ViewModel.CurrentInstallState) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void InstallerMainWindow_Closing(object sender, CancelEventArgs e)
        {
            // While the engine applies, closing asks to cancel instead.
            if (IsWorking && ViewModel.CurrentInstallState == InstallState.Progress)
            {
                e.Cancel = true;
                if (!IsCancelling)
                {
                    ShowCancelWindow();
                }
            }
        }

        private void InstallerMainWindow_Closed(object sender, EventArgs e)
        {
            // Runs after every close path that got past the Closing check, and passes the
            // application's ExitCode as it stands at that moment.
            _ba.Quit(_ba.ExitCode);
        }
    }
}
