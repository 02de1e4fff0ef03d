namespace LANRITOR.Common
{
    /// <summary>
    /// The Service Center database's connection string as its setup records it: the value
    /// ConnectionString under the Service Center's Install key, read as the Onsite Manager's is
    /// read under its own Install key.
    /// </summary>
    public class DatabaseConfigUtil
    {
        private const string SCInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install";

        public string GetConnectionStringFromRegistry()
        {
            return Utils.ReadRegistryValue(SCInstallKey, "ConnectionString");
        }
    }
}
