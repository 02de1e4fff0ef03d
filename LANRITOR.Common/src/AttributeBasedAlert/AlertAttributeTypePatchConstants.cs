namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    /// Defines AlertAttributeTypePatchConstants type.
    /// </summary>
    public class AlertAttributeTypePatchConstants
    {
        /// <summary>
        /// Gets the LastSyncTime AlertAttributeType.
        /// </summary>
        public static string LastSyncTime => "LastSyncTime";

        /// <summary>
        /// Gets the HoursNoCheckIn AlertAttributeType.
        /// </summary>
        public static string HoursNoCheckIn => "HoursNoCheckIn";

        /// <summary>
        /// Gets the CheckForOfflineDevicesCondition AlertAttributeType.
        /// </summary>
        public static string CheckForOfflineDevicesCondition => "CheckForOfflineDevicesCondition";

        /// <summary>
        /// Gets the Device AlertAttributeType.
        /// </summary>
        public static string Device => "Device";

        /// <summary>
        /// Gets the Patch Status AlertAttributeType.
        /// </summary>
        public static string PatchStatus => "PatchDeviceStatusID";
    }
}
