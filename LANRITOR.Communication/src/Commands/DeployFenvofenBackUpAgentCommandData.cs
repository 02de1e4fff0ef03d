/*
 * Holds a payload of credentials, a country code and a map of deployment entries, where each Int32
 * key points to a Guid and string pair.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class DeployFenvofenBackUpAgentCommandData : CommandData
    {
        public String Username { get; set; }
        public String Password { get; set; }
        public String CountryCode { get; set; }
        public Dictionary<Int32, KeyValuePair<Guid, String>> DeploymentInfo { get; set; }

        /// <summary>
        /// Creates an empty map here, so after construction DeploymentInfo is never null unless a
        /// caller assigns null.
        /// </summary>
        public DeployFenvofenBackUpAgentCommandData()
            : base()
        {
            DeploymentInfo = new Dictionary<Int32, KeyValuePair<Guid, String>>();
        }
    }
}
