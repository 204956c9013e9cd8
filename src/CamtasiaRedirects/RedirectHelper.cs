using System;

namespace CamtasiaRedirects
{
    public static class RedirectHelper
    {
        /// <summary>
        /// The address of a help page: the redirect base address with the target key, language, product and version as query values.
        /// </summary>
        public static string FormRedirectUri(string target, string language, string product, string version)
        {
            return string.Format("{0}?target={1}&lang={2}&product={3}&ver={4}", RedirectDefines.RedirectBaseUrl,
                Uri.EscapeDataString(target), Uri.EscapeDataString(language), Uri.EscapeDataString(product), Uri.EscapeDataString(version));
        }
    }
}
