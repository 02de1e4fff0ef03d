using System;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// One property of a WmiClass: its WMI name and the display name from its qualifier.
    /// </summary>
    [Serializable]
    public class WmiProperty
    {
        public string DisplayName;
        public string PropertyName;
    }
}
