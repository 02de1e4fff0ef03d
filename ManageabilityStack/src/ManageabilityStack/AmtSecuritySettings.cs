using System;
using System.Security.Cryptography.X509Certificates;

namespace ManageabilityStack
{
    public class AmtSecuritySettings
    {
        //
        // Holds the AMT version
        //
        public string CoreVersion;
        
        public float CoreVersionDec;
        //
        // Holds the list of enabled listeners.
        //
        public AmtSecurityAdmin.EnabledInterfaces EnabledInterfaces;
        //
        // Holds the available power packages
        //
        public AmtSecurityAdmin.AmtPowerPackage[] PowerPackages;
        //
        // Holds the active power package
        //
        public AmtSecurityAdmin.AmtPowerPackage ActivePowerPackage;
        //
        // Holds the Provisioning mode. This is a read only value.
        //
        public AmtSecurityAdmin.ProvisioningMode ProvisioningMode;
        //
        // Holds the local Certificate Revocation Lists
        //
        public CrlType[] Crls;
        //
        // Holds the trusted Fqdn CNs
        //
        public string[] TrustedFqdnCN;
        //
        // Holds the PKI capabilities
        //
        public PkiCapsType PkiCapabilities;
        //
        // Holds the Authentication Realm name for digest authentication.
        //
        public string DigestRealm;
        //
        // Holds the TLS X509 Certificates used by this system
        //
        public System.Security.Cryptography.X509Certificates.X509Certificate2[] TLSCertificate;
        //
        // Holds the Trusted Root CA Certificates
        //
        public X509Certificate2[] TrustedRootCertificates;
        //
        // Holds the TLS options for local certificates
        //
        public TlsAthenticationType TlsAthenticationLocal;
        //
        // Holds the TLS options for remote certificates
        //
        public TlsAthenticationType TlsAthenticationRemote;
        //
        // Holds the options for Kerberos authentication
        //
        public KerberosOptionsType KerberosOptions;
        //
        // Holds the administrator user details
        //
        public string AdminAclEntry;
        //
        // Holds all the user ACL entries
        //
        public AmtSecurityAdmin.AmtUserAcl[] UserAclEntries;
        
        //
        // Managability Engine power saving options
        //
        public int ActiveStateAC;
        public int WakeOnNetAccessThresholdAC;
        public int WakeOnNetAccessSleepTimer;

        //
        // Holds the redirection listener state
        //
        public bool RedirectionPort;
        
        
        public AmtSecuritySettings(AmtSecurityAdmin secAdmin, AmtRedirect redirect)
        {

            CoreVersion = secAdmin.GetCoreVersion();
            CoreVersionDec = 0;
            string[] versionTokens = CoreVersion.Split('.');
            if (versionTokens.Length > 0)
            {
                int versionPart;
                if (int.TryParse(versionTokens[0], out versionPart))
                    CoreVersionDec = versionPart;
            }
            if (versionTokens.Length > 1)
            {
                int versionPart;
                if (int.TryParse(versionTokens[1], out versionPart))
                    CoreVersionDec += (versionPart / 10f);

            }
            
            EnabledInterfaces = secAdmin.GetEnabledInterfaces();
            PowerPackages = secAdmin.GetPowerPackages();
            ActivePowerPackage = secAdmin.GetActivePowerPackage();
            ProvisioningMode = secAdmin.GetProvisioningMode();
            secAdmin.GetCRL(out Crls);
            TrustedFqdnCN = secAdmin.GetTrustedFqdnCN();
            PkiCapabilities = secAdmin.GetPkiCapabilities();
            DigestRealm = secAdmin.GetDigestRealm();
            TLSCertificate = secAdmin.GetTLSCertificate();
            TrustedRootCertificates = secAdmin.GetTrustedRootCertificates();
            secAdmin.GetTlsOptions(out TlsAthenticationLocal, out TlsAthenticationRemote);
            secAdmin.GetKerberosOptions(out KerberosOptions);
            AdminAclEntry = secAdmin.GetAdminAclEntry();
            AmtCallStatus RetVal;
            AmtSecurityAdmin.AmtUserAcl[] userAcls;
            RetVal = secAdmin.GetUserAclEntries(out userAcls);
            UserAclEntries = userAcls;
            secAdmin.GetPowerSavingOptions(out ActiveStateAC, out WakeOnNetAccessThresholdAC, out WakeOnNetAccessSleepTimer);
            
            RedirectionPort = redirect.GetRedirectionListenerState();
        }
    }

}
