// Stand-in for the IIS administration API (Microsoft.Web.Administration); IIS itself is a Windows
// host and is not rebuilt. The server's configuration is read from its applicationHost.config
// file, in IIS's own XML form: %IIS_APPLICATIONHOST_CONFIG%, else
// %windir%\System32\inetsrv\config\applicationHost.config. Only what the project calls is here:
// a section by its path and the elements of its collection with their attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        public Configuration GetApplicationHostConfiguration()
        {
            string path = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows", @"System32\inetsrv\config\applicationHost.config");
            }
            XmlDocument document = new XmlDocument();
            document.Load(path);
            return new Configuration(document);
        }

        public void Dispose()
        {
        }
    }

    public sealed class Configuration
    {
        private readonly XmlDocument document;

        internal Configuration(XmlDocument document)
        {
            this.document = document;
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            XmlElement element = document.DocumentElement;
            foreach (string name in sectionPath.Split('/'))
            {
                element = element == null ? null : element[name];
            }
            if (element == null)
            {
                throw new ArgumentException("The configuration section '" + sectionPath + "' cannot be read because it is missing a section declaration or is not in the file.");
            }
            return new ConfigurationSection(element);
        }
    }

    public class ConfigurationElement
    {
        internal readonly XmlElement Element;

        internal ConfigurationElement(XmlElement element)
        {
            Element = element;
        }

        public object GetAttributeValue(string attributeName)
        {
            XmlAttribute attribute = Element.Attributes[attributeName];
            if (attribute == null)
            {
                throw new ArgumentException("Attribute '" + attributeName + "' is not defined on '" + Element.Name + "'.");
            }
            return attribute.Value;
        }
    }

    public sealed class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XmlElement element) : base(element)
        {
        }

        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection(Element);
        }
    }

    /// <summary>The "add" elements of a collection.</summary>
    public sealed class ConfigurationElementCollection : ConfigurationElement, IEnumerable<ConfigurationElement>
    {
        internal ConfigurationElementCollection(XmlElement element) : base(element)
        {
        }

        public IEnumerator<ConfigurationElement> GetEnumerator()
        {
            List<ConfigurationElement> items = new List<ConfigurationElement>();
            foreach (XmlNode node in Element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == "add")
                {
                    items.Add(new ConfigurationElement(child));
                }
            }
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
