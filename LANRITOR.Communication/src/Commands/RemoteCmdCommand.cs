/*
 * Fast command carrying a command line for a device: target GUID and IP address, the command, its
 * parameters and a console flag.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RemoteCmdCommand : FastCommand
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public string Cmd;

        [DataMember]
        public string Parameters = string.Empty;

        [DataMember]
        public bool RunInConsole;

        public RemoteCmdCommand() { }

        /// <summary>
        /// Passes false as the base's second argument, which RasCommand's constructor names
        /// hasResult; Parameters is overwritten here even when null.
        /// </summary>
        public RemoteCmdCommand(Guid omGuid, Guid deviceGuid, string ipAddress, string command, string parameters, bool runInConsole)
            : base(omGuid, false)
        {
            DeviceGuid = deviceGuid;
            IPAddress = ipAddress;
            Cmd = command;
            Parameters = parameters;
            RunInConsole = runInConsole;
        }
    }
}
