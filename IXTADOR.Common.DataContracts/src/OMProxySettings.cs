/*
 * Data contract of proxy settings; AuthenticationType is a System.Net AuthenticationSchemes flags
 * value, so several schemes can be combined in one field.
 */
using System.Net;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public partial class OMProxySettings
    {
        [DataMember]
        public bool EnableProxy { get; set; }

        [DataMember]
        public string ServerAddress { get; set; }

        [DataMember]
        public AuthenticationSchemes AuthenticationType { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
