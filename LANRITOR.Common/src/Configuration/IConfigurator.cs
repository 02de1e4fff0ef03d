/*
 * Reads and writes a configuration held as an XML document, either as a whole string, as named
 * sections of name-value pairs, or as single keys within a section; each setter returns an int.
 */
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace LANRITOR.Common.Configuration
{
    public interface IConfigurator
    {
        string GetConfigDocument();
        string  GetKey(string sectionName, string keyName);
        NameValueCollection GetSection(string sectionName);
        int SetConfigDocument(string xml);
        int SetKey(string sectionName, string keyName, string keyValue);
        int SetSection(string sectionName, NameValueCollection section);
        string ToString(); // xml document as a string...    
    }
}
