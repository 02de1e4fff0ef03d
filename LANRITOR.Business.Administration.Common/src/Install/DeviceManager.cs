using System;
using LANRITOR.Common.OMInstall;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// A site's manager (or light agent) registering: the agent plus its kind, install mode and
    /// the port of its expert system.
    /// </summary>
    [Serializable]
    public class DeviceManager : MonitoringAgent
    {
        public int MWExpertSystemPort { get; set; }

        public OMLType OMLType { get; set; }

        public InstallMode InstallMode { get; set; }
    }
}
