/*
 * Fast command listing devices by GUID; the constructor starts an empty list and passes true as
 * the base's second argument, but the setter can still replace the list with null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class WakeOnLanCommand : FastCommand
    {
        private List<Guid> deviceGuids;
        [DataMember]
        public List<Guid> DeviceGuids
        {
            get { return deviceGuids; }
            set { deviceGuids = value; }
        }

        public WakeOnLanCommand(Guid omGuid) : base(omGuid, true)
        {
            deviceGuids = new List<Guid>();
        }
    }
}
