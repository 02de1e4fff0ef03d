using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Reason for login failure
    /// </summary>
    [DataContract]
    public class LoginFault
    {
        /// <summary>
        /// Failure reason
        /// </summary>
        [DataMember]
        public LoginFaultReason Reason { get; set; }

        /// <summary>
        /// Unique id for the user who's logging in
        /// </summary>
        [DataMember]
        public int UserId { get; set; }
    }
}
