namespace IXTADOR.Common.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the settings of velraren agent.
    /// </summary>
    [DataContract]
    public class VelrarenAgentSettings
    {
        /// <summary>
        ///  Indicates if Uninstall password is enabled, if true, the uninstall password will be set.
        /// </summary>
        [DataMember]
        public bool EnableUninstallPassword { get; set; }

        /// <summary>
        ///  The uninstall password of the velraren agent.
        /// </summary>
        [DataMember]
        public string UninstallPassword { get; set; }
    }
}
