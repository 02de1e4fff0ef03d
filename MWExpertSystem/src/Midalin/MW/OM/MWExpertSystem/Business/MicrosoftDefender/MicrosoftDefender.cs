using System;
using System.Data;
using System.Linq;
using log4net;
using Midalin.MW.OM.DataAccess.MicrosoftDefender;

namespace Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender
{
    public static class Entry
    {
        public static void Main()
        {
            DefenderManager.Instance().Start();
        }
    }

    public class DefenderManager : ModuleManager<DefenderManager>
    {
        public void UpdateMicrosoftDefenderSettingsNow()
        {
            Requested("Microsoft Defender settings update");
            var provider = new SqlMicrosoftDefenderDataProvider();
            DataTable sent = provider.GetDevicesLastUpdatedConfigSettings().Tables[0];
            foreach (DataRow target in provider.GetDevicesTargetConfigSettings().Tables[0].Rows)
            {
                int deviceID = (int)target["DeviceID"];
                DataRow last = sent.Select("DeviceID = " + deviceID).FirstOrDefault();
                if (last != null && target.Table.Columns.Cast<DataColumn>().All(c => Equals(target[c], last[c.ColumnName])))
                {
                    continue;
                }
                DataTable changed = target.Table.Clone();
                changed.ImportRow(target);
                Communication.ServiceCenter.Instance.SendData(changed);
                provider.SaveDeviceLastUpdatedConfigSettings(deviceID, (bool)target["CloudDeliveredProtection"], (bool)target["AutomaticSampleSubmission"],
                    (bool)target["ControlledFolderAccess"], Text(target, "ProtectedFolders"), Text(target, "ExcludedFiles"),
                    Text(target, "ExcludedFolders"), Text(target, "ExcludedProcesses"), Text(target, "ExcludedExtensions"),
                    Number(target, "FullScanScheduleDay"), Number(target, "FullScanScheduleTime"),
                    Number(target, "QuickScanScheduleTime"), Number(target, "QuickScanInterval"),
                    Number(target, "DefinitionUpdateScheduleDay"), Number(target, "DefinitionUpdateScheduleTime"),
                    Number(target, "DefinitionUpdateInterval"));
                logger.Info("Microsoft Defender settings sent to device " + deviceID);
            }
        }

        private static string Text(DataRow row, string column)
        {
            return row[column] as string;
        }

        private static int? Number(DataRow row, string column)
        {
            return row[column] == DBNull.Value ? (int?)null : Convert.ToInt32(row[column]);
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.MicrosoftDefender
{
    public class MicrosoftDefenderStatusMonitoringComponent
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MicrosoftDefenderStatusMonitoringComponent));

        public void StartStatusCollectionNow()
        {
            logger.Info("Microsoft Defender status collection requested");
        }
    }
}
