using System;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// A permission attributed to a specific UserTask for a User
    /// </summary>
    [Serializable]
    [DataContract]
    public class Permission
    {
        /// <summary>
        /// UserTask definition
        /// </summary>
        [DataMember]
        public UserTask UserTask { get; set; }

        /// <summary>
        /// The perimssion grant for this usertask (None, View, FullControl)
        /// </summary>
        [DataMember]
        public PermissionGrant PermissionGrant { get; set; }

        /// <summary>
        /// Access type for the users assigned to the UserTask
        /// </summary>
        [DataMember]
        public AccessType AccessType { get; set; }
    }
}
