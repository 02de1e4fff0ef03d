namespace LANRITOR.Sdk.Common
{
    using System;
    using LANRITOR.Communication.Commands;
    /// <summary>
    /// Class refering to a Command with its data in Sober.
    /// </summary>
    [Serializable]
    public class PluginCommandData : CommandData
    {
        /// <summary>
        /// Gets or sets the LANRITOR.PluginManagement.Facade.CommandData.
        /// </summary>
        /// <value>Refering to the actual data the command will be sent with.</value>
        public LANRITOR.PluginManagement.Facade.CommandData CommandData { get; set; }
    }
}
