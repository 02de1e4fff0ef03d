/*
 * Implements the settings provider over an XML file. The constructor picks the file and
 * deserializes it once into memory. GetValue searches the in-memory entries, and SaveValue changes
 * a matching entry and rewrites the whole file. Keys not already in the file are never added, so
 * saving an unknown key does nothing.
 */
using System.Text;
using Midalin.MW.Install.Business;
using System.IO;
using LANRITOR.Common.OMInstall;
using System.Xml;
using System.Xml.Serialization;

namespace LANRITOR.Common.OM
{
    public class MWSettingXMLProvider : IMWSettingProvider
    {
        private MWSetting _MWSetting = null;
        private string mwSettingXmlFilePath = "";

        public MWSettingXMLProvider(string mwSettingXmlFileName)
        {
            string currentDir = SetupHelper.GetCurrentDir();
            string path1 = System.IO.Path.Combine(System.IO.Directory.GetParent(currentDir).FullName, mwSettingXmlFileName);
            // A copy in the parent of the current directory wins over one in the current
            // directory. The fallback path is not checked for existence, so if it is missing
            // XmlReader.Create throws.
            if (File.Exists(path1))
            {
                mwSettingXmlFilePath = path1;
            }
            else
            {
                mwSettingXmlFilePath = System.IO.Path.Combine(currentDir, mwSettingXmlFileName);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(MWSetting));
            using (XmlReader reader = XmlReader.Create(mwSettingXmlFilePath))
            {
                _MWSetting = (MWSetting)serializer.Deserialize(reader);
            }
        }

        public string GetValue(string strKey)
        {
            // An absent key returns an empty string, not null, and with duplicate keys the first
            // match wins.
            string strValue = "";

            foreach (var item in _MWSetting.Entry)
            {
                if (item.Key == strKey)
                {
                    strValue = item.Value;
                    break;
                }
            }

            return strValue;
        }

        public void SaveValue(string strKey, string strValue)
        {
            for (int i = 0; i < _MWSetting.Entry.Length; i++)
            {
                var item = _MWSetting.Entry[i];

                if (item.Key == strKey)
                {
                    item.Value = strValue;

                    // FileMode.Create truncates the existing file, so the whole in-memory setting
                    // set is written back, not only the changed entry.
                    using (FileStream fs = new FileStream(mwSettingXmlFilePath, FileMode.Create))
                    {
                        TextWriter writer = new StreamWriter(fs, new UTF8Encoding());
                        XmlSerializer serializer = new XmlSerializer(typeof(MWSetting));
                        serializer.Serialize(writer, _MWSetting);
                        writer.Close();
                        fs.Close();
                    }

                    break;
                }
            }
        }

    }
}
