using System;

namespace CamtasiaInstallerUI.DataTypes
{
    /// <summary>
    /// Running applications that keep setup from going on.
    /// </summary>
    [Flags]
    public enum BlockingApplication
    {
        None = 0,
        Editor = 1
    }
}
