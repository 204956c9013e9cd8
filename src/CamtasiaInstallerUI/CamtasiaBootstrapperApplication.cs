/*
 * Drives a WiX bootstrapper through detect, plan, apply and shutdown, either behind a WPF
 * installer window or, for passive and silent runs, with no visible UI. Run takes a machine-wide
 * mutex named after the MSI product code. RunSingleInstance then starts detection, waits for
 * OnDetectComplete to signal, picks the UI culture and signals back, and pumps the dispatcher
 * until Quit shuts it down. Engine callbacks arrive off the UI thread, so they route every window
 * and view-model change through the captured dispatcher. Bundle variables hold the state the UI
 * and the engine share: TSC_BOOTSTRAPPER_INTERNAL_STATE chooses the install, modify, repair or
 * uninstall path, and "1"/"0" strings hold the user's options.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using WixToolset.BootstrapperApplicationApi;

using CamtasiaInstallerUI.Helpers;
using CamtasiaInstallerUI.ViewModel;
using CamtasiaInstallerUI.Localization;
using CamtasiaInstallerUI.DataTypes;
using NeverTranslateNS;

namespace CamtasiaInstallerUI
{
    /// <summary>
    /// Acts as the engine-facing side of the installer and also as the interface the window and its
    /// view models call back into. It exposes getters and setters over bundle variables, the four
    /// plan actions, cancel and quit.
    /// </summary>
    public class CamtasiaBootstrapperApplication : BootstrapperApplication, Interfaces.ICamtasiaBootstrapperApplication
    {
        // Error codes https://docs.microsoft.com/en-us/windows/desktop/Msi/error-codes
        // https://source.wix.support/wix3/next-lessons/bootstrapper_error_handling/#handling-unknown-msi-errors
        public enum ErrorCode : int { 
            /// <summary>
            /// Win32 and MSI result codes, compared against the low 16 bits that HRESULT_CODE
            /// extracts from an engine status.
            /// </summary>
            ERROR_SUCCESS = 0,
            ERROR_FILE_NOT_FOUND = 2,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_INSTALL_FAILURE = 1603,
            /// <summary>
            /// 1641 and 3010 both count as success when a prerequisite package finishes. Only the
            /// restart flag reported in OnApplyComplete carries the reboot need onward.
            /// </summary>
            ERROR_SUCCESS_REBOOT_INITIATED = 1641,
            ERROR_SUCCESS_REBOOT_REQUIRED = 3010,
            ERROR_SYSTEM_REQUIREMENTS = 5100
        };
        /// <summary>
        /// Compared as a full HRESULT in OnApplyComplete. Masking it gives 0x4004 (16388), not
        /// 1602, so the user-exit check on the low word alone would miss it.
        /// </summary>
        public const int E_ABORT = unchecked((int)0x80004004);

        /// <summary>
        /// Set by OnDetectComplete and awaited by RunSingleInstance. It is disposed right after the
        /// wait, so it serves exactly one detect cycle.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim _engineDetectResetEvent = new System.Threading.ManualResetEventSlim();
        /// <summary>
        /// The reverse half of the detect handshake: SetApplicationCulture sets it, and
        /// OnDetectComplete waits on it before touching the UI. It is set even when no culture
        /// could be chosen, so the detect thread never blocks forever.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim _setCultureEvent = new System.Threading.ManualResetEventSlim();
        /// <summary>
        /// Feature id to detected state for the main MSI package only. It is cleared at each
        /// package-detect start and read once in InitializeCamtasiaFeatureStates.
        /// </summary>
        private readonly Dictionary<string, FeatureState> _detectedCamtasiaFeatureStates = new Dictionary<string, FeatureState>();

        /// <summary>
        /// Recognized among the unknown command-line args with a case-insensitive match. It is
        /// honoured only when TargetDotNetFramework is not net472.
        /// </summary>
        private const string BypassDotNetCheckCommandLineArg = "/bypassDotNetCheck";
        /// <summary>
        /// Created before detection so that engine callbacks can read its HasError, IsCancelling
        /// and ViewModel. In quiet runs it exists but is never shown.
        /// </summary>
        private InstallerMainWindow _window;
        /// <summary>
        /// Handle passed to engine.Apply. It is the hidden WinForms form in quiet runs and the WPF
        /// window otherwise, and it is assigned only after the culture is set.
        /// </summary>
        private IntPtr _installerWindowHandle;
        /// <summary>
        /// Non-null only in quiet runs, where it exists to supply a window handle for Apply. Quit
        /// disposes it.
        /// </summary>
        private Form _dummyWindow;

        /// <summary>
        /// Version of a related bundle reported during detection. VerifyExistingVersion prefers it
        /// over the MSI version. It stays null when nothing is detected or the text does not parse.
        /// </summary>
        private Version _detectedRelatedBundle;
        /// <summary>
        /// Version of a related MSI whose package id starts with the main package prefix. It is
        /// used only when no related bundle version was found.
        /// </summary>
        private Version _detectedRelatedMSI;
        /// <summary>
        /// True for any display mode other than Full, so passive runs count as quiet too. Quiet
        /// runs skip dialogs, start the detected action directly, and call Quit on failure.
        /// </summary>
        private bool _isQuietInstall;
        /// <summary>
        /// The last OverallPercentage seen, so OnExecuteProgress posts UI updates only when the
        /// value changes.
        /// </summary>
        private int _currentProgress;
        private DataTypes.BootstrapperApplicationData _bootstrapperApplicationData;
        private WixStringLocalizer _wixStringLocalizer;
        private ApplicationCultureDecider _cultureDecider;
        private ApplicationCultureModifier _cultureModifier;
        private string _installedLanguage;
        /// <summary>
        /// Captured at the start of Run on the thread that later calls Dispatcher.Run. Every
        /// BeginInvoke and Invoke in the class targets this thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher _bootstrapperApplicationDispatcher;

        public CamtasiaBootstrapperApplication()
        {
            // The engine raises Create before Run. The handler stores the command, which Run needs
            // for the display mode and for ParseCommandLine.
            Create += CamtasiaBootstrapperApplication_Create;
        }

        private void CamtasiaBootstrapperApplication_Create(object sender, CreateEventArgs e)
        {
            this.Command = e.Command;
        }

        /// <summary>
        /// Set once from the Create event. Its Action decides the internal state in
        /// OnDetectPackageComplete and the quiet-mode branches in OnDetectComplete.
        /// </summary>
        public IBootstrapperCommand Command { get; private set; }
        public int ExitCode { get; set; }
        public bool IsRestartRequired { get; set; }
        public bool RestartOnExit { get; set; }
        public string CommandLineLang { get; set; }

        /// <summary>
        /// Builds the culture-selection chain and the WiX string localizer. It must run before
        /// SetApplicationCulture and VerifyLaunchConditions, which use _cultureDecider,
        /// _cultureModifier and _wixStringLocalizer.
        /// </summary>
        private void InitializeDependencies()
        {
            var supportedLanguageProvider = new SupportedLanguageProvider();
            var machineCultureRetriever = new MachineCultureRetriever();
            _cultureModifier = new ApplicationCultureModifier();
            var languageSelector = new LanguageSelector(_cultureModifier);
            var editionConstantsWrapper = new EditionConstantsCS.EditionConstantsWrapper();

            _cultureDecider = new ApplicationCultureDecider(editionConstantsWrapper, supportedLanguageProvider,machineCultureRetriever, languageSelector);

            var localizationStringsLoader = new WixLocalizationStringsLoader();
            _wixStringLocalizer = new WixStringLocalizer(localizationStringsLoader);
        }

        protected override void Run()
        {
            // Must be captured before anything else because every later callback marshals onto
            // this dispatcher. It is the same thread that RunSingleInstance eventually blocks in
            // Dispatcher.Run.
            _bootstrapperApplicationDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            InitializeDependencies();
            // Any failure here is only logged and startup goes on. Later steps still read
            // _bootstrapperApplicationData, starting with the product code for the mutex name.
            try
            {
                ParseCommandLineArgs();
                _isQuietInstall = Command.Display != Display.Full;
                _bootstrapperApplicationData = BootstrapperApplicationDataLoader.Load();
            }
            catch (Exception e)
            {
                engine.Log(LogLevel.Error, NeverTranslateClass.NeverTranslate("Exception occurred while initializing the bootstrapper application: " + e.ToString()));
            }

            // The Global prefix makes the mutex visible across sessions. Two bundles with the same
            // MSI product code therefore exclude each other even under different users.
            string mutexName = NeverTranslateClass.NeverTranslate("Global\\" + _bootstrapperApplicationData.GetMSIProductCode());
            bool createdNew = false;

            try
            {
                // MutexAccessRule allows us to create the mutex while not in an elevated state
                var mutexAccessRule = new System.Security.AccessControl.MutexAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), System.Security.AccessControl.MutexRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                System.Security.AccessControl.MutexSecurity mutexSecurity = new System.Security.AccessControl.MutexSecurity();
                mutexSecurity.AddAccessRule(mutexAccessRule);

                // initiallyOwned true with createdNew reports whether this process made the mutex.
                // The using block holds it for the whole UI lifetime, since RunSingleInstance
                // returns only after the dispatcher loop ends.
                using (var mutex = new System.Threading.Mutex(true, mutexName, out createdNew, mutexSecurity))
                {
                    if (createdNew)
                    {
                        RunSingleInstance();
                    }
                }
            }
            catch (Exception e)
            {
                engine.Log(LogLevel.Standard, NeverTranslateClass.NeverTranslate("Exception occurred: " + e.Message));

                // If the failure came before the mutex existed, createdNew is still false. The
                // installer then runs anyway and sets the flag to true so the finally block does
                // not also report a concurrent install and quit.
                if (!createdNew)
                {
                    // exception has been thrown during initial install
                    // just to be safe, lets launch setup, we really can't take a chance of not installing

                    engine.Log(LogLevel.Standard, NeverTranslateClass.NeverTranslate("Exception occurred but since install did not occur, just to be safe, we will actually launch the setup"));
                    createdNew = true;
                    RunSingleInstance();
                }
            }
            finally
            {
                // Reached both on normal exit and after an exception. createdNew is false only
                // when another process already held the mutex, or when creation failed and the
                // catch did not clear it.
                if (!createdNew)
                {
                    // If we didn't create the mutex it means another installer is in progress
                    engine.Log(LogLevel.Error, NeverTranslateClass.NeverTranslate("There is already an installation in progress, not installing the application."));
                    if (!_isQuietInstall)
                    {
                        System.Windows.MessageBox.Show(string.Format(Properties.Resources.InstallAlreadyInProgress, "Camtasia Editor"), "Camtasia Editor");
                    }
                    // Exit code 1 is used for the concurrent-install case. In non-quiet runs the
                    // message box above has already blocked until the user dismisses it.
                    Quit(1);
                }
            }
        }

        private void RunSingleInstance()
        {
            // The window is built before Detect because detect callbacks post work to it and
            // OnDetectComplete reads its view model.
            _window = new InstallerMainWindow(this);

            // Detect runs asynchronously and its callbacks arrive on another thread. This thread
            // blocks on the reset event until OnDetectComplete fires, so the TSC_LANG detected or
            // passed on the command line is available when choosing the culture.
            engine.Detect();

            _engineDetectResetEvent.Wait();
            _engineDetectResetEvent.Dispose();

            // A null culture quits with success and shows nothing. The culture event is still set
            // first, so the waiting detect callback can return.
            if (!SetApplicationCulture())
            {
                Quit((int)ErrorCode.ERROR_SUCCESS);
                return;
            }

            // For quiet installs, use dummy window instead of the UI window
            // Although nothing will happen, keep the core application running so MSI installs still occur
            if (_isQuietInstall)
            {
                // Creating the form and reading Handle forces a native window to exist without
                // showing it. This gives Apply a valid parent handle in quiet runs.
                _dummyWindow = new Form();
                _installerWindowHandle = _dummyWindow.Handle;
            }
            else
            {
                _window.Show();
                // WindowInteropHelper only yields a real handle after Show, which is why Show
                // comes first.
                _installerWindowHandle = new System.Windows.Interop.WindowInteropHelper(_window).Handle;
            }

            // https://docs.microsoft.com/en-us/dotnet/framework/wpf/advanced/threading-model
            // Windows Presentation Foundation (WPF) uses a single-threaded apartment model.
            // To support the single threaded model, WPF uses a Dispatcher to dispatch calls between threads and to manage the queue of pending application tasks.
            System.Windows.Threading.Dispatcher.Run();
        }

        private bool SetApplicationCulture()
        {
            // The decider weighs the command-line TSC_LANG, the bundle's TSC_LANG variable and
            // whether the run is quiet. A null result means no culture was chosen.
            var assignedInstallCulture = _cultureDecider.DecideApplicationCulture(CommandLineLang, GetString("TSC_LANG"), _isQuietInstall);
            var successfullyAssignedCulture = assignedInstallCulture != null;
            if (successfullyAssignedCulture) 
            {
                // The three-letter Windows language name is stored both here, for building
                // redirect links in error messages, and in TSC_LANG, so the MSI receives the same
                // language.
                _installedLanguage =  assignedInstallCulture.ThreeLetterWindowsLanguageName;
                SetInstallLanguage(assignedInstallCulture);
                _cultureModifier.SetApplicationCulture(assignedInstallCulture);
            }
            // Always signalled, success or not. OnDetectComplete is blocked on this event and
            // would otherwise never return to the engine.
            _setCultureEvent.Set();
            return successfullyAssignedCulture;
        }

        protected override void OnApplyBegin(ApplyBeginEventArgs args)
        {
            // Posted at Background priority so the panel switch does not block the engine thread.
            // Cancel is read right away from the current IsCancelling value, not after the post
            // runs.
            _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new ThreadStart(() =>
            {
                _window.ViewModel.CurrentInstallState = InstallState.Progress;
                _window.SetupProgressPanelState();
            }));
            
            args.Cancel = _window.IsCancelling;
            base.OnApplyBegin(args);
        }

        protected override void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
        {
            // Progress labels for individual packages are shown only on a fresh install. Modify
            // and repair leave the state the progress panel already has.
            if (GetBootstrapperInternalState().Equals("Install", StringComparison.Ordinal))
            {
                _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                       {
                            // Each prerequisite switches the label and may start a simulated
                            // progress timer, then returns. The main package only sets its label,
                            // since its real progress arrives through OnExecuteProgress.
                            if (args.PackageId.Equals("WebView2Setup", StringComparison.Ordinal))
                            {
                                _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallWebView2;
                                _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                                return;
                            }
                            if (args.PackageId.Equals("MSVCRedist_x64Setup", StringComparison.Ordinal))
                            {
                                _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallMSVCRedist;
                                _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                                return;
                            }
                            if (args.PackageId.Equals("DotNetDesktopRuntimeSetup", StringComparison.Ordinal))
                            {
                                _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallDotNetDesktopRuntime;
                                _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                                return;
                            }
                            if (args.PackageId.Equals("DotNetAspNetCoreRuntimeSetup", StringComparison.Ordinal))
                            {
                                _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallDotNetAspNetCoreRuntime;
                                _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                                return;
                            }
                            if (args.PackageId.Equals("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
                            {
                                _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallCamtasia;
                            }
                    }));
            }
        }

        protected override void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
        {
            // Primary Installer's execution is tracked by engine.Apply since it is the associated package for this bootstrapper
            // so ignore this event for the primary installer and only monitor their state and update the status text in the Dialog

            string bootstrapperInternalState = GetBootstrapperInternalState();

            // Prerequisite failures are surfaced for install, modify and repair, but not for
            // uninstall.
            if (bootstrapperInternalState.Equals("Install", StringComparison.Ordinal) ||
                bootstrapperInternalState.Equals("Modify", StringComparison.Ordinal) ||
                bootstrapperInternalState.Equals("Repair", StringComparison.Ordinal))
            {
                bool isWebView2Runtime = args.PackageId.Equals("WebView2Setup", StringComparison.Ordinal);
                bool isMSVCRedist = args.PackageId.Equals("MSVCRedist_x64Setup", StringComparison.Ordinal);
                bool isDotNetDesktopRuntime = args.PackageId.Equals("DotNetDesktopRuntimeSetup", StringComparison.Ordinal);
                bool isDotNetAspNetCoreRuntime = args.PackageId.Equals("DotNetAspNetCoreRuntimeSetup", StringComparison.Ordinal);

                if (isWebView2Runtime || isMSVCRedist || isDotNetDesktopRuntime || isDotNetAspNetCoreRuntime)
                {
                    // Example: a status of 0x80070643 masks to 0x0643, which is 1603, so the error
                    // panel shows 1603 instead of the full HRESULT.
                    int exitCode = HRESULT_CODE(args.Status);
                    if (exitCode != (int)ErrorCode.ERROR_SUCCESS && 
                        exitCode != (int)ErrorCode.ERROR_SUCCESS_REBOOT_INITIATED && 
                        exitCode != (int)ErrorCode.ERROR_SUCCESS_REBOOT_REQUIRED)
                    {
                        _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            // HasError guards every error path in the class. The first error to
                            // reach the UI wins, and later ones leave its text alone.
                            if (_window.HasError == false)
                            {
                                // The numeric code goes into a localized template. The message
                                // text depends on which prerequisite failed: some entries carry a
                                // redirect link built from the chosen language, others a fixed
                                // download page.
                                _window.ViewModel.ErrorMessageVM.ErrorCode = string.Format(Properties.Resources.ErrorMessageDialog_ErrorTextBlock, exitCode);
                                if (isWebView2Runtime)
                                {
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_WebView2InstallFailed,
                                        CamtasiaRedirects.RedirectHelper.FormRedirectUri(CamtasiaRedirects.CamtasiaURLTargets.TSC_URL_TARGET_CAMSTUDIO_WEBVIEW2_INSTALL_FAILURE,_installedLanguage,CamtasiaRedirects.RedirectDefines.ProductName,"27.0.1"), "Camtasia Editor");
                                }
                                else if (isMSVCRedist)
                                {
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_MSVCRedistInstallFailed,
                                        CamtasiaRedirects.RedirectHelper.FormRedirectUri(CamtasiaRedirects.CamtasiaURLTargets.TSC_URL_TARGET_CAMSTUDIO_MSVCREDIST_X64_INSTALL_FAILURE,_installedLanguage, CamtasiaRedirects.RedirectDefines.ProductName,"27.0.1"), "Camtasia Editor");
                                }
                                else if (isDotNetDesktopRuntime)
                                {
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_DotNetDesktopRuntimeInstallFailed,
                                        NeverTranslateClass.NeverTranslate("https://dotnet.microsoft.com/en-us/download/dotnet"), "Camtasia Editor");
                                }
                                else if (isDotNetAspNetCoreRuntime)
                                {
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallFailed,
                                        NeverTranslateClass.NeverTranslate("https://dotnet.microsoft.com/en-us/download/dotnet"), "Camtasia Editor");
                                }

                                _window.HasError = true;
                                // Setting HasError blocks later progress updates in
                                // OnExecuteProgress and the Finished transition in
                                // OnApplyComplete.
                                _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                            }
                        }));
                    }
                }
            }

            base.OnExecutePackageComplete(args);
        }

        /// <summary>
        /// Keeps only the low 16 bits, dropping severity and facility. Win32 codes wrapped as
        /// HRESULTs, such as 0x80070642, therefore compare directly against the enum (1602).
        /// </summary>
        private int HRESULT_CODE(int hresult)
        {
            // When a package fails during execute, the error code is an hresult which is a combination of severity, facility, and code
            // See https://msdn.microsoft.com/en-us/library/windows/desktop/cc231198.aspx
            return hresult & 0xFFFF;
        }

        protected override void OnApplyComplete(ApplyCompleteEventArgs args)
        {
            // The raw status is kept in ExitCode: 0 or positive is success, negative is an HRESULT
            // failure. The same value is later passed to Quit in quiet runs.
            ExitCode = args.Status;
            // Stored for RequiresRestart. The UI can then offer a reboot, which OnShutdown
            // performs if SetShouldRestartOnExit(true) was called.
            IsRestartRequired = args.Restart == ApplyRestart.RestartRequired;
            if (!_isQuietInstall)
            {
                // The three UI outcomes are: success shows Finished unless an earlier error is on
                // screen; user cancel marks the internal state Cancel and shows Finished; anything
                // else shows the error panel.
                if (ExitCode >= 0)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        if (_window.HasError == false)
                        {
                            _window.CloseCancelWindow();
                            _window.ViewModel.CurrentInstallState = InstallState.Finished;
                            _window.SetupFinishedPanelState();
                        }
                    }));
                }
                else if (ExitCode ==  E_ABORT || HRESULT_CODE(ExitCode) == (int)ErrorCode.ERROR_INSTALL_USEREXIT) // Check for "Operation was canceled"
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        // Finished reads the internal state. Switching it to Cancel lets that
                        // panel tell a cancelled run apart from a completed one.
                        SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", "Cancel");
                        _window.CloseCancelWindow();
                        _window.ViewModel.CurrentInstallState = InstallState.Finished;
                        _window.SetupFinishedPanelState();
                    }));
                }
                else
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        if (_window.HasError == false)
                        {
                            // The system message for the low-word code is used when one exists.
                            // Otherwise a generic message is shown together with the bundle log
                            // path, if WixBundleLog is defined.
                            string errorMessage = new System.ComponentModel.Win32Exception(HRESULT_CODE(ExitCode)).Message;
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                _window.ViewModel.ErrorMessageVM.ErrorCode = Properties.Resources.ErrorMessageDialog_GenericErrorTextBlock;
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_GeneralError,
                                    "Camtasia Editor");
                                _window.ViewModel.ErrorMessageVM.LogFile = engine.ContainsVariable("WixBundleLog") ? engine.GetVariableString("WixBundleLog") : string.Empty;
                            }
                            else
                            {
                                _window.ViewModel.ErrorMessageVM.ErrorCode = string.Format(Properties.Resources.ErrorMessageDialog_ErrorTextBlock, HRESULT_CODE(ExitCode));
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = errorMessage;
                            }

                            _window.HasError = true;
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }
                    }));
                }
            }
            else
            {
                // Quiet runs end here with the apply status as the process exit code.
                // OnDetectComplete started the plan directly and no window ever showed.
                Quit(ExitCode);
            }

            base.OnApplyComplete(args);
        }

        protected override void OnDetectPackageBegin(DetectPackageBeginEventArgs args)
        {
            // Only the main MSI package, matched by id prefix, has its features tracked. The map
            // is cleared so features from an earlier detect do not carry over.
            if (!args.PackageId.StartsWith("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
            {
                return;
            }

            _detectedCamtasiaFeatureStates.Clear();
        }

        protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
        {
            // TryParse leaves the field null when the version text is invalid.
            // VerifyExistingVersion then falls back to the MSI version, or treats the product as
            // not installed.
            Version.TryParse(args.Version, out _detectedRelatedBundle);
        }

        protected override void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
        {
            if (!args.PackageId.StartsWith("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
            {
                return;
            }

            Version.TryParse(args.Version, out _detectedRelatedMSI);
        }

        protected override void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
        {
            if (!args.PackageId.StartsWith("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
            {
                return;
            }

            // Add throws if the same feature id is reported twice within one package detection.
            // The Clear in OnDetectPackageBegin resets the map between passes.
            _detectedCamtasiaFeatureStates.Add(args.FeatureId, args.State);
        }

        protected override void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
        {
            if (!args.PackageId.StartsWith("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
            {
                return;
            }

            // Present or Obsolete means the product is on the machine. The launch action then
            // picks the internal state. Both Uninstall and Install map to "Uninstall", which
            // OnDetectComplete turns into either the uninstall screen or the already-installed
            // result.
            if (PackageState.Present.Equals(args.State) || PackageState.Obsolete.Equals(args.State))
            {
                // Installed Camtasia, set bootstrapper state based on user action
                switch (this.Command.Action)
                {
                    case LaunchAction.Modify:
                        SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", "Modify");
                        break;
                    case LaunchAction.Repair:
                        SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", "Repair");
                        break;
                    case LaunchAction.Uninstall:
                    case LaunchAction.Install:
                        SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", "Uninstall");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Camtasia not installed, assume install state
                SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", "Install");
            }

            // Passes true only for Present. An obsolete install therefore keeps the default
            // PowerPoint flag instead of the detected feature state.
            InitializeCamtasiaFeatureStates(args.State == PackageState.Present);
        }

        protected override void OnDetectComplete(DetectCompleteEventArgs args)
        {
            // Wakes RunSingleInstance to choose the culture, then waits for it to finish. UI
            // initialization and localized error text below need the final culture.
            _engineDetectResetEvent.Set();
            _setCultureEvent.Wait();
            // Disposed after its single use. A second detect in the same process would hit a
            // disposed event.
            _setCultureEvent.Dispose();

            // Posted to the dispatcher before the checks. VerifyBlockingApplications later does a
            // synchronous Invoke at the same priority, which runs after this Initialize in queue
            // order.
            InitializeUIBasedOnProperties();

            // The checks run in order and stop at the first failure. Each failing check has
            // already shown an error panel or, in quiet runs, called Quit.
            if (!VerifyLaunchConditions())
            {
                return;
            }

            if (!VerifyExistingVersion())
            {
                return;                
            }

            if (!VerifyBlockingApplications())
            {
                return;                
            }

            // Interactive runs only move the view to the matching screen and wait for the user.
            // Quiet runs go straight to Plan, and OnPlanComplete then applies.
            if (string.CompareOrdinal(GetBootstrapperInternalState(), "Install") == 0)
            {
                if(!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Install;
                    }));
                }
                else
                { 
                    Install();
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), "Uninstall") == 0)
            {
                if(!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        // A real uninstall request shows the uninstall screen. An Install launch
                        // against an existing product shows the Uninstalled screen instead.
                        _window.ViewModel.CurrentInstallState = Command.Action == LaunchAction.Uninstall ? InstallState.Uninstall : InstallState.Uninstalled;
                    }));
                }
                else
                {
                    if (Command.Action == LaunchAction.Uninstall)
                    {
                        Uninstall();
                    }
                    else
                    {
                        // A quiet install onto an existing product is a successful no-op and exits
                        // with 0.
                        Quit((int)ErrorCode.ERROR_SUCCESS); // Already installed
                    }
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), "Modify") == 0)
            {
                if(!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Change;
                    }));
                }
                else
                {
                    Modify();
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), "Repair") == 0)
            {
                // Repair shares the Change screen with Modify, so the user chooses the final
                // action there.
                if(!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Change;
                    }));
                }
                else
                {
                    Repair();
                }
            }
        }

        protected override void OnError(ErrorEventArgs args)
        {
            // Quiet runs never prompt, and every engine error returns Error.
            if (_isQuietInstall)
            {
                args.Result = Result.Error;
            }
            else if (args.ErrorCode == (int)ErrorCode.ERROR_INSTALL_USEREXIT)
            {
                // User cancelled installation, use IDOK
                args.Result = Result.Ok;
            }
            else
            {
                ErrorMessageRetriever errorMessageBox = new ErrorMessageRetriever();
                System.Windows.Forms.MessageBoxButtons msgBoxButtonsType = errorMessageBox.GetMessageBoxButtonsForUIHint(args.UIHint);
                string message = errorMessageBox.GetErrorMessageForErrorCode(args.ErrorCode, args.ErrorMessage, args.Data);

                // Any hint that asks for a choice (retry, ignore and so on) needs a synchronous
                // answer. Invoke blocks the engine thread until the user clicks a button. Plain OK
                // errors are posted to the error panel instead.
                if (msgBoxButtonsType != MessageBoxButtons.OK)
                {
                    DialogResult result = DialogResult.None;
                    _bootstrapperApplicationDispatcher.Invoke(new ThreadStart(() =>
                    {
                        // A NativeWindow wraps the WPF window's handle so the WinForms MessageBox
                        // can be modal to it. The handle is released afterwards so the wrapper
                        // does not keep it.
                        var window = new System.Windows.Forms.NativeWindow();
                        window.AssignHandle(new System.Windows.Interop.WindowInteropHelper(_window).Handle);

                        result = MessageBox.Show(window,
                            message,
                            "Camtasia Editor",
                            msgBoxButtonsType,
                            MessageBoxIcon.Hand);
                        window.ReleaseHandle();
                    }));
                    args.Result = errorMessageBox.GetWixResultForDialogResult(result);
                }
                else
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            _window.HasError = true;
                            _window.ViewModel.ErrorMessageVM.ErrorCode = string.Format(Properties.Resources.ErrorMessageDialog_ErrorTextBlock, args.ErrorCode);
                            _window.ViewModel.ErrorMessageVM.ErrorMessage = message;
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }));
                }
            }
        }

        protected override void OnExecuteProgress(ExecuteProgressEventArgs args)
        {
            // UI work is posted only when the percentage changes and no error is on screen. This
            // keeps an error panel from being replaced by the progress view.
            if (_window.HasError == false && args.OverallPercentage != _currentProgress)
            {
                _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Progress;
                        _window.IsWorking = true;
                        _window.ViewModel.ProgressVM.ExecuteProgressChanged(args.OverallPercentage);
                    }));
            }

            _currentProgress = args.OverallPercentage;
            // Returning Cancel here is how a cancel confirmed in the window reaches the engine
            // during execution.
            args.Cancel = _window.IsCancelling;
            base.OnExecuteProgress(args);
        }

        protected override void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args)
        {
            if (_isQuietInstall)
            {
                // Quiet runs answer Ok without showing a dialog.
                args.Result = Result.Ok;
            }
            else
            {
                // A synchronous Invoke, because args.Result must be set before this callback
                // returns to the engine.
                _bootstrapperApplicationDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart(() =>
                    {
                        Windows.FilesInUseWindow window = new Windows.FilesInUseWindow(this, args.Files);
                        if (window.ShowDialog() == true)
                        {
                            // Choosing Try maps to Retry so the engine checks the files again. Any
                            // other confirmed choice maps to Ok. Closing or declining the dialog
                            // cancels.
                            args.Result = (window.FilesInUseOptionSelected == Windows.FilesInUseWindow.FilesInUseOption.Try) ? Result.Retry : Result.Ok;
                        }
                        else
                        {
                            args.Result = Result.Cancel;
                        }
                    }));
            }
        }

        protected override void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
        {
            // With the bypass on, both .NET runtime packages are planned to do nothing and are
            // removed from the cache. Other packages plan normally.
            if ((args.PackageId.Equals("DotNetDesktopRuntimeSetup", StringComparison.Ordinal) ||
                 args.PackageId.Equals("DotNetAspNetCoreRuntimeSetup", StringComparison.Ordinal)) &&
                ShouldBypassDotNetCheck())
            {
                engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Skipping plan for " + args.PackageId + " because " + BypassDotNetCheckCommandLineArg + " is active. #@#"));
                args.State = RequestState.None;
                args.CacheType = BOOTSTRAPPER_CACHE_TYPE.Remove;
            }

            base.OnPlanPackageBegin(args);
        }

        protected override void OnPlanComplete(PlanCompleteEventArgs args)
        {
            // A failed plan quits with the plan's failing status.
            if (args.Status >= (int)ErrorCode.ERROR_SUCCESS)
            {
                // A non-negative status starts Apply right away with the window handle from
                // RunSingleInstance. A negative HRESULT ends the process with that status.
                _window.IsWorking = true;
                engine.Apply(_installerWindowHandle);
            }
            else
            {
                Quit(args.Status);
            }

            base.OnPlanComplete(args);
        }

        protected override void OnPlanMsiFeature(PlanMsiFeatureEventArgs args)
        {
            if (args.PackageId.StartsWith("CamtasiaStudioInstallerx64", StringComparison.Ordinal))
            {
                // The internal state is read again for each feature. Features are forced only for
                // Install and Modify, while repair and uninstall keep the engine's plan.
                string internalState = GetString("TSC_BOOTSTRAPPER_INTERNAL_STATE");

                if (string.Compare(internalState, "Install") == 0 ||
                    string.Compare(internalState, "Modify") == 0)
                {
                    args.State = FeatureState.Local; // Have to force the state for Install & Modify after computer restarts (REBOOT='ReallySuppress' in wixproj)

                    // Force disable power point feature when necessary
                    if (args.FeatureId == "Options_PPAddin" 
                        && !IsPowerPointFeatureEnabled()) // Power point feature is disabled
                    {
                        args.State = FeatureState.Absent;
                    }
                }
            }

            base.OnPlanMsiFeature(args);
        }

        protected override void OnProgress(ProgressEventArgs args)
        {
            // The same cancel propagation as in execute progress, used for the engine's general
            // progress callbacks.
            args.Cancel = _window.IsCancelling;
            base.OnProgress(args);
        }

        protected override void OnCacheAcquireResolving(CacheAcquireResolvingEventArgs args)
        {
            // Cancel is also checked during cache acquisition, so a cancel made while packages
            // download stops the download too.
            args.Cancel = _window.IsCancelling;
            base.OnCacheAcquireResolving(args);
        }

        protected override void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
        {
            args.Cancel = _window.IsCancelling;
        }

        protected override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
        {
            args.Cancel = _window.IsCancelling;
        }

        protected override void OnCachePackageComplete(CachePackageCompleteEventArgs args)
        {
            bool isDotNetDesktopRuntimePackage = args.PackageId.Equals("DotNetDesktopRuntimeSetup", StringComparison.Ordinal);
            bool isDotNetAspNetCoreRuntimePackage = args.PackageId.Equals("DotNetAspNetCoreRuntimeSetup", StringComparison.Ordinal);

            // Handle special case where .NET runtime REDIST_URL is Microsoft's latest for the given runtime version,
            // but it's no longer available, leaving the installer with nowhere to look. Provide a useful error message redirect the end user.
            // Handling of cachePackage results is here https://source.wix.support/wix3/standard_bootstrapper_applications_and_extensions/#handling-native-bootstrapper-messages
            int exitCode = HRESULT_CODE(args.Status);
            // Only a name-resolution failure or a missing file gets the special
            // download-unavailable text for the runtimes. Other cache failures take the normal
            // error paths.
            if (isDotNetDesktopRuntimePackage || isDotNetAspNetCoreRuntimePackage) // .NET runtime download not available
            {
                if (exitCode == 12007 || // The server name or address could not be resolved
                    exitCode == (int)ErrorCode.ERROR_FILE_NOT_FOUND) // The system cannot find the file specified
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            if (!_window.HasError)
                            {
                                if (isDotNetDesktopRuntimePackage)
                                {
                                    // Here the raw masked code is shown as plain text, not through
                                    // the localized error template.
                                    _window.ViewModel.ErrorMessageVM.ErrorCode = NeverTranslateClass.NeverTranslate(string.Format("{0}", exitCode));
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_DotNetDesktopRuntimeInstallNotAvailable,
                                        NeverTranslateClass.NeverTranslate("https://dotnet.microsoft.com/en-us/download/dotnet"), "Camtasia Editor");
                                }
                                else if (isDotNetAspNetCoreRuntimePackage)
                                {
                                    _window.ViewModel.ErrorMessageVM.ErrorCode = NeverTranslateClass.NeverTranslate(string.Format("{0}", exitCode));
                                    _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_DotNetAspNetCoreRuntimeInstallNotAvailable,
                                        NeverTranslateClass.NeverTranslate("https://dotnet.microsoft.com/en-us/download/dotnet"), "Camtasia Editor");
                                }
                                _window.HasError = true;
                                _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                            }
                        }));
                }
            }
            else // Primary Installer
            {
                // WixBundleOriginalSource is the path the bundle was launched from. If that file
                // is gone and caching the main package fails with file-not-found, the message
                // names the missing path.
                string originalSource = engine.ContainsVariable(NeverTranslateClass.NeverTranslate("WixBundleOriginalSource")) ? engine.GetVariableString(NeverTranslateClass.NeverTranslate("WixBundleOriginalSource")) : string.Empty;
                if (exitCode == (int)ErrorCode.ERROR_FILE_NOT_FOUND && !string.IsNullOrEmpty(originalSource) && !System.IO.File.Exists(originalSource)) // .cs.wum.exe is missing
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new ThreadStart(() =>
                    {
                        if (!_window.HasError)
                        {
                            _window.ViewModel.ErrorMessageVM.ErrorCode = Properties.Resources.ErrorMessageDialog_GenericErrorTextBlock;
                            _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_OriginalSourceMissing, originalSource);
                            _window.HasError = true;
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }
                    }));
                }
            }

            // Perform no action once caching is complete
            args.Action = BOOTSTRAPPER_CACHEPACKAGECOMPLETE_ACTION.None;
        }

        protected override void OnShutdown(ShutdownEventArgs args)
        {
            // Forces a restart on shutdown only when the user asked for it. Otherwise the engine's
            // chosen action is kept.
            args.Action = RestartOnExit ? BOOTSTRAPPER_SHUTDOWN_ACTION.Restart : args.Action;
            base.OnShutdown(args);
        }

        public string GetString(string stringName)
        {
            // Returns null both when the engine is not yet available and when the variable is
            // undefined. Callers that compare with "1" treat both as off.
            return engine != null && engine.ContainsVariable(stringName) ? engine.GetVariableString(stringName) : null;
        }

        public void SetString(string stringName, string value)
        {
            // The final false stores the value as a plain string, not a formatted one. Bracketed
            // text in it is therefore not expanded when read back.
            engine?.SetVariableString(stringName, value, false);
        }

        public void Repair()
        {
            // Plan runs asynchronously. OnPlanComplete receives the result and starts Apply, so
            // these four methods only begin the pipeline.
            engine?.Plan(LaunchAction.Repair);
        }

        public void Uninstall()
        {
            engine?.Plan(LaunchAction.Uninstall);
        }

        public void Modify()
        {
            engine?.Plan(LaunchAction.Modify);
        }

        public void Install()
        {
            engine?.Plan(LaunchAction.Install);
        }

        public bool Cancel()
        {
            // The result comes from the window's cancel dialog. The engine only sees the cancel
            // later, through the IsCancelling checks in the progress and cache callbacks.
            return _window.ShowCancelWindow();
        }

        public bool CheckCamtasiaRunning()
        {
            // Detection writes straight into the view model, which VerifyBlockingApplications
            // reads later. The screen switch is posted, and the return value is true while
            // something is blocking.
            _window.ViewModel.CSIsRunningVM.BlockingApplications = Helpers.CamtasiaRunningHelper.DetectCamtasia();
            if (_window.ViewModel.CSIsRunningVM.BlockingApplications != BlockingApplication.None)
            {
                _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new ThreadStart(() =>
                {
                    _window.ViewModel.CurrentInstallState = InstallState.CSIsRunning;
                }));
            }

            return _window.ViewModel.CSIsRunningVM.BlockingApplications != BlockingApplication.None;
        }

        public void Quit(int exitCode)
        {
            // Engine quit comes first, then InvokeShutdown stops Dispatcher.Run in
            // RunSingleInstance so Run can finish and release the mutex.
            engine?.Quit(exitCode);
            _bootstrapperApplicationDispatcher?.InvokeShutdown();

            // Cleanup additional resources 
            _dummyWindow?.Dispose();
        }

        public string DesiredProgramFilesPath()
        {
            return GetString("ProgramFiles6432Folder");
        }

        public void GetInstallationSize(ref long lInstallSize)
        {
            // Reads the size from the bootstrapper data loaded in Run. The ref parameter receives
            // the value.
            lInstallSize = _bootstrapperApplicationData.GetInstallationSize();
        }

        public bool IsPowerPointFeatureEnabled()
        {
            // Treats anything but an exact "0", including an unset variable, as enabled.
            // OnPlanMsiFeature relies on this check.
            return string.Compare(GetString("TSC_FEATURE_POWER_POINT_ADD_IN"), NeverTranslateClass.NeverTranslate("0")) != 0;
        }

        public void SetPowerPointFeatureEnabled(bool enabled)
        {
            SetString("TSC_FEATURE_POWER_POINT_ADD_IN", enabled ? 
                 NeverTranslateClass.NeverTranslate("1") : 
                 NeverTranslateClass.NeverTranslate("0"));
        }

        public void SetInstallLanguage(CultureInfo language)
        {
            // Stores the three-letter Windows name, the same form SetApplicationCulture reads back
            // through GetString("TSC_LANG").
            SetString("TSC_LANG", language.ThreeLetterWindowsLanguageName);
        }

        public string GetInstallDir()
        {
            // INSTALLDIR may contain variable references such as the Program Files folder.
            // FormatString expands them to a concrete path.
            return engine.FormatString(GetString("INSTALLDIR"));
        }

        public void SetInstallDir(string installLocation)
        {
            SetString("INSTALLDIR", installLocation);
        }

        public bool GetCreateDesktopShortcut()
        {
            // Only an exact "1" enables the shortcut, so an unset variable means no shortcut.
            return GetString("TSC_DESKTOP_LINK") == NeverTranslateClass.NeverTranslate("1");
        }

        public void SetCreateDesktopShortcut(bool createDesktopShortcut)
        {
            SetString("TSC_DESKTOP_LINK", createDesktopShortcut ? 
                NeverTranslateClass.NeverTranslate("1") : 
                NeverTranslateClass.NeverTranslate("0"));
        }

        public bool GetStartCamtasia()
        {
            return GetString("TSC_START_NOW") == NeverTranslateClass.NeverTranslate("1");
        }

        public void SetStartCamtasia(bool startCamtasia)
        {
            SetString("TSC_START_NOW", startCamtasia ? 
                NeverTranslateClass.NeverTranslate("1") : 
                NeverTranslateClass.NeverTranslate("0"));
        }

        public bool GetKeepUserData()
        {
            // Opposite default from the shortcut and start flags: user data is kept unless the
            // variable is exactly "0".
            return GetString("TSC_KEEP_USER_DATA") != NeverTranslateClass.NeverTranslate("0");
        }
        
        public void SetKeepUserData(bool keepUserData)
        {
            SetString("TSC_KEEP_USER_DATA", keepUserData ? 
                NeverTranslateClass.NeverTranslate("1") : 
                NeverTranslateClass.NeverTranslate("0"));
        }

        public void SetBootstrapperInternalState(string state)
        {
            SetString("TSC_BOOTSTRAPPER_INTERNAL_STATE", state);
        }

        public string GetBootstrapperInternalState()
        {
            return GetString("TSC_BOOTSTRAPPER_INTERNAL_STATE");
        }

        public bool RequiresRestart()
        {
            // False until OnApplyComplete runs, because only the apply result sets it.
            return IsRestartRequired; // This gets set in OnApplyComplete
        }

        public void SetShouldRestartOnExit(bool shouldRestart)
        {
            RestartOnExit = shouldRestart;
        }

        public bool ShouldBypassDotNetCheck()
        {
            // Set by ParseCommandLineArgs when the bypass argument is accepted, or through
            // SetBypassDotNetCheck. OnPlanPackageBegin reads it.
            return GetString("TSC_BYPASS_DOTNET_CHECK") == NeverTranslateClass.NeverTranslate("1");
        }

        public void SetBypassDotNetCheck(bool bypassCheck)
        {
            SetString("TSC_BYPASS_DOTNET_CHECK", bypassCheck ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        private void InitializeCamtasiaFeatureStates(bool installed)
        {
            // Set default values from command line / property args
            bool isPowerPointFeatureEnabled = GetString("TSC_INST_PP_ADDIN") == NeverTranslateClass.NeverTranslate("1");

            // If installed, overwrite existing values with what was actually detected on the machine
            // Highest priority in the feature state setter
            if (installed && _detectedCamtasiaFeatureStates.TryGetValue("Options_PPAddin", out var powerPointFeatureState))
            {
                isPowerPointFeatureEnabled = powerPointFeatureState != FeatureState.Absent;
            }

            // The result lands in TSC_FEATURE_POWER_POINT_ADD_IN. IsPowerPointFeatureEnabled, and
            // through it OnPlanMsiFeature, use that variable.
            SetPowerPointFeatureEnabled(isPowerPointFeatureEnabled);
        }

        private bool VerifyLaunchConditions()
        {
            // Verify launch conditions
            foreach (BalCondition condition in _bootstrapperApplicationData.LaunchConditions)
            {
                // Only the first failed condition is reported. Its message is localized to the
                // current UI culture, then formatted so bundle variables inside it are expanded.
                if (!engine.EvaluateCondition(condition.Condition))
                {
                    if (!_isQuietInstall)
                    {
                        _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                            new ThreadStart(() =>
                            {
                                _window.HasError = true;
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = engine.FormatString(_wixStringLocalizer.Localize(condition.Message, Thread.CurrentThread.CurrentUICulture));
                                _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                            }));
                    }
                    else
                    {
                        // The quiet log formats the message without localizing it.
                        engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Launch Condition not met, Condition: '" +  condition.Condition + "', Message: '" + engine.FormatString(condition.Message) + "' #@#"));
                        Quit(1);
                    }

                    return false;
                }
            }

            return true;
        }

        private bool VerifyExistingVersion()
        {
            string currentVersionString = engine.ContainsVariable("WixBundleVersion") ? engine.GetVariableString("WixBundleVersion") : string.Empty;
            // The bundle version is normalized before parsing. An empty or missing
            // WixBundleVersion skips all version checks and allows the launch.
            Version compareVersion = string.IsNullOrEmpty(currentVersionString)
                ? default(Version)
                : new Version(UpgradeUtil.NormalizeVersion(currentVersionString));

            if (compareVersion == default(Version))
            {
                return true;
            }
            
            // A detected related bundle takes priority over a related MSI. With neither, this is a
            // first install and nothing blocks it.
            Version detectedVersion = _detectedRelatedBundle ?? _detectedRelatedMSI;
            if (detectedVersion == default(Version)) // No existing version, no upgrade possible
            {
                return true;
            }
            else if (UpgradeUtil.IsSilentRelease(detectedVersion, compareVersion))
            {
                if (!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            _window.HasError = true;
                            _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_UninstallRequiredTextBlock,"Camtasia Editor");
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }));
                }
                else
                {
                    engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate(string.Format("#@# Incompatible existing version detected: {0}: {1}, Detected Version: {2} #@#", "WixBundleVersion", currentVersionString, detectedVersion)));
                    Quit(1);
                }

                return false;
            }
            else if (this.Command.Action == LaunchAction.Install && UpgradeUtil.IsDowngrade(detectedVersion, compareVersion))
            {
                if (!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                          new ThreadStart(() =>
                          {
                              _window.HasError = true;
                              _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Properties.Resources.ErrorMessageDialog_Downgrade,"Camtasia Editor");
                              _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                          }));
                }
                else
                {
                    engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Unsupported Downgrade Detected #@#"));
                    Quit(1);
                }

                return false;
            }

            return true;
        }

        private bool VerifyBlockingApplications()
        {
            bool bBlocking = false;

            // The view model lives on the dispatcher thread, so its blocking-application state is
            // read synchronously there. It reflects whatever was last written, for example by
            // CheckCamtasiaRunning.
            _bootstrapperApplicationDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                new ThreadStart(() =>
                {
                    bBlocking = _window.ViewModel.CSIsRunningVM.BlockingApplications != BlockingApplication.None;
                }));

            if (bBlocking)
            {
                if (!_isQuietInstall)
                {
                    _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                        new ThreadStart(() =>
                        {
                            _window.ViewModel.CurrentInstallState = InstallState.CSIsRunning;

                        }));
                }
                else
                {
                    engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Camtasia is open #@#"));
                    Quit(1);
                }

                return false;
            }

            return true;
        }

        private void ParseCommandLineArgs()
        {
            // Fresh bundle data supplies the list of overridable variables. Only command-line
            // assignments to those are applied to the engine.
            var bootstrapperApplicationData = new WixToolset.BootstrapperApplicationApi.BootstrapperApplicationData();
            // Read before parsing. The bypass decision below then depends on the bundle's own
            // TargetDotNetFramework value.
            string targetDotNetFramework = GetString("TargetDotNetFramework");
            var command = Command.ParseCommandLine();
            command.SetOverridableVariables(bootstrapperApplicationData.Bundle.OverridableVariables, this.engine);
            // UnknownCommandLineArgs holds whatever the standard parser did not recognize. Only
            // the bypass switch is acted on, and every other entry is logged and ignored.
            foreach (string arg in command.UnknownCommandLineArgs)
            {
                if (arg.Equals(BypassDotNetCheckCommandLineArg, StringComparison.OrdinalIgnoreCase))
                {
                    // Only allow BypassDotNetCheck if the given TargetDotNetFramework is not .NET Framework.
                    if (targetDotNetFramework == NeverTranslateClass.NeverTranslate("net472"))
                    {
                        engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Ignoring /bypassDotNetCheck because .NET checks are not applicable for net472. #@#"));
                    }
                    else
                    {
                        SetBypassDotNetCheck(true);
                        engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# .NET check bypass via command line argument: " + arg + " #@#"));
                    }
                }
                else
                {
                    engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Ignoring unknown argument: " + arg + " #@#"));
                }
            }

            // Takes the first parsed variable whose key is exactly TSC_LANG (case-sensitive).
            // SetApplicationCulture passes it to the culture decider ahead of the bundle variable.
            CommandLineLang = command.Variables.Where(a=> a.Key.Equals("TSC_LANG")).FirstOrDefault().Value;
        }

        private void InitializeUIBasedOnProperties()
        {
            // Posted, not invoked, so OnDetectComplete continues to its checks. Initialize still
            // runs before any later dispatcher work posted at the same priority.
            _bootstrapperApplicationDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new ThreadStart(() =>
            {
                _window.ViewModel.Initialize();
            }));
        }
    }
}
