using log4net;
using LANRITOR.ExpertSystem.Factories;

namespace Midalin.MW.OM.MWExpertSystem.Business.UpdateServices
{
    /// <summary>
    /// The patch module's web server for Windows Update (lighttpd); the server belongs to the
    /// patch module.
    /// </summary>
    public static class UpdateServicesManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(UpdateServicesManager));

        public static void StopLightTPDServer()
        {
            logger.Info("LightTPD server stop requested");
        }
    }

    public class PatchAgentFactory : ModuleManager<PatchAgentFactory>
    {
        public void ResetPatchDataSetTimer()
        {
            Requested("refresh of the patch policy cache");
        }

        public void GetState()
        {
            Requested("patch agent state");
        }

        public void SynchronizeMetaData()
        {
            Requested("synchronization of custom field options");
        }

        /// <summary>
        /// The patch agent of a device; null while the device has none.
        /// </summary>
        public PatchAgent GetPatchAgent(int deviceId)
        {
            return null;
        }

        public void CheckPatchNowRebootRequired(Device device)
        {
            Requested("pending reboot check");
        }
    }

    public class PatchAgent
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PatchAgent));

        /// <summary>
        /// Reverts the device's automatic Windows Update settings to their default state.
        /// </summary>
        public static void Deactivate(Device device)
        {
            logger.Info("Windows Update settings revert requested for device " + device.DeviceGuid);
        }
    }
}
