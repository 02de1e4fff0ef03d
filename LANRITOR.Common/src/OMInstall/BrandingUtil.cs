/*
 * Reads a branding XML file from a given directory and returns the first account row's password.
 * The file is loaded into a DataSet whose shape comes from an XSD embedded in the executing
 * assembly. GetOmlBrandingXmlSchema and GetOmlDesktopXml each scan the assembly's manifest
 * resource names for the first one ending with a fixed file name, and open it as a stream.
 * ReadOmDesktopXmlAndExtractUninstallPassword loads that schema before the data.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace LANRITOR.Common.OMInstall
{
    public class BrandingUtil
    {
        /// <summary>
        /// Used unchanged as the file name on disk, while GetOmlDesktopXml lowercases it before
        /// matching resource names, because EndsWith compares case-sensitively.
        /// </summary>
        public static string Branding_XML_FileName = "omDesktop.xml";
        public static string Branding_XML_Schema_FileName = "omdesktop.xsd";

        public static Stream GetOmlBrandingXmlSchema()
        {
            string argMatchingResource = null;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Resource names carry a prefix before the file name, so a suffix match is used and
            // the first match wins. With no match the name stays null, and
            // GetManifestResourceStream then throws ArgumentNullException.
            foreach (string resourceFilename in executingAssembly.GetManifestResourceNames())
            {
                if (resourceFilename.EndsWith(Branding_XML_Schema_FileName))
                {
                    argMatchingResource = resourceFilename;
                    break;
                }

            }

            return executingAssembly.GetManifestResourceStream(argMatchingResource);
        }

        public static Stream GetOmlDesktopXml()
        {
            string argMatchingResource = null;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            foreach (string resourceFilename in executingAssembly.GetManifestResourceNames())
            {
                // Lowercasing turns omDesktop.xml into omdesktop.xml, so only a resource stored
                // under the lowercase name matches.
                if (resourceFilename.EndsWith(Branding_XML_FileName.ToLower()))
                {
                    argMatchingResource = resourceFilename;
                    break;
                }
            }

            return executingAssembly.GetManifestResourceStream(argMatchingResource);
        }

        public static string ReadOmDesktopXmlAndExtractUninstallPassword(string directory)
        {
            DataSet dsOmlBranding = new DataSet();

            using (Stream xmlSchema = GetOmlBrandingXmlSchema())
            {
                // The schema is read first so ReadXml fills these schema-defined tables and
                // columns rather than inferring them from the file.
                dsOmlBranding.ReadXmlSchema(xmlSchema);
            }
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With DTDs ignored and no resolver, the reader fetches no external DTD or entity
            // referenced by the file.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(Path.Combine(directory, Branding_XML_FileName), readerSettings))
            {
                dsOmlBranding.ReadXml(reader);
            }
            string passwordString = "";

            // The row count is tested on "account", the table the password is read from; the
            // first row's value is returned, otherwise an empty string.
            if (dsOmlBranding.Tables["account"] != null && dsOmlBranding.Tables["account"].Rows.Count > 0)
            {
                DataRowCollection rows = dsOmlBranding.Tables["account"].Rows;
                // A DBNull password cell fails this cast with InvalidCastException.
                passwordString = (string)rows[0]["password"];
            }
            return passwordString;
        }
    }
}
