namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Indicates the processing state of an Alert for Alert Conditions.
    /// </summary>
    public enum AlertConditionResultFlag
    {
        ConditionMet,
        ConditionNotMet
    }

    /// <summary>
    /// The supported data types for attribute values.
    /// </summary>
    public enum DataType
    {
        Bool,
        Byte,
        DateTime,
        Float,
        Guid,
        Int,
        String,
        Long
    }

    /// <summary>
    /// The operational status of a device.
    /// </summary>
    public enum DeviceStatus
    {
        Down, //really offline
        Up //really online
    }

    /// <summary>
    /// Indicates the operational status of an IP address.
    /// </summary>
    public enum IPAddressStatus
    {
        Down,
        Up
    }

    /// <summary>
    /// The type of script being used.
    /// </summary>
    public enum ScriptType
    {
        /// <summary>
        /// This script type runs individual command in a console on the 
        /// server, and is generally not recommended.  Use PowerShell or
        /// UnixShell for more flexibility and control over execution, so
        /// that it can be cancelled if necessary.
        /// </summary>
        VBScript,

        /// <summary>
        /// This script type runs a Windows specific command in a console 
        /// on the server and is generally not recommended.  Use 
        /// PowerShell or UnixShell for more flexibility and control over 
        /// execution, so that it can be cancelled if necessary.
        /// </summary>
        BatchFile,
        
        /// <summary>
        /// This script type supports running tasks in Windows PowerShell.
        /// </summary>
        PowerShell,

        /// <summary>
        /// This script type supports running tasks in a Unix shell.
        /// </summary>
        UnixShell
    }

    /// <summary>
    /// Supported virtualization roles
    /// </summary>
    public enum VirtualizationRole
    {
        NoneOrUnknown = 0,
        Host,
        Guest
    }

    /// <summary>
    /// Supported connection properties for a VMwareConnectionInfo (vCenter)
    /// </summary>
    public enum VMwareConnectionProperties
    {
        Username = 0,
        Password,
        Type,
        Version
    }
}
