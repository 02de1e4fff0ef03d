using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Web.Services.WebServiceBindingAttribute(Name="SecurityAdministrationSoapBinding", Namespace="http://schemas.intel.com/platform/client/SecurityAdministration/2004/01")]
public partial class SecurityAdministrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
    public event SetTLSPSKCompletedEventHandler SetTLSPSKCompleted;
    public event PartialUnprovisionCompletedEventHandler PartialUnprovisionCompleted;
    public event SetMEBxPasswordCompletedEventHandler SetMEBxPasswordCompleted;
    public event SetProvisioningServerOTPCompletedEventHandler SetProvisioningServerOTPCompleted;
    public event GetProvisioningServerOTPCompletedEventHandler GetProvisioningServerOTPCompleted;
    public event EnumerateCertificateHashEntriesCompletedEventHandler EnumerateCertificateHashEntriesCompleted;
    public event GetCertificateHashEntryCompletedEventHandler GetCertificateHashEntryCompleted;
    public event AddCertificateHashEntryCompletedEventHandler AddCertificateHashEntryCompleted;
    public event DeleteCertificateHashEntryCompletedEventHandler DeleteCertificateHashEntryCompleted;
    public event EnableCertificateHashEntryCompletedEventHandler EnableCertificateHashEntryCompleted;
    public event GetZeroTouchConfigurationModeCompletedEventHandler GetZeroTouchConfigurationModeCompleted;
    public event SetZeroTouchConfigurationModeCompletedEventHandler SetZeroTouchConfigurationModeCompleted;
    public event GetProvisioningAuditRecordCompletedEventHandler GetProvisioningAuditRecordCompleted;
    public event GetProvisioningPIDCompletedEventHandler GetProvisioningPIDCompleted;
    public event ExtendProvisioningPeriodCompletedEventHandler ExtendProvisioningPeriodCompleted;
    public event GetRealmAuthOptionsCompletedEventHandler GetRealmAuthOptionsCompleted;
    public event SetRealmAuthOptionsCompletedEventHandler SetRealmAuthOptionsCompleted;
    public event SetEnvironmentDetectionCompletedEventHandler SetEnvironmentDetectionCompleted;
    public event GetEnvironmentDetectionCompletedEventHandler GetEnvironmentDetectionCompleted;
    public event EnumeratePowerPackagesCompletedEventHandler EnumeratePowerPackagesCompleted;
    public event GetPowerPackageCompletedEventHandler GetPowerPackageCompleted;
    public event GetActivePowerPackageCompletedEventHandler GetActivePowerPackageCompleted;
    public event SetActivePowerPackageCompletedEventHandler SetActivePowerPackageCompleted;
    public event SetGlobalPowerPolicyCompletedEventHandler SetGlobalPowerPolicyCompleted;
    public event GetGlobalPowerPolicyCompletedEventHandler GetGlobalPowerPolicyCompleted;
    public event CertStoreAddKeyCompletedEventHandler CertStoreAddKeyCompleted;
    public event CertStoreGetKeyCompletedEventHandler CertStoreGetKeyCompleted;
    
}
