#region Using directives

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Used to categorize the type of drive found.
    /// </summary>
    [DataContract]
    public enum DriveViewType
    {
        /// <summary>
        /// The device type is unknown
        /// </summary>
        [EnumMember]
        Unknown = 0,
        
        /// <summary>
        /// The drive does not have a root directory.
        /// </summary>
        [EnumMember]
        NoRootDirectory = 1,
        
        /// <summary>
        /// The drive is a removable storage device (such as a floppy disk drive or Flash card reader).
        /// </summary>
        [EnumMember]
        Removable = 2,

        /// <summary>
        /// A disk drive with fixed medium.
        /// </summary>
        [EnumMember]
        Fixed = 3,

        /// <summary>
        /// A network drive.
        /// </summary>
        [EnumMember]
        Network = 4,

        /// <summary>
        /// An optical drive, such as a compact disc or digital versatile disc (DVD).
        /// </summary>
        [EnumMember]
        CDRom = 5,

        /// <summary>
        /// A RAM disk.
        /// </summary>
        [EnumMember]
        Ram = 6
    }
}
