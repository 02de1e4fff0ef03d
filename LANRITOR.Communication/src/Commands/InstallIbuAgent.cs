/*
 * Defines two CommandData payloads: one switches IBU agent scanning on or off, and one asks for
 * the agent to be installed on several devices. The install payload shares one user name and
 * installer URL across all devices and keeps per-device details in a nested type.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using LANRITOR.Communication.Commands;

namespace LANRITOR.Communication.Commands
{
    [System.Serializable()]
    public class ToggleIBUAgentScanCommandData: CommandData
    {
        public bool IBUAgentScanEnabled { get; set; }
    }

    /// <summary>
    /// Class for representing the command for forcing agent installation on a bunch of devices.
    /// </summary>
    [System.Serializable()]
    public class InstallIbuAgentCommandData : CommandData
    {
        public string Username { get; set; }
        public string BrandedInstallerUrl { get; set; }

        /// <summary>
        /// Holds one entry per targeted device and stays null until assigned.
        /// </summary>
        public List<AgentDeploymentInfo> DeploymentInfo { get; set; }

        [System.Serializable()]
        public class AgentDeploymentInfo
        {
            public Guid DeviceGuid { get; set; }
            public string ComputerID { get; set; }
            /// <summary>
            /// Holds the password as given; nothing here encrypts or decrypts it.
            /// </summary>
            public string EncryptedPassword { get; set; }
            public string InstallationToken { get; set; }
        }
    }
}
