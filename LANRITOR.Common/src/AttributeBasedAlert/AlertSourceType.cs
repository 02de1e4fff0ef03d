namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    /// 1 - Device
    /// 2 - Site
    /// 3 - Website
    /// 4 - System
    /// </summary>
    public enum AlertSourceType : byte
    {
        /// <summary>
        /// Values start at 1, so a default(AlertSourceType) of 0 matches no named member.
        /// </summary>
        Device = 1,
        Site,
        Website,
        System
    }
}
