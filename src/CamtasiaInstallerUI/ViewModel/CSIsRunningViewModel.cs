using CamtasiaInstallerUI.DataTypes;

namespace CamtasiaInstallerUI.ViewModel
{
    /// <summary>
    /// The running applications that keep setup from going on.
    /// </summary>
    public class CSIsRunningViewModel : ViewModelBase
    {
        private BlockingApplication _blockingApplications;

        public BlockingApplication BlockingApplications
        {
            get { return _blockingApplications; }
            set { SetField(ref _blockingApplications, value); }
        }
    }
}
