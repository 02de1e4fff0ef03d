using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Represent a MonitorType. Provide the GUID of the plugin and the ID of the type
    /// Use this class as object to pass into the DLL functions
    /// </summary>
    [Serializable]
    public class SdkMonitorType
    {
        public System.Guid PluginGuid { get; set; }
        public Int32 MonitorTypeID { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// 1 = Pending Unification
        /// 11 = Device Status
        /// 12 = Performance
        /// 13 = Configuration
        /// 14 = Event Log
        /// 15 = SNMP Trap Log
        /// 16 = Syslog
        /// </summary>
        public Int16 MonitorSubjectType { get; set; }

        /// <summary>
        /// Plugin developers should not create instances of this class directly
        /// </summary>
        public SdkMonitorType()
        {
            MonitorSubjectType = (short)Kernel.MonitorSubjectType.PendingUnification;
        }

        public SdkMonitorType(System.Guid pluginGuid, Int32 monitorTypeID, String typeName)
        {
            this.PluginGuid = pluginGuid;
            this.MonitorTypeID = monitorTypeID;
            this.Name = typeName;
            this.MonitorSubjectType = (short)Kernel.MonitorSubjectType.PendingUnification;
        }
    }
}
