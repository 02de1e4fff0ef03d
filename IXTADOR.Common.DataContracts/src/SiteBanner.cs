/*
 * Gives a short summary of a site's state: when it was last up, whether it is up now, and counts
 * of its devices, down devices and active alerts.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class SiteBanner
    {
        [DataMember]
        public DateTime TimeLastUp { get; set; }

        [DataMember]
        public bool IsUp { get; set; }

        [DataMember]
        public int DeviceCount { get; set; }

        [DataMember]
        public int DeviceDownCount { get; set; }

        [DataMember]
        public int ActiveAlertCount { get; set; }
    }
}
