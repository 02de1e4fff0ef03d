using System;
using System.Collections.Generic;
using System.Management;
using System.Xml.Serialization;

namespace LANRITOR.NetworkTools.Wmi
{
    // typical instance of a [CIM|WMI|WBEM]Class maps to a .Net class
    [Serializable]
    public class WmiClass
    {
        public string DisplayName;
        public string ClassName;
        /// <summary>
        /// A derived class that declares a field with this same name hides this one, so which field
        /// is read depends on the static type used.
        /// </summary>
        public string AutoCookRawClassName;

        /// <summary>
        /// Initialized to an empty list by the constructor, so it is never null unless it is
        /// assigned null later.
        /// </summary>
        public List<WmiProperty> Properties;

        public WmiClass()
        {
            this.Properties = new List<WmiProperty>();
        }
    }
}
