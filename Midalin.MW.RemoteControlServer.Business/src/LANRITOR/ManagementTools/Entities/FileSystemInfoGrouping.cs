#region Using directives

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Determines how straight advanced sorting (no asc or desc) applied to the file list and directory list separately.
    /// </summary>
    [DataContract]
    public enum FileSystemInfoGrouping
    {
        /// <summary>
        /// Instructs that files should remain and sorting applied to them.
        /// </summary>
        [EnumMember]
        FilesFirst = 0,
        
        /// <summary>
        /// Instructs that sorting should remain on directories and applied to them.
        /// </summary>
        [EnumMember]
        DirectoriesFirst = 1,

        /// <summary>
        /// Instructs that sorting should be applied to both files and directories after they are merged again.
        /// </summary>
        [EnumMember]
        Unspecified = 2
    }
}
