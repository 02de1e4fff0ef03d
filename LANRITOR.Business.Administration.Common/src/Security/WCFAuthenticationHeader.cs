using System.Runtime.Serialization;

namespace LANRITOR.Security.Authentication
{
    /// <summary>
    /// The body of the "AuthHeader" message header a client adds to each call.
    /// </summary>
    [DataContract]
    public class WCFAuthenticationHeader
    {
        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
