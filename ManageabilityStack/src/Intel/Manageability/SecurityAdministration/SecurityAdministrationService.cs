namespace Intel.Manageability.SecurityAdministration {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    public partial class SecurityAdministrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event GetProvisioningModeCompletedEventHandler GetProvisioningModeCompleted;
        
        /// <remarks/>
        public event SetProvisioningModeCompletedEventHandler SetProvisioningModeCompleted;
        
        /// <remarks/>
        public event UnprovisionCompletedEventHandler UnprovisionCompleted;
        
        /// <remarks/>
        public event CommitChangesCompletedEventHandler CommitChangesCompleted;
        
        /// <remarks/>
        public event GetCoreVersionCompletedEventHandler GetCoreVersionCompleted;
        
        /// <remarks/>
        public event AddUserAclEntryExCompletedEventHandler AddUserAclEntryExCompleted;
        
        /// <remarks/>
        public event GetUserAclEntryExCompletedEventHandler GetUserAclEntryExCompleted;
        
        /// <remarks/>
        public event UpdateUserAclEntryExCompletedEventHandler UpdateUserAclEntryExCompleted;
        
        /// <remarks/>
        public event SetAdminAclEntryExCompletedEventHandler SetAdminAclEntryExCompleted;
        
        /// <remarks/>
        public event GetDigestRealmCompletedEventHandler GetDigestRealmCompleted;
        
        /// <remarks/>
        public event SetKerberosOptionsCompletedEventHandler SetKerberosOptionsCompleted;
        
        /// <remarks/>
        public event GetKerberosOptionsCompletedEventHandler GetKerberosOptionsCompleted;
        
        /// <remarks/>
        public event SetEnabledInterfacesCompletedEventHandler SetEnabledInterfacesCompleted;
        
        /// <remarks/>
        public event GetEnabledInterfacesCompletedEventHandler GetEnabledInterfacesCompleted;
        
        /// <remarks/>
        public event SetTlsOptionsCompletedEventHandler SetTlsOptionsCompleted;
        
        /// <remarks/>
        public event GetTlsOptionsCompletedEventHandler GetTlsOptionsCompleted;
        
        /// <remarks/>
        public event AddTrustedRootCertificateCompletedEventHandler AddTrustedRootCertificateCompleted;
        
        /// <remarks/>
        public event GetTrustedRootCertificateCompletedEventHandler GetTrustedRootCertificateCompleted;
        
        /// <remarks/>
        public event DeleteTrustedRootCertificateCompletedEventHandler DeleteTrustedRootCertificateCompleted;
        
        /// <remarks/>
        public event EnumerateTrustedRootCertificatesCompletedEventHandler EnumerateTrustedRootCertificatesCompleted;
        
        /// <remarks/>
        public event SetTrustedFqdnCNCompletedEventHandler SetTrustedFqdnCNCompleted;
        
        /// <remarks/>
        public event GetTrustedFqdnCNCompletedEventHandler GetTrustedFqdnCNCompleted;
        
        /// <remarks/>
        public event SetCRLCompletedEventHandler SetCRLCompleted;
        
        /// <remarks/>
        public event GetCRLCompletedEventHandler GetCRLCompleted;
        
        /// <remarks/>
        public event GetServerCertificateReqCompletedEventHandler GetServerCertificateReqCompleted;
        
        /// <remarks/>
        public event GetPkiCapabilitiesCompletedEventHandler GetPkiCapabilitiesCompleted;
        
        /// <remarks/>
        public event SetPowerSavingOptionsCompletedEventHandler SetPowerSavingOptionsCompleted;
        
        /// <remarks/>
        public event GetPowerSavingOptionsCompletedEventHandler GetPowerSavingOptionsCompleted;
    }
}
