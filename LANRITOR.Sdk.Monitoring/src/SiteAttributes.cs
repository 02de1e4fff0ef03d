/*
 * Holds the string keys for site attributes, used to look up values in a Site's Attributes
 * dictionary; each key's text equals its constant's name.
 */
using System;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// The attributes available on supported site instances.
    /// </summary>
    [Serializable]
    public static class SiteAttributes
    {
        public const string Name = "Name";
        public const string ContactName = "ContactName";
        public const string ContactEmail = "ContactEmail";

        /// <summary>
        /// These keys name device counts; only the key text is fixed here, not the type of the
        /// stored value.
        /// </summary>
        public const string TotalDeviceCount = "TotalDeviceCount";
        public const string WindowsDeviceCount = "WindowsDeviceCount";
        public const string TotalWorkstationDeviceCount = "TotalWorkstationDeviceCount";
        public const string TotalServerDeviceCount = "TotalServerDeviceCount";
    }
}
