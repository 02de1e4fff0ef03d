/*
 * Pairs upgrade-package metadata with its file, as GetUpgradePackage returns them.
 */
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Platform
{
    [DataContract]
    public class UpgradePackage
    {
        [DataMember]
        public UpgradePackageMetadata Metadata { get; set; }

        [DataMember]
        public UpdateFile File {get;set;}
    }
}
