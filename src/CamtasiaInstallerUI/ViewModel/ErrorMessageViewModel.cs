/*
 * Holds what the error page shows: the error code and message as text, and the log file path. All
 * three are plain settable properties written through SetField, the same pattern the other view
 * models use.
 */
namespace CamtasiaInstallerUI.ViewModel
{
    /// <summary>
    /// What the error page shows; the bootstrapper application fills it in.
    /// </summary>
    public class ErrorMessageViewModel : ViewModelBase
    {
        private string _errorCode;
        private string _errorMessage;
        private string _logFile;

        public string ErrorCode
        {
            get { return _errorCode; }
            set { SetField(ref _errorCode, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetField(ref _errorMessage, value); }
        }

        public string LogFile
        {
            get { return _logFile; }
            set { SetField(ref _logFile, value); }
        }
    }
}
