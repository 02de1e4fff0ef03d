using System;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// An agent as it registers with the Service Center: who it is, for which customer and
    /// reseller, and what it runs.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.KnownType(typeof(DeviceManager))]
    [System.Runtime.Serialization.KnownType(typeof(OnsiteManager))]
    public class MonitoringAgent
    {
        public Guid AgentGuid { get; set; }

        public Guid CustomerGuid { get; set; }

        public string VarCode { get; set; }

        public string Version { get; set; }

        public string OSVersion { get; set; }

        public DateTime TimeOnAgent { get; set; }
    }
}
