// Stands in for the WiX bootstrapper application API and the Burn engine.
namespace WixToolset.BootstrapperApplicationApi
{
    public enum Display
    {
        None,
        Passive,
        Full,
    }

    public enum LaunchAction
    {
        Uninstall,
        Install,
        Modify,
        Repair,
    }

    public enum LogLevel
    {
        Standard,
        Verbose,
        Error,
    }

    public enum FeatureState
    {
        Absent,
        Local,
    }

    public enum PackageState
    {
        Absent,
        Present,
        Obsolete,
    }

    public enum RequestState
    {
        None,
        Absent,
        Present,
    }

    // Win32 dialog result ids (IDOK, IDCANCEL, ...); Error is the engine's own.
    public enum Result
    {
        Error = -1,
        None = 0,
        Ok = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
    }

    public enum ApplyRestart
    {
        None,
        RestartRequired,
    }

    public enum BOOTSTRAPPER_CACHE_TYPE
    {
        Remove,
    }

    public enum BOOTSTRAPPER_CACHEPACKAGECOMPLETE_ACTION
    {
        None,
    }

    public enum BOOTSTRAPPER_SHUTDOWN_ACTION
    {
        None,
        Restart,
    }
}
