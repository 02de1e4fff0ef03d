namespace LANRITOR.Common.Configuration.OM
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Class OmConfigurator.
    /// </summary>
    public class OmConfigurator : Configurator
    {
        /// <summary>
        /// The configuration instance
        /// </summary>
        private static Configurator configInstance = new Configurator();

        /// <summary>
        /// Prevents a default instance of the <see cref="OmConfigurator"/> class from being created.
        /// </summary>
        private OmConfigurator()
        {
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="sectionName">Name of the section.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>System.String.</returns>
        public static string GetValue(string sectionName, string keyName)
        {
            return configInstance.GetKey(sectionName, keyName);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="sectionName">Name of the section.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        public static int SetValue(string sectionName, string keyName, string value)
        {
            return configInstance.SetKey(sectionName, keyName, value);
        }

        /// <summary>
        /// Database type.
        /// </summary>
        public static string GetDatabaseType()
        {
            return GetValue("MW/Primary", "DbType");
        }

        public static string GetConnectionString()
        {
            string conn = null;

            try
            {
                conn = ConfigurationManager.ConnectionStrings["MWData"].ConnectionString;
            }
            catch (Exception)
            {
            }

            if (string.IsNullOrEmpty(conn))
            {
                conn = GetValue("MW/Primary", "DataConnectionString");
            }

            return conn;
        }

        public static string GetDBProviderName()
        {
            string provider = null;

            try
            {
                provider = ConfigurationManager.ConnectionStrings["MWData"].ProviderName;
            }
            catch (Exception)
            {
            }

            if (string.IsNullOrEmpty(provider))
            {
                provider = "System.Data.SqlClient";
            }

            return provider;
        }
    }
}
