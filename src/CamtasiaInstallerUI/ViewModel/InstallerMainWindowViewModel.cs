/*
 * Drives the main window's pages. CurrentInstallState selects the page, option properties mirror
 * the bootstrapper application's settings, and commands push the user's choices back before
 * starting an action. Initialize reads the settings and installation size into the properties.
 * Modify, repair and uninstall first store a state name, which SetupProgressPanelState,
 * SetupFinishedPanelState and ExecuteRetry later read back to pick the progress text, the finish
 * text and the page to return to. ExecuteInstall stores no name, and the progress and finish
 * methods treat any unrecognized stored state as an install.
 */
using System.Windows.Input;
using CamtasiaInstallerUI.Interfaces;
using CamtasiaInstallerUI.Windows;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.ViewModel
{
    /// <summary>
    /// The main window's pages: the current page, the options the user picks, and the buttons' commands.
    /// </summary>
    public class InstallerMainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Used to round the installation size up to whole megabytes.
        /// </summary>
        private const long BytesPerMegabyte = 1024 * 1024;

        // The internal state names the bootstrapper application stores.
        private static readonly string InstallStateName = NeverTranslateClass.NeverTranslate("Install");
        /// <summary>
        /// IsState compares these ordinally and case-sensitively, so the stored text must match
        /// them exactly.
        /// </summary>
        private static readonly string ModifyStateName = NeverTranslateClass.NeverTranslate("Modify");
        private static readonly string RepairStateName = NeverTranslateClass.NeverTranslate("Repair");
        private static readonly string UninstallStateName = NeverTranslateClass.NeverTranslate("Uninstall");
        private static readonly string CancelStateName = NeverTranslateClass.NeverTranslate("Cancel");

        private readonly ICamtasiaBootstrapperApplication _ba;
        private readonly IWindowDisplayer _windowDisplayer;
        private readonly IWindowEventAggregator _windowEventAggregator;

        private InstallState _currentInstallState;
        private string _installDir;
        private bool _createDesktopShortcut;
        private bool _startAfterInstall;
        private bool _powerPointAddIn;
        private UserDataState _userDataState;
        private string _installSizeText;
        private FinishState _finishState;

        public InstallerMainWindowViewModel(ICamtasiaBootstrapperApplication ba, IWindowDisplayer windowDisplayer, IWindowEventAggregator windowEventAggregator)
        {
            _ba = ba;
            _windowDisplayer = windowDisplayer;
            _windowEventAggregator = windowEventAggregator;

            InstallCommand = new RelayCommand(ExecuteInstall);
            ModifyCommand = new RelayCommand(ExecuteModify);
            RepairCommand = new RelayCommand(ExecuteRepair);
            UninstallCommand = new RelayCommand(ExecuteUninstall);
            // Only switches to the uninstall page; the uninstall itself starts from
            // UninstallCommand.
            ShowUninstallCommand = new RelayCommand(() => CurrentInstallState = InstallState.Uninstall);
            RetryCommand = new RelayCommand(ExecuteRetry);
            // The bool that Cancel returns is discarded here.
            CancelCommand = new RelayCommand(() => _ba.Cancel());
            // Closing goes through the aggregator, so the window's Closing handler still decides
            // whether a running setup is cancelled instead.
            CloseCommand = new RelayCommand(_windowEventAggregator.RequestCloseMainWindow);
        }

        public ProgressViewModel ProgressVM { get; } = new ProgressViewModel();
        public ErrorMessageViewModel ErrorMessageVM { get; } = new ErrorMessageViewModel();
        public CSIsRunningViewModel CSIsRunningVM { get; } = new CSIsRunningViewModel();

        public ICommand InstallCommand { get; }
        public ICommand ModifyCommand { get; }
        public ICommand RepairCommand { get; }
        public ICommand UninstallCommand { get; }
        public ICommand ShowUninstallCommand { get; }
        public ICommand RetryCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand CloseCommand { get; }

        public InstallState CurrentInstallState
        {
            get { return _currentInstallState; }
            set { SetField(ref _currentInstallState, value); }
        }

        public string InstallDir
        {
            get { return _installDir; }
            set { SetField(ref _installDir, value); }
        }

        public bool CreateDesktopShortcut
        {
            get { return _createDesktopShortcut; }
            set { SetField(ref _createDesktopShortcut, value); }
        }

        public bool StartAfterInstall
        {
            get { return _startAfterInstall; }
            set { SetField(ref _startAfterInstall, value); }
        }

        public bool PowerPointAddIn
        {
            get { return _powerPointAddIn; }
            set { SetField(ref _powerPointAddIn, value); }
        }

        public UserDataState UserDataState
        {
            get { return _userDataState; }
            set
            {
                // Only an actual change notifies the two radio-button properties, which keeps them
                // in step with UserDataState.
                if (SetField(ref _userDataState, value))
                {
                    OnPropertyChanged(nameof(KeepUserData));
                    OnPropertyChanged(nameof(DeleteUserData));
                }
            }
        }

        // One bool per radio button, so the page binds without a converter.
        public bool KeepUserData
        {
            get { return _userDataState == UserDataState.Keep; }
            // Setting false flips to the opposite state rather than leaving the value unchanged.
            set { UserDataState = value ? UserDataState.Keep : UserDataState.Delete; }
        }

        public bool DeleteUserData
        {
            get { return _userDataState == UserDataState.Delete; }
            set { UserDataState = value ? UserDataState.Delete : UserDataState.Keep; }
        }

        public string InstallSizeText
        {
            get { return _installSizeText; }
            private set { SetField(ref _installSizeText, value); }
        }

        public FinishState FinishState
        {
            get { return _finishState; }
            set
            {
                if (SetField(ref _finishState, value))
                {
                    // FinishText is computed from FinishState, so it has to be announced whenever
                    // FinishState changes.
                    OnPropertyChanged(nameof(FinishText));
                }
            }
        }

        public string FinishText
        {
            get
            {
                // Builds the resource key from the enum member's name, e.g. FinishState.Repair
                // reads FinishState_Repair. A member without a matching resource makes GetString
                // return null.
                return Properties.Resources.ResourceManager.GetString(NeverTranslateClass.NeverTranslate("FinishState_") + _finishState, Properties.Resources.Culture);
            }
        }

        public void Initialize()
        {
            // Copies the bootstrapper application's current settings into the bound properties,
            // and the pages show these until the user edits them.
            InstallDir = _ba.GetInstallDir();
            CreateDesktopShortcut = _ba.GetCreateDesktopShortcut();
            StartAfterInstall = _ba.GetStartCamtasia();
            PowerPointAddIn = _ba.IsPowerPointFeatureEnabled();
            UserDataState = _ba.GetKeepUserData() ? UserDataState.Keep : UserDataState.Delete;

            long installSize = 0;
            _ba.GetInstallationSize(ref installSize);
            // Rounds up to whole megabytes: 0 bytes gives 0, 1 gives 1, 1,048,576 gives 1 and
            // 1,048,577 gives 2. The result fills the first placeholder of the localized
            // Install_SpaceNeeded text.
            InstallSizeText = string.Format(Properties.Resources.Install_SpaceNeeded, (installSize + BytesPerMegabyte - 1) / BytesPerMegabyte);

            // Checked only here; ExecuteRetry asks the bootstrapper application again instead of
            // refreshing this value.
            CSIsRunningVM.BlockingApplications = Helpers.CamtasiaRunningHelper.DetectCamtasia();
        }

        public void SetupProgressPanelState()
        {
            string state = _ba.GetBootstrapperInternalState();
            // Any state other than Modify, Repair, Uninstall or Cancel, including the Install name
            // and null, shows the preparation text.
            ProgressVM.ProgressState = IsState(state, ModifyStateName) ? ProgressState.Modify
                : IsState(state, RepairStateName) ? ProgressState.Repair
                : IsState(state, UninstallStateName) ? ProgressState.Uninstall
                : IsState(state, CancelStateName) ? ProgressState.Cancel
                : ProgressState.Prepare;
        }

        public void SetupFinishedPanelState()
        {
            string state = _ba.GetBootstrapperInternalState();
            FinishState = IsState(state, ModifyStateName) ? FinishState.Modify
                : IsState(state, RepairStateName) ? FinishState.Repair
                : IsState(state, UninstallStateName) ? FinishState.Uninstall
                : IsState(state, CancelStateName) ? FinishState.Cancel
                : FinishState.Install;

            // The restart window is shown only when a restart is required, and the user's answer
            // becomes the restart-on-exit setting.
            if (_ba.RequiresRestart())
            {
                _ba.SetShouldRestartOnExit(_windowDisplayer.ShowRestartWindow());
            }
        }

        private void ExecuteInstall()
        {
            // The options are pushed before Install is called, so the action runs with the user's
            // choices.
            _ba.SetInstallDir(InstallDir);
            _ba.SetCreateDesktopShortcut(CreateDesktopShortcut);
            _ba.SetStartCamtasia(StartAfterInstall);
            _ba.SetPowerPointFeatureEnabled(PowerPointAddIn);
            _ba.Install();
        }

        private void ExecuteModify()
        {
            // Modify sends only the PowerPoint option; the folder and shortcut settings are not
            // sent again here.
            _ba.SetPowerPointFeatureEnabled(PowerPointAddIn);
            // The state name is stored before the action starts, so the progress and finish pages
            // can read it back.
            _ba.SetBootstrapperInternalState(ModifyStateName);
            _ba.Modify();
        }

        private void ExecuteRepair()
        {
            _ba.SetBootstrapperInternalState(RepairStateName);
            _ba.Repair();
        }

        private void ExecuteUninstall()
        {
            // Keep maps to true, and any other UserDataState value maps to false.
            _ba.SetKeepUserData(UserDataState == UserDataState.Keep);
            _ba.SetBootstrapperInternalState(UninstallStateName);
            _ba.Uninstall();
        }

        private void ExecuteRetry()
        {
            // A true result from CheckCamtasiaRunning leaves the current page unchanged.
            if (_ba.CheckCamtasiaRunning())
            {
                return;
            }

            // Returns to the page of the stored action: Install goes to the install page, Modify
            // or Repair to the change page, and Uninstall to the uninstall page. Any other stored
            // state leaves the page as it is.
            string state = _ba.GetBootstrapperInternalState();
            if (IsState(state, InstallStateName))
            {
                CurrentInstallState = InstallState.Install;
            }
            else if (IsState(state, ModifyStateName) || IsState(state, RepairStateName))
            {
                CurrentInstallState = InstallState.Change;
            }
            else if (IsState(state, UninstallStateName))
            {
                CurrentInstallState = InstallState.Uninstall;
            }
        }

        private static bool IsState(string state, string name)
        {
            // The ordinal comparison is case-sensitive; two nulls compare equal, while null
            // against a name does not.
            return string.CompareOrdinal(state, name) == 0;
        }
    }
}
