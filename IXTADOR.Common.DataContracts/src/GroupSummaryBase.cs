namespace IXTADOR.Common.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Encapsulates the base properties to be used in Group/Site/Account summary display and data/partition logic.
    /// </summary>
    [DataContract]
    public class GroupSummaryBase
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// NumberOfDevices defaults to 0 when unset.
        /// </summary>
        [DataMember]
        public int NumberOfDevices { get; set; }

        /// <summary>
        /// ProgramSummary must itself be a data contract type for this member to serialize, and it
        /// is null when not loaded.
        /// </summary>
        [DataMember]
        public ProgramSummary ProgramSummary { get; set; }
    }
}
