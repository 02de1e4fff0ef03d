/*
 * Is a discovered element of a device, typed by a GUID, that holds its attribute values. Lists of
 * these are what SynchronizeManagedElements takes for each type and device.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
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
            // Starts empty so attributes can be added at once, but the setter can still replace it
            // or set it to null.
            this.Attributes = new List<ManagedElementAttribute>();
        }
    }
}
