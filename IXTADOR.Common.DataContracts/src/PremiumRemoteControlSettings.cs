/*
 * Data contract grouping install and consent options for remote control as plain booleans, an
 * integer timeout and a message; no validation or defaults beyond the type defaults apply.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class PremiumRemoteControlSettings
    {
        [DataMember]
        public bool AutoInstall { get; set; }

        [DataMember]
        public bool ConsentRequired { get; set; }

        [DataMember]
        public bool ConsentIncludeServers { get; set; }

        [DataMember]
        public bool ConsentDefaultReject { get; set; }

        [DataMember]
        public int ConsentTimeout { get; set; }

        [DataMember]
        public string ConsentMessage { get; set; }
    }
}
