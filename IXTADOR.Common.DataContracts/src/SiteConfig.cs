/*
 * Bundles a site id with one settings object for each area: communication, vPro credentials, data
 * retention, connectivity monitoring, print services, premium remote control, agent and proxy.
 */
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class SiteConfig
    {
        /// <summary>
        /// Nothing here creates the settings objects, so each member may be null on its own until
        /// it is assigned.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public CommunicationSettings CommunicationSettings { get; set; }

        [DataMember]
        public VProCredentialSettings VProCredentialSettings { get; set; }

        [DataMember]
        public DataRetentionSettings DataRetentionSettings { get; set; }

        [DataMember]
        public ConnectivityMonitoringSettings ConnectivityMonitoringSettings { get; set; }

        [DataMember]
        public PrintServicesSettings PrintServicesSettings { get; set; }

        [DataMember]
        public PremiumRemoteControlSettings PremiumRemoteControlSettings { get; set; }

        [DataMember]
        public VelrarenAgentSettings VelrarenAgentSettings { get; set; }

        /// <summary>
        /// OMProxySettings carries the allowed-connection list, which its constructor starts as an
        /// empty list.
        /// </summary>
        [DataMember]
        public OMProxySettings OMProxySettings { get; set; }
    }
}
