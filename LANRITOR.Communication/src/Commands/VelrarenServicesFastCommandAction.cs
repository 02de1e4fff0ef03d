using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Available antivirus commands that can be executed by 
    /// a fast command to perform a given action on the AV sofware
    /// on a device.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum VelrarenServicesFastCommandAction
    {
        /// <summary>
        /// Instructs the AV software to perform a virus scan now.
        /// </summary>
        [EnumMember]
        ScanNow,

        /// <summary>
        /// Instructs the AV software to download the latest virus definitions.
        /// </summary>
        [EnumMember]
        UpdateVirusDefinitions,

        /// <summary>
        /// Instructs the AV software to reboot the device immediately.
        /// </summary>
        [EnumMember]
        RebootNow
    }
}
