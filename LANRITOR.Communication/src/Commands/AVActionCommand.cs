/*
 * Carries an AV action request aimed at one or more devices, passing the OM guid and a true flag
 * to the FastCommand base. The single-device constructor wraps its guid in a one-item list and
 * delegates.
 */
namespace LANRITOR.Communication.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    [Obsolete("This class is obsolete in MW 12.1 but it is used for backward compatibility with older OMs.")]
    public class AVActionCommand : FastCommand
    {
        [DataMember]
        public List<Guid> DeviceGuids { get; set; }

        [DataMember]
        public AVAction Action { get; set; }

        public AVActionCommand(Guid omGuid, List<Guid> deviceGuids, AVAction action)
            : base(omGuid, true)
        {
            // The caller's list is stored by reference, so later changes to it show up in the
            // command, and null is accepted as is.
            DeviceGuids = deviceGuids;
            Action = action;
        }

        public AVActionCommand(Guid omGuid, Guid deviceGuid, AVAction action)
            : this(omGuid, new List<Guid> { deviceGuid }, action)
        {
        }
    }

}
