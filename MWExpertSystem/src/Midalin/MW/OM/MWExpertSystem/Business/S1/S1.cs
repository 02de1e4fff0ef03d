using System;
using System.Data;
using System.Linq;
using IXTADOR.Common.Common;
using IXTADOR.Common.DataContracts;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Communication.Commands;
using LANRITOR.ExpertSystem.ActionManagers;
using Midalin.MW.OM.DataAccess.S1;

namespace Midalin.MW.OM.MWExpertSystem.Business.S1
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("SentinelOne");
            S1DeploymentManager.Instance().Start();
            if (!ActionSCCommands.Instance().Processors.Contains(S1DeploymentManager.Instance()))
                ActionSCCommands.Instance().Processors.Add(S1DeploymentManager.Instance());
        }
    }

    /// <summary>
    /// The SentinelOne deployments the Service Center asks for, kept per device in S1Deployment,
    /// and their status reported back.
    /// </summary>
    public class S1DeploymentManager : ModuleManager<S1DeploymentManager>, ICommandProcessor
    {
        private readonly SentinelOneDataProvider provider = new SentinelOneDataProvider();

        public void StoreDeployment(S1DeploymentOm deployment)
        {
            if (provider.ExistsS1DeploymentByDevice(deployment.DeviceGuid))
                provider.UpdateS1Deployment(deployment);
            else
                provider.InsertS1Deployment(deployment);
            logger.Info("SentinelOne deployment for " + deployment.DeviceGuid + ": " + deployment.DeploymentStatus);
        }

        public void ReportDeploymentStatus()
        {
            foreach (S1DeploymentStatus status in Enum.GetValues(typeof(S1DeploymentStatus)))
            {
                foreach (S1DeploymentOm deployment in provider.GetDeploymentsByStatus(status))
                {
                    Communication.ServiceCenter.Instance.SendData(new SentinelOneCommandData
                    {
                        DeviceGuid = deployment.DeviceGuid,
                        DeploymentStatus = deployment.DeploymentStatus,
                        DeploymentStatusReasonCode = deployment.DeploymentStatusReasonCode
                    });
                }
            }
        }

        public bool IsInterestedIn(string commandName)
        {
            return commandName == TextBasedOMCommands.InstallSentinelOne;
        }

        /// <summary>
        /// The command's arguments are one row of InstallSentinelOneCommandData's table: DeviceGuid,
        /// RegistrationToken, DeploymentStatus.
        /// </summary>
        public void ProcessCommand(string commandName, DataSet ds)
        {
            var args = ds.Tables["Args"].Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r => (string)r["Value"]);
            StoreDeployment(new S1DeploymentOm
            {
                DeviceGuid = new Guid(args["DeviceGuid"]),
                RegistrationToken = args["RegistrationToken"],
                DeploymentStatus = (S1DeploymentStatus)int.Parse(args["DeploymentStatus"])
            });
            ReportDeploymentStatus();
        }
    }
}
