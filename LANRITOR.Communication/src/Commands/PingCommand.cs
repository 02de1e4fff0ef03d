/*
 * Fast command naming one device by GUID; DeviceGuid is the only data member declared here.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class PingCommand : FastCommand
    {
        private Guid deviceGuid;
        [DataMember]
        public Guid DeviceGuid
        {
            get { return deviceGuid; }
            set { deviceGuid = value; }
        }
    }
}
