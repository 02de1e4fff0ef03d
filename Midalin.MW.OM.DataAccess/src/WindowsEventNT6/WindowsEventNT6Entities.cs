/*
 * Entity Framework 6 DbContext over the Windows event monitoring tables; the data provider opens
 * one per call and reaches each table through the DbSet properties. The model is not built by
 * code-first conventions, so it has to come from the mapping metadata named in the connection
 * string.
 */
namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Common;
    using System.Security.Principal;

    public class WindowsEventNT6Entities : DbContext
    {
        /// <summary>
        /// The name= form requires a connection string of that name in the application
        /// configuration, and EF throws if it is missing.
        /// </summary>
        public WindowsEventNT6Entities()
            : base("name=WindowsEventNT6Entities")
        {
        }

        /// <summary>
        /// contextOwnsConnection decides whether disposing the context also disposes the supplied
        /// connection.
        /// </summary>
        public WindowsEventNT6Entities(DbConnection existingConnection, bool contextOwnsConnection)
                : base(existingConnection, contextOwnsConnection)
        {
        }
        public WindowsEventNT6Entities(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        public WindowsEventNT6Entities(EntityConnection entityConnection, bool contextOwnsConnection)
            : base(entityConnection, contextOwnsConnection)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops EF from inferring a model by convention, so only the mapping
            // supplied with the connection can be used.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<WindowsEventNT6Monitor> WindowsEventNT6Monitor { get; set; }
        public virtual DbSet<WindowsEventNT6MonitorLevel> WindowsEventNT6MonitorLevel { get; set; }
        public virtual DbSet<WindowsEventNT6MonitorSource> WindowsEventNT6MonitorSource { get; set; }
        public virtual DbSet<WindowsEventNT6AlertRule> WindowsEventNT6AlertRule { get; set; }
        public virtual DbSet<WindowsEventNT6Alert> WindowsEventNT6Alert { get; set; }
        public virtual DbSet<WindowsEventMonitoringBookmark> WindowsEventMonitoringBookmarks { get; set; }
        public virtual DbSet<OMCustomEvent> OMCustomEvents { get; set; }
        public virtual DbSet<OMMonitoredEvent> OMMonitoredEvents { get; set; }
    }
}
