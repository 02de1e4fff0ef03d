/*
 * Pairs a component's metadata with its file so both travel as one data contract, as GetComponent
 * returns them.
 */
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Components
{
    [DataContract]
    public class Component
    {
        private ComponentMetadata metadata;

        [DataMember]
        public ComponentMetadata Metadata
        {
            get { return metadata; }
            set { metadata = value; }            
        }

        [DataMember]
        public UpdateFile File { get; set; }
    }
}
