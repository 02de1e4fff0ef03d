/*
 * Group summary that adds a Folder string to the inherited Id and Name.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class ServiceGroupSummary : GroupSummaryBase
    {
        [DataMember]
        public string Folder { get; set; }
    }
}
