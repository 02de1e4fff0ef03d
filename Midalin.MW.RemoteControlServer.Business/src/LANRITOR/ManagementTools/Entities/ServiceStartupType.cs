#region Using directives

using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Enumeration of service start up types.  These values can be found on the service management console under
    /// the startup type column.  Their descriptions correspond in nature.
    /// </summary>
    [DataContract]
    public enum ServiceStartupType
    {
        /// <summary>
        /// Numbers follow the Windows start types, with delayed automatic start added as 5.
        /// </summary>
        [EnumMember]
        Boot = 0,

        /// <summary>
        /// Started by the I/O system during kernel initialization.
        /// </summary>
        [EnumMember]
        System = 1,

        /// <summary>
        /// Started by the service control manager at system startup.
        /// </summary>
        [EnumMember]
        Automatic = 2,

        /// <summary>
        /// Started only on request.
        /// </summary>
        [EnumMember]
        Manual = 3,

        /// <summary>
        /// Cannot be started.
        /// </summary>
        [EnumMember]
        Disabled = 4,

        /// <summary>
        /// Automatic start, deferred until after boot.
        /// </summary>
        [EnumMember]
        AutomaticDelayedStart = 5
    }
}
