#region Using directives

using System;
using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Defines the service type.
    /// </summary>
    [Flags]
    [DataContract]
    public enum ServiceType
    {
        /// <summary>
        /// A kernel device driver.
        /// </summary>
        [EnumMember]
        KernelDriver = 0x00000001,

        /// <summary>
        /// A file system driver.
        /// </summary>
        [EnumMember]
        FileSystemDriver = 0x00000002,

        /// <summary>
        /// not defined
        /// </summary>
        [EnumMember]
        Adapter = 0x00000004,
  
        /// <summary>
        /// not defined
        /// </summary>
        [EnumMember]
        RecognizerDriver = 0x00000008,

        /// <summary>
        /// a WIN32 Service
        /// </summary>
        [EnumMember]
        Win32OwnProcess = 0x00000010,

        /// <summary>
        /// A service that runs in a shared process space.
        /// </summary>
        [EnumMember]
        Win32ShareProcess = 0x00000020,

        /// <summary>
        /// Service can interact with the desktop.
        /// </summary>
        [EnumMember]
        InteractiveProcess = 0x00000100,
    }
}
