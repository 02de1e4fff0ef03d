using System;

namespace LANRITOR.NetworkTools.Wmi
{
    // typical instance of a [CIM|WMI|WBEM]Class maps to a .Net class
    [Serializable]
    public class WmiPerfFormattedClass : WmiClass
    {
        /// <summary>
        /// Hides the base field of the same name; code that reads through a WmiClass reference sees
        /// the base field instead.
        /// </summary>
        public string AutoCookRawClassName;
        public WmiPerfFormattedClass()
        {
        }
    }
}
