/*
 * Wraps a single settable, nullable device GUID.
 */
using System;



namespace LANRITOR.NetworkTools.MW
{
    public class MwDiscoveryDeviceGuid
    {
        public Guid? DeviceGuid { get; set; }
    }
}
