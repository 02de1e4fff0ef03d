using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a device.
    /// The Device Guid can be used to locate the device
    /// from the OM or Site Manager 
    /// database.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Get/Set the guid for device.
        /// </summary>
        public Guid DeviceGuid
        {
            // The Guid is the key for looking up a device from the OM or Site Manager database.
            // DeviceID is a separate numeric id.
            set;
            get;
        }

        /// <summary>
        /// Get/Set the device's id.
        /// </summary>
        public int DeviceID
        {
            set;
            get;
        }

        /// <summary>
        /// Get/Set the devices friendly name.
        /// </summary>
        public String FriendlyName
        {
            // Only for display. It is not used to identify the device.
            set;
            get;
        }
    }
}
