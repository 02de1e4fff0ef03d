/*
 * Holds the port, user name and password carried in SiteConfig as VProCredentialSettings.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class VProCredentialSettings
    {
        [DataMember]
        public int Port  { get; set; }
        [DataMember]
        public string Username  { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
