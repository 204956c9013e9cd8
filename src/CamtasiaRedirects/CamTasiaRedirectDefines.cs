/*
 * Holds string constants for redirect links: a product name, a base URL, and short target keys for
 * install-failure, licensing, privacy, support and contact pages.
 */
namespace CamtasiaRedirects
{
    /// <summary>
    /// These are const fields, so values are copied into calling assemblies at compile time;
    /// changing one requires rebuilding the callers.
    /// </summary>
    public static class RedirectDefines
    {
        public const string ProductName = "camtasiastudio";
        /// <summary>
        /// The trailing slash lets path segments be appended directly.
        /// </summary>
        public const string RedirectBaseUrl = "https://redirect.example.com/";
    }

    public static class CamtasiaURLTargets
    {
        public const string TSC_URL_TARGET_CAMSTUDIO_NET_INSTALL_FAILURE = "netinstallfailure";
        public const string TSC_URL_TARGET_CAMSTUDIO_WEBVIEW2_INSTALL_FAILURE = "webview2installfailure";
        public const string TSC_URL_TARGET_CAMSTUDIO_MSVCREDIST_X64_INSTALL_FAILURE = "msvcredistx64installfailure";
        public const string TSC_URL_TARGET_CAMSTUDIO_TSCSUPPORT_LICENSING = "tssupportlicensing";
        public const string TSC_URL_TARGET_CAMSTUDIO_OBSADEX_PRIVACY = "tsprivacy";
        public const string TSC_URL_TARGET_CAMSTUDIO_LEARNING_TECH_SUPPORT = "tssupport";
        public const string TSC_URL_TARGET_CAMSTUDIO_OBSADEX_CONTACT = "tscontact";
    }
}
