using Midalin.Mwus.Client.DataModel;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles devices for which patches are scanned and installed
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Create new or update existing devices.
        /// </summary>
        /// <param name="devices"></param>
        void AddOrUpdateDevices(List<PatchDevice> devices);

        /// <summary>
        /// Delete all scanned devices.
        /// </summary>
        void DeleteAllDevices();

        /// <summary>
        /// Delete given scanned device.
        /// </summary>
        /// <param name="deviceGuids"></param>
        void DeleteDevices(List<Guid> deviceGuids);

        /// <summary>
        /// Get provided device by Guid.
        /// </summary>
        /// <param name="deviceGuid"></param>
        /// <returns></returns>
        PatchDevice GetDevice(Guid deviceGuid);

        /// <summary>
        /// Get all devices.
        /// </summary>
        /// <returns></returns>
        List<PatchDevice> GetAllDevices();
    }

}
