// Stands in for the WiX bootstrapper application API and the Burn engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WixToolset.BootstrapperApplicationApi
{
    public class BootstrapperApplicationData
    {
        private static readonly XNamespace Ns = "http://wixtoolset.org/schemas/v4/BootstrapperApplicationData";

        public BootstrapperApplicationData()
        {
            string folder = Path.GetDirectoryName(typeof(BootstrapperApplicationData).Assembly.Location);
            XElement root = XDocument.Load(Path.Combine(folder, "BootstrapperApplicationData.xml")).Root;
            Bundle = new BundleInfo { OverridableVariables = Values(root, "WixStdbaOverridableVariable", "Name") };
            Packages = Values(root, "WixPackageProperties", "Package");
            Features = root.Elements(Ns + "WixPackageFeatureInfo")
                .ToLookup(e => (string)e.Attribute("Package"), e => (string)e.Attribute("Feature"), StringComparer.Ordinal);
            Variables = root.Elements(Ns + "Variable")
                .ToDictionary(e => (string)e.Attribute("Id"), e => (string)e.Attribute("Value") ?? string.Empty, StringComparer.Ordinal);
        }

        public BundleInfo Bundle { get; }

        // Package ids in file order.
        internal IList<string> Packages { get; }

        // Feature ids by package id.
        internal ILookup<string, string> Features { get; }

        // Variable id and default value.
        internal IDictionary<string, string> Variables { get; }

        private static IList<string> Values(XElement root, string element, string attribute)
        {
            return root.Elements(Ns + element).Select(e => (string)e.Attribute(attribute)).ToList();
        }
    }

    /// <summary>
    /// Unlike the WiX BundleInfo, which also gives the bundle's name, scope and packages, this one
    /// carries only the overridable variable names.
    /// </summary>
    public class BundleInfo
    {
        public IList<string> OverridableVariables { get; internal set; }
    }
}
