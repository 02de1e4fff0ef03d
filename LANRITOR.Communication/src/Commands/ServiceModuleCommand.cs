/*
 * Defines a fast command that sends a named command with string arguments to a plugin on a device.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Declares no constructor, so instances get a new CommandGuid, an empty OMGuid, HasResult
    /// false, and a null Args until it is assigned.
    /// </summary>
    [Serializable]
    public class ServiceModuleCommand : FastCommand
    {
        [DataMember]
        public Guid PluginGuid { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public Guid PluginCommandGuid { get; set; }

        [DataMember]
        public String Command { get; set; }

        [DataMember]
        public Dictionary<String, String> Args { get; set; }

    }
}
