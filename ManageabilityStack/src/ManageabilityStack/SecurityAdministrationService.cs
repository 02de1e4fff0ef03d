namespace ManageabilityStack {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SecurityAdministrationSoapBinding", Namespace="http://schemas.intel.com/platform/client/SecurityAdministration/2004/01")]
    public partial class SecurityAdministrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ResetFlashWearOutProtectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAdminAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddUserAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAdminAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateUserAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTlsEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateCoreFromUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnumerateUserAclEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveUserAclEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRngKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTLSKeyAndCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTLSCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTLSCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetProvisioningModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnprovisionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CommitChangesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCoreVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddUserAclEntryExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserAclEntryExOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateUserAclEntryExOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAdminAclEntryExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDigestRealmOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetKerberosOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetKerberosOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetEnabledInterfacesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEnabledInterfacesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTlsOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTlsOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTrustedRootCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrustedRootCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteTrustedRootCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnumerateTrustedRootCertificatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTrustedFqdnCNOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrustedFqdnCNOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetCRLOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCRLOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServerCertificateReqOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPkiCapabilitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetPowerSavingOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPowerSavingOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTLSPSKOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartialUnprovisionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetMEBxPasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetProvisioningServerOTPOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningServerOTPOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnumerateCertificateHashEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCertificateHashEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddCertificateHashEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCertificateHashEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnableCertificateHashEntryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetZeroTouchConfigurationModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetZeroTouchConfigurationModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningAuditRecordOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningPIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExtendProvisioningPeriodOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRealmAuthOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRealmAuthOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetEnvironmentDetectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEnvironmentDetectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnumeratePowerPackagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPowerPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActivePowerPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetActivePowerPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetGlobalPowerPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGlobalPowerPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreAddKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreGetKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreEnumerateKeysOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreRemoveKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreGetPKCS10RequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreAddCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreGetCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreUpdateCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreEnumerateCertificatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CertStoreRemoveCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTLSCredentialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTLSCredentialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnableVpnRoutingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConfigurationServerFQDNOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetConfigurationServerFQDNOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAclEnabledStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAclEnabledStateOperationCompleted;

        private ResetFlashWearOutProtectionCompletedEventHandler resetFlashWearOutProtectionCompleted;
        private GetAdminAclEntryCompletedEventHandler getAdminAclEntryCompleted;
        private AddUserAclEntryCompletedEventHandler addUserAclEntryCompleted;
        private SetAdminAclEntryCompletedEventHandler setAdminAclEntryCompleted;
        private GetUserAclEntryCompletedEventHandler getUserAclEntryCompleted;
        private UpdateUserAclEntryCompletedEventHandler updateUserAclEntryCompleted;
        private SetTlsEnabledCompletedEventHandler setTlsEnabledCompleted;
        private UpdateCoreFromUrlCompletedEventHandler updateCoreFromUrlCompleted;
        private EnumerateUserAclEntriesCompletedEventHandler enumerateUserAclEntriesCompleted;
        private RemoveUserAclEntryCompletedEventHandler removeUserAclEntryCompleted;
        private SetRngKeyCompletedEventHandler setRngKeyCompleted;
        private SetTLSKeyAndCertificateCompletedEventHandler setTLSKeyAndCertificateCompleted;
        private SetTLSCertificateCompletedEventHandler setTLSCertificateCompleted;
        private GetTLSCertificateCompletedEventHandler getTLSCertificateCompleted;
        private GetProvisioningModeCompletedEventHandler getProvisioningModeCompleted;
        private SetProvisioningModeCompletedEventHandler setProvisioningModeCompleted;
        private UnprovisionCompletedEventHandler unprovisionCompleted;
        private CommitChangesCompletedEventHandler commitChangesCompleted;
        private GetCoreVersionCompletedEventHandler getCoreVersionCompleted;
        private AddUserAclEntryExCompletedEventHandler addUserAclEntryExCompleted;
        private GetUserAclEntryExCompletedEventHandler getUserAclEntryExCompleted;
        private UpdateUserAclEntryExCompletedEventHandler updateUserAclEntryExCompleted;
        private SetAdminAclEntryExCompletedEventHandler setAdminAclEntryExCompleted;
        private GetDigestRealmCompletedEventHandler getDigestRealmCompleted;
        private SetKerberosOptionsCompletedEventHandler setKerberosOptionsCompleted;
        private GetKerberosOptionsCompletedEventHandler getKerberosOptionsCompleted;
        private SetEnabledInterfacesCompletedEventHandler setEnabledInterfacesCompleted;
        private GetEnabledInterfacesCompletedEventHandler getEnabledInterfacesCompleted;
        private SetTlsOptionsCompletedEventHandler setTlsOptionsCompleted;
        private GetTlsOptionsCompletedEventHandler getTlsOptionsCompleted;
        private AddTrustedRootCertificateCompletedEventHandler addTrustedRootCertificateCompleted;
        private GetTrustedRootCertificateCompletedEventHandler getTrustedRootCertificateCompleted;
        private DeleteTrustedRootCertificateCompletedEventHandler deleteTrustedRootCertificateCompleted;
        private EnumerateTrustedRootCertificatesCompletedEventHandler enumerateTrustedRootCertificatesCompleted;
        private SetTrustedFqdnCNCompletedEventHandler setTrustedFqdnCNCompleted;
        private GetTrustedFqdnCNCompletedEventHandler getTrustedFqdnCNCompleted;
        private SetCRLCompletedEventHandler setCRLCompleted;
        private GetCRLCompletedEventHandler getCRLCompleted;
        private GetServerCertificateReqCompletedEventHandler getServerCertificateReqCompleted;
        private GetPkiCapabilitiesCompletedEventHandler getPkiCapabilitiesCompleted;
        private SetPowerSavingOptionsCompletedEventHandler setPowerSavingOptionsCompleted;
        private GetPowerSavingOptionsCompletedEventHandler getPowerSavingOptionsCompleted;
        private SetTLSPSKCompletedEventHandler setTLSPSKCompleted;
        private PartialUnprovisionCompletedEventHandler partialUnprovisionCompleted;
        private SetMEBxPasswordCompletedEventHandler setMEBxPasswordCompleted;
        private SetProvisioningServerOTPCompletedEventHandler setProvisioningServerOTPCompleted;
        private GetProvisioningServerOTPCompletedEventHandler getProvisioningServerOTPCompleted;
        private EnumerateCertificateHashEntriesCompletedEventHandler enumerateCertificateHashEntriesCompleted;
        private GetCertificateHashEntryCompletedEventHandler getCertificateHashEntryCompleted;
        private AddCertificateHashEntryCompletedEventHandler addCertificateHashEntryCompleted;
        private DeleteCertificateHashEntryCompletedEventHandler deleteCertificateHashEntryCompleted;
        private EnableCertificateHashEntryCompletedEventHandler enableCertificateHashEntryCompleted;
        private GetZeroTouchConfigurationModeCompletedEventHandler getZeroTouchConfigurationModeCompleted;
        private SetZeroTouchConfigurationModeCompletedEventHandler setZeroTouchConfigurationModeCompleted;
        private GetProvisioningAuditRecordCompletedEventHandler getProvisioningAuditRecordCompleted;
        private GetProvisioningPIDCompletedEventHandler getProvisioningPIDCompleted;
        private ExtendProvisioningPeriodCompletedEventHandler extendProvisioningPeriodCompleted;
        private GetRealmAuthOptionsCompletedEventHandler getRealmAuthOptionsCompleted;
        private SetRealmAuthOptionsCompletedEventHandler setRealmAuthOptionsCompleted;
        private SetEnvironmentDetectionCompletedEventHandler setEnvironmentDetectionCompleted;
        private GetEnvironmentDetectionCompletedEventHandler getEnvironmentDetectionCompleted;
        private EnumeratePowerPackagesCompletedEventHandler enumeratePowerPackagesCompleted;
        private GetPowerPackageCompletedEventHandler getPowerPackageCompleted;
        private GetActivePowerPackageCompletedEventHandler getActivePowerPackageCompleted;
        private SetActivePowerPackageCompletedEventHandler setActivePowerPackageCompleted;
        private SetGlobalPowerPolicyCompletedEventHandler setGlobalPowerPolicyCompleted;
        private GetGlobalPowerPolicyCompletedEventHandler getGlobalPowerPolicyCompleted;
        private CertStoreAddKeyCompletedEventHandler certStoreAddKeyCompleted;
        private CertStoreGetKeyCompletedEventHandler certStoreGetKeyCompleted;
        private CertStoreEnumerateKeysCompletedEventHandler certStoreEnumerateKeysCompleted;
        private CertStoreRemoveKeyCompletedEventHandler certStoreRemoveKeyCompleted;
        private CertStoreGetPKCS10RequestCompletedEventHandler certStoreGetPKCS10RequestCompleted;
        private CertStoreAddCertificateCompletedEventHandler certStoreAddCertificateCompleted;
        private CertStoreGetCertificateCompletedEventHandler certStoreGetCertificateCompleted;
        private CertStoreUpdateCertificateCompletedEventHandler certStoreUpdateCertificateCompleted;
        private CertStoreEnumerateCertificatesCompletedEventHandler certStoreEnumerateCertificatesCompleted;
        private CertStoreRemoveCertificateCompletedEventHandler certStoreRemoveCertificateCompleted;
        private SetTLSCredentialsCompletedEventHandler setTLSCredentialsCompleted;
        private GetTLSCredentialsCompletedEventHandler getTLSCredentialsCompleted;
        private EnableVpnRoutingCompletedEventHandler enableVpnRoutingCompleted;
        private GetConfigurationServerFQDNCompletedEventHandler getConfigurationServerFQDNCompleted;
        private SetConfigurationServerFQDNCompletedEventHandler setConfigurationServerFQDNCompleted;
        private SetAclEnabledStateCompletedEventHandler setAclEnabledStateCompleted;
        private GetAclEnabledStateCompletedEventHandler getAclEnabledStateCompleted;

        protected object[] Invoke(string methodName, object[] parameters) {
            bool success = false;
            object[] results = null;

            ManageabilityStack.AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);

            try {
                results = base.Invoke(methodName, parameters);
                success = true;
            } catch (System.Net.WebException e) {
                ManageabilityStack.AmtDebugForm.LogEvent(this, ManageabilityStack.AmtDebugForm.EventType.CallWarning, methodName);
                if (e.Response != null && methodName.Equals("GetCoreVersion")) {
                	if (((System.Net.HttpWebResponse)e.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized) throw e;
                    if (((System.Net.HttpWebResponse)e.Response).StatusCode == System.Net.HttpStatusCode.NotFound) throw e;
                }
            }

            if (!success) {
                try {
                    results = base.Invoke(methodName, parameters);
                    success = true;
                } catch (System.Net.WebException e) {
                    ManageabilityStack.AmtDebugForm.LogEvent(this, ManageabilityStack.AmtDebugForm.EventType.CallFailed, methodName);
                    ManageabilityStack.AmtDebugForm.LogException(this, e);
                    if (e.Response != null && methodName.Equals("GetCoreVersion")) {
						if (((System.Net.HttpWebResponse)e.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized) throw e;
						if (((System.Net.HttpWebResponse)e.Response).StatusCode == System.Net.HttpStatusCode.NotFound) throw e;
                    }
                }
            }

            if (!success) {
                results = base.Invoke(methodName, parameters);
            }

            ManageabilityStack.AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);

            return results;
        }

        public SecurityAdministrationService(string hostname) {
            this.Url = "http://" + hostname + "/SecurityAdministrationService";
        }

        public event ResetFlashWearOutProtectionCompletedEventHandler ResetFlashWearOutProtectionCompleted {
            add {
                ResetFlashWearOutProtectionCompletedEventHandler handler = resetFlashWearOutProtectionCompleted;
                ResetFlashWearOutProtectionCompletedEventHandler previous;
                do {
                    previous = handler;
                    ResetFlashWearOutProtectionCompletedEventHandler updated = (ResetFlashWearOutProtectionCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref resetFlashWearOutProtectionCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                ResetFlashWearOutProtectionCompletedEventHandler handler = resetFlashWearOutProtectionCompleted;
                ResetFlashWearOutProtectionCompletedEventHandler previous;
                do {
                    previous = handler;
                    ResetFlashWearOutProtectionCompletedEventHandler updated = (ResetFlashWearOutProtectionCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref resetFlashWearOutProtectionCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event GetAdminAclEntryCompletedEventHandler GetAdminAclEntryCompleted {
            add {
                GetAdminAclEntryCompletedEventHandler handler = getAdminAclEntryCompleted;
                GetAdminAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetAdminAclEntryCompletedEventHandler updated = (GetAdminAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getAdminAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                GetAdminAclEntryCompletedEventHandler handler = getAdminAclEntryCompleted;
                GetAdminAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetAdminAclEntryCompletedEventHandler updated = (GetAdminAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getAdminAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event AddUserAclEntryCompletedEventHandler AddUserAclEntryCompleted {
            add {
                AddUserAclEntryCompletedEventHandler handler = addUserAclEntryCompleted;
                AddUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    AddUserAclEntryCompletedEventHandler updated = (AddUserAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref addUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                AddUserAclEntryCompletedEventHandler handler = addUserAclEntryCompleted;
                AddUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    AddUserAclEntryCompletedEventHandler updated = (AddUserAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref addUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event SetAdminAclEntryCompletedEventHandler SetAdminAclEntryCompleted {
            add {
                SetAdminAclEntryCompletedEventHandler handler = setAdminAclEntryCompleted;
                SetAdminAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetAdminAclEntryCompletedEventHandler updated = (SetAdminAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setAdminAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                SetAdminAclEntryCompletedEventHandler handler = setAdminAclEntryCompleted;
                SetAdminAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetAdminAclEntryCompletedEventHandler updated = (SetAdminAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setAdminAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event GetUserAclEntryCompletedEventHandler GetUserAclEntryCompleted {
            add {
                GetUserAclEntryCompletedEventHandler handler = getUserAclEntryCompleted;
                GetUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetUserAclEntryCompletedEventHandler updated = (GetUserAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                GetUserAclEntryCompletedEventHandler handler = getUserAclEntryCompleted;
                GetUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetUserAclEntryCompletedEventHandler updated = (GetUserAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event UpdateUserAclEntryCompletedEventHandler UpdateUserAclEntryCompleted {
            add {
                UpdateUserAclEntryCompletedEventHandler handler = updateUserAclEntryCompleted;
                UpdateUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    UpdateUserAclEntryCompletedEventHandler updated = (UpdateUserAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                UpdateUserAclEntryCompletedEventHandler handler = updateUserAclEntryCompleted;
                UpdateUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    UpdateUserAclEntryCompletedEventHandler updated = (UpdateUserAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event SetTlsEnabledCompletedEventHandler SetTlsEnabledCompleted {
            add {
                SetTlsEnabledCompletedEventHandler handler = setTlsEnabledCompleted;
                SetTlsEnabledCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTlsEnabledCompletedEventHandler updated = (SetTlsEnabledCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTlsEnabledCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                SetTlsEnabledCompletedEventHandler handler = setTlsEnabledCompleted;
                SetTlsEnabledCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTlsEnabledCompletedEventHandler updated = (SetTlsEnabledCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTlsEnabledCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event UpdateCoreFromUrlCompletedEventHandler UpdateCoreFromUrlCompleted {
            add {
                UpdateCoreFromUrlCompletedEventHandler handler = updateCoreFromUrlCompleted;
                UpdateCoreFromUrlCompletedEventHandler previous;
                do {
                    previous = handler;
                    UpdateCoreFromUrlCompletedEventHandler updated = (UpdateCoreFromUrlCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateCoreFromUrlCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                UpdateCoreFromUrlCompletedEventHandler handler = updateCoreFromUrlCompleted;
                UpdateCoreFromUrlCompletedEventHandler previous;
                do {
                    previous = handler;
                    UpdateCoreFromUrlCompletedEventHandler updated = (UpdateCoreFromUrlCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateCoreFromUrlCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event EnumerateUserAclEntriesCompletedEventHandler EnumerateUserAclEntriesCompleted {
            add {
                EnumerateUserAclEntriesCompletedEventHandler handler = enumerateUserAclEntriesCompleted;
                EnumerateUserAclEntriesCompletedEventHandler previous;
                do {
                    previous = handler;
                    EnumerateUserAclEntriesCompletedEventHandler updated = (EnumerateUserAclEntriesCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref enumerateUserAclEntriesCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                EnumerateUserAclEntriesCompletedEventHandler handler = enumerateUserAclEntriesCompleted;
                EnumerateUserAclEntriesCompletedEventHandler previous;
                do {
                    previous = handler;
                    EnumerateUserAclEntriesCompletedEventHandler updated = (EnumerateUserAclEntriesCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref enumerateUserAclEntriesCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event RemoveUserAclEntryCompletedEventHandler RemoveUserAclEntryCompleted {
            add {
                RemoveUserAclEntryCompletedEventHandler handler = removeUserAclEntryCompleted;
                RemoveUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    RemoveUserAclEntryCompletedEventHandler updated = (RemoveUserAclEntryCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref removeUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                RemoveUserAclEntryCompletedEventHandler handler = removeUserAclEntryCompleted;
                RemoveUserAclEntryCompletedEventHandler previous;
                do {
                    previous = handler;
                    RemoveUserAclEntryCompletedEventHandler updated = (RemoveUserAclEntryCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref removeUserAclEntryCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event SetRngKeyCompletedEventHandler SetRngKeyCompleted {
            add {
                SetRngKeyCompletedEventHandler handler = setRngKeyCompleted;
                SetRngKeyCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetRngKeyCompletedEventHandler updated = (SetRngKeyCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setRngKeyCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                SetRngKeyCompletedEventHandler handler = setRngKeyCompleted;
                SetRngKeyCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetRngKeyCompletedEventHandler updated = (SetRngKeyCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setRngKeyCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event SetTLSKeyAndCertificateCompletedEventHandler SetTLSKeyAndCertificateCompleted {
            add {
                SetTLSKeyAndCertificateCompletedEventHandler handler = setTLSKeyAndCertificateCompleted;
                SetTLSKeyAndCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTLSKeyAndCertificateCompletedEventHandler updated = (SetTLSKeyAndCertificateCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTLSKeyAndCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                SetTLSKeyAndCertificateCompletedEventHandler handler = setTLSKeyAndCertificateCompleted;
                SetTLSKeyAndCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTLSKeyAndCertificateCompletedEventHandler updated = (SetTLSKeyAndCertificateCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTLSKeyAndCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event SetTLSCertificateCompletedEventHandler SetTLSCertificateCompleted {
            add {
                SetTLSCertificateCompletedEventHandler handler = setTLSCertificateCompleted;
                SetTLSCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTLSCertificateCompletedEventHandler updated = (SetTLSCertificateCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTLSCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                SetTLSCertificateCompletedEventHandler handler = setTLSCertificateCompleted;
                SetTLSCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    SetTLSCertificateCompletedEventHandler updated = (SetTLSCertificateCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref setTLSCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }

        public event GetTLSCertificateCompletedEventHandler GetTLSCertificateCompleted {
            add {
                GetTLSCertificateCompletedEventHandler handler = getTLSCertificateCompleted;
                GetTLSCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetTLSCertificateCompletedEventHandler updated = (GetTLSCertificateCompletedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getTLSCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
            remove {
                GetTLSCertificateCompletedEventHandler handler = getTLSCertificateCompleted;
                GetTLSCertificateCompletedEventHandler previous;
                do {
                    previous = handler;
                    GetTLSCertificateCompletedEventHandler updated = (GetTLSCertificateCompletedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref getTLSCertificateCompleted, updated, previous);
                } while ((object)handler != previous);
            }
        }
    }
}
