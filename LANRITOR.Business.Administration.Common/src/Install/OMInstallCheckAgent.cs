using System;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// Asks the Service Center whether a site's manager is already installed elsewhere.
    /// </summary>
    [Serializable]
    public class OMInstallCheckAgent
    {
        public Guid OMGuid { get; set; }

        public Guid InstallMachineGuid { get; set; }

        public string InstallMachineName { get; set; }

        public string VarCode { get; set; }
    }
}
