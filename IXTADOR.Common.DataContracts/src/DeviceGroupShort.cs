/*
 * Carries a short description of a group as a data contract.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public class DeviceGroupShort
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GroupType { get; set; }

        /// <summary>
        /// Both shared-group members are nullable, so a group can be sent with neither of them set.
        /// </summary>
        [DataMember]
        public bool? IsSharedGroup { get; set; }

        [DataMember]
        public int? SharedGroupDefinitionId { get; set; }
    }
}
