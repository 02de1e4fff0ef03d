/*
 * Wraps provisioning, zero-touch, certificate hash whitelist, provisioning one-time-password,
 * environment detection and certificate store calls to the AMT device. For each call it uses the
 * typed WS-Management classes when system.WsMan is set, and the service object otherwise. Reads
 * are cached in instance fields (hash entries, OTP, environment detection, stored certificates),
 * and the matching write methods clear those caches so the next read goes back to the device. Most
 * methods first check system.AmtRev and system.AmtRevMin, directly or through ZeroTouchSupport,
 * and return a non-success status or null instead of calling the device. On the WS-Management
 * paths, exceptions are logged to AmtDebugForm and Debug output, then rethrown or turned into a
 * status, which differs per method.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Exceptions;
using Intel.Manageability.WSManagement;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;

namespace ManageabilityStack
{
    public partial class AmtSecurityAdmin
    {
        /*
        *
        * Only works with Standard call and AMT_SetupAndConfigurationService is enabled (has non-zero reference)
        *
        * access:
        * con.Service.SecurityAdministration.SetZeroTouchConfigurationMode(bool enabled)
        *
        * output:
        * AmtCallStatus.SUCCESS if OK
        * AmtCallStatus.FAILED if not
        *
        */

        public AmtCallStatus SetZeroTouchConfigurationMode(bool enabled) {
            // Takes the WS-Management path when a WsMan client is present; otherwise the call goes
            // through service, whose integer result is cast to AmtCallStatus.
            if (system.WsMan != null) {
                try {
                    AMT_SetupAndConfigurationService ss = new AMT_SetupAndConfigurationService(system.WsMan);
                    // Get fills the instance from the device before the property is changed, so
                    // Put writes back the fetched values together with the new
                    // ZeroTouchConfigurationEnabled.
                    ss.Get();
                    ss.ZeroTouchConfigurationEnabled = enabled;
                    ss.Put();
                } catch (Exception ex) {
                    // WSManException and CimException faults each get an extra log entry with
                    // code, subcode, detail and reason text; every exception then also gets a
                    // generic entry with message and stack trace.
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetZeroTouchConfigurationMode WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetZeroTouchConfigurationMode CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetZeroTouchConfigurationMode", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Unlike most methods in this class, this path rethrows after logging, so
                    // callers get the exception rather than a status.
                    throw;
                }
                // Reached only when both Get and Put returned without throwing.
                return AmtCallStatus.SUCCESS;
            } else {
                AmtCallStatus status = (AmtCallStatus)service.SetZeroTouchConfigurationMode(enabled);
                // Only the service path, and only on SUCCESS, resets
                // GetZeroTouchConfigurationModeSet; the WS-Management branch above leaves that
                // flag unchanged.
                if (status == AmtCallStatus.SUCCESS) GetZeroTouchConfigurationModeSet = false;
                return status;
            }
        }



        /*
        * For use during normal operation ("daily blessings")
        * Allows administrator to extend the amount of time the system may spend doing what it needs to do.
        * Essentially allows infinite time to do network configuration.
        *
        * Only works Standard call, AMT_SetupAndConfigurationService is enabled (has non-zero reference)
        *
        */

        public AmtCallStatus ExtendProvisioningPeriod(uint duration) {
            // Always goes through service, even when a WsMan client exists; there is no revision
            // check and no cache, and the device status is returned as cast.
            return (AmtCallStatus)service.ExtendProvisioningPeriod(duration);
        }





        //need for AMT rev 2.2.x or higher

        /*
        *
        * Support for certificate hash whitelist operations.
        *
        */

        public bool ZeroTouchSupport() {
            // Zero-touch and hash list calls are allowed on revision 2.2 or later; anything
            // below 2.2 is excluded.
            if (((system.AmtRev == 2) && (system.AmtRevMin >= 2)) || (system.AmtRev >= 3)) return true;
            else return false;
        }



        /*
        *
        * EnumerateCertificateHashEntries
        *
        * access (standard):
        * con.Service.SecurityAdministration.GetCertificateHashEntries()
        *
        * output:
        * CertHashEntry[] List of certificate hash entries in the AMT whitelist
        *
        * Exceptions:
        * Just passes Wsman exceptions
        *
        */

        public CertHashEntry[] GetCertificateHashEntries() {
            // Returns null both when the revision is below 2.2 and when a device call fails, so
            // the result alone does not tell these apart; for example AmtRev 2 with AmtRevMin 1
            // gives null without any device call.
            if (!ZeroTouchSupport()) return null;
            // A cached array is returned as is until an add, delete or enable call in this class
            // sets the cache back to null.
            if (CertificateHashEntriesCache != null) return CertificateHashEntriesCache;

            uint[] Handles;
            AmtCallStatus status = (AmtCallStatus)service.EnumerateCertificateHashEntries(out Handles);
            // A null handle array counts as failure, while an empty array passes and produces an
            // empty list that is cached.
            if (status != AmtCallStatus.SUCCESS || Handles == null) return null;

            ArrayList entries = new ArrayList();
            // A failed entry read returns null and caches nothing.
            foreach (uint handle in Handles) {
                CertHashEntryType ChEntry;
                // Each handle needs its own call, so a list of three handles costs four device
                // calls counting the enumeration.
                status = (AmtCallStatus)service.GetCertificateHashEntry(handle, out ChEntry);
                if (status != AmtCallStatus.SUCCESS) return null;
                // The handle is kept with its entry so DeleteCertificateHashEntry and
                // EnableCertificateHashEntry can address the entry later.
                entries.Add(new CertHashEntry(handle, ChEntry));
            }


            // The cache is set only after every entry read succeeded, so a partial list is never
            // stored.
            CertificateHashEntriesCache = (CertHashEntry[])entries.ToArray(typeof(CertHashEntry));
            return CertificateHashEntriesCache;
        }




        /*
        *
        * Add entry to certificate hash whitelist
        *
        * access:
        * AddCertificateHashEntry(CertHashEntryType entry)
        *
        * output:
        * AmtCallStatus.SUCCESS if call succeeds (status 0)
        *
        * Exceptions:
        * Rough AmtWsFault or WSMan exceptions pass
        *
        */

        public AmtCallStatus AddCertificateHashEntry(CertHashEntryType entry) {
            // Below revision 2.2 the call is not attempted and CALL_SKIPPED is returned.
            if (!ZeroTouchSupport()) return AmtCallStatus.CALL_SKIPPED;
            // The cache is cleared before the call and whatever its outcome, so the next
            // GetCertificateHashEntries reads the list again even if the add failed.
            CertificateHashEntriesCache = null;
            uint Handle;
            // The new entry's handle comes back in Handle but is discarded; callers read the list
            // again to obtain it.
            return (AmtCallStatus)service.AddCertificateHashEntry(entry, out Handle);
        }


        /*
        *
        * Delete entry from certificate hash whitelist
        *
        * access:
        * DeleteCertificateHashEntry(CertHashEntry entry)
        *
        * output:
        * AmtCallStatus.SUCCESS if call succeeds (status 0)
        * 
        * Exceptions:
        * Rough AmtWsFault or WSMan exceptions pass
        *
        */

        public AmtCallStatus DeleteCertificateHashEntry(CertHashEntry entry) {
            if (!ZeroTouchSupport()) return AmtCallStatus.CALL_SKIPPED;
            CertificateHashEntriesCache = null;
            // entry.Handle is the handle stored by GetCertificateHashEntries; a null entry throws
            // at this point, after the cache has already been cleared.
            return (AmtCallStatus)service.DeleteCertificateHashEntry(entry.Handle);
        }




        /*
        *
        * Enable entry in certificate hash whitelist
        *
        * access:
        * EnableCertificateHashEntry(CertHashEntry entry, bool enabled)
        *
        * output:
        * AmtCallStatus.SUCCESS if call succeeds (status 0)
        * 
        * Exceptions:
        * Rough AmtWsFault or WSMan exceptions pass
        *
        */

        public AmtCallStatus EnableCertificateHashEntry(CertHashEntry entry, bool enabled) {
            if (!ZeroTouchSupport()) return AmtCallStatus.CALL_SKIPPED;
            CertificateHashEntriesCache = null;
            // The entry is addressed only by its handle, and the enabled flag is passed through
            // unchanged.
            return (AmtCallStatus)service.EnableCertificateHashEntry(entry.Handle, enabled);
        }



        /*
        *
        * Get provisioning server one-time-password
        *
        * access:
        * GetProvisioningServerOTP()
        *
        * output:
        * string provisioning server one-time-password
        * 
        * Exceptions:
        * Rough AmtWsFault or WSMan exceptions pass
        *
        */

        public string GetProvisioningServerOTP() {
            if (!ZeroTouchSupport()) return null;
            // The OTP is cached as a string after the first successful read and returned without a
            // device call until SetProvisioningServerOTP clears it.
            if (ProvisioningServerOTPCache != null) return ProvisioningServerOTPCache;
            byte[] otp;

            AmtCallStatus status = (AmtCallStatus)service.GetProvisioningServerOTP(out otp);
            // On failure nothing is cached, so the next call asks the device again.
            if (status != AmtCallStatus.SUCCESS) return null;

            // Device bytes are decoded as UTF-8, matching how SetProvisioningServerOTP encodes the
            // password; for example the password abc travels as the three bytes 61 62 63 hex.
            ProvisioningServerOTPCache = System.Text.Encoding.UTF8.GetString(otp);
            return ProvisioningServerOTPCache;
        }


        /*
        *
        * Set provisioning server one-time-password, which is required to authenticate starton-zerotouch.
        *
        * access:
        * SetProvisioningServerOTP(string password)
        *
        * input:
        * password - string
        * 
        * Exceptions:
        * Rough AmtWsFault or WSMan exceptions pass
        *
        */

        public AmtCallStatus SetProvisioningServerOTP(string password) {
            if (!ZeroTouchSupport()) return AmtCallStatus.CALL_SKIPPED;
            // Cleared before the call and whatever its outcome, so the next
            // GetProvisioningServerOTP always reads from the device.
            ProvisioningServerOTPCache = null;
            // A null password makes Encoding.GetBytes throw ArgumentNullException, after the cache
            // has been cleared.
            byte[] otp = System.Text.Encoding.UTF8.GetBytes(password);

            return (AmtCallStatus)service.SetProvisioningServerOTP(otp);
        }



        /*
        * Querying support of AMT_EnvironmentDetectionSettingData, and if supported then enable or disable
	    * the VPN routing.
        * 
        * PPC 4.0 and earlier does not support VPN routing, and any attempts to do that will result in error.
        *
        * access (standard):
        * con.Service.SecurityAdministration.EnableVpnRouting(bool enable)
        *
        * output:
        * AmtCallStatus, if status zero, then SUCCESS
        *
        * Exceptions:
        * Pass Wsman exceptions
        *
        */

        public AmtCallStatus EnableVpnRouting(bool enable) {
            // Non-mobile systems get NOT_PERMITTED on both paths, without any device call.
            if (!system.IsMobile) return AmtCallStatus.NOT_PERMITTED;
            if (system.WsMan != null) {
                try {
                    AMT_EnvironmentDetectionSettingData env_det = new AMT_EnvironmentDetectionSettingData(system.WsMan);
                    // The value returned by the device method is cast and passed back as the
                    // status.
                    return (AmtCallStatus)env_det.EnableVpnRouting(enable);
                } catch (Exception ex) {
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.EnableVpnRouting WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.EnableVpnRouting CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.EnableVpnRouting", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Any exception, including a CIM fault, is swallowed here and reported as
                    // FAILED_WEB_CALL instead of being rethrown.
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            } else {
                // The service path has no revision check and returns the device status as cast.
                return (AmtCallStatus)service.EnableVpnRouting(enable);
            }
        }

        /*
        * PPC 4.0 and earlier does not support AMT_EnvironmentDetectionSettingData, and any attempts to call that will result in error.
        *
        * Querying nework configuration support of AMT_EnvironmentDetectionSettingData
        * 
        * access:
        * GetEnvironmentDetection
        * 
        * output:
        * AmtCallStatus, if status zero, then success
        * EnvronmentDetection of type EnvironmentDetectionType.
        *
        * Exceptions:
        * Pass Wsman exceptions.
        *
        */
        public AmtCallStatus GetEnvironmentDetection(out EnvironmentDetectionType EnvironmentDetection) {
            string[] EnvrionmentDetectionIPv6LocalPrefixes;
            // Delegates to the two-output overload and discards the IPv6 prefixes.
            return GetEnvironmentDetection(out EnvironmentDetection, out EnvrionmentDetectionIPv6LocalPrefixes);
        }

        public AmtCallStatus GetEnvironmentDetection(out EnvironmentDetectionType EnvironmentDetection, out string[] EnvrionmentDetectionIPv6LocalPrefixes) {
            EnvironmentDetection = null;
            EnvrionmentDetectionIPv6LocalPrefixes = null;
            // && binds tighter than ||, so this refuses revisions below 2.5 and any system with
            // LimitedFeatures; for example 2.4 is refused, while 2.5 and 3.0 pass.
            if (system.AmtRev < 2 || system.AmtRev == 2 && system.AmtRevMin < 5 || system.LimitedFeatures) return AmtCallStatus.NOT_PERMITTED;
            // A separate flag marks the cache as valid because the cached prefix array can be null
            // even after a successful read.
            if (EnvironmentDetectionCacheSet) {
                EnvironmentDetection = EnvironmentDetectionCache;
                EnvrionmentDetectionIPv6LocalPrefixes = EnvrionmentDetectionIPv6LocalPrefixesCache;
                return AmtCallStatus.SUCCESS;
            }
            if (system.WsMan != null) {
                try {
                    AMT_EnvironmentDetectionSettingData env_det = new AMT_EnvironmentDetectionSettingData(system.WsMan);
                    env_det.Get();

                    EnvironmentDetectionCache = new EnvironmentDetectionType();
                    // Only LocalDomains is filled from the device; the circuit breaker policy is
                    // marked unspecified.
                    EnvironmentDetectionCache.ExternalCircuitBreakerPolicySpecified = false;
                    // Missing detection strings become an empty array rather than null, while
                    // missing IPv6 prefixes stay null.
                    EnvironmentDetectionCache.LocalDomains = env_det.DetectionStringsExist ? env_det.DetectionStrings : new string[] { };
                    EnvrionmentDetectionIPv6LocalPrefixesCache = env_det.DetectionIPv6LocalPrefixesExist ? env_det.DetectionIPv6LocalPrefixes : null;

                    EnvironmentDetection = EnvironmentDetectionCache;
                    EnvrionmentDetectionIPv6LocalPrefixes = EnvrionmentDetectionIPv6LocalPrefixesCache;
                    // The flag is set last, after both cache fields and both outputs hold the new
                    // values.
                    EnvironmentDetectionCacheSet = true;
                    return AmtCallStatus.SUCCESS;
                } catch (Exception ex) {
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetEnvironmentDetection WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetEnvironmentDetection CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetEnvironmentDetection", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    // After logging, the method stores an empty result with null LocalDomains and
                    // still returns SUCCESS, but leaves the cache flag false so the next call
                    // queries the device again.
                    EnvironmentDetectionCache = new EnvironmentDetectionType();
                    EnvironmentDetectionCache.ExternalCircuitBreakerPolicySpecified = false;
                    EnvironmentDetectionCache.ExternalCircuitBreakerPolicy = 0;
                    EnvironmentDetectionCache.LocalDomains = null;
                    EnvironmentDetection = EnvironmentDetectionCache;
                    EnvrionmentDetectionIPv6LocalPrefixesCache = null;
                    EnvironmentDetectionCacheSet = false;
                    return AmtCallStatus.SUCCESS;
                }
            } else {
                // The out argument writes EnvironmentDetectionCache even when the call fails, but
                // the flag is set only on SUCCESS; this path never fills the IPv6 prefix output or
                // its cache.
                AmtCallStatus status = (AmtCallStatus)service.GetEnvironmentDetection(out EnvironmentDetectionCache);
                if (status == AmtCallStatus.SUCCESS) {
                    EnvironmentDetection = EnvironmentDetectionCache;
                    EnvironmentDetectionCacheSet = true;
                }
                return status;
            }
        }



        /*
        * PPC 4.0 and earlier does not support AMT_EnvironmentDetectionSettingData, and any attempts to call that will result in error.
        * 
        * Set network configuration support by AMT_EnvironmentDetectionSettingData
        *
        * access:
        * SetEnvironmentDetection(EnvironmentDetectionType EnvironmentDetection)
        *
        * input:
        * EnvronmentDetection of type EnvironmentDetectionType.
        * 
        * output:
        * AmtCallStatus, if status zero, then success.
        *
        * Exceptions:
        * Pass Wsman exceptions
        *
        */

        public AmtCallStatus SetEnvironmentDetection(EnvironmentDetectionType EnvironmentDetection) {
            // Passing null prefixes makes the overload write back the device's current prefixes
            // unchanged.
            return SetEnvironmentDetection(EnvironmentDetection, null);
        }

        public AmtCallStatus SetEnvironmentDetection(EnvironmentDetectionType EnvironmentDetection, string[] EnvrionmentDetectionIPv6LocalPrefixes) {
            // Same 2.5 revision gate as the getter, but without the LimitedFeatures check.
            if (system.AmtRev < 2 || system.AmtRev == 2 && system.AmtRevMin < 5) return AmtCallStatus.NOT_PERMITTED;
            if (system.WsMan != null) {
                try {
                    AMT_EnvironmentDetectionSettingData env_det = new AMT_EnvironmentDetectionSettingData(system.WsMan);
                    // Get loads the current instance so that Put writes back the fetched fields
                    // together with the changed ones.
                    env_det.Get();
                    // A null EnvironmentDetection throws here inside the try and ends as
                    // FAILED_WEB_CALL.
                    env_det.DetectionStrings = EnvironmentDetection.LocalDomains;
                    // When no prefixes are given, the values just read by Get stay in place and
                    // are written back as they were.
                    if (EnvrionmentDetectionIPv6LocalPrefixes != null)
                        env_det.DetectionIPv6LocalPrefixes = EnvrionmentDetectionIPv6LocalPrefixes;
                    env_det.Put();
                    // All environment detection caches are dropped only after Put succeeded, so
                    // the next read fetches the new values.
                    EnvironmentDetectionCache = null;
                    EnvrionmentDetectionIPv6LocalPrefixesCache = null;
                    EnvironmentDetectionCacheSet = false;
                    return AmtCallStatus.SUCCESS;
                } catch (Exception ex) {
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetEnvironmentDetection WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetEnvironmentDetection CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetEnvironmentDetection", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            } else {
                // The service path sends only EnvironmentDetection; any IPv6 prefixes passed in
                // are not sent, and on success the prefix cache is left untouched.
                AmtCallStatus status = (AmtCallStatus)service.SetEnvironmentDetection(EnvironmentDetection);
                if (status == AmtCallStatus.SUCCESS) {
                    EnvironmentDetectionCacheSet = false;
                    EnvironmentDetectionCache = null;
                }
                return status;
            }
        }



        /*
        * Composite method that returns a list of Cert objects containing:
        * Handle, isRoot, isTLS and the certificate as an X509Certificate2.
        * 
        * Cached.
        * 
        * This method returns both root and tls certificates.
        *
        * Not supported on PPC 4.0?
        *
        * access:
        * string key: session.AmtSystem.AmtSecurityAdmin.CertStoreGetCertificates(out AmtStoredCert[] Certificates)
        *
        * output:
        * List of Cert objects
        *
        */

        public AmtCallStatus CertStoreGetCertificates(out AmtStoredCert[] certificates) {
            // The cache check runs before the revision gate, so a cached list is returned without
            // checking the revision again.
            if (CertStoreGetCertificatesCache != null) {
                certificates = CertStoreGetCertificatesCache;
                return AmtCallStatus.SUCCESS;
            }
            certificates = null;
            if (system.AmtRev < 2 || system.AmtRev == 2 && system.AmtRevMin < 5) return AmtCallStatus.NOT_PERMITTED;

            if (system.WsMan != null) {
                // get all enumerations of certificates
                Collection<AMT_PublicKeyCertificate> certs = null;
                try {
                    // Enumerate returns every AMT_PublicKeyCertificate instance on the device in
                    // one call.
                    certs = AMT_PublicKeyCertificate.Enumerate(system.WsMan);
                } catch (Exception ex) {
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreGetCertificates WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreGetCertificates CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreGetCertificates", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // An enumeration failure is logged and reported as FAILED_WEB_CALL; nothing
                    // is cached.
                    return AmtCallStatus.FAILED_WEB_CALL;
                }

                // iterate over certificates, ignore the Roots.
                ArrayList arrayList = new ArrayList();
                foreach (AMT_PublicKeyCertificate cert in certs) {
                    // Trusted roots are skipped on this path, so only non-root certificates are
                    // returned and cached; the service path below keeps every handle it receives.
                    if (cert.TrustedRootCertficate) continue;
                    // The handle comes from GetHandleFromString applied to InstanceID, and the raw
                    // bytes are parsed into an X509Certificate2, which throws on unparsable data
                    // and leaves the cache unset.
                    AmtStoredCert nix = new AmtStoredCert(GetHandleFromString(cert.InstanceID), new X509Certificate2(cert.X509Certificate));
                    // Endpoint keeps the WS-Management reference that CertStoreRemoveCertificate
                    // later passes to Delete.
                    nix.Endpoint = cert.Reference;
                    arrayList.Add(nix);
                }
                certificates = (AmtStoredCert[])arrayList.ToArray(typeof(AmtStoredCert));

                // make sure the following line is after the for loop!
                CertStoreGetCertificatesCache = certificates;
                return AmtCallStatus.SUCCESS;
            } else {
                uint[] Handles;
                // Passes null for the three leading arguments and receives the handle list through
                // Handles.
                AmtCallStatus status = (AmtCallStatus)service.CertStoreEnumerateCertificates(null, null, null, out Handles);
                // A failing status is returned as is, with certificates left null.
                if (status != AmtCallStatus.SUCCESS) return status;
                ArrayList certList = new ArrayList();
                foreach (uint Handle in Handles) {
                    CertificateType Certificate;
                    status = (AmtCallStatus)service.CertStoreGetCertificate(Handle, out Certificate);
                    // A failure on any single certificate aborts the whole read with that status,
                    // and the cache below stays unset.
                    if (status != AmtCallStatus.SUCCESS) return status;
                    // Entries built on this path carry no Endpoint.
                    certList.Add(new AmtStoredCert(Handle, new X509Certificate2(Certificate.X509cert)));
                }
                certificates = (AmtStoredCert[])certList.ToArray(typeof(AmtStoredCert));

                // make sure the following line is after the for loop!
                CertStoreGetCertificatesCache = certificates;
                return AmtCallStatus.SUCCESS;
            }
        }



        /*
        * CertStore Remove a specific certificate including all of its sared keys
        *
        * access (standard):
        * CertStoreRemoveCertificate((AmtStoredCert cert)
        *
        * input:
        * AmtStoredCert cert
        * 
        * output:
        * AmtCallStatus, if SUCCESS then ok
        *
        * Exceptions: Standard
        *
        */

        public AmtCallStatus CertStoreRemoveCertificate(AmtStoredCert cert) {
            if (system.WsMan != null) {
                try {
                    // Deletes by the Endpoint reference saved in CertStoreGetCertificates; keys
                    // are not enumerated or removed separately on this path.
                    AMT_PublicKeyCertificate.Delete(system.WsMan, cert.Endpoint);
                    // The cached list is dropped only after Delete returned without throwing.
                    CertStoreGetCertificatesCache = null;
                    return AmtCallStatus.SUCCESS;
                } catch (Exception ex) {
                    if (ex is WSManException) {
                        WSManException wsex = (WSManException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreRemoveCertificate WSMAN error", "WSMAN Fault\r\nCode: " + wsex.WSManFault.Code.Value + " (subcode: " + wsex.WSManFault.Code.Subcode.Value + ")\r\nDetail: " + wsex.WSManFault.Detail.Text + "\r\nReason: " + wsex.WSManFault.Reason.Text);
                    }
                    if (ex is CimException) {
                        CimException cex = (CimException)ex;
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreRemoveCertificate CIM error", "CIM Fault\r\nCode: " + cex.CimFault.Code.Value + " (subcode: " + cex.CimFault.Code.Subcode.Value + ")\r\nDetail: " + cex.CimFault.Detail.Text + "\r\nReason: " + cex.CimFault.Reason.Text);
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreRemoveCertificate", ex.Message + "\r\n" + ex.StackTrace);

                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            } else {
                uint[] Handles = null;
                // Keys linked to the certificate handle are enumerated and each removed; the
                // result of each removal is ignored.
                AmtCallStatus status = (AmtCallStatus)service.CertStoreEnumerateKeys(cert.Handle, true, out Handles);
                if ((int)status == 0 && Handles != null) {
                    foreach (uint handle in Handles) {
                        service.CertStoreRemoveKey(handle);
                    }
                }
                // A second enumeration repeats the removal for any keys that remain after the
                // first pass, before the certificate itself is removed.
                status = (AmtCallStatus)service.CertStoreEnumerateKeys(cert.Handle, true, out Handles);
                if ((int)status == 0 && Handles != null && Handles.Length > 0) {
                    foreach (uint handle in Handles) {
                        service.CertStoreRemoveKey(handle);
                    }
                }
                status = (AmtCallStatus)service.CertStoreRemoveCertificate(cert.Handle);
                // The cached list is cleared only when the certificate removal reports SUCCESS.
                if (status == AmtCallStatus.SUCCESS) CertStoreGetCertificatesCache = null;
                return status;
            }
        }



        /*
        * CertStore Remove a specific certificate including all of its sared keys
        *
        * access (standard):
        * CertStoreRemoveCertificate((uint Handle)
        *
        * input:
        * uint Handle
        * 
        * output:
        * AmtCallStatus, if SUCCESS then ok
        *
        * Exceptions: Standard
        *
        */


        public AmtCallStatus CertStoreRemoveCertificate(uint handle) {
            // Always uses service, even when a WsMan client exists, and makes a single key removal
            // pass before removing the certificate.
            uint[] Handles = null;
            AmtCallStatus status = (AmtCallStatus)service.CertStoreEnumerateKeys(handle, true, out Handles);
            if ((int)status == 0 && Handles != null) {
                foreach (uint h in Handles) {
                    service.CertStoreRemoveKey(h);
                }
            }
            status = (AmtCallStatus)service.CertStoreRemoveCertificate(handle);
            // As with the other overload, the cached list is cleared only on SUCCESS.
            if (status == AmtCallStatus.SUCCESS) CertStoreGetCertificatesCache = null;
            return status;
        }
    }
}
