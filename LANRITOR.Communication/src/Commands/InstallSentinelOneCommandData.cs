/*
 * Builds a payload whose DataTable lists devices for deployment, each with a registration token
 * and a deployment status.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class InstallSentinelOneCommandData : CommandData
    {
        public DataTable SentinelOneDeployment { get; set; }

        public InstallSentinelOneCommandData()
        {
            // Rows added later must match these column types: Guid, string and int.
            SentinelOneDeployment = new DataTable("SentinelOneDevicesToDeploy");
            SentinelOneDeployment.Columns.Add("DeviceGuid", typeof(Guid));
            SentinelOneDeployment.Columns.Add("RegistrationToken", typeof(string));
            SentinelOneDeployment.Columns.Add("DeploymentStatus", typeof(int));
        }
    }
}
