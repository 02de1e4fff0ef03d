/*
 * Reads a silent-install settings XML file into values the installer uses: database connection
 * details, report, registration, install-tool and network scan settings. Each public reader checks
 * that the file exists, loads it into an XmlDocument and pulls values through GetSettingValue.
 * GetSettingValue finds a Setting element by its component and setting Name attributes under
 * Root/Component, and throws when that pair is absent. The readers share only two fixed name
 * fields and each loads the file afresh, so they can be called in any order. A missing file is
 * logged as fatal rather than thrown; GetSCMsiSettings alone catches later exceptions, while the
 * other readers let them propagate.
 */
namespace Midalin.MW.Install.Business.SilentInstall
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Net;
    using System.Xml;
    using System.Collections.Generic;
    using LANRITOR.Setup;

    public class SCSilentInstall
    {
         /// <summary>
         /// Setting name shared by GetSCMsiSettings and GetSCReportSettings, so both read the same
         /// SQL instance value from the SCMSI component.
         /// </summary>
         private string SettingName_SQLInstanceName = "SQLInstanceName";
         private string ComponentName_MSI = "SCMSI";

        /// <summary>
        /// Fills the ref arguments from the SCMSI component and builds a SQL-authentication
        /// connection string from them. The arguments are assigned one at a time, so if a lookup
        /// throws part way, the earlier ones keep their new values, the later ones keep the
        /// caller's values, and connectionString becomes an empty string.
        /// </summary>
        public void GetSCMsiSettings(string installSettingXmlFilePath, ref string isHosted, ref string ipAddress, ref string sqlServer, ref string sqlInstanceName, ref string sqlUserName, ref string sqlPassword, ref string connectionString)
        {
            try
            {
                if (!File.Exists(installSettingXmlFilePath))
                {
                    SetupLog.Fatal("Silent SC install setting XML file does not exist - " + installSettingXmlFilePath);
                    // Returns without assigning any ref argument, so the caller sees the values it
                    // passed in, connectionString included.
                    return;
                }

                string settingNameIpAddress = "SCIPAddress";
                string settingNameIsHosted = "IsHosted";
                string settingNameSQLServer = "SQLServer";
                string settingNameSQLUserName = "SQLUserName";
                string settingNameSQLPassword = "SQLPassword";

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(installSettingXmlFilePath);
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());

                ipAddress = GetSettingValue(xmlDoc, this.ComponentName_MSI, settingNameIpAddress);
                if (ipAddress.Equals("local", System.StringComparison.OrdinalIgnoreCase) || 
                    ipAddress.Equals("localhost", System.StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var ipAdress in host.AddressList)
                    {
                        // InterNetwork is the IPv4 family; IPv6 entries report InterNetworkV6 and
                        // are skipped.
                        if (ipAdress.AddressFamily.ToString() == "InterNetwork")
                        {
                            ipAddress = ipAdress.ToString();
                        }
                    }
                }

                isHosted = GetSettingValue(xmlDoc, this.ComponentName_MSI, settingNameIsHosted);
                sqlInstanceName = GetSettingValue(xmlDoc, this.ComponentName_MSI, this.SettingName_SQLInstanceName);
                sqlUserName = GetSettingValue(xmlDoc, this.ComponentName_MSI, settingNameSQLUserName);
                sqlPassword = GetSettingValue(xmlDoc, this.ComponentName_MSI, settingNameSQLPassword);
                sqlServer = GetSettingValue(xmlDoc, this.ComponentName_MSI, settingNameSQLServer);

                // After the loop above, this test can only still pass when the host has no IPv4
                // address, and then the SQLServer setting is replaced by the placeholder text
                // itself.
                if (ipAddress.Equals("local", System.StringComparison.OrdinalIgnoreCase) ||
                    ipAddress.Equals("localhost", System.StringComparison.OrdinalIgnoreCase))
                {
                    sqlServer = ipAddress;
                }

                SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
                // An empty SQLInstanceName targets the server name alone; otherwise the two are
                // joined with a backslash, so SQLServer db01 and instance SQLEXPRESS give the data
                // source db01\SQLEXPRESS.
                if (string.IsNullOrEmpty(sqlInstanceName))
                {
                    b.DataSource = sqlServer;
                }
                else
                {
                    b.DataSource = sqlServer + @"\" + sqlInstanceName;
                }
                b.UserID = sqlUserName;
                b.Password = sqlPassword;
                // Gives a string such as Data Source=db01\SQLEXPRESS;User ID=...;Password=...,
                // with the builder quoting values where needed.
                connectionString = b.ConnectionString;
            }
            catch (Exception e)
            {
                // Covers both XML load errors and the exception GetSettingValue throws for an
                // absent setting; in either case connectionString is left empty.
                SetupLog.Fatal("GetSCMsiSettings() Exception: - " + e);
                connectionString = "";
            }
        }

        /// <summary>
        /// Returns null when the file is missing; otherwise a filled object, or an exception from
        /// loading or from a missing setting propagates to the caller.
        /// </summary>
        public SCReportSettings GetSCReportSettings(string installSettingXmlFilePath)
        {
            string componentName = "SCReport";
            string settingNameRSVersion = "RSVersion";
            string settingNameSMTPServerAddress = "SmtpServer";
            string settingNameFromEmailAddress = "FromEmailAddress";

            SCReportSettings scReportSettings = null;

            if (!File.Exists(installSettingXmlFilePath))
            {
                SetupLog.Fatal("Silent SC install setting XML file does not exist - " + installSettingXmlFilePath);
            }
            else
            {
                scReportSettings = new SCReportSettings();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(installSettingXmlFilePath);

                scReportSettings.RSVersion = GetSettingValue(xmlDoc, componentName, settingNameRSVersion);
                scReportSettings.SmtpServer = GetSettingValue(xmlDoc, componentName, settingNameSMTPServerAddress);
                scReportSettings.FromEmailAddress = GetSettingValue(xmlDoc, componentName, settingNameFromEmailAddress);


                // The instance name comes from the SCMSI component, the same setting
                // GetSCMsiSettings uses, not from SCReport.
                scReportSettings.InstanceName = GetSettingValue(xmlDoc, ComponentName_MSI, this.SettingName_SQLInstanceName);
                if (string.IsNullOrEmpty(scReportSettings.InstanceName))
                {
                    // An empty value falls back to MSSQLSERVER, SQL Server's default instance
                    // name, whereas GetSCMsiSettings uses the bare server name in that case.
                    scReportSettings.InstanceName = "MSSQLSERVER";
                }
            }

            return scReportSettings;
        }

        /// <summary>
        /// Returns null when the file is missing; otherwise every field must be present under
        /// SCRegister, or GetSettingValue throws and the exception is not caught here.
        /// </summary>
        public SCRegisterSettings GetSCRegisterSettings(string installSettingXmlFilePath)
        {
            string componentName = "SCRegister";
            string settingNameIsQAInstall = "IsQAInstall";
            string settingNameCompanyName = "CompanyName";
            string settingNameAddress = "Address";
            string settingNamePOBox = "POBox";
            string settingNameCity = "City";
            string settingNameRegion = "Region";
            string settingNamePostalCode = "PostalCode";
            string settingNameCountry = "Country";
            string settingNameFirstName = "FirstName";
            string settingNameLastName = "LastName";
            string settingNameEmail = "Email";
            string settingNamePhoneNumber = "PhoneNumber";
            string settingNameSecondPhoneNumber = "SecondPhoneNumber";
            string settingNameFaxNumber = "FaxNumber";
            string settingNameLicenseKey = "LicenseKey";
            string settingNameLicenseKeyHosted = "LicenseKeyHosted";

            SCRegisterSettings scRegisterSettings = null;

            if (!File.Exists(installSettingXmlFilePath))
            {
                SetupLog.Fatal("Silent SC install setting XML file does not exist - " + installSettingXmlFilePath);
            }
            else
            {
                scRegisterSettings = new SCRegisterSettings();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(installSettingXmlFilePath);

                scRegisterSettings.IsQAInstall = GetSettingValue(xmlDoc, componentName, settingNameIsQAInstall);
                scRegisterSettings.CompanyName = GetSettingValue(xmlDoc, componentName, settingNameCompanyName);
                scRegisterSettings.Address = GetSettingValue(xmlDoc, componentName, settingNameAddress);
                scRegisterSettings.POBox = GetSettingValue(xmlDoc, componentName, settingNamePOBox);
                scRegisterSettings.City = GetSettingValue(xmlDoc, componentName, settingNameCity);
                scRegisterSettings.Region = GetSettingValue(xmlDoc, componentName, settingNameRegion);
                scRegisterSettings.PostalCode = GetSettingValue(xmlDoc, componentName, settingNamePostalCode);
                scRegisterSettings.Country = GetSettingValue(xmlDoc, componentName, settingNameCountry);
                scRegisterSettings.FirstName = GetSettingValue(xmlDoc, componentName, settingNameFirstName);
                scRegisterSettings.LastName = GetSettingValue(xmlDoc, componentName, settingNameLastName);
                scRegisterSettings.Email = GetSettingValue(xmlDoc, componentName, settingNameEmail);
                scRegisterSettings.PhoneNumber = GetSettingValue(xmlDoc, componentName, settingNamePhoneNumber);
                scRegisterSettings.SecondPhoneNumber = GetSettingValue(xmlDoc, componentName, settingNameSecondPhoneNumber);
                scRegisterSettings.FaxNumber = GetSettingValue(xmlDoc, componentName, settingNameFaxNumber);
                scRegisterSettings.LicenseKey = GetSettingValue(xmlDoc, componentName, settingNameLicenseKey);
                scRegisterSettings.LicenseKeyHosted = GetSettingValue(xmlDoc, componentName, settingNameLicenseKeyHosted);

                // GetHostedVars loads the same file a second time to collect the HostedVars
                // entries.
                scRegisterSettings.HostedVars = GetHostedVars(installSettingXmlFilePath);
            }

            return scRegisterSettings;
        }

        public SCSilentInstallToolSettings GetSCSilentInstallToolSettings(string installSettingXmlFilePath)
        {
            string componentName = "SCSilentInstallTool";
            string settingNameBuildPackageNetworkLocation = "BuildPackageNetworkLocation";
            string settingNameBuildPackageUrl = "BuildPackageUrl";
            string settingNameCleanFolders = "CleanFolders";
            string settingNameInstallationMode = "InstallationMode";
          
            string settingNameDownloadBuild = "DownloadBuild";

            SCSilentInstallToolSettings scSilentInstallToolSettings = null;

            if (!File.Exists(installSettingXmlFilePath))
            {
                SetupLog.Fatal("Silent SC install setting XML file does not exist - " + installSettingXmlFilePath);
            }
            else
            {
                scSilentInstallToolSettings = new SCSilentInstallToolSettings();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(installSettingXmlFilePath);

                scSilentInstallToolSettings.BuildPackageNetworkLocation = GetSettingValue(xmlDoc, componentName, settingNameBuildPackageNetworkLocation);
                scSilentInstallToolSettings.BuildPackageUrl = GetSettingValue(xmlDoc, componentName, settingNameBuildPackageUrl);
                
                string downloadBuild = GetSettingValue(xmlDoc, componentName, settingNameDownloadBuild);
                // Only the exact string "0" turns the download off; "false", "no", " 0" or an
                // empty value all give true.
                if( downloadBuild == "0" )
                {
                    scSilentInstallToolSettings.DownloadBuild = false;
                }
                else
                {
                    scSilentInstallToolSettings.DownloadBuild = true;
                }

                scSilentInstallToolSettings.InstallationMode = GetSettingValue(xmlDoc, componentName, settingNameInstallationMode);
                string cleanFolders = GetSettingValue(xmlDoc, componentName, settingNameCleanFolders);
                // CleanFolders follows the same rule: only "0" gives false.
                if (cleanFolders == "0")
                {
                    scSilentInstallToolSettings.CleanFolders = false;
                }
                else
                {
                    scSilentInstallToolSettings.CleanFolders = true;
                }
              
            }

            return scSilentInstallToolSettings;
        }

        /// <summary>
        /// Returns one HostedVar per Setting under the HostedVars component, in document order, or
        /// an empty list when there are none. It does not check that the file exists; its caller
        /// does that first.
        /// </summary>
        private List<HostedVar> GetHostedVars(string installSettingXmlFilePath)
        {
            string componentName = "HostedVars";

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(installSettingXmlFilePath);
            string xPath = @"//Root/Component[@Name=""{0}""]/Setting";
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes(string.Format(xPath, componentName));
            List<HostedVar> hostedVars = new List<HostedVar>();
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                HostedVar hostedVar = new HostedVar();
                // Each entry must carry both DomainName and LicenseKey; a missing attribute makes
                // the indexer return null, and the Value access throws.
                hostedVar.DomainName = xmlNode.Attributes["DomainName"].Value;
                hostedVar.LicenseKey = xmlNode.Attributes["LicenseKey"].Value;
                hostedVars.Add(hostedVar);
            }

            return hostedVars;
        }

        private string GetSettingValue(XmlDocument xmlDoc, string componentName, string settingName)
        {
            string xPath = @"//Root/Component[@Name=""{0}""]/Setting[@Name=""{1}""]";
            // SelectSingleNode returns the first match, so when a setting appears twice, the
            // earlier one in the document wins.
            XmlNode xmlNode = xmlDoc.SelectSingleNode(string.Format(xPath, componentName, settingName));
            if (xmlNode == null)
            {
                // The message names both parts, because the query cannot tell whether the
                // component or the setting was absent.
                throw new Exception(string.Format("Invalid setting name - {0} or {1}", componentName, settingName));
            }

            // The value is held in the Value attribute, not in element text; a Setting without
            // that attribute throws a NullReferenceException here.
            return xmlNode.Attributes["Value"].Value;
        }

        /// <summary>
        /// Unlike the single-value readers, each scan entry keeps its four fields as attributes
        /// directly on its Setting element, and all entries are returned in document order.
        /// </summary>
        public List<SCNetworkScanConfig> GetSCNetworkScanSettings(string installSettingXmlFilePath)
        {
            string componentName = "NetworkScanConfig";
            string settingNameScanType = "ScanType";
            string settingNameIPAddress1 = "IPAddress1";
            string settingNameIPAddress2 = "IPAddress2";
            string settingNameExclude = "Exclude";

            List<SCNetworkScanConfig> netScanCfgDomains = new List<SCNetworkScanConfig>();

            // A missing file yields an empty list, not null, so to callers it looks the same as a
            // file with no scan entries.
            if (!File.Exists(installSettingXmlFilePath))
            {
                SetupLog.Fatal("Silent SC install setting XML file does not exist - " + installSettingXmlFilePath);
            }
            else
            {   
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(installSettingXmlFilePath);

                string xPath = @"//Root/Component[@Name=""{0}""]/Setting";
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(string.Format(xPath, componentName));
                foreach (XmlNode node in xmlNodeList)
                {
                    // All four attributes are required; a missing one throws and aborts the whole
                    // read.
                    SCNetworkScanConfig scNetworkScanConfig = new SCNetworkScanConfig()
                    {
                        ScanType = node.Attributes[settingNameScanType].Value,
                        IPAddress1 = node.Attributes[settingNameIPAddress1].Value,
                        IPAddress2 = node.Attributes[settingNameIPAddress2].Value,
                        Exclude = node.Attributes[settingNameExclude].Value
                    };

                    netScanCfgDomains.Add(scNetworkScanConfig);
                }
            }

            return netScanCfgDomains;
        }
    }
}
