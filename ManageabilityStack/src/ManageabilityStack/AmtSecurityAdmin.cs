/*
 * Reads and writes security settings of an AMT platform: whether non-TLS connections are accepted,
 * the Kerberos options, the administrator account and the list of user ACL entries. When
 * system.WsMan is set, each method uses typed CIM classes over WS-Management. Otherwise most
 * methods fall back to the legacy SOAP object held in the class's service field; the two TLS
 * methods have no such fallback and return NO_WSMAN. Kerberos options, the admin name and the user
 * entries are cached in fields of the partial class, and the two setters here clear their matching
 * cache before calling the platform. Exceptions are logged through AmtDebugForm.LogEvent, with
 * WS-Man or CIM fault details when the exception is of that type, and are then either turned into
 * a status or rethrown, depending on the method.
 */
using System;

namespace ManageabilityStack
{
    #region Documentation Tags
    /// <include file='xmldoc/AmtSecurityAdmin.xml' path='docs/doc[@for="AmtSecurityAdmin"]/summary/*'/>
    #endregion
    public partial class AmtSecurityAdmin
    {
        #region Kerberos settings and Administer ACL Entry handling

        /// <summary>
        /// Retrieve the setting that declares whether or not secure connections are required to
        /// the AMT platform and receive data. Available in AMT Release 6.x and later.
        /// </summary>
        /// <param name="acceptNonSecureConnections"><c>true</c> if the platform is to accept
        /// commands over unsecured connections or <c>false</c> if the platform will only accept
        /// TLS connections</param>
        /// <returns><see cref="AmtCallStatus#SUCCESS"/> on success</returns>
        public AmtCallStatus GetAcceptNonSecureConnections(out bool acceptNonSecureConnections) {
            // The out value is set before any early return, so a caller sees false whenever the
            // status is not SUCCESS.
            acceptNonSecureConnections = false;
            if (system.WsMan == null) return AmtCallStatus.NO_WSMAN;
            // CoreVersion is compared as a number, so a platform reporting 5.1 gets UNSUPPORTED
            // and one reporting 6.0 or 6.2 goes on.
            if (system.CoreVersion < 6.0) return AmtCallStatus.UNSUPPORTED;
            try {
                // Enumerate returns the AMT_TLSSettingData instances on the platform; the loop
                // below reads only the first one.
                System.Collections.ObjectModel.Collection<Intel.Manageability.Cim.Typed.AMT_TLSSettingData> settings = Intel.Manageability.Cim.Typed.AMT_TLSSettingData.Enumerate(system.WsMan);
                foreach (Intel.Manageability.Cim.Typed.AMT_TLSSettingData setting in settings) {
                    // If the first instance does not report the property, the out value stays
                    // false and the status is still SUCCESS, so false can mean either "not
                    // accepted" or "not reported".
                    if (setting.AcceptNonSecureConnectionsExist) acceptNonSecureConnections = setting.AcceptNonSecureConnections;
                    // The return inside the loop means only the first instance is consulted,
                    // however many were enumerated.
                    return AmtCallStatus.SUCCESS;
                }
                // This line is reached only when the enumeration came back with no instances.
                return AmtCallStatus.FAILED_WEB_CALL;
            }
            catch (Exception e)
            {
                // The exception is classified with as-casts, so a WS-Man fault has its code,
                // subcode, detail and reason logged before the general message.
                Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                if (wsme != null)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                }
                // The CIM check is made separately from the WS-Man check, and its fault is logged
                // in the same format.
                Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                if (cime != null)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                }
                // Every exception, whatever its type, is logged with its message and stack trace
                // and printed to the debug output. It is not rethrown, so callers see only
                // FAILED_WEB_CALL.
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                return AmtCallStatus.FAILED_WEB_CALL;
            }
        }

        /// <summary>
        /// Set the setting that declares whether or not secure connections are required to
        /// the AMT platform and receive data. Available in AMT Release 6.x and later.
        /// </summary>
        /// <param name="acceptNonSecureConnections"><c>true</c> if the platform is to accept
        /// commands over unsecured connections or <c>false</c> if the platform will only accept
        /// TLS connections</param>
        /// <returns><see cref="AmtCallStatus#SUCCESS"/> on success</returns>
        public AmtCallStatus SetAcceptNonSecureConnections(bool acceptNonSecureConnections) {
            // Same guards as the getter: a WS-Man connection and core version 6.0 or later are
            // required before anything is written.
            if (system.WsMan == null) return AmtCallStatus.NO_WSMAN;
            if (system.CoreVersion < 6.0) return AmtCallStatus.UNSUPPORTED;
            try {
                // Unlike the getter, which reads only the first instance, this writes the new
                // value into every instance that is enumerated.
                System.Collections.ObjectModel.Collection<Intel.Manageability.Cim.Typed.AMT_TLSSettingData> settings = Intel.Manageability.Cim.Typed.AMT_TLSSettingData.Enumerate(system.WsMan);
                foreach (Intel.Manageability.Cim.Typed.AMT_TLSSettingData setting in settings) {
                    setting.AcceptNonSecureConnections = acceptNonSecureConnections;
                    // Put writes each instance back in turn. If a later Put throws, earlier
                    // instances already hold the new value, and the method still returns
                    // FAILED_WEB_CALL.
                    setting.Put();
                }
                // An empty enumeration writes nothing and still returns SUCCESS.
                return AmtCallStatus.SUCCESS;
            }
            catch (Exception e)
            {
                Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                if (wsme != null)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                }
                Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                if (cime != null)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                }
                // As in the getter, the exception is logged and swallowed, and the caller receives
                // FAILED_WEB_CALL.
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAcceptNonSecureConnections", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                return AmtCallStatus.FAILED_WEB_CALL;
            }
        }

        /// <summary>
        /// Retrieve the current setting for the Kerberos global data structure (for AMT
        /// Release 2.0 and later).
        /// </summary>
        /// <param name="data">the Kerberos settings if any and if supported, or <c>null</c>
        /// if no Kerberos data is set</param>
        /// <returns><see cref="AmtCallStatus#SUCCESS"/> if data is returned</returns>
        public AmtCallStatus GetKerberosOptions(out KerberosOptionsType data)
        {
            // AmtRev 0 or 1, or a platform flagged with limited features, is refused before the
            // cache is looked at, so such a platform never gets cached data back.
            if ((system.AmtRev <= 1) || system.LimitedFeatures)
            {
                data = null;
                return AmtCallStatus.NOT_PERMITTED;
            }
            data = null;
            // Once the cache flag is set, a null cache means "no Kerberos data" and is answered
            // with SUCCESS and null data, the same as the first fetch that found no realm.
            if (KerberosOptionsCacheSet)
            {
                if (KerberosOptionsCache == null)
                {
                    return AmtCallStatus.SUCCESS;
                }
                data = KerberosOptionsCache;
                return AmtCallStatus.SUCCESS;
            }

            // We must call the appropriate interface

            if (system.WsMan != null)
            {
                // Declared outside the try so the object stays in scope for the checks after the
                // catch.
                Intel.Manageability.Cim.Typed.AMT_KerberosSettingData setting = null;
                try
                {
                    setting = new Intel.Manageability.Cim.Typed.AMT_KerberosSettingData(system.WsMan);
                    // Get fills the object's properties from the platform. If it throws, the
                    // method returns FAILED_WEB_CALL without setting the cache flag, so the next
                    // call asks the platform again.
                    setting.Get();
                }
                catch (Exception e)
                {
                    Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                    if (wsme != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetKerberosOptions WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                    }
                    Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                    if (cime != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetKerberosOptions CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetKerberosOptions", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }

                // If there is no realm name then this object is the "initial state" for this instance of the object.
                // Indicate that we have done the call and return "success."  The caller will by convention see
                // in seeing the null object that there is no kerberos data.
                if ((setting == null) || !setting.RealmNameExist)
                {
                    KerberosOptionsCacheSet = true;
                    KerberosOptionsCache = null;
                    return AmtCallStatus.SUCCESS;
                }
                // A new options object is built only when a realm name exists; the fields below
                // are copied from the CIM setting.
                data = new KerberosOptionsType();
                // On this path the encryption type is always reported as HMAC_RC4; it is not read
                // from the setting.
                data.KerberosEncryption = KerberosEncryptionType.HMAC_RC4;
                data.KerberosKeyVersion = setting.KeyVersion ;
                // A missing master key becomes an empty array rather than null, so readers can use
                // Length without a null check.
                data.KerberosMasterKey = setting.MasterKeyExist ? setting.MasterKey : new byte[0];
                // A missing clock tolerance maps to 0, and the value is cast to uint.
                data.KerberosMaximumClockTolerance = (uint) (setting.MaximumClockToleranceExist ? setting.MaximumClockTolerance : 0);
                data.KerberosRealmName = setting.RealmName;
                System.Collections.ArrayList kerbSpn = new System.Collections.ArrayList();
                if (setting.ServicePrincipalNameExist)
                {
                    foreach (string s in setting.ServicePrincipalName)
                    {
                        KerberosSpnType spn = new KerberosSpnType();
                        spn.SpnString = s;
                        // Every SPN read on this path is tagged with the HTTP protocol index,
                        // whatever the string says.
                        spn.SpnProtocolIndex = KerberosSpnProtocolType.HTTP;
                        kerbSpn.Add(spn);
                    }
                }
                // The SPN array is never null on this path; it is empty when the platform reports
                // no service principal names.
                data.KerberosSpn = (KerberosSpnType[])kerbSpn.ToArray(typeof(KerberosSpnType));

                // The cache holds the same object that is returned to the caller, so any change
                // the caller makes to data also shows up in later cached reads.
                KerberosOptionsCacheSet = true;
                KerberosOptionsCache = data;
                return AmtCallStatus.SUCCESS;
            }

            // Revert to the old SOAP service for legacy platforms

            AmtCallStatus status = AmtCallStatus.NOT_PERMITTED;
            try
            {
                // The legacy service returns its own status code, which is cast to AmtCallStatus
                // and fills data through the out parameter.
                status = (AmtCallStatus) service.GetKerberosOptions(out data);
            }
            catch (Exception)
            {
                // A failure of the legacy SOAP call is not cached, so a later call retries it.
                // The status returned here is still NOT_PERMITTED,
                // because the assignment inside the try never finished.
                KerberosOptionsCacheSet = false;
                KerberosOptionsCache = null;
                return status;
            }
            // DATA_MISSING from the legacy service is treated as "no Kerberos configured" and
            // becomes SUCCESS with null data, which matches what the WS-Man path returns.
            if (status == AmtCallStatus.DATA_MISSING)
            {
                data = null;
                status = AmtCallStatus.SUCCESS;
            }
            // The cache flag is set for every status that reaches this point, not only SUCCESS.
            // From then on, calls are answered from the cache with SUCCESS.
            KerberosOptionsCacheSet = true;
            KerberosOptionsCache = data;
            return status;
        }

        /// <summary>
        /// Set the Kerberos options, activating or deactivating Kerberos support.
        /// </summary>
        /// <param name="options">The options to set</param>
        /// <returns><see cref="AmtCallStatus#SUCCESS"/></returns>
        public AmtCallStatus SetKerberosOptions(KerberosOptionsType options)
        {
            // The cache is cleared before the call, so the next GetKerberosOptions asks the
            // platform again even if this call fails or throws.
            KerberosOptionsCacheSet = false;
            KerberosOptionsCache = null;
            // This setter goes through the legacy SOAP service field on every platform. It has no
            // WS-Man branch and no revision check, and any exception reaches the caller.
            return (AmtCallStatus) service.SetKerberosOptions(options);
        }

        /// <summary>
        /// Read the Administration account user name.
        /// </summary>
        /// <returns>The Administration account user name.</returns>
        public string GetAdminAclEntry()
        {
            // A cached name is returned without any platform call; SetAdminAclEntryEx sets this
            // cache back to null.
            if (AdminAclEntryCache != null) return AdminAclEntryCache;

            string adminAclEntry = null;
            // A core version of 0 gets the literal "admin" at once, and that value is not cached.
            if (system.CoreVersion == 0)
            {
                return "admin";
            }

            // We must call the appropriate interface

            AmtCallStatus status;
            if (system.WsMan != null)
            {
                try
                {
                    // This local variable hides the class's legacy service field within the try
                    // block.
                    Intel.Manageability.Cim.Typed.AMT_AuthorizationService service = new Intel.Manageability.Cim.Typed.AMT_AuthorizationService(system.WsMan);
                    // The name comes back through the ref argument. If it is still null, the null
                    // cache means the next call asks again.
                    status = (AmtCallStatus)service.GetAdminAclEntry(ref adminAclEntry);
                }
                catch (Exception e)
                {
                    Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                    if (wsme != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAdminAclEntry WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                    }
                    Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                    if (cime != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAdminAclEntry CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetAdminAclEntry", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                    // Unlike GetKerberosOptions, this method rethrows after logging, so callers
                    // must handle the exception, and the cache is not updated.
                    throw;
                }
            }
            else
            {
                // Legacy SOAP path, used when no WS-Man connection exists.
                status = (AmtCallStatus)service.GetAdminAclEntry(out adminAclEntry);
            }

            // Both paths meet here, so the cache takes whatever name either transport produced.
            AdminAclEntryCache = adminAclEntry;
            return AdminAclEntryCache;
        }

        /// <summary>
        /// Replaces the administrator username and password. Both paths send
        /// ComputerPasswordDigest(username, password) instead of the password itself, so a digest
        /// that depends on the username must be recomputed when either value changes.
        /// </summary>
        public AmtCallStatus SetAdminAclEntryEx(string username, string password)
        {
            // AmtRev 0 or 1 returns CALL_SKIPPED before the cache is cleared, so an existing
            // cached name is kept.
            if (system.AmtRev <= 1) return AmtCallStatus.CALL_SKIPPED;
            AmtCallStatus status;
            // The cache is cleared before the platform call, so even a failed or thrown call makes
            // the next GetAdminAclEntry read the name again.
            AdminAclEntryCache = null;

            // We must call the appropriate interface

            if (system.WsMan != null)
            {
                try
                {
                    Intel.Manageability.Cim.Typed.AMT_AuthorizationService service = new Intel.Manageability.Cim.Typed.AMT_AuthorizationService(system.WsMan);
                    // The status from the CIM call is returned directly; this local also hides the
                    // legacy service field.
                    return (AmtCallStatus)service.SetAdminAclEntryEx(username, ComputerPasswordDigest(username, password));
                }
                catch (Exception e)
                {
                    Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                    if (wsme != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetAdminAclEntryEx WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                    }
                    Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                    if (cime != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetAdminAclEntryEx CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.SetAdminAclEntryEx", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                    // The exception is rethrown after logging and reaches the caller.
                    throw;
                }
            }
            else
            {
                // The legacy interface takes the username and digest wrapped in an
                // AdminAclEntryExType.
                AdminAclEntryExType passwd = new AdminAclEntryExType();
                passwd.Username = username;
                passwd.DigestPassword = ComputerPasswordDigest(username, password);
                status = (AmtCallStatus)service.SetAdminAclEntryEx(passwd);
                return status;
            }
        }

        /// <summary>
        /// Enumerate the user records.
        /// </summary>
        /// <returns>the data in <code>accounts</code></returns>
        public AmtCallStatus GetUserAclEntries(out AmtUserAcl[] accounts)
        {
            // accounts stays null on every return that is not SUCCESS; the two SUCCESS returns
            // before the loop set it to the cache or to an empty array.
            accounts = null;
            uint handle = 0, count = 0;
            uint[] accountHandles = null;
            AmtCallStatus status;

            // A cached array is returned as is, with no platform call.
            if (UserAclEntriesCache != null)
            {
                accounts = UserAclEntriesCache;
                return AmtCallStatus.SUCCESS;
            }
            // A core version of 0 yields an empty, non-null array, and that array is not cached.
            if (system.CoreVersion == 0)
            {
                accounts = new AmtUserAcl[0];
                return AmtCallStatus.SUCCESS;
            }

            // We must call the appropriate interface

            if (system.WsMan != null)
            {
                try
                {
                    Intel.Manageability.Cim.Typed.AMT_AuthorizationService service = new Intel.Manageability.Cim.Typed.AMT_AuthorizationService(system.WsMan);
                    // The enumeration starts at index 1. handle and count are filled but only
                    // accountHandles is used below, and a non-success status returns without
                    // caching anything.
                    status = (AmtCallStatus) service.EnumerateUserAclEntries(1, ref handle, ref count, ref accountHandles);
                    if (status != AmtCallStatus.SUCCESS) return status;
                }
                catch (Exception e)
                {
                    Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                    if (wsme != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                    }
                    Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                    if (cime != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                    // This catch is outside the loop's try, so an enumeration failure is rethrown
                    // to the caller rather than turned into FAILED_WEB_CALL.
                    throw;
                }
            }
            else
            {
                // Legacy SOAP enumeration with the same starting index; a failure status returns
                // before any record is fetched.
                status = (AmtCallStatus) service.EnumerateUserAclEntries(1, out handle, out count, out accountHandles);
                if (status != AmtCallStatus.SUCCESS) return status;
            }

            // Records are collected in the order the platform listed their handles.
            System.Collections.ArrayList userAcl = new System.Collections.ArrayList();
            // The outer catch sits around each record fetch, so an exception thrown for one handle
            // stops the loop, caches nothing and returns FAILED_WEB_CALL. A non-success status
            // from a single record likewise returns at once and
            // caches nothing.
            foreach (uint aclHandle in accountHandles)
            {
                try
                {
                    // We must call the appropriate interface

                    if (system.WsMan != null)
                    {
                        try
                        {
                            Intel.Manageability.Cim.Typed.AMT_AuthorizationService service = new Intel.Manageability.Cim.Typed.AMT_AuthorizationService(system.WsMan);
                            string username = null;
                            byte[] digestPassword = null;
                            byte[] digestRealm = null;
                            uint accessPermission = 0;
                            uint[] realms = null;
                            // Each ref variable starts as null or 0 and is filled by the call for
                            // this one handle.
                            status = (AmtCallStatus)service.GetUserAclEntryEx(aclHandle, ref username, ref digestPassword, ref digestRealm, ref accessPermission, ref realms);
                            if (status != AmtCallStatus.SUCCESS) return status;

                            // A non-null digestRealm selects the AmtUserAcl constructor without a
                            // username or password; otherwise the username and digest password are
                            // passed. Both forms keep the handle, permission and realms.
                            if (digestRealm != null)
                            {
                                userAcl.Add(new AmtUserAcl(aclHandle, digestRealm, accessPermission, realms));
                            }
                            else
                            {
                                userAcl.Add(new AmtUserAcl(aclHandle, username, digestPassword, accessPermission, realms));
                            }
                        }
                        catch (Exception e)
                        {
                            Intel.Manageability.WSManagement.WSManException wsme = e as Intel.Manageability.WSManagement.WSManException;
                            if (wsme != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsme.WSManFault.Code.Value, wsme.WSManFault.Code.Subcode.Value, wsme.WSManFault.Detail.Text, wsme.WSManFault.Reason.Text));
                            }
                            Intel.Manageability.Exceptions.CimException cime = e as Intel.Manageability.Exceptions.CimException;
                            if (cime != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cime.CimFault.Code.Value, cime.CimFault.Code.Subcode.Value, cime.CimFault.Detail.Text, cime.CimFault.Reason.Text));
                            }
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.GetUserAclEntries", string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                            System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
                            System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
                            // The rethrown exception is caught by the surrounding catch in the
                            // loop, which turns it into FAILED_WEB_CALL after this detailed
                            // logging.
                            throw;
                        }
                    }
                    else
                    {
                        UserAclEntryExType userRecord;
                        status = (AmtCallStatus) service.GetUserAclEntryEx(aclHandle, out userRecord);
                        if (status != AmtCallStatus.SUCCESS) return status;
                        // On the legacy path, null Realms are replaced with an empty array before
                        // the record is wrapped.
                        if (userRecord.Realms == null) userRecord.Realms = new uint[0];
                        userAcl.Add(new AmtUserAcl(aclHandle, userRecord));
                    }
                }
                catch (Exception)
                {
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }

            // The cache and the out parameter share one array, so a caller that changes its
            // elements also changes what later cached calls return.
            UserAclEntriesCache = (AmtUserAcl[])userAcl.ToArray(typeof(AmtUserAcl));
            accounts = UserAclEntriesCache;
            return AmtCallStatus.SUCCESS;
        }
        #endregion
    }
}
