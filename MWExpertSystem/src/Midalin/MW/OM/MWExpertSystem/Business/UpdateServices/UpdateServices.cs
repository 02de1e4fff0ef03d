using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using log4net;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.ExpertSystem.ManagerNS;
using Midalin.MW.OM.DataAccess;
using Midalin.Mwus.Client.Config;
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using SimpleInjector;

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
            foreach (Process process in Process.GetProcessesByName("lighttpd"))
            {
                process.Kill();
                logger.Info("LightTPD server stopped, process " + process.Id);
            }
        }

        /// <summary>
        /// The clients of the update server's REST API (MWUS); its address and API key are the
        /// MWConfig values MwusUrl and MwusApiKey, and the site is its tenant. Null while no
        /// address is set.
        /// </summary>
        public static Container CreateMwusClients()
        {
            string url = OMCommonDataProvider.GetValueFromMWConfig("MwusUrl");
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            string apiKey = OMCommonDataProvider.GetValueFromMWConfig("MwusApiKey");
            var container = new Container();
            AdminServiceConfig.RegisterServices(container, url, apiKey);
            TenantServiceConfig.RegisterServices(container, url, DataBaseUtil.GetSiteGUID(), apiKey);
            return container;
        }
    }

    /// <summary>
    /// Keeps the patch agents of the devices in PatchAgentConfigurations (the patch data set),
    /// reloaded on a timer and whenever that table changes; the Service Center's command
    /// UpdatePatchDeviceConfiguration (Args DeviceID, DeviceGuid, PatchPolicy; no policy removes
    /// the device) fills it.
    /// </summary>
    public class PatchAgentFactory : ModuleManager<PatchAgentFactory>, LANRITOR.Business.Administration.Common.ICommandProcessor
    {
        private const string PatchAgentConfigurationsTable = "PatchAgentConfigurations";
        private static readonly TimeSpan PatchDataSetRefreshInterval = TimeSpan.FromHours(1);

        private readonly Dictionary<int, PatchAgent> patchAgents = new Dictionary<int, PatchAgent>();
        private readonly Timer patchDataSetTimer;

        public PatchAgentFactory()
        {
            Manager.DbChanged += (sender, args) =>
            {
                if (args.ChangedTables.Contains(PatchAgentConfigurationsTable))
                {
                    LoadPatchDataSet(null);
                }
            };
            patchDataSetTimer = new Timer(LoadPatchDataSet, null, TimeSpan.Zero, PatchDataSetRefreshInterval);
            LANRITOR.ExpertSystem.ActionManagers.ActionSCCommands.Instance().Processors.Add(this);
        }

        public bool IsInterestedIn(string commandName)
        {
            return commandName == LANRITOR.Communication.Commands.TextBasedOMCommands.UpdatePatchDeviceConfiguration;
        }

        public void ProcessCommand(string commandName, DataSet ds)
        {
            Dictionary<string, string> args = ds.Tables["Args"].Rows.Cast<DataRow>().ToDictionary(row => (string)row["Name"], row => row["Value"] as string);
            string policy;
            args.TryGetValue("PatchPolicy", out policy);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM [PatchAgentConfigurations] WHERE [DeviceID] = @id",
                SqlHelperGeneric.CreateDbParameter("@id", int.Parse(args["DeviceID"]))));
            if (!string.IsNullOrEmpty(policy))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [PatchAgentConfigurations] ([DeviceID], [DeviceGuid], [PatchPolicy]) VALUES (@id, @guid, @policy)",
                    SqlHelperGeneric.CreateDbParameter("@id", int.Parse(args["DeviceID"])), SqlHelperGeneric.CreateDbParameter("@guid", new Guid(args["DeviceGuid"])),
                    SqlHelperGeneric.CreateDbParameter("@policy", policy)));
            }
            LoadPatchDataSet(null);
        }

        /// <summary>
        /// The patch classifications and categories that patch custom fields offer, as the update
        /// server last gave them.
        /// </summary>
        public List<PatchClassificationTransfer> PatchClassifications { get; private set; }
        public List<PatchCategoryTransfer> PatchCategories { get; private set; }

        /// <summary>
        /// Reloads the patch data set now and starts its refresh interval again.
        /// </summary>
        public void ResetPatchDataSetTimer()
        {
            LoadPatchDataSet(null);
            patchDataSetTimer.Change(PatchDataSetRefreshInterval, PatchDataSetRefreshInterval);
        }

        private void LoadPatchDataSet(object state)
        {
            lock (patchAgents)
            {
                try
                {
                    DataSet patchDataSet = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT [DeviceID], [DeviceGuid], [PatchPolicy] FROM [PatchAgentConfigurations]"));
                    var configured = new HashSet<int>();
                    foreach (DataRow row in patchDataSet.Tables[0].Rows)
                    {
                        int deviceId = Convert.ToInt32(row["DeviceID"]);
                        configured.Add(deviceId);
                        PatchAgent agent;
                        if (!patchAgents.TryGetValue(deviceId, out agent))
                        {
                            agent = new PatchAgent(deviceId, new Guid(row["DeviceGuid"].ToString()));
                            patchAgents.Add(deviceId, agent);
                        }
                        agent.Configure(row["PatchPolicy"] as string);
                    }
                    foreach (int deviceId in patchAgents.Keys.Where(id => !configured.Contains(id)).ToList())
                    {
                        patchAgents.Remove(deviceId);
                    }
                    logger.Info("Patch data set loaded: " + patchAgents.Count + " patch agents");
                }
                catch (Exception ex)
                {
                    logger.Error("Patch data set load failed", ex);
                }
            }
        }

        /// <summary>
        /// Logs each patch agent's state, with the updates that Windows Update reports missing.
        /// </summary>
        public void GetState()
        {
            foreach (PatchAgent agent in GetPatchAgents())
            {
                agent.ScanMissingUpdates();
                logger.Info(agent.ToString());
            }
        }

        /// <summary>
        /// Fetches the patch classifications and categories that patch custom fields offer.
        /// </summary>
        public void SynchronizeMetaData()
        {
            try
            {
                Container mwus = UpdateServicesManager.CreateMwusClients();
                if (mwus == null)
                {
                    logger.Info("No update server is set; custom field options not synchronized");
                    return;
                }
                IMetadataService metadata = mwus.GetInstance<IMetadataService>();
                PatchClassifications = metadata.GetPatchClassifications();
                PatchCategories = metadata.GetPatchCategories();
                logger.Info("Custom field options synchronized: " + PatchClassifications.Count + " classifications, " + PatchCategories.Count + " categories");
            }
            catch (Exception ex)
            {
                logger.Error("Custom field options synchronization failed", ex);
            }
        }

        /// <summary>
        /// The patch agent of a device; null while the device has none.
        /// </summary>
        public PatchAgent GetPatchAgent(int deviceId)
        {
            lock (patchAgents)
            {
                PatchAgent agent;
                return patchAgents.TryGetValue(deviceId, out agent) ? agent : null;
            }
        }

        private List<PatchAgent> GetPatchAgents()
        {
            lock (patchAgents)
            {
                return patchAgents.Values.ToList();
            }
        }

        /// <summary>
        /// Whether Windows waits for a reboot to finish installing updates, for the device's patch
        /// agent, or for every agent when no device is given.
        /// </summary>
        public void CheckPatchNowRebootRequired(Device device)
        {
            foreach (PatchAgent agent in GetPatchAgents().Where(a => device == null || a.DeviceID == device.DeviceID))
            {
                agent.CheckRebootRequired();
            }
        }
    }
}
