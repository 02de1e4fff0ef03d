using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Represents the minimum site properties for use in global site lists. This has no ProgramSummary property
    /// because it would be more expensive to retrieve this data for all sites.
    /// </summary>
    [DataContract]
    public class SiteShort
    {
        /// <summary>
        /// Guid holds the site guid.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
