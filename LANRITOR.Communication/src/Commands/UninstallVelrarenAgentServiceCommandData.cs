/*
 * Builds a payload whose DataTable names the agent services to remove per device.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class UninstallVelrarenAgentServiceCommandData : CommandData
    {
        public DataTable AgentServices { get; set; }

        public UninstallVelrarenAgentServiceCommandData()
        {
            // Uses only the first two columns of the install table: DeviceGuid and ServiceID.
            AgentServices = new DataTable("AgentServices");
            AgentServices.Columns.Add("DeviceGuid", typeof(Guid));
            AgentServices.Columns.Add("ServiceID", typeof(Int32));
        }
    }
}
