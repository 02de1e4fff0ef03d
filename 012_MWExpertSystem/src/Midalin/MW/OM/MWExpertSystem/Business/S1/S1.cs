using System;
using IXTADOR.Common.Common;
using IXTADOR.Common.DataContracts;
using LANRITOR.Communication.Commands;
using Midalin.MW.OM.DataAccess.S1;

namespace Midalin.MW.OM.MWExpertSystem.Business.S1
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("SentinelOne");
            S1DeploymentManager.Instance().Start();
        }
    }

    /// <summary>
    /// The SentinelOne deployments the Service Center asks for, kept per device in S1Deployment,
    /// and their status reported back.
    /// </summary>
    public class S1DeploymentManager : ModuleManager<S1DeploymentManager>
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
    }
}
