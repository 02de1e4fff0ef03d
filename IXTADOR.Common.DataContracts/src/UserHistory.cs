/*
 * Records one audit entry: who acted, on which named object of which type, what action, when, and
 * an optional related object.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class UserHistory
    {
        [DataMember]
        public int UserAuditingID { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string ObjectName { get; set; }

        /// <summary>
        /// ObjectType, Action and RelatedObjectType are raw ints. RelatedObjectType is nullable for
        /// entries that have no related object.
        /// </summary>
        [DataMember]
        public int ObjectType { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public int? RelatedObjectType { get; set; }

        [DataMember]
        public string RelatedObjectName { get; set; }
    }
}
