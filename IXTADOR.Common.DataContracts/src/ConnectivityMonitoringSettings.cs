namespace IXTADOR.Common.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the configurations for the IXTADOR Connectivity Monitoring feature
    /// </summary>
    [DataContract]
    public class ConnectivityMonitoringSettings
    {
        /// <summary>
        /// Gets or sets the config for the customer Urls that need devices to be able to connect to
        /// </summary>
        [DataMember]
        public IList<System.Uri> UrlsToMonitor { get; set; }
    }
}
