/*
 * Builds a payload of two DataTables: one holding the target version, and one listing per-device
 * agent services in the install layout.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class UpgradeVelrarenAgentCommandData : CommandData
    {
        public DataTable AgentVersion { get; set; }
        public DataTable AgentServices { get; set; }

        public UpgradeVelrarenAgentCommandData()
        {
            // A single string column; nothing here limits the table to one row.
            AgentVersion = new DataTable("AgentVersion");
            AgentVersion.Columns.Add("UpgradeToVersion", typeof(String));

            // Has the same five columns and types as
            // InstallVelrarenAgentServiceCommandData.AgentServices.
            AgentServices = new DataTable("AgentServices");
            AgentServices.Columns.Add("DeviceGuid", typeof(Guid));
            AgentServices.Columns.Add("ServiceID", typeof(Int32));
            AgentServices.Columns.Add("InstallationToken", typeof(string));
            AgentServices.Columns.Add("ManagementUrl", typeof(String));
            AgentServices.Columns.Add("RemoveCompetitiveProducts", typeof(bool));
        }
    }
}
