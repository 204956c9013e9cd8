/*
 * Tests the main installer window's view model against one recording fake that serves as both the
 * bootstrapper application and the window displayer. xUnit builds a new instance of this class for
 * each test, so every test gets a fresh fake, event aggregator and view model. Tests set the
 * fake's answers, drive a command or method, then check either the view model's state or the
 * ordered list of calls the fake recorded.
 */
using System.Collections.Generic;
using CamtasiaInstallerUI.DataTypes;
using CamtasiaInstallerUI.Interfaces;
using CamtasiaInstallerUI.ViewModel;
using CamtasiaInstallerUI.Windows;
using Xunit;

namespace CamtasiaInstallerUI.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// One object backs both interfaces, so the restart prompt and the engine calls land in the
        /// same ordered Calls list.
        /// </summary>
        private readonly RecordingBootstrapperApplication _ba = new RecordingBootstrapperApplication();
        private readonly WindowEventAggregator _windowEventAggregator = new WindowEventAggregator();
        private readonly InstallerMainWindowViewModel _viewModel;

        public ViewModelTests()
        {
            _viewModel = new InstallerMainWindowViewModel(_ba, _ba, _windowEventAggregator);
        }

        [Fact]
        public void Initialize_LoadsOptionsAndBlockingApplications()
        {
            // Initialize reads every option through the fake's getters. GetKeepUserData returning
            // false becomes UserDataState.Delete. The fake's size, one byte over 2 × 1024 × 1024,
            // is shown as 3 in the space-needed text.
            _viewModel.Initialize();

            Assert.Equal(@"C:\Apps\Editor", _viewModel.InstallDir);
            Assert.True(_viewModel.CreateDesktopShortcut);
            Assert.False(_viewModel.StartAfterInstall);
            Assert.True(_viewModel.PowerPointAddIn);
            Assert.Equal(UserDataState.Delete, _viewModel.UserDataState);
            Assert.Equal(string.Format(Properties.Resources.Install_SpaceNeeded, 3), _viewModel.InstallSizeText);
            // CheckCamtasiaRunning is false by default, so no blocking application is reported.
            Assert.Equal(BlockingApplication.None, _viewModel.CSIsRunningVM.BlockingApplications);
        }

        /// <summary>
        /// Initialize is not called here, so options the test does not set keep their defaults,
        /// which is why the shortcut and PowerPoint values are recorded as False. Install stores
        /// the install options and starts without storing an internal state. Modify, Repair and
        /// Uninstall store the state they are entering just before starting.
        /// </summary>
        [Theory]
        [InlineData("Install", "SetInstallDir D:\\Editor|SetCreateDesktopShortcut False|SetStart True|SetPowerPointFeatureEnabled False|Install")]
        [InlineData("Modify", "SetPowerPointFeatureEnabled False|SetBootstrapperInternalState Modify|Modify")]
        [InlineData("Repair", "SetBootstrapperInternalState Repair|Repair")]
        [InlineData("Uninstall", "SetKeepUserData False|SetBootstrapperInternalState Uninstall|Uninstall")]
        public void ActionCommand_StoresOptionsAndStateThenStartsAction(string action, string expectedCalls)
        {
            _viewModel.InstallDir = @"D:\Editor";
            _viewModel.StartAfterInstall = true;
            // Delete is recorded as SetKeepUserData False in the uninstall row.
            _viewModel.UserDataState = UserDataState.Delete;
            var command = action == "Install" ? _viewModel.InstallCommand : action == "Modify" ? _viewModel.ModifyCommand
                : action == "Repair" ? _viewModel.RepairCommand : _viewModel.UninstallCommand;

            command.Execute(null);

            // The fake appends in call order, so this checks the order as well as the set of
            // calls.
            Assert.Equal(expectedCalls, string.Join("|", _ba.Calls));
        }

        /// <summary>
        /// Retry first asks whether the editor is still running. If it is, the view stays on
        /// CSIsRunning. Otherwise it moves to the page for the stored internal state: Install goes
        /// to Install, Modify and Repair both go to Change, and Uninstall goes to Uninstall.
        /// </summary>
        [Theory]
        [InlineData("Install", false, InstallState.Install)]
        [InlineData("Modify", false, InstallState.Change)]
        [InlineData("Repair", false, InstallState.Change)]
        [InlineData("Uninstall", false, InstallState.Uninstall)]
        [InlineData("Install", true, InstallState.CSIsRunning)]
        public void Retry_GoesToTheInternalStatesPageOnlyWhenClear(string internalState, bool stillRunning, InstallState expected)
        {
            _ba.InternalState = internalState;
            _ba.EditorRunning = stillRunning;
            _viewModel.CurrentInstallState = InstallState.CSIsRunning;

            _viewModel.RetryCommand.Execute(null);

            Assert.Equal(expected, _viewModel.CurrentInstallState);
        }

        [Fact]
        public void Close_RaisesCloseMainWindowRequested()
        {
            bool raised = false;
            // The flag is checked right after Execute returns, so the event must be raised
            // synchronously.
            _windowEventAggregator.CloseMainWindowRequested += (sender, e) => raised = true;

            _viewModel.CloseCommand.Execute(null);

            Assert.True(raised);
        }

        /// <summary>
        /// With a restart required, the prompt is shown first and then SetShouldRestartOnExit True
        /// is stored. Without one, nothing is recorded. FinishState follows the stored internal
        /// state "Repair" in both cases.
        /// </summary>
        [Theory]
        [InlineData(true, "ShowRestartWindow|SetShouldRestartOnExit True")]
        [InlineData(false, "")]
        public void SetupFinishedPanelState_AsksForRestartOnlyWhenRequired(bool requiresRestart, string expectedCalls)
        {
            _ba.InternalState = "Repair";
            _ba.RestartRequired = requiresRestart;

            _viewModel.SetupFinishedPanelState();

            Assert.Equal(FinishState.Repair, _viewModel.FinishState);
            Assert.Equal(expectedCalls, string.Join("|", _ba.Calls));
        }

        [Fact]
        public void ExecuteProgressChanged_InAPrerequisiteState_IsIgnoredWhileTheFakeTimerRuns()
        {
            var progress = _viewModel.ProgressVM;
            // InstallWebView2 is a prerequisite state in which a fake timer drives the bar. The
            // engine's 40 is ignored, so Percentage stays 0 and the timer keeps running.
            progress.ProgressState = ProgressState.InstallWebView2;
            progress.StartFakeProgressTimerIfNecessary();

            progress.ExecuteProgressChanged(40);

            Assert.Equal(0, progress.Percentage);
            Assert.True(progress.IsFakeProgressRunning);
        }

        [Fact]
        public void ExecuteProgressChanged_InAnotherState_ShowsTheEnginePercentageAndStopsTheTimer()
        {
            // The timer is started while in InstallMSVCRedist, then the state moves on. In
            // InstallCamtasia the engine's 40 is shown directly and the fake timer stops.
            var progress = _viewModel.ProgressVM;
            progress.ProgressState = ProgressState.InstallMSVCRedist;
            progress.StartFakeProgressTimerIfNecessary();
            progress.ProgressState = ProgressState.InstallCamtasia;

            progress.ExecuteProgressChanged(40);

            Assert.Equal(40, progress.Percentage);
            Assert.False(progress.IsFakeProgressRunning);
        }

        // Records the calls in order; also stands in for the restart prompt, which answers yes.
        private class RecordingBootstrapperApplication : ICamtasiaBootstrapperApplication, IWindowDisplayer
        {
            /// <summary>
            /// Only the setters, the four actions and the restart prompt add entries. Getters
            /// return fixed values, so the expected strings are predictable.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// Tests set these three properties to steer the view model's branches: the stored
            /// state, whether the editor is running, and whether a restart is needed.
            /// </summary>
            public string InternalState { get; set; }
            public bool EditorRunning { get; set; }
            public bool RestartRequired { get; set; }
            public int ExitCode => 0;

            public void Install() => Calls.Add("Install");
            public void Modify() => Calls.Add("Modify");
            public void Repair() => Calls.Add("Repair");
            public void Uninstall() => Calls.Add("Uninstall");
            /// <summary>
            /// Cancel always reports success, and Quit does nothing, so no test can end the
            /// process.
            /// </summary>
            public bool Cancel() => true;
            public bool CheckCamtasiaRunning() => EditorRunning;
            public void Quit(int exitCode) { }

            public string GetInstallDir() => @"C:\Apps\Editor";
            public void SetInstallDir(string installLocation) => Calls.Add("SetInstallDir " + installLocation);
            public bool GetCreateDesktopShortcut() => true;
            public void SetCreateDesktopShortcut(bool value) => Calls.Add("SetCreateDesktopShortcut " + value);
            public bool GetStartCamtasia() => false;
            public void SetStartCamtasia(bool value) => Calls.Add("SetStart " + value);
            public bool IsPowerPointFeatureEnabled() => true;
            public void SetPowerPointFeatureEnabled(bool value) => Calls.Add("SetPowerPointFeatureEnabled " + value);
            public bool GetKeepUserData() => false;
            public void SetKeepUserData(bool value) => Calls.Add("SetKeepUserData " + value);
            /// <summary>
            /// Writes 2,097,153 through the ref parameter. This is the value the Initialize test
            /// expects to see shown as 3.
            /// </summary>
            public void GetInstallationSize(ref long lInstallSize) => lInstallSize = 2 * 1024 * 1024 + 1;

            public string GetBootstrapperInternalState() => InternalState;
            public void SetBootstrapperInternalState(string state) => Calls.Add("SetBootstrapperInternalState " + state);
            public bool RequiresRestart() => RestartRequired;
            public void SetShouldRestartOnExit(bool value) => Calls.Add("SetShouldRestartOnExit " + value);

            public bool ShowRestartWindow()
            {
                Calls.Add("ShowRestartWindow");
                return true;
            }
        }
    }
}
