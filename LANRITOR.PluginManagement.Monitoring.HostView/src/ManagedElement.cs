/*
 * Serializable discovered element of a device, tied to an element type and carrying a list of
 * attribute values.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
    [Serializable]
    public class ManagedElement
    {
        public Guid ManagedElementTypeGuid { get; set; }
        public Guid ManagedElementGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public DateTime DateDiscovered { get; set; }
        public List<ManagedElementAttribute> Attributes { get; set; }

        public ManagedElement()
        {
            // Starts with an empty list so attributes can be added at once; the public setter can
            // still replace it, even with null.
            Attributes = new List<ManagedElementAttribute>();
        }
    }
}
