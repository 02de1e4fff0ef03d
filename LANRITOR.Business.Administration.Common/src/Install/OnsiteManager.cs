using System;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// An Onsite Manager registering: the agent plus the port of its expert system, the site's
    /// address and contact, the machine it is installed on and the addresses it answers on.
    /// </summary>
    [Serializable]
    public class OnsiteManager : MonitoringAgent
    {
        public int MWExpertSystemPort { get; set; }

        public string Company { get; set; }

        public string Street { get; set; }

        public string PoBox { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }

        public string ContactName { get; set; }

        public string ContactPhone { get; set; }

        public string ContactEmail { get; set; }

        public Guid InstallMachineGuid { get; set; }

        public string InstallMachineName { get; set; }

        public string OMIps { get; set; }

        public string OMVpnRanges { get; set; }
    }
}
