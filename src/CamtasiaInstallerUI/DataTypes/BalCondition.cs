namespace CamtasiaInstallerUI.DataTypes
{
    /// <summary>
    /// A launch condition of the bundle: the condition to evaluate and the id of the message shown when it fails.
    /// </summary>
    public class BalCondition
    {
        public string Condition { get; set; }
        public string Message { get; set; }
    }
}
