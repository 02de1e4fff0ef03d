/*
 * Entity classes for the antivirus agent data model, plus the Entity Framework context AvEntities,
 * which exposes one DbSet per entity. Devices, NICs and policies reach each other through virtual
 * navigation properties, and the device and policy constructors seed their collections with empty
 * HashSets. The context refuses code-first model building, so its model must come from metadata
 * named by the connection. Most entities override ToString to print their columns as name(value)
 * pairs, and a null value prints as empty parentheses.
 */
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    public class VelrarenAgentAlertEventType
    {
        public System.Guid DeviceGuid { get; set; }
        public int event_type_id { get; set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public int suppression_duration { get; set; }
        public int threshold { get; set; }
        public int threshold_unit_id { get; set; }
        public int time_window { get; set; }
        public string details { get; set; }
        /// <summary>
        /// Builds two lines. The first ends in a newline from AppendLine; the second is added with
        /// Append, so the result has no trailing newline. For example, enabled true prints as
        /// enabled(True).
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendLine(
                    string.Format(
                        "DeviceGuid({0}) event_type_id({1}) name({2}) enabled({3})",
                        DeviceGuid, event_type_id, name, enabled
                        )
                    );
            builder.Append(
                    string.Format(
                        "    suppression_duration({0}) threshold({1}) threshold_unit_id({2}) time_window({3})  details({4})",
                        suppression_duration, threshold, threshold_unit_id, time_window, details
                        )
                    );
            return builder.ToString();
        }

    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Device row of the antivirus agent model; the constructor seeds VelrarenAgentNic so callers
    /// can add NICs without a null check.
    /// </summary>
    public class VelrarenAgentDevice
    {
        /// <summary>
        /// The HashSet compares NICs by reference because VelrarenAgentNic overrides only ToString,
        /// so two NIC objects with identical values are both kept.
        /// </summary>
        public VelrarenAgentDevice()
        {
            this.VelrarenAgentNic = new HashSet<VelrarenAgentNic>();
        }

        public int device_id { get; set; }
        public int account_id { get; set; }
        public int policy_id { get; set; }
        public Nullable<int> device_type_id { get; set; }
        public Nullable<int> operating_system_id { get; set; }
        public byte device_status_id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string ccl_id { get; set; }
        public string token { get; set; }
        public Nullable<int> time_zone_id { get; set; }
        public string manufacturer { get; set; }
        public string domain { get; set; }
        public string wan_ip { get; set; }
        public Nullable<int> device_group_id { get; set; }
        public Nullable<int> is_master { get; set; }
        public Nullable<int> allow_remote_connection { get; set; }
        public Nullable<int> device_detection_enabled { get; set; }
        public Nullable<int> install_invite_id { get; set; }
        /// <summary>
        /// Virtual navigation properties let Entity Framework substitute lazy-loading proxies when
        /// proxy creation is enabled; otherwise these references stay null until they are loaded or
        /// set.
        /// </summary>
        public virtual VelrarenAgent VelrarenAgent { get; set; }
        public virtual ICollection<VelrarenAgentNic> VelrarenAgentNic { get; set; }
        public virtual VelrarenAgentPolicy VelrarenAgentPolicy { get; set; }

        /// <summary>
        /// All three lines end with a newline, and only twelve of the twenty columns are printed.
        /// operating_system_id, ccl_id, token, domain, wan_ip, is_master, allow_remote_connection
        /// and install_invite_id are left out. A null time_zone_id prints as time_zone_id().
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendLine(
                    string.Format(
                        "device_id({0}) account_id({1}) policy_id({2}) time_zone_id({3})",
                        device_id, account_id, policy_id, time_zone_id
                        )
                    );
            builder.AppendLine(
                    string.Format(
                        "\tdevice_type_id({0}) device_status_id({1}) device_group_id({2}) device_detection_enabled({3})",
                        device_type_id, device_status_id, device_group_id, device_detection_enabled
                        )
                    );
            builder.AppendLine(
                    string.Format(
                        "\tname({0}) description({1}) comment({2}) manufacturer({3})",
                            name, description, comment, manufacturer
                        )
                    );
            return builder.ToString();
        }
    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One network interface of a device; device_id links it to VelrarenAgentDevice.
    /// </summary>
    public class VelrarenAgentNic
    {
        public int id { get; set; }
        public int device_id { get; set; }
        public string mac { get; set; }
        public string ipv4 { get; set; }
        public string ipv6 { get; set; }

        public virtual VelrarenAgentDevice VelrarenAgentDevice { get; set; }

        public override string ToString()
        {
            // Prints the addresses in ipv4, ipv6, mac order rather than declaration order; for
            // example, a NIC with no ipv6 prints ipv6().
            return String.Format("id({0}) device_id({1}) ipv4({2}) ipv6({3}) mac({4})",
                                    id, device_id, ipv4, ipv6, mac);
        }
    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    public class VelrarenAgentPolicy
    {
        /// <summary>
        /// Seeds the device collection so devices can be added to a new policy without a null
        /// check. Because VelrarenAgentDevice overrides only ToString, the set compares devices by
        /// reference.
        /// </summary>
        public VelrarenAgentPolicy()
        {
            this.VelrarenAgentDevice = new HashSet<VelrarenAgentDevice>();
        }

        public int PolicyID { get; set; }
        public string Configuration { get; set; }

        public virtual ICollection<VelrarenAgentDevice> VelrarenAgentDevice { get; set; }

        public override string ToString()
        {
            return String.Format("PolicyID({0}) Configuration({1})", PolicyID, Configuration);
        }
    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Has no ToString override, so printing it gives only the type name.
    /// </summary>
    public class VelrarenAgentService
    {
        public int DeviceID { get; set; }
        public int ServiceID { get; set; }
        public Nullable<int> UpgradeActionID { get; set; }
        public bool Enabled { get; set; }
        public Nullable<bool> RemoveCompetitiveProducts { get; set; }
        public int StatusID { get; set; }
        public int StateForServiceCenter { get; set; }
        public int ReasonCode { get; set; }
        public Nullable<bool> InstallBeta { get; set; }
        public string InstallationToken { get; set; }
        public string ManagementUrl { get; set; }
        public System.DateTime DateCreated { get; set; }

        public virtual VelrarenAgent VelrarenAgent { get; set; }
    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    public class VelrarenAgentServiceConfiguration
    {
        public int id { get; set; }
        public int service_id { get; set; }
        public string key { get; set; }
        public string value { get; set; }
        public Nullable<bool> is_url { get; set; }
        public byte[] row_version { get; set; }

        public override string ToString()
        {
            // A null is_url prints as is_url(), and a null key or value also prints as empty
            // parentheses.
            return String.Format("id({0}) service_id({1}) key({2}) value({3}) is_url({4})",
                                                    id, service_id, key, value, is_url);
        }
    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The version parts run from a required major through the nullable minor, micro, build and
    /// incremental; version_date is kept as text.
    /// </summary>
    public class VelrarenAgentSubserviceVersion
    {
        public System.Guid DeviceGuid { get; set; }
        public byte[] OMRowVersion { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public System.Guid SubserviceItemGuid { get; set; }
        public int subservice_id { get; set; }
        public int major { get; set; }
        public Nullable<int> minor { get; set; }
        public Nullable<int> micro { get; set; }
        public Nullable<int> build { get; set; }
        public Nullable<int> incremental { get; set; }
        public string version_date { get; set; }
        public Nullable<bool> out_of_date { get; set; }

        public override string ToString()
        {
            // DateCreated uses the current culture's default format because no format provider is
            // passed, and the second line has no trailing newline. For example, major 10 with a
            // null minor prints major(10) minor().
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendLine(
                    string.Format(
                        "SubserviceItemGuid({0}) DeviceGuid({1})  subservice_id({2}) DateCreated({3})",
                        SubserviceItemGuid, DeviceGuid, subservice_id, DateCreated
                        )
                    );
            builder.Append(
                    string.Format(
                        "\tmajor({0}) minor({1}) micro({2}) build({3}) incremental({4}) version_date({5}) out_of_date({6})",
                        major, minor, micro, build, incremental, version_date, out_of_date
                        )
                    );
            return builder.ToString();
        }

    }
}

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class AvEntities : DbContext
    {
        /// <summary>
        /// The name= form makes Entity Framework read the AvEntities connection string from
        /// configuration, and construction fails if that entry is absent.
        /// </summary>
        public AvEntities()
            : base("name=AvEntities")
        {
        }

        /// <summary>
        /// When contextOwnsConnection is true, disposing the context also disposes the passed
        /// connection.
        /// </summary>
        public AvEntities(System.Data.Entity.Core.EntityClient.EntityConnection existingConnection, bool contextOwnsConnection) :base(existingConnection, contextOwnsConnection)
        {

        }

        /// <summary>
        /// Accepts either a connection string name or a full connection string.
        /// </summary>
        public AvEntities(string nameOrConnectionString) :base(nameOrConnectionString)
        {
            
        }

        /// <summary>
        /// Entity Framework calls this only when it must build the model code first. So a context
        /// whose connection carries no model metadata fails here on first use instead of inferring
        /// a model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// The base DbContext initializes these public DbSet properties when it is constructed.
        /// </summary>
        public virtual DbSet<VelrarenAgent> VelrarenAgent { get; set; }
        public virtual DbSet<VelrarenAgentService> VelrarenAgentService { get; set; }
        public virtual DbSet<VelrarenAgentAction> VelrarenAgentAction { get; set; }
        public virtual DbSet<VelrarenAgentDevice> VelrarenAgentDevice { get; set; }
        public virtual DbSet<VelrarenAgentNic> VelrarenAgentNic { get; set; }
        public virtual DbSet<VelrarenAgentAlertEventType> VelrarenAgentAlertEventType { get; set; }
        public virtual DbSet<VelrarenAgentServiceConfiguration> VelrarenAgentServiceConfiguration { get; set; }
        public virtual DbSet<VelrarenAgentSubserviceVersion> VelrarenAgentSubserviceVersion { get; set; }
        public virtual DbSet<VelrarenAgentPolicy> VelrarenAgentPolicy { get; set; }
    }
}
