// Stands in for the WiX bootstrapper application API and the Burn engine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace WixToolset.BootstrapperApplicationApi
{
    public interface IEngine
    {
        void Log(LogLevel level, string message);

        void Detect();

        void Plan(LaunchAction action);

        void Apply(IntPtr hwndParent);

        void Quit(int exitCode);

        bool ContainsVariable(string name);

        string GetVariableString(string name);

        void SetVariableString(string name, string value, bool formatted);

        string FormatString(string format);

        bool EvaluateCondition(string condition);
    }

    internal class Engine : IEngine
    {
        private const int UserExit = unchecked((int)0x80070642);
        private const int Steps = 5;

        // "Installed": the bundle version, then one "package/feature=state" line per planned feature.
        private static readonly string RecordPath = Path.Combine(Path.GetTempPath(), "BurnStandIn.installed.txt");
        private static readonly string LogPath = Path.Combine(Path.GetTempPath(), "BurnStandIn.log");

        private readonly object _logLock = new object();
        private readonly ConcurrentDictionary<string, string> _variables = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
        private readonly BootstrapperApplication _ba;
        private readonly BootstrapperApplicationData _data;
        private LaunchAction _action;
        private List<string> _packages = new List<string>();
        private List<string> _features = new List<string>();

        public Engine(BootstrapperApplication ba, BootstrapperApplicationData data)
        {
            _ba = ba;
            _data = data;
            Assembly entry = Assembly.GetEntryAssembly();
            _variables["WixBundleVersion"] = entry.GetName().Version.ToString();
            _variables["WixBundleOriginalSource"] = entry.Location;
            _variables["WixBundleLog"] = LogPath;
            _variables["ProgramFiles6432Folder"] = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Path.DirectorySeparatorChar;
            if (Environment.Is64BitOperatingSystem)
            {
                _variables["VersionNT64"] = Environment.OSVersion.Version.ToString();
            }

            foreach (KeyValuePair<string, string> variable in data.Variables)
            {
                _variables[variable.Key] = variable.Value;
            }
        }

        public int ExitCode { get; private set; }

        public void Log(LogLevel level, string message)
        {
            lock (_logLock)
            {
                File.AppendAllText(LogPath, DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " " + level + ": " + message + Environment.NewLine);
            }
        }

        public void Detect() => Start(DetectOnThread);

        public void Plan(LaunchAction action) => Start(() => PlanOnThread(action));

        public void Apply(IntPtr hwndParent) => Start(ApplyOnThread);

        /// <summary>
        /// Here Quit only stores the code that ManagedBootstrapperApplication.Run returns, while
        /// Burn also starts shutting its engine down on Quit.
        /// </summary>
        public void Quit(int exitCode) => ExitCode = exitCode;

        public bool ContainsVariable(string name) => GetVariableString(name) != null;

        public string GetVariableString(string name) => _variables.TryGetValue(name, out string value) ? value : null;

        public void SetVariableString(string name, string value, bool formatted) => _variables[name] = formatted ? FormatString(value) : value;

        public string FormatString(string format) => Regex.Replace(format ?? string.Empty, @"\[([^\[\]]+)\]", m => GetVariableString(m.Groups[1].Value) ?? string.Empty);

        /// <summary>
        /// This stub understands only a variable name, optionally after NOT, which counts as true
        /// when set and not 0; Burn's conditions also allow comparisons, AND, OR and parentheses.
        /// </summary>
        public bool EvaluateCondition(string condition)
        {
            string name = (condition ?? string.Empty).Trim();
            bool negate = name.StartsWith("NOT ", StringComparison.Ordinal);
            string value = GetVariableString(negate ? name.Substring(4).Trim() : name);
            bool isSet = !string.IsNullOrEmpty(value) && !string.Equals(value, "0", StringComparison.Ordinal);
            return isSet != negate;
        }

        private static void Start(ThreadStart work) => new Thread(work) { IsBackground = true }.Start();

        /// <summary>
        /// Detection reads only the record file that Apply writes and marks every package Present
        /// once that file exists, where Burn inspects each package on the machine.
        /// </summary>
        private void DetectOnThread()
        {
            string[] record = File.Exists(RecordPath) ? File.ReadAllLines(RecordPath) : new string[0];
            bool installed = record.Length > 0;
            if (installed)
            {
                _ba.OnDetectRelatedBundle(new DetectRelatedBundleEventArgs { Version = record[0] });
            }

            foreach (string package in _data.Packages)
            {
                _ba.OnDetectPackageBegin(new DetectPackageBeginEventArgs { PackageId = package });
                foreach (string feature in _data.Features[package])
                {
                    bool local = record.Contains(package + "/" + feature + "=" + FeatureState.Local);
                    var args = new DetectMsiFeatureEventArgs { PackageId = package, FeatureId = feature };
                    args.State = local ? FeatureState.Local : FeatureState.Absent;
                    _ba.OnDetectMsiFeature(args);
                }

                var complete = new DetectPackageCompleteEventArgs { PackageId = package, State = installed ? PackageState.Present : PackageState.Absent };
                _ba.OnDetectPackageComplete(complete);
            }

            _ba.OnDetectComplete(new DetectCompleteEventArgs());
        }

        private void PlanOnThread(LaunchAction action)
        {
            bool uninstall = action == LaunchAction.Uninstall;
            var packages = new List<string>();
            var features = new List<string>();
            foreach (string package in _data.Packages)
            {
                var begin = new PlanPackageBeginEventArgs { PackageId = package, State = uninstall ? RequestState.Absent : RequestState.Present };
                _ba.OnPlanPackageBegin(begin);
                if (begin.State != RequestState.None)
                {
                    packages.Add(package);
                }

                foreach (string feature in _data.Features[package])
                {
                    var plan = new PlanMsiFeatureEventArgs { PackageId = package, FeatureId = feature, State = uninstall ? FeatureState.Absent : FeatureState.Local };
                    _ba.OnPlanMsiFeature(plan);
                    features.Add(package + "/" + feature + "=" + plan.State);
                }
            }

            _action = action;
            _packages = packages;
            _features = features;
            _ba.OnPlanComplete(new PlanCompleteEventArgs());
        }

        /// <summary>
        /// Apply installs nothing: it ignores hwndParent, sleeps through five progress steps per
        /// planned package, then writes or deletes the record file, and it raises none of the
        /// OnProgress, cache-acquire, error or files-in-use callbacks that Burn can raise.
        /// </summary>
        private void ApplyOnThread()
        {
            var begin = new ApplyBeginEventArgs();
            _ba.OnApplyBegin(begin);
            int status = begin.Cancel ? UserExit : 0;
            for (int i = 0; i < _packages.Count && status == 0; i++)
            {
                _ba.OnCachePackageComplete(new CachePackageCompleteEventArgs { PackageId = _packages[i] });
                _ba.OnExecutePackageBegin(new ExecutePackageBeginEventArgs { PackageId = _packages[i] });
                for (int step = 1; step <= Steps && status == 0; step++)
                {
                    Thread.Sleep(200);
                    var progress = new ExecuteProgressEventArgs { OverallPercentage = (i * Steps + step) * 100 / (_packages.Count * Steps) };
                    _ba.OnExecuteProgress(progress);
                    status = progress.Cancel ? UserExit : 0;
                }

                if (status == 0)
                {
                    _ba.OnExecutePackageComplete(new ExecutePackageCompleteEventArgs { PackageId = _packages[i] });
                }
            }

            if (status == 0 && _action == LaunchAction.Uninstall)
            {
                File.Delete(RecordPath);
            }
            else if (status == 0)
            {
                File.WriteAllLines(RecordPath, new[] { GetVariableString("WixBundleVersion") }.Concat(_features));
            }

            _ba.OnApplyComplete(new ApplyCompleteEventArgs { Status = status });
        }
    }
}
