#region Using directives

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Instructs the service side to apply advanced sorting to both files and directories using
    /// sorting options specified using a separate field.
    /// </summary>
    [DataContract]
    public enum FileDirectoryApplySort
    {
        /// <summary>
        /// Indicates that sorting should be applied on the file list and that each directory contained in the source directory should be included in the response as it is.
        /// </summary>
        [EnumMember]
        FilesOnly,
        
        /// <summary>
        /// Indicates that sorting should be applied on the directory list and that each file contained in the source directory should be included in the response as it is.
        /// </summary>
        [EnumMember]
        DirectoriesOnly,

        /// <summary>
        /// Indicates that sorting should be applied to both the directory list and file list.
        /// </summary>
        [EnumMember]
        Both
    }
}
