using System;
using System.DirectoryServices.AccountManagement;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common.Configuration.OM;
using LANRITOR.Common.OMInstall;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using SetupHelper = Midalin.MW.Install.Business.SetupHelper;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Configures an installed Onsite Manager: its database connection, the account its services
    /// run under, and what it was registered with.
    /// </summary>
    public class ConfigureOM
    {
        private static readonly string[] ServiceNames = { CommonConst.SerivceNameMWExpertSystem, CommonConst.SerivceNameOMNetworkService };

        public ConfigureOM()
        {
            LastError = "";
        }

        public string SCMessagingUrl { get; set; }
        public string MWServiceUserName { get; set; }
        public string MWServicePassword { get; set; }
        public string LastError { get; set; }

        /// <summary>
        /// Points the data layer at the site's database (ConfigurationHelper.GetOMConnectionString):
        /// SQL Server on an Onsite Manager, SQL Server Compact on a Device Manager, unless
        /// MWExpertSystem.exe.config names the engine (MW/Primary DbType, a DatabaseType name).
        /// </summary>
        public static void InitConnectionString(bool isDM)
        {
            string connectionString = ConfigurationHelper.GetOMConnectionString(isDM);
            DatabaseType dbType = isDM ? DatabaseType.SqlCe : DatabaseType.SqlServer;
            try
            {
                string configured = OmConfigurator.GetDatabaseType();
                if (!string.IsNullOrEmpty(configured))
                {
                    dbType = (DatabaseType)Enum.Parse(typeof(DatabaseType), configured, true);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Info("InitConnectionString() DbType not read: " + ex.Message);
            }
            bool isSqlCe = dbType == DatabaseType.SqlCe || dbType == DatabaseType.SqlCE || dbType == DatabaseType.SQLServerCE
                || dbType == DatabaseType.CE40 || dbType == DatabaseType.CompactEdition;
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, dbType);
            ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(connectionString,
                isSqlCe ? DefaultConnectionStringProvider.DB_PROVIDER_SQLCE35 : DefaultConnectionStringProvider.DB_PROVIDER_SQLSERVER);
        }

        /// <summary>
        /// The reseller domain the site was registered under (MWConfig VarDomainName); empty when
        /// the database holds none or cannot be read.
        /// </summary>
        public string GetVarDomainNameFromDB()
        {
            try
            {
                InitConnectionString(false);
                return OMCommonDataProvider.GetValueFromMWConfig(MWSettingEntryString.VarDomainName) ?? "";
            }
            catch (Exception ex)
            {
                SetupLog.Warn("GetVarDomainNameFromDB() exception: " + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Sets MWExpertSystem and OMNetworkService to log on as MWServiceUserName. Outside a domain
        /// a missing local account is created with MWServicePassword. The account gets the right to
        /// log on as a service and is kept off the welcome screen; on a domain server its denial of
        /// Remote Desktop logon is removed.
        /// </summary>
        public bool ConfigureServiceAccount()
        {
            LastError = "";
            try
            {
                string error;
                string domainRole = "";
                bool isPartOfDomain = OMEnvironment.IsPartOfDomain(ref domainRole, out error);
                string account = MWServiceUserName.Contains("\\") ? MWServiceUserName : ".\\" + MWServiceUserName;
                string accountNoDomain = MWServiceAccount.GetAccountNameNoDomain(account);
                if (!isPartOfDomain && !MWServiceAccount.DoesMWServiceAccountExist(account))
                {
                    CreateLocalAccount(accountNoDomain, MWServicePassword);
                    SetupLog.Info("Created the local account " + account);
                }

                MWServiceAccount.AddLogonRights(accountNoDomain);
                if (isPartOfDomain && !OMEnvironment.IsWorkStation(out error) && !OMEnvironment.UncheckDenyLogonTerminalServer(account, out error))
                {
                    SetupLog.Warn(error);
                }
                if (!OMEnvironment.HideMWServiceFromWindowsWelcomeScreen(account, out error))
                {
                    SetupLog.Warn(error);
                }

                foreach (string service in ServiceNames)
                {
                    if (SetupHelper.StartHiddenPocess("sc.exe", string.Format("config {0} obj= \"{1}\" password= \"{2}\"", service, account, MWServicePassword), "") != 0)
                    {
                        LastError = string.Format("Unable to set the Windows service {0} to log on as {1}.", service, account);
                        SetupLog.Fatal(LastError);
                        return false;
                    }
                }
                SetupLog.Info("The Onsite Manager services log on as " + account);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                SetupLog.Fatal("ConfigureServiceAccount() exception: " + ex.ToString());
                return false;
            }
        }

        private static void CreateLocalAccount(string name, string password)
        {
            using (PrincipalContext machine = new PrincipalContext(ContextType.Machine))
            using (UserPrincipal user = new UserPrincipal(machine, name, password, true))
            {
                user.PasswordNeverExpires = true;
                user.UserCannotChangePassword = true;
                user.Save();
            }
        }
    }
}
