using System;
using IXTADOR.Common.Common;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class SentinelOneCommandData : CommandData
    {
        public Guid DeviceGuid { get; set; }
        /// <summary>
        /// Status and reason are enums, unlike the raw integers in the Velraren state messages.
        /// </summary>
        public S1DeploymentStatus DeploymentStatus { get; set; }
        public S1DeploymentReasonCode DeploymentStatusReasonCode { get; set; }
    }
}
