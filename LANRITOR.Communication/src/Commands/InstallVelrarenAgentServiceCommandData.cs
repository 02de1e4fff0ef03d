/*
 * Builds a payload whose DataTable lists agent services to install per device.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class InstallVelrarenAgentServiceCommandData : CommandData
    {
        public DataTable AgentServices { get; set; }

        public InstallVelrarenAgentServiceCommandData()
        {
            // Uses the same five columns as AgentServices in the upgrade payload. Rows must supply
            // a Guid, an Int32, two strings and a Boolean.
            AgentServices = new DataTable("AgentServices");
            AgentServices.Columns.Add("DeviceGuid", typeof(Guid));
            AgentServices.Columns.Add("ServiceID", typeof(Int32));
            AgentServices.Columns.Add("InstallationToken", typeof(string));
            AgentServices.Columns.Add("ManagementUrl", typeof(String));
            AgentServices.Columns.Add("RemoveCompetitiveProducts", typeof(Boolean));
        }
    }
}
