#region Using directives

using System;
using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Property used to sort a file directory by using advanced sorting.
    /// </summary>
    [DataContract]
    public enum FileDirectorySortProperty
    {      
        /// <summary>
        /// Orders the directory by file or directory name.
        /// </summary>
        [EnumMember]
        Name = 0,

        /// <summary>
        /// Orders the directory by file or directory date created.
        /// </summary>
        [EnumMember]
        DateCreated = 1,
        
        /// <summary>
        /// Orders the directory by file or directory date modified.
        /// </summary>
        [EnumMember]
        DateModified = 2,

        /// <summary>
        /// Orders the FileSystemInfo property by type.
        /// </summary>
        [EnumMember]
        Type = 3,

        /// <summary>
        /// Orders by the file size in bytes.  Directories that are sorted will not have a size so they must 
        /// also be included in the directory view and sorted on the type property nested within Size.
        /// </summary>
        [EnumMember]
        Size = 4
    }
}
