using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Runtime.Serialization;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Representation of a PowerShell Script
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Contents of the PowerShell script
        /// </summary>
        public string ScriptContents { get; private set; }

        /// <summary>
        /// Type of the PowerShell Script
        /// </summary>
        public ScriptType ScriptType { get; private set; }

        /// <summary>
        /// Array of parameters provides as arguments to a PowerShell script
        /// </summary>
        public string[] Arguments { get; set; }

        /// <summary>
        /// List of files to be copied when executing the script remotely
        /// </summary>
        public List<string> FilesToCopy { get; set; }

        /// <summary>
        /// Initializes an instance of the Script type
        /// </summary>
        /// <param name="scriptContents">Contents of the PowerShell script</param>
        /// <param name="scriptType">Type of PowerShell script</param>
        public Script(string scriptContents, ScriptType scriptType)
        {
            // Contents and type can only be set here, so a Script keeps the same body and type for
            // its whole life.
            this.ScriptContents = scriptContents;
            this.ScriptType = scriptType;

            // Starts with an empty list so callers can add files without a null check; replacing
            // it through the setter can still make it null.
            FilesToCopy = new List<string>();
        }
    }

    /// <summary>
    /// DTO Base Class for Connection Info, required for SOAP serialization of the type hierarchy
    /// </summary>
    [DataContract]
    [KnownType(typeof(VMwareConnectionInfoDto))]
    class ConnectionInfoDto
    {
    }

    /// <summary>
    /// Represents connection information
    /// </summary>
    public class ConnectionInfo
    {
    }

    /// <summary>
    /// Contains properties of connection information for the VMware CMDlets including username / password
    /// </summary>
    [DataContract]
    class VMwareConnectionInfoDto : ConnectionInfoDto
    {
        /// <summary>
        /// Username that should be used to connect to VMWare
        /// </summary>
        [DataMember]
        public String UserName { get; set; }

        /// <summary>
        /// Password that should be used to connect to VMWare
        /// </summary>
        [DataMember]
        public string Password { get; set; }
    }
}
