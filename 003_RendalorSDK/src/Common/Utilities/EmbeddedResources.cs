/*
 * Reads text embedded in the executing assembly under the "Rendalor.SDK.Resources." prefix and
 * returns it either as a raw string or parsed into an XElement. Both public methods add the prefix
 * and look for an exact, case-sensitive match in the manifest resource names. If there is no
 * match, they throw SdkException with Result.InvalidResources. Otherwise they pass the full name
 * to LoadResourceXml, which reads the whole stream into one string.
 */
namespace Rendalor.SDK.Common.Utilities
{
    #region

    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    using Rendalor.SDK.Exceptions;

    #endregion

    internal class EmbeddedResources
    {
        public static XElement GetXmlElement(string name)
        {
            // Callers pass only the short name, so "Channel.xml" becomes
            // "Rendalor.SDK.Resources.Channel.xml".
            name = "Rendalor.SDK.Resources." + name;
            var manifestResourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            string namespaceName = manifestResourceNames.FirstOrDefault(p => p.Equals(name));

            if (namespaceName == null)
            {
                throw new SdkException(Result.InvalidResources, "Resource file {0} does not exist", name);
            }

            string resourceXml = LoadResourceXml(namespaceName);

            // XElement.Parse throws XmlException if the resource is not well-formed XML;
            // GetXmlString returns such text without complaint.
            return XElement.Parse(resourceXml);
        }


        public static string GetXmlString(string name)
        {
            name = "Rendalor.SDK.Resources." + name;
            var manifestResourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            string namespaceName = manifestResourceNames.FirstOrDefault(p => p.Equals(name));

            if (namespaceName == null)
            {
                throw new SdkException(Result.InvalidResources, "Resource file {0} does not exist", name);
            }

            return LoadResourceXml(namespaceName);
        }

        private static string LoadResourceXml(string namespaceFilename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(namespaceFilename))
            {
                if (stream == null)
                {
                    // The resource name is used as the parameter name of the exception.
                    throw new ArgumentNullException(namespaceFilename);
                }
                // StreamReader with no encoding given detects a byte order mark and otherwise
                // reads UTF-8.
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
