using System;
using System.Linq;

namespace CamtasiaInstallerUI.Helpers
{
    public static class UpgradeUtil
    {
        /// <summary>
        /// Drops a leading v or V and any -label or +build suffix, and pads the version to four parts.
        /// </summary>
        public static string NormalizeVersion(string version)
        {
            string trimmed = version.Trim().TrimStart('v', 'V');
            int suffixIndex = trimmed.IndexOfAny(new[] { '-', '+' });
            if (suffixIndex >= 0)
            {
                trimmed = trimmed.Substring(0, suffixIndex);
            }

            var parts = trimmed.Split('.').ToList();
            while (parts.Count < 4)
            {
                parts.Add("0");
            }

            return string.Join(".", parts);
        }

        /// <summary>
        /// Windows Installer ignores the fourth field, so a release that differs only there cannot upgrade in place.
        /// </summary>
        public static bool IsSilentRelease(Version installed, Version current)
        {
            installed = Pad(installed);
            current = Pad(current);
            return installed.Major == current.Major && installed.Minor == current.Minor && installed.Build == current.Build
                && installed.Revision != current.Revision;
        }

        public static bool IsDowngrade(Version installed, Version current)
        {
            return Pad(current) < Pad(installed);
        }

        // A field that is missing (-1) counts as 0.
        private static Version Pad(Version version)
        {
            return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}
