/*
 * Group summary tied to one site by id and name, with a flag and a definition id for groups that
 * are shared.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class SiteGroupSummary : GroupSummaryBase
    {
        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public bool IsSharedGroup { get; set; }

        [DataMember]
        public int SharedGroupDefinitionId { get; set; }
    }
}
