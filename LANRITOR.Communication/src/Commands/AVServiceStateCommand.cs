/*
 * Asks for one device's AV service to be set on or off. It passes the OM guid and a true flag to
 * the FastCommand base, and adds DeviceGuid and Enabled as data-contract members.
 */
namespace LANRITOR.Communication.Commands
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    [Obsolete("This class is obsolete in MW 12.1 but it is used for backward compatibility with older OMs.")]
    public class AVServiceStateCommand : FastCommand
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        public AVServiceStateCommand(Guid omGuid, Guid deviceGuid, bool enabled)
            : base(omGuid, true)
        {
            DeviceGuid = deviceGuid;
            Enabled = enabled;
        }
    }
}
