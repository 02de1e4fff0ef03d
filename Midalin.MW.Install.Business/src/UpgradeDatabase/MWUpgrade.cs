/*
 * Carries the name, connection string and current version of one database to upgrade;
 * UpgradeBase's constructor copies all three into its own properties.
 */
using System;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public class MWUpgrade
    {
        public MWUpgrade(string dbName, string connectionString, Version existingDBVersion)
        {
            DBName = dbName;
            ConnectionString = connectionString;
            ExistingDBVersion = existingDBVersion;
        }
        public string DBName { get; set; }
        public string ConnectionString { get; set; }
        public Version ExistingDBVersion { get; set; }
    }
}
