/*
 * Data contract summarizing a program by id, name, description, icon colour and precedence; it has
 * DataContract but not Serializable.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class ProgramSummary
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int IconColor { get; set; }

        [DataMember]
        public int Precedence { get; set; }
    }
}
