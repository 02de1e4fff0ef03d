namespace IXTADOR.Common.DataContracts
{
    using System;
    using IXTADOR.Common.Common;

    /// <summary>
    /// Represents the S1 agent deployment state of a device
    /// </summary>
    [Serializable]
    public class S1DeploymentOm
    {
        /// <summary>
        /// gets or set the device GUID
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// Gets or sets the registration token to be used by the agent to register with S1
        /// </summary>
        public string RegistrationToken { get; set; }

        /// <summary>
        ///  Gets or sets the deployment status
        /// </summary>
        public S1DeploymentStatus DeploymentStatus { get; set; }

        /// <summary>
        ///  Gets or sets the deployment status reason code
        /// </summary>
        public S1DeploymentReasonCode DeploymentStatusReasonCode { get; set; }

    }
}
