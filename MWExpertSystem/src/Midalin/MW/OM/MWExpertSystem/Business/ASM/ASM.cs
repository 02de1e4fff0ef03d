using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANRITOR.Common;
using Midalin.MW.Business.ASM;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.UpdateServices;
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using SimpleInjector;

namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS
{
    public static class Entry
    {
        public static void Main()
        {
            PTBSManager.Instance().Start();
        }
    }

    /// <summary>
    /// Checks whether the patch tools (PTBS) installed on this machine are older than the
    /// version the Service Center offers (the MWConfig value PTBSLatestVersion).
    /// </summary>
    public class PTBSManager : ModuleManager<PTBSManager>
    {
        private const string PTBSKey = @"SOFTWARE\Obsavio MSP\Managed Workplace\PTBS";

        public Version InstalledVersion { get; private set; }
        public Version LatestVersion { get; private set; }
        public bool UpgradeRequired { get; private set; }

        public void TriggerPTBSSelfUpgradeCheck()
        {
            try
            {
                InstalledVersion = ParseVersion(Utils.ReadRegistryValue(PTBSKey, "Version"));
                LatestVersion = ParseVersion(OMCommonDataProvider.GetValueFromMWConfig("PTBSLatestVersion"));
                UpgradeRequired = InstalledVersion != null && LatestVersion != null && InstalledVersion < LatestVersion;
                logger.Info(string.Format("PTBS self-upgrade check: installed {0}, offered {1}, upgrade {2}required",
                    InstalledVersion, LatestVersion, UpgradeRequired ? "" : "not "));
            }
            catch (Exception ex)
            {
                logger.Error("PTBS self-upgrade check failed", ex);
            }
        }

        private static Version ParseVersion(string text)
        {
            Version version;
            return Version.TryParse(text, out version) ? version : null;
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            ASMPatchStatusReportManager.Instance().Start();
        }
    }

    /// <summary>
    /// Reports the devices' patch status, by bulletin, to the Service Center: the update server
    /// (MWUS) gives the devices and their patch events, the ASM patch metadata names each
    /// patch's bulletin and severity.
    /// </summary>
    public class ASMPatchStatusReportManager : ModuleManager<ASMPatchStatusReportManager>
    {
        /// <summary>
        /// Hands a report to the Service Center's communication buffer, which the communication
        /// module sets at its start: "ASMPatchData" (tables PatchStatus and
        /// DeviceLastReportedStatusTime, sent as ASMBulletinDeviceStatusCommandData) or
        /// "ASMPatchDeviceData" (table DeviceStatus, sent as ASMDeviceStatusCommandData).
        /// </summary>
        public static Action<DataSet> SendToServiceCenter { get; set; }

        public void SendASMPatchDataToSCNow()
        {
            Logged("ASM patch data", SendASMPatchData);
        }

        public void SendASMPatchDeviceDataToSCNow()
        {
            Logged("ASM patch device data", SendASMPatchDeviceData);
        }

        /// <summary>A report asked for by a command: its failure is logged, and the service goes on.</summary>
        private void Logged(string report, Action send)
        {
            try
            {
                send();
            }
            catch (Exception ex)
            {
                logger.Error(report + " report failed", ex);
            }
        }

        private void SendASMPatchData()
        {
            Container mwus = UpdateServicesManager.CreateMwusClients();
            if (mwus == null)
            {
                logger.Info("No update server is set; no ASM patch data to send");
                return;
            }
            DateTime anchor;
            List<PatchDeviceEvent> events = mwus.GetInstance<IPatchStatusService>().GetPatchDeviceEvents(null, out anchor);
            Dictionary<string, List<ASMPatchMetaDataItem>> bulletins = new ASMPatchMetaDataProvider()
                .GetBulletinIdAndPatchUIDMetaData(events.Select(e => e.UpdateGuid).Distinct().ToList(), OSType.Windows);

            var patchStatus = new DataTable("PatchStatus");
            patchStatus.Columns.Add("DeviceGuid", typeof(Guid));
            patchStatus.Columns.Add("BulletinID", typeof(string));
            patchStatus.Columns.Add("PatchUID", typeof(Guid));
            patchStatus.Columns.Add("Severity", typeof(int));
            patchStatus.Columns.Add("EventID", typeof(int));
            patchStatus.Columns.Add("LastChangeTime", typeof(DateTime));
            foreach (PatchDeviceEvent patchEvent in events)
            {
                foreach (ASMPatchMetaDataItem patch in bulletins.Values.SelectMany(items => items).Where(item => item.PatchUID == patchEvent.UpdateGuid))
                {
                    patchStatus.Rows.Add(patchEvent.DeviceGuid, patch.BulletinId, patch.PatchUID, (int)patch.Severity, patchEvent.EventID, patchEvent.LastChangeTime);
                }
            }
            DataTable deviceTimes = DeviceTable(mwus);
            deviceTimes.TableName = "DeviceLastReportedStatusTime";
            Send("ASMPatchData", patchStatus, deviceTimes);
        }

        private void SendASMPatchDeviceData()
        {
            Container mwus = UpdateServicesManager.CreateMwusClients();
            if (mwus == null)
            {
                logger.Info("No update server is set; no ASM patch device data to send");
                return;
            }
            Send("ASMPatchDeviceData", DeviceTable(mwus));
        }

        private static DataTable DeviceTable(Container mwus)
        {
            var devices = new DataTable("DeviceStatus");
            devices.Columns.Add("DeviceGuid", typeof(Guid));
            devices.Columns.Add("TargetGroupGuid", typeof(Guid));
            devices.Columns.Add("LastSyncTime", typeof(DateTime));
            devices.Columns.Add("LastReportedStatusTime", typeof(DateTime));
            foreach (PatchDevice device in mwus.GetInstance<IDeviceService>().GetAllDevices())
            {
                devices.Rows.Add(device.DeviceGuid, device.TargetGroupGuid,
                    (object)device.LastSyncTime ?? DBNull.Value, (object)device.LastReportedStatusTime ?? DBNull.Value);
            }
            return devices;
        }

        private void Send(string report, params DataTable[] tables)
        {
            Action<DataSet> send = SendToServiceCenter;
            if (send == null)
            {
                logger.Info(report + " not sent: no communication buffer");
                return;
            }
            var data = new DataSet(report);
            data.Tables.AddRange(tables);
            send(data);
            logger.Info(report + " handed to the Service Center buffer");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.ConfigServiceUrlManager
{
    public static class Entity
    {
        public static void Main()
        {
            ASMConfigServiceUrlManager.Instance().Start();
        }
    }

    public class ASMConfigServiceUrlManager : ModuleManager<ASMConfigServiceUrlManager>
    {
    }
}
