using LANRITOR.Common;

namespace LANRITOR.Sdk.Common
{
    /// <summary>
    /// Represents the current state of the plugin.
    /// </summary>
    public enum PluginState
    {
        /// <summary>
        /// An unspecified error occurred.
        /// </summary>
        Error = -1,

        /// <summary>
        /// Plugin Deployment failed.
        /// An error indicates the plugin must be removed and reinstalled
        /// </summary>
        DeploymentError = -2,

        /// <summary>
        /// Plugin Migration failed.
        /// An error indicates the plugin must be removed and reinstalled
        /// </summary>
        MigrationError = -3,

        /// <summary>
        /// Plugin Install failed.
        /// An error indicates the plugin must be removed and reinstalled
        /// </summary>
        InstallError = -4,

        /// <summary>
        /// Plugin Upgrade failed.
        /// An error indicates the plugin must be removed and reinstalled
        /// </summary>
        UpgradeError = -5,

        /// <summary>
        /// The plugin has been successfully installed/upgraded and migrated.  
        /// It can be reconfigured at any time.
        /// </summary>
        Operational = 1,

        /// <summary>
        /// The plugin is in the process of being uninstalled.
        /// </summary>
        Deleting = 2,

        /// <summary>
        /// Provided for backwards compatibility only.
        /// The plugin is in the process of being deployed.
        /// </summary>
        Deploying = 3,

        /// <summary>
        /// Provided for backwards compatibility only.
        /// The plugin has been successfully deployed, but not migrated/installed yet.
        /// </summary>
        Deployed = 4,

        /// <summary>
        /// Backwards compatibility replacement for <see cref="Deployed"/>.
        /// The plugin is pending data migration.
        /// </summary>
        PendingMigration = 5,

        /// <summary>
        /// Backwards compatibility replacement for <see cref="Deploying"/>.
        /// The plugin is in the process of migrating its data.
        /// </summary>
        MigratingData = 6,

        /// <summary>
        /// The plugin first install is pending.
        /// It can take many hours for the system to migrate the data and install the plugin afterwards.
        /// </summary>
        PendingInstall = 7,

        /// <summary>
        /// The plugin is in the process of installing
        /// </summary>
        Installing = 8,

        /// <summary>
        /// The plugin upgrade is pending.
        /// It can take many hours for the system to upgrade the plugin.
        /// </summary>
        PendingUpgrade = 9,

        /// <summary>
        /// The plugin is in the process of upgrading
        /// </summary>
        Upgrading = 10
    }
}
