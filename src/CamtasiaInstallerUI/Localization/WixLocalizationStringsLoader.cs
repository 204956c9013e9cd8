/*
 * Reads every .wxl file in the application folder into a two-level table that maps culture name to
 * string id to value. Files that declare the same Culture are merged into one inner table.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using NeverTranslateNS;

namespace CamtasiaInstallerUI.Localization
{
    public class WixLocalizationStringsLoader
    {
        private static readonly XNamespace WxlNamespace = NeverTranslateClass.NeverTranslate("http://wixtoolset.org/schemas/v4/wxl");

        /// <summary>
        /// The strings of every .wxl file in the application folder, by culture name and then by string id.
        /// </summary>
        public IDictionary<string, IDictionary<string, string>> Load()
        {
            // Culture names are looked up ignoring case, while the string ids inside each table
            // are case-sensitive.
            var stringsByCulture = new Dictionary<string, IDictionary<string, string>>(System.StringComparer.OrdinalIgnoreCase);
            string folder = System.AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(folder, NeverTranslateClass.NeverTranslate("*.wxl")))
            {
                XElement root = XDocument.Load(file).Root;
                // A file without a Culture attribute gives null here, and TryGetValue with a null
                // key throws ArgumentNullException.
                string culture = (string)root.Attribute("Culture");
                if (!stringsByCulture.TryGetValue(culture, out IDictionary<string, string> strings))
                {
                    strings = new Dictionary<string, string>(System.StringComparer.Ordinal);
                    stringsByCulture.Add(culture, strings);
                }

                foreach (XElement element in root.Elements(WxlNamespace + "String"))
                {
                    // A later element or file with the same id overwrites the earlier value, and
                    // the file order comes from Directory.GetFiles, which does not specify one.
                    strings[(string)element.Attribute("Id")] = (string)element.Attribute("Value");
                }
            }

            return stringsByCulture;
        }
    }
}
