/*
 * Plain data holders that SCSilentInstall fills from the settings XML; nothing here validates
 * values, and each string is the raw attribute text from the file.
 */
namespace Midalin.MW.Install.Business.SilentInstall
{
    using System.Collections.Generic;

    public class SCReportSettings
    
    {
        public string RSVersion { get; set; }
        /// <summary>
        /// GetSCReportSettings never leaves this empty, since it substitutes MSSQLSERVER for an
        /// empty value.
        /// </summary>
        public string InstanceName { get; set; }
        public string SmtpServer { get; set; }
        public string FromEmailAddress { get; set; }
    }

    public class SCRegisterSettings
    {
        /// <summary>
        /// Kept as raw setting text, unlike the two flags in SCSilentInstallToolSettings, which
        /// become booleans.
        /// </summary>
        public string IsQAInstall { get; set; }
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string POBox { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string SecondPhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public string LicenseKey { get; set; }
        public string LicenseKeyHosted { get; set; }
        /// <summary>
        /// Filled by a separate pass over the HostedVars component; it is an empty list, not null,
        /// when that component has no entries.
        /// </summary>
        public List<HostedVar> HostedVars { get; set; }
    }

    public class SCSilentInstallToolSettings
    {
        public string BuildPackageNetworkLocation { get; set; }
        public string BuildPackageUrl { get; set; }
        /// <summary>
        /// True unless the DownloadBuild setting is exactly "0"; CleanFolders follows the same
        /// rule.
        /// </summary>
        public bool DownloadBuild { get; set; }
        public bool CleanFolders { get; set; }
        public string InstallationMode { get; set; }
    }

    public class SCVarSettings
    {
        public string VarDomain { get; set; }
        public string VarCode { get; set; }
    }

    public class HostedVar
    {
        public string DomainName { get; set; }
        public string LicenseKey { get; set; }
    }

    public class SCNetworkScanConfig
    {
        public string ScanType { get; set; }
        public string IPAddress1 { get; set; }
        public string IPAddress2 { get; set; }
        public string Exclude { get; set; }
    }
}
