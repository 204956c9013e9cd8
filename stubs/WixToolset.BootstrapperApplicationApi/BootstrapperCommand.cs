// Stands in for the WiX bootstrapper application API and the Burn engine.
using System;
using System.Collections.Generic;

namespace WixToolset.BootstrapperApplicationApi
{
    public interface IBootstrapperCommand
    {
        Display Display { get; }

        LaunchAction Action { get; }

        ParsedCommandLine ParseCommandLine();
    }

    public class ParsedCommandLine
    {
        public IList<KeyValuePair<string, string>> Variables { get; } = new List<KeyValuePair<string, string>>();

        public IList<string> UnknownCommandLineArgs { get; } = new List<string>();

        public void SetOverridableVariables(IList<string> overridableVariables, IEngine engine)
        {
            foreach (KeyValuePair<string, string> variable in Variables)
            {
                if (overridableVariables.Contains(variable.Key))
                {
                    engine.SetVariableString(variable.Key, variable.Value, false);
                }
                else
                {
                    engine.Log(LogLevel.Standard, "Ignoring variable that is not overridable: " + variable.Key);
                }
            }
        }
    }

    internal class BootstrapperCommand : IBootstrapperCommand
    {
        private readonly ParsedCommandLine _parsed = new ParsedCommandLine();

        public BootstrapperCommand(IEnumerable<string> args)
        {
            Display = Display.Full;
            Action = LaunchAction.Install;
            // Only quiet, q, passive, uninstall, modify and repair are read as options; others
            // that Burn handles, such as /log or /layout, end up in UnknownCommandLineArgs in this
            // stub.
            foreach (string arg in args)
            {
                bool isOption = arg.Length > 1 && (arg[0] == '/' || arg[0] == '-');
                string option = isOption ? arg.Substring(1).ToLowerInvariant() : string.Empty;
                int equals = arg.IndexOf('=');
                if (option == "quiet" || option == "q")
                {
                    Display = Display.None;
                }
                else if (option == "passive")
                {
                    Display = Display.Passive;
                }
                else if (option == "uninstall" || option == "modify" || option == "repair")
                {
                    Action = (LaunchAction)Enum.Parse(typeof(LaunchAction), option, true);
                }
                else if (!isOption && equals > 0)
                {
                    _parsed.Variables.Add(new KeyValuePair<string, string>(arg.Substring(0, equals), arg.Substring(equals + 1)));
                }
                else
                {
                    _parsed.UnknownCommandLineArgs.Add(arg);
                }
            }
        }

        public Display Display { get; }

        public LaunchAction Action { get; }

        public ParsedCommandLine ParseCommandLine() => _parsed;
    }
}
