using System;
using System.Windows.Threading;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.ViewModel
{
    /// <summary>
    /// The progress page: a text per state and the bar's percentage.
    /// </summary>
    public class ProgressViewModel : ViewModelBase
    {
        // The fake progress stops one short of full, since only the engine can say an install is done.
        private const int FakeProgressCeiling = 99;

        private ProgressState _progressState;
        private int _percentage;
        private DispatcherTimer _fakeProgressTimer;

        public ProgressState ProgressState
        {
            get { return _progressState; }
            set
            {
                if (SetField(ref _progressState, value))
                {
                    OnPropertyChanged(nameof(ProgressText));
                }
            }
        }

        public string ProgressText
        {
            get
            {
                return Properties.Resources.ResourceManager.GetString(NeverTranslateClass.NeverTranslate("ProgressState_") + _progressState, Properties.Resources.Culture);
            }
        }

        public int Percentage
        {
            get { return _percentage; }
            set { SetField(ref _percentage, value); }
        }

        public bool IsFakeProgressRunning
        {
            get { return _fakeProgressTimer != null && _fakeProgressTimer.IsEnabled; }
        }

        /// <summary>
        /// Prerequisite packages report no progress of their own, so a timer creeps the bar while they install.
        /// </summary>
        public void StartFakeProgressTimerIfNecessary()
        {
            if (_fakeProgressTimer == null)
            {
                _fakeProgressTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                _fakeProgressTimer.Tick += FakeProgressTimer_Tick;
            }

            if (!_fakeProgressTimer.IsEnabled)
            {
                _fakeProgressTimer.Start();
            }
        }

        public void ExecuteProgressChanged(int percentage)
        {
            if (IsPrerequisiteState(_progressState))
            {
                return;
            }

            _fakeProgressTimer?.Stop();
            Percentage = percentage;
        }

        private void FakeProgressTimer_Tick(object sender, EventArgs e)
        {
            // Each tick covers a twentieth of the distance left (at least one point), so the bar slows down near the end.
            if (_percentage < FakeProgressCeiling)
            {
                Percentage = _percentage + Math.Max(1, (FakeProgressCeiling - _percentage) / 20);
            }
        }

        private static bool IsPrerequisiteState(ProgressState state)
        {
            return state == ProgressState.InstallDotNetDesktopRuntime
                || state == ProgressState.InstallDotNetAspNetCoreRuntime
                || state == ProgressState.InstallWebView2
                || state == ProgressState.InstallMSVCRedist;
        }
    }
}
