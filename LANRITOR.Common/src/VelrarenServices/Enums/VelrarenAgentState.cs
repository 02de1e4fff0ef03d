namespace LANRITOR.Common.VelrarenServices.Enums
{
    /// <summary>
    /// Enum: VelrarenAgentState
    /// DESC: Enum defining all possible States the Velraren agent can be in.
    /// </summary>
    public enum VelrarenAgentState
    {
        /// <summary>
        /// Zero is the default state. Unmanaged sits apart at 101, outside the 0 to 12 lifecycle
        /// range.
        /// </summary>
        NotInstalled = 0,

        InstallPending = 1,

        Installing = 2,

        InstallFail = 3,

        Installed = 4,

        UninstallPending = 5,

        Uninstalling = 6,

        UninstallFail = 7,

        Uninstalled = 8,

        UpdatePending = 9,

        Updating = 10,

        UpdateFail = 11,

        Updated = 12,

        Unmanaged = 101
    }
}
