/*
 * Reads and changes a managed system's remote-access setup: the list of remote servers, the
 * policies that say when a connection to them opens, and a two-slot on/off setting for
 * user-initiated connections. Every public operation picks one of two transports: when
 * system.WsMan is non-null it works through WS-Management CIM classes, otherwise it calls the
 * RemoteAccessAdminService held in service. Reads fill per-kind caches that later reads return
 * unchanged, and writes null or reset the matching cache so the next read goes back to the device.
 * Servers and policies are tied together by numeric handles, which on the WS-Management path are
 * parsed from each remote SAP's Name by GetHandleFromString. Failures come back as AmtCallStatus
 * values, and caught exceptions are logged through AmtDebugForm and Debug.Print.
 */
using System;
using ManageabilityStack;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Exceptions;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim;

namespace ManageabilityStack
{
    /// <summary>
    /// Holds one AmtSystem and one RemoteAccessAdminService and reads system.WsMan and
    /// system.LimitedFeatures on every call, so a transport change on the system applies at the
    /// next call. Caches are checked before the transport, so results read under the old transport
    /// are still returned until ClearCache or a write empties them.
    /// </summary>
    public class AmtRemoteAccessAdmin
    {
        /// <summary>
        /// Serializable value holder for one remote server entry that converts between the service
        /// path's MpsAddressType/AuthType pair and flat fields. A server is addressed either by
        /// ServerName or by ServerAddress plus ServerCommonName, and authenticated either by
        /// Username/Password or by a mutual-auth certificate; the Address and Authentication
        /// properties choose between these by which fields are set.
        /// </summary>
        [Serializable]
        public class AmtRemoteAccessServer
        {
            /// <summary>
            /// Numeric id of the entry: on the service path the device's server handle, on the
            /// WS-Management path the number parsed from the remote SAP's Name.
            /// AmtRemoteAccessPolicy.Servers refers to servers by this value.
            /// </summary>
            public uint Handle;

            public string ServerName;
            /// <summary>
            /// When non-null this takes priority over ServerName in Address and AddRemoteServer,
            /// and AddRemoteServer sends it as an IPv4 or IPv6 address according to its
            /// AddressFamily.
            /// </summary>
            public IPAddress ServerAddress;
            public string ServerCommonName;
            public ushort Port;

            /// <summary>
            /// Filled from the service's auth item or from the certificate's InstanceID on reads;
            /// Authentication sends it whenever Username or Password is null, which gives 0 if it
            /// was never set.
            /// </summary>
            public uint MutualAuthCertHandle;
            /// <summary>
            /// Read only on the WS-Management path: AddRemoteServer and UpdateRemoteServer use its
            /// Endpoint as the credential reference, while GetRemoteServers never fills it.
            /// </summary>
            public AmtSecurityAdmin.AmtStoredCert MutualAuthCert;

            /// <summary>
            /// A null or empty Username selects certificate auth in AddRemoteServer and
            /// UpdateRemoteServer, whereas Authentication tests only for null on Username and
            /// Password.
            /// </summary>
            public string Username;
            public string Password;

            /// <summary>
            /// Set only by GetRemoteServers on the WS-Management path; RemoveRemoteServer,
            /// UpdateRemoteServer and AddRemoteAccessPolicy on that path dereference it to reach
            /// this entry's SAP and credential.
            /// </summary>
            public AMT_RemoteAccessCredentialContext wsmanContext;

            /// <summary>
            /// Leaves every field at its default, so Address falls back to a null ServerName and
            /// Authentication to mutual auth with certificate handle 0.
            /// </summary>
            public AmtRemoteAccessServer() { }

            /// <summary>
            /// Unpacks the service path's union types by testing the runtime type of each Item: a
            /// string is a host name, an IpAddressType gives the parsed address and its CN, and the
            /// auth item fills either the certificate handle or the user name and password. An Item
            /// of any other type leaves the matching fields at their defaults.
            /// </summary>
            public AmtRemoteAccessServer(uint handle, MpsAddressType address, ushort port, AuthType auth)
            {
                this.Handle = handle;
                if (address.Item.GetType() == typeof(string))
                {
                    this.ServerName = (string)address.Item;
                }
                if (address.Item.GetType() == typeof(IpAddressType))
                {
                    IpAddressType item = (IpAddressType)address.Item;
                    // IPAddress.Parse throws FormatException on text that is not a valid address,
                    // and this constructor does not catch it.
                    ServerAddress = IPAddress.Parse(item.Ip.Item);
                    ServerCommonName = item.CN;
                }

                if (auth.Item.GetType() == typeof(MutualAuthType))
                {
                    MutualAuthType item = (MutualAuthType)auth.Item;
                    MutualAuthCertHandle = item.TlsCertHandle;
                }
                else if (auth.Item.GetType() == typeof(UserNamePwdType))
                {
                    UserNamePwdType item = (UserNamePwdType)auth.Item;
                    Username = item.UserName;
                    Password = item.Password;
                }
                Port = port;
            }

            /// <summary>
            /// Name-addressed server with user name and password; ServerAddress stays null, so
            /// Address reports ServerName.
            /// </summary>
            public AmtRemoteAccessServer(uint handle, string serverName, ushort port, string username, string password)
            {
                this.Handle = handle;

                this.ServerName = serverName;
                this.Port = port;

                this.Username = username;
                this.Password = password;
            }

            /// <summary>
            /// IP-addressed server with user name and password; commonName travels with the address
            /// as its CN.
            /// </summary>
            public AmtRemoteAccessServer(uint handle, IPAddress serverAddress, string commonName, ushort port, string username, string password)
            {
                this.Handle = handle;

                this.ServerAddress = serverAddress;
                this.ServerCommonName = commonName;
                this.Port = port;

                this.Username = username;
                this.Password = password;
            }

            /// <summary>
            /// Name-addressed server authenticated by certificate handle; Username and Password
            /// stay null, so Authentication yields MutualAuthType.
            /// </summary>
            public AmtRemoteAccessServer(uint handle, string serverName, ushort port, uint mutualAuthCertHandle)
            {
                this.Handle = handle;

                this.ServerName = serverName;
                this.Port = port;

                this.MutualAuthCertHandle = mutualAuthCertHandle;
            }

            /// <summary>
            /// IP-addressed server authenticated by certificate handle, built on the WS-Management
            /// read path when the SAP carries a CN.
            /// </summary>
            public AmtRemoteAccessServer(uint handle, IPAddress serverAddress, string commonName, ushort port, uint mutualAuthCertHandle)
            {
                this.Handle = handle;

                this.ServerAddress = serverAddress;
                this.ServerCommonName = commonName;
                this.Port = port;

                this.MutualAuthCertHandle = mutualAuthCertHandle;
            }

            /// <summary>
            /// Builds the service path's address union from the flat fields: an IpAddressType
            /// holding the address text and CN when ServerAddress is set, else the bare ServerName
            /// string. A new object is built on every get, so changes made to the result do not
            /// reach this server.
            /// </summary>
            public MpsAddressType Address
            {
                get
                {
                    if (ServerAddress != null)
                    {
                        IpAddressType ip = new IpAddressType();
                        ip.Ip = new NodeAddressType();
                        ip.Ip.Item = ServerAddress.ToString();
                        ip.Ip.ItemElementName = EventItemChoiceType.IPv4Address;
                        ip.CN = ServerCommonName;

                        MpsAddressType ret = new MpsAddressType();
                        ret.Item = ip;

                        return ret;
                    }
                    else
                    {
                        MpsAddressType ret = new MpsAddressType();
                        ret.Item = ServerName;

                        return ret;
                    }
                }
            }

            /// <summary>
            /// Builds the auth union: user name and password only when both are non-null, else
            /// mutual auth with MutualAuthCertHandle. For example, Username "op" with Password null
            /// falls to the certificate branch.
            /// </summary>
            public AuthType Authentication
            {
                get
                {
                    if ((Username != null) && (Password != null))
                    {
                        UserNamePwdType up = new UserNamePwdType();
                        up.UserName = Username;
                        up.Password = Password;

                        AuthType ret = new AuthType();
                        ret.Item = up;

                        return ret;
                    }
                    else
                    {
                        MutualAuthType ma = new MutualAuthType();
                        ma.TlsCertHandle = MutualAuthCertHandle;

                        AuthType ret = new AuthType();
                        ret.Item = ma;

                        return ret;
                    }
                }
            }
        }

        /// <summary>
        /// The numeric values are what both transports exchange: the enum is cast to uint for the
        /// service and to ushort for the WS-Management rule, and the device's value is cast back to
        /// this enum on reads.
        /// </summary>
        public enum AmtRemoteAccessTrigger
        {
            USERINITIATED = 0,
            ALERT = 1,
            PERIODIC = 2,
        }

        /// <summary>
        /// One remote-access policy: a trigger, a tunnel lifetime and the handles of the servers it
        /// applies to, with PeriodicTimer carried as extra data for the PERIODIC trigger only.
        /// </summary>
        public class AmtRemoteAccessPolicy
        {
            /// <summary>
            /// Device handle on the service path; on the WS-Management path it holds the rule's
            /// Trigger value, which GetRemoteAccessPolicies also uses to merge entries.
            /// </summary>
            public uint Handle;
            public uint TunnelLifeTime;
            public AmtRemoteAccessTrigger Trigger;
            /// <summary>
            /// Server handles matching AmtRemoteAccessServer.Handle; GetRemoteAccessPolicies grows
            /// this array by one entry per association, and AddRemoteAccessPolicy drops any handle
            /// that has no matching server.
            /// </summary>
            public uint[] Servers;

            /// <summary>
            /// Stays 0 unless the trigger is PERIODIC and the extra data is exactly 4 or 8 bytes
            /// long.
            /// </summary>
            public uint PeriodicTimer;

            /// <summary>
            /// Rule object read on the WS-Management path; RemoveRemoteAccessPolicy deletes through
            /// its Reference, so it has to be set before a policy is removed or updated over
            /// WS-Management.
            /// </summary>
            public AMT_RemoteAccessPolicyRule WsmanRef;

            public AmtRemoteAccessPolicy(uint handle, uint tunnelLifeTime, AmtRemoteAccessTrigger trigger, uint[] servers, byte[] data)
            {
                this.Handle = handle;
                this.TunnelLifeTime = tunnelLifeTime;
                this.Trigger = trigger;
                this.Servers = servers;

                // The data is big-endian: BitConverter reads it in machine order and
                // NetworkToHostOrder swaps it back. For example, 4 bytes 00 00 00 3C read as
                // 0x3C000000 on a little-endian machine and become 60 after the swap; the 8-byte
                // form that GetData writes gives 60 the same way. Any other length, or null data,
                // leaves PeriodicTimer at 0.
                if ((this.Trigger == AmtRemoteAccessTrigger.PERIODIC) && (data != null))
                {
                    if (data.Length == 4)
                    {
                        PeriodicTimer = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 0));
                    }
                    else if (data.Length == 8)
                    {
                        PeriodicTimer = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt64(data, 0));
                    }
                }
            }

            /// <summary>
            /// Serializes PeriodicTimer as 8 big-endian bytes for PERIODIC policies, so 60 becomes
            /// 00 00 00 00 00 00 00 3C, which the constructor's 8-byte branch reads back as 60;
            /// other triggers send an empty array, not null.
            /// </summary>
            public byte[] GetData()
            {
                if (this.Trigger == AmtRemoteAccessTrigger.PERIODIC)
                {
                    return BitConverter.GetBytes(IPAddress.HostToNetworkOrder((long)PeriodicTimer));
                }
                else
                {
                    return new byte[0];
                }
            }
        }

        /// <summary>
        /// Read on every call for WsMan, which picks the transport, and LimitedFeatures, which
        /// makes reads return empty or default results without a device call.
        /// </summary>
        AmtSystem system;
        /// <summary>
        /// Used only when system.WsMan is null; Dispose sets it to null, so the service path needs
        /// it before Dispose.
        /// </summary>
        RemoteAccessAdminService service;
        /// <summary>
        /// Reports whether FetchCache has run to completion since construction or the last
        /// ClearCache.
        /// </summary>
        public bool IsCached() { return cached; }
        /// <summary>
        /// Set true only by FetchCache and reset only by ClearCache; writes that empty a single
        /// cache leave it as it is.
        /// </summary>
        bool cached = false;

        /// <summary>
        /// null means not loaded; an empty array means loaded with no entries, as in limited mode.
        /// Callers receive this same array instance, so changes they make to it show up in later
        /// cached reads.
        /// </summary>
        AmtRemoteAccessServer[] RemoteServersCache = null;
        AmtRemoteAccessPolicy[] RemoteAccessPoliciesCache = null;
        /// <summary>
        /// Index 0 and index 1 are the two user-initiated interface slots; on the WS-Management
        /// path slot 0 is on for EnabledState 32769 and 32771, slot 1 for 32770 and 32771. A value
        /// counts only where the matching CacheSet slot is true.
        /// </summary>
        bool[] UserInitiatedInterfaceConfigurationCache = new bool[2];
        /// <summary>
        /// Parallel to the value array: true in a slot lets that slot's cached value be returned
        /// without a device call.
        /// </summary>
        bool[] UserInitiatedInterfaceConfigurationCacheSet = new bool[2];

        /// <summary>
        /// Makes no device call; every cache starts empty and fills on the first Get.
        /// </summary>
        public AmtRemoteAccessAdmin(AmtSystem system, RemoteAccessAdminService service)
        {
            this.system = system;
            this.service = service;
        }

        /// <summary>
        /// Disposes and drops the service; a second call does nothing because of the null check.
        /// </summary>
        public void Dispose()
        {
            if (service != null) service.Dispose();
            service = null;
        }

        /// <summary>
        /// Forgets all cached reads and the cached flag so the next Get calls go to the device; the
        /// system and service objects are kept.
        /// </summary>
        public void ClearCache()
        {
            cached = false;
            RemoteServersCache = null;
            RemoteAccessPoliciesCache = null;
            UserInitiatedInterfaceConfigurationCache = new bool[2];
            UserInitiatedInterfaceConfigurationCacheSet = new bool[2];
        }

        /// <summary>
        /// Loads every cache by calling each Get method in turn: servers, policies, then both
        /// interface slots. cached is set whenever all four calls return, whatever status they
        /// report; only a thrown exception stops it.
        /// </summary>
        public void FetchCache()
        {
            try
            {
                AmtRemoteAccessServer[] servers;
                GetRemoteServers(out servers);

                AmtRemoteAccessPolicy[] policies;
                GetRemoteAccessPolicies(out policies);

                bool temp;
                GetUserInitiatedInterfaceConfiguration(0, out temp);
                GetUserInitiatedInterfaceConfiguration(1, out temp);

                cached = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a caller sees the failure only through
                // IsCached staying false.
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the Remote Access Administration data.", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType());
                Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the server list, from the cache when loaded. On the WS-Management path it
        /// enumerates credential contexts and, for each, reads the remote SAP (address, port, CN,
        /// Name) and the credential element it points at, either a user-name/password object or a
        /// certificate; on the service path it enumerates handles and fetches each one. Entries
        /// that fail to read are skipped, so a partial list still returns SUCCESS, while a failed
        /// enumeration returns its error without filling the cache.
        /// </summary>
        public AmtCallStatus GetRemoteServers(out AmtRemoteAccessServer[] remoteServers)
        {
            if (RemoteServersCache != null)
            {
                remoteServers = RemoteServersCache;
                return AmtCallStatus.SUCCESS;
            }

            // In limited mode the empty result is cached, so later calls stay empty even after the
            // mode changes, until ClearCache.
            if (system.LimitedFeatures)
            {
                RemoteServersCache = remoteServers = new AmtRemoteAccessServer[0];
                return AmtCallStatus.SUCCESS;
            }

            // remoteServers stays null on every failure return below.
            remoteServers = null;
            if (system.WsMan != null)
            {
                Collection<AMT_RemoteAccessCredentialContext> remoteContexts = null;
                try
                {
                    remoteContexts = AMT_RemoteAccessCredentialContext.Enumerate(system.WsMan);
                }
                catch (Exception ex)
                {
                    // Logs the WS-Management or CIM fault code, subcode, detail and reason when
                    // the exception is of either kind, then the generic message and stack trace;
                    // every catch block in this class follows this same pattern.
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteServers WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteServers CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.GetRemoteServers", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    // Nothing is cached on this failure, so the next call tries the enumeration
                    // again.
                    return AmtCallStatus.FAILED_WEB_CALL;
                }

                // Collects the built servers in enumeration order.
                ArrayList serverHandles = new ArrayList();
                if ((remoteContexts != null) && (remoteContexts.Count > 0))
                {
                    foreach (AMT_RemoteAccessCredentialContext remoteContext in remoteContexts)
                    {
                        AmtRemoteAccessServer server = null;

                        AMT_ManagementPresenceRemoteSAP remoteSap = null;
                        AMT_MPSUsernamePassword usernamePass = null;
                        AMT_PublicKeyCertificate cert = null;
                        try
                        {
                            remoteSap = new AMT_ManagementPresenceRemoteSAP(system.WsMan);
                            // The SAP is read first because it supplies the Name the handle is
                            // parsed from as well as the address, CN and port.
                            remoteSap.Get(remoteContext.ElementProvidingContext);

                            // get element in context
                            if (remoteContext.ElementInContext.referenceParameters.ResourceURI.Contains("AMT_MPSUsernamePassword"))
                            {
                                // The credential type is told apart by the resource URI of its
                                // reference; a URI that matches neither name leaves both
                                // usernamePass and cert null.
                                usernamePass = new AMT_MPSUsernamePassword(system.WsMan);
                                usernamePass.Get(remoteContext.ElementInContext);
                            }
                            else if (remoteContext.ElementInContext.referenceParameters.ResourceURI.Contains("AMT_PublicKeyCertificate"))
                            {
                                cert = new AMT_PublicKeyCertificate(system.WsMan);
                                cert.Get(remoteContext.ElementInContext);
                            }
                        }
                        catch (Exception ex)
                        {
                            WSManException ex1 = ex as WSManException;
                            if (ex1 != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteServers WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                            }
                            CimException ex2 = ex as CimException;
                            if (ex2 != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteServers CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                            }
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.GetRemoteServers", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                            Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                            Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                            // A failed read skips only this context; the remaining servers are
                            // still listed.
                            continue;
                        }

                        // Without a CN, AccessInfo is kept as a host name; with one, it is parsed
                        // as an IP address and paired with the CN. usernamePass null selects the
                        // certificate branch, which takes the handle from the certificate's
                        // InstanceID. A missing RemoteID gives a null Username and a missing
                        // Secret an empty Password.
                        if (!remoteSap.CNExist)
                        {
                            if (usernamePass == null)
                                server = new AmtRemoteAccessServer(GetHandleFromString(remoteSap.Name), remoteSap.AccessInfo, remoteSap.Port, GetHandleFromString((cert.InstanceID)));
                            else
                                server = new AmtRemoteAccessServer(GetHandleFromString(remoteSap.Name), remoteSap.AccessInfo, remoteSap.Port, usernamePass.RemoteIDExist ? usernamePass.RemoteID : null, usernamePass.SecretExist ? usernamePass.Secret : String.Empty);
                        }
                        else
                        {
                            if (usernamePass == null)
                                server = new AmtRemoteAccessServer(GetHandleFromString(remoteSap.Name), IPAddress.Parse(remoteSap.AccessInfo), remoteSap.CN, remoteSap.Port, GetHandleFromString((cert.InstanceID)));
                            else
                                server = new AmtRemoteAccessServer(GetHandleFromString(remoteSap.Name), IPAddress.Parse(remoteSap.AccessInfo), remoteSap.CN, remoteSap.Port, usernamePass.RemoteIDExist ? usernamePass.RemoteID : null, usernamePass.SecretExist ? usernamePass.Secret : String.Empty);
                        }
                        // Binding the context here is what lets RemoveRemoteServer,
                        // UpdateRemoteServer and AddRemoteAccessPolicy reach this entry's SAP
                        // later.
                        if (server != null)
                        {
                            server.wsmanContext = remoteContext;
                            serverHandles.Add(server);
                        }
                    }
                }

                // ArrayList.ToArray with the element type gives a typed array, which is both
                // stored as the cache and returned as the same instance.
                RemoteServersCache = (AmtRemoteAccessServer[])serverHandles.ToArray(typeof(AmtRemoteAccessServer));
                remoteServers = RemoteServersCache;
                return AmtCallStatus.SUCCESS;
            }
            else
            {
                uint[] serverHandles;
                // A failed enumeration returns at once with the service's status and leaves the
                // cache null.
                AmtCallStatus callResult = (AmtCallStatus)service.EnumerateMpServers(out serverHandles);
                if (callResult != AmtCallStatus.SUCCESS)
                    return callResult;

                ArrayList servers = new ArrayList();
                // A null handle list counts as empty; handles whose GetMpServer call fails are
                // left out without changing the SUCCESS result.
                if (serverHandles != null)
                {
                    foreach (uint serverHandle in serverHandles)
                    {
                        MpsAddressType serverAddress;
                        ushort port;
                        AuthType authType;
                        callResult = (AmtCallStatus)service.GetMpServer(serverHandle, out serverAddress, out port, out authType);
                        if (callResult == AmtCallStatus.SUCCESS)
                            servers.Add(new AmtRemoteAccessServer(serverHandle, serverAddress, port, authType));
                    }
                }

                RemoteServersCache = (AmtRemoteAccessServer[])servers.ToArray(typeof(AmtRemoteAccessServer));
                remoteServers = RemoteServersCache;

                return AmtCallStatus.SUCCESS;
            }
        }

        /// <summary>
        /// Takes the text after the last colon, then the text after the last space within that, and
        /// parses it as an unsigned number. For example "Entry:Server 7" becomes "Server 7" and
        /// then "7", giving 7. uint.Parse throws FormatException when the tail is not digits and
        /// OverflowException above 4294967295, and a null str throws as well; nothing here catches
        /// these.
        /// </summary>
        public uint GetHandleFromString(string str)
        {
            int loc = str.IndexOf(':');
            while (loc >= 0)
            {
                str = str.Substring(loc + 1);
                loc = str.IndexOf(':');
            }
            loc = str.IndexOf(' ');
            while (loc >= 0)
            {
                str = str.Substring(loc + 1);
                loc = str.IndexOf(' ');
            }
            return uint.Parse(str);
        }

        /// <summary>
        /// Deletes one server. On the WS-Management path it deletes the SAP that wsmanContext
        /// points at, so server must come from the WS-Management read; on the service path it
        /// removes by Handle. Only success empties the server cache.
        /// </summary>
        public AmtCallStatus RemoveRemoteServer(AmtRemoteAccessServer server)
        {
            if (system.WsMan != null)
            {
                try
                {
                    system.WsMan.Delete(server.wsmanContext.ElementProvidingContext);
                    RemoteServersCache = null;
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.RemoveRemoteServer WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.RemoveRemoteServer CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.RemoveRemoteServer", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                AmtCallStatus callResult = (AmtCallStatus)service.RemoveMpServer(server.Handle);
                if (callResult == AmtCallStatus.SUCCESS)
                {
                    RemoteServersCache = null;
                }
                return callResult;
            }
        }

        /// <summary>
        /// Creates one server from its flat fields. The WS-Management path derives the method
        /// arguments: a user name gives AuthMethod 2 with name and password, otherwise AuthMethod 1
        /// with MutualAuthCert's Endpoint; ServerAddress gives format 3 or 4 by address family,
        /// otherwise format 201 with ServerName. The reference returned in RemoteID is not kept,
        /// and the cache is emptied whatever status AddMpServer returns.
        /// </summary>
        public AmtCallStatus AddRemoteServer(AmtRemoteAccessServer server)
        {
            if (system.WsMan != null)
            {
                try
                {
                    AMT_RemoteAccessService raService = new AMT_RemoteAccessService(system.WsMan);

                    string AccessInfo = null;
                    CimReference CredentialContext = null;

                    string Username = null;
                    string Password = null;
                    string CommonName = null;
                    UInt32 AuthMethod = 0;
                    UInt16 AccessInfoFormat = 0;

                    CimReference RemoteID = null;

                    // An empty CN is sent as null rather than as an empty string.
                    if ((server.ServerCommonName != null) && (server.ServerCommonName.Length > 0)) CommonName = server.ServerCommonName;

                    // Only a non-empty Username selects the password branch; an empty one goes to
                    // certificate auth, where a null MutualAuthCert throws and the call returns
                    // FAILED_WEB_CALL.
                    if ((server.Username != null) && (server.Username.Length > 0))
                    {
                        AuthMethod = 2;
                        Username = server.Username;
                        Password = server.Password;
                    }
                    else
                    {
                        AuthMethod = 1;
                        CredentialContext = server.MutualAuthCert.Endpoint;
                    }

                    if (server.ServerAddress != null)
                    {
                        AccessInfoFormat = 3; // ipv4 address
                        if (server.ServerAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) AccessInfoFormat = 4; // ipv6 address
                        AccessInfo = server.ServerAddress.ToString();
                    }
                    else
                    {
                        AccessInfoFormat = 201; // FQDN
                        AccessInfo = server.ServerName;
                    }

                    AmtCallStatus ret = (AmtCallStatus)raService.AddMpServer(AccessInfo, AccessInfoFormat, server.Port, AuthMethod, CredentialContext, Username, Password, CommonName, out RemoteID);

                    RemoteServersCache = null;
                    return ret;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.AddRemoteServer WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.AddRemoteServer CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.AddRemoteServer", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                // The service writes the new handle straight into server.Handle through the out
                // argument, and the server cache is emptied whatever the status.
                AmtCallStatus callResult = (AmtCallStatus)service.AddMpServer(server.Address, server.Port, server.Authentication, out server.Handle);

                RemoteServersCache = null;

                return callResult;
            }
        }

        /// <summary>
        /// Changes an existing server in place. On the WS-Management path it rewrites the SAP's
        /// address, CN and port and puts it, then changes the credential only when the auth kind
        /// stays the same: new name and password go into the existing user-name object, or the
        /// context is pointed at MutualAuthCert's certificate. A switch between the two kinds
        /// returns UNSUPPORTED, and the SAP change already put stays on the device.
        /// </summary>
        public AmtCallStatus UpdateRemoteServer(AmtRemoteAccessServer server)
        {
            if (system.WsMan != null)
            {
                System.Diagnostics.Debug.Assert(server.wsmanContext != null);

                try
                {
                    AMT_ManagementPresenceRemoteSAP remoteSap = new AMT_ManagementPresenceRemoteSAP(system.WsMan);
                    remoteSap.Get(server.wsmanContext.ElementProvidingContext);

                    // Here a non-empty ServerName takes priority; otherwise ServerAddress must be
                    // non-null and, as the assert states, a CN is expected.
                    if (!string.IsNullOrEmpty(server.ServerName))
                    {
                        remoteSap.InfoFormat = 201;
                        remoteSap.AccessInfo = server.ServerName;
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(server.ServerCommonName));
                        remoteSap.InfoFormat = 3;
                        if (server.ServerAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                            remoteSap.InfoFormat = 4;
                        remoteSap.AccessInfo = server.ServerAddress.ToString();
                        remoteSap.CN = server.ServerCommonName;
                    }

                    remoteSap.Port = server.Port;

                    // The SAP is written before the credential step, so a later UNSUPPORTED or
                    // exception does not undo it.
                    remoteSap.Put();

                    // GetReferenceType tells which credential class the context points at now, and
                    // it has to match the kind implied by Username for either branch to run.
                    if (!string.IsNullOrEmpty(server.Username) && server.wsmanContext.ElementInContext.GetReferenceType() == typeof(AMT_MPSUsernamePassword))
                    {
                        AMT_MPSUsernamePassword usernamePass = new AMT_MPSUsernamePassword(system.WsMan);
                        usernamePass.Get(server.wsmanContext.ElementInContext);

                        usernamePass.RemoteID = server.Username;
                        usernamePass.Secret = server.Password;
                        usernamePass.Put();
                    }
                    else if (string.IsNullOrEmpty(server.Username) && server.wsmanContext.ElementInContext.GetReferenceType() == typeof(AMT_PublicKeyCertificate))
                    {
                        AMT_PublicKeyCertificate cert = new AMT_PublicKeyCertificate(system.WsMan);
                        cert.Get(server.MutualAuthCert.Endpoint);

                        // Repointing the context's ElementInContext switches the certificate
                        // without creating a new server entry.
                        server.wsmanContext.ElementInContext = cert.Reference;
                        server.wsmanContext.Put();
                    }
                    else
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Warning, "Unable to change MPS authentication modes.");
                        return AmtCallStatus.UNSUPPORTED;
                    }

                    // The cache is emptied only on success here; UNSUPPORTED and exceptions leave
                    // it as it was.
                    RemoteServersCache = null;
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.UpdateRemoteServer WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.UpdateRemoteServer CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.UpdateRemoteServer", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                // Sends handle, address, port and auth together; only SUCCESS empties the server
                // cache.
                AmtCallStatus callResult = (AmtCallStatus)service.UpdateMpServer(server.Handle, server.Address, server.Port, server.Authentication);

                if (callResult == AmtCallStatus.SUCCESS)
                    RemoteServersCache = null;

                return callResult;
            }
        }

        /// <summary>
        /// Returns the policy list, from the cache when loaded. On the WS-Management path each
        /// policy-to-server association is read as a rule plus a SAP, and associations whose rules
        /// share a Trigger value merge into one policy whose Servers grows by one handle each time;
        /// on the service path each handle is fetched in turn. Entries that fail to read are
        /// skipped and the result is still SUCCESS; only a failed enumeration returns an error,
        /// without caching.
        /// </summary>
        public AmtCallStatus GetRemoteAccessPolicies(out AmtRemoteAccessPolicy[] remotePolicies)
        {
            if (RemoteAccessPoliciesCache != null)
            {
                remotePolicies = RemoteAccessPoliciesCache;
                return AmtCallStatus.SUCCESS;
            }

            // Limited mode caches an empty list, the same as GetRemoteServers.
            if (system.LimitedFeatures)
            {
                RemoteAccessPoliciesCache = remotePolicies = new AmtRemoteAccessPolicy[0];
                return AmtCallStatus.SUCCESS;
            }

            remotePolicies = null;

            ArrayList policies = new ArrayList();
            if (system.WsMan != null)
            {
                Collection<AMT_RemoteAccessPolicyAppliesToMPS> appliesTo = null;
                try
                {
                    appliesTo = AMT_RemoteAccessPolicyAppliesToMPS.Enumerate(system.WsMan);
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }

                if ((appliesTo != null) && (appliesTo.Count > 0))
                {
                    foreach (AMT_RemoteAccessPolicyAppliesToMPS applyTo in appliesTo)
                    {
                        AMT_RemoteAccessPolicyRule rule = null;
                        AMT_ManagementPresenceRemoteSAP mps = null;

                        try
                        {
                            rule = new AMT_RemoteAccessPolicyRule(system.WsMan);
                            // PolicySet points at the rule and ManagedElement at the SAP; both
                            // reads have to succeed for the association to be counted.
                            rule.Get(applyTo.PolicySet);

                            mps = new AMT_ManagementPresenceRemoteSAP(system.WsMan);
                            mps.Get(applyTo.ManagedElement);

                            // Linear search over the policies built so far, keyed on rule.Trigger;
                            // for example two associations whose rules both have Trigger 1 end up
                            // as one policy with two server handles.
                            int policyIndex = -1;
                            for (int i = 0; i < policies.Count; i++)
                            {
                                if (((AmtRemoteAccessPolicy)policies[i]).Handle == rule.Trigger)
                                    policyIndex = i;
                            }

                            if (policyIndex >= 0)
                            {
                                // add this mps to the policy
                                AmtRemoteAccessPolicy policy = (AmtRemoteAccessPolicy)policies[policyIndex];

                                // Arrays have a fixed size, so the handles are copied into one
                                // slot larger; Servers {3} plus a SAP whose Name ends in 5 becomes
                                // {3, 5}.
                                uint[] servers = new uint[policy.Servers.Length + 1];
                                policy.Servers.CopyTo(servers, 0);
                                servers[servers.Length - 1] = GetHandleFromString(mps.Name);

                                policy.Servers = servers;
                            }
                            else
                            {
                                // create a new policy for this mps
                                AmtRemoteAccessPolicy policy = new AmtRemoteAccessPolicy(
                                    rule.Trigger,
                                    rule.TunnelLifeTime,
                                    (AmtRemoteAccessTrigger)rule.Trigger,
                                    new uint[1] { GetHandleFromString(mps.Name) },
                                    rule.ExtendedDataExist ? rule.ExtendedData : new byte[0]);

                                // WsmanRef keeps the first rule seen for this Trigger, and
                                // RemoveRemoteAccessPolicy deletes only that rule's reference.
                                policy.WsmanRef = rule;
                                policies.Add(policy);
                            }
                        }
                        catch (Exception ex)
                        {
                            WSManException ex1 = ex as WSManException;
                            if (ex1 != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                            }
                            CimException ex2 = ex as CimException;
                            if (ex2 != null)
                            {
                                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                            }
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.GetRemoteAccessPolicies", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                            Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                            Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                        }
                    }
                }
            }
            else
            {
                uint[] policyHandles;
                AmtCallStatus callResult = (AmtCallStatus)service.EnumerateRemoteAccessPolicies(out policyHandles);
                if (callResult != AmtCallStatus.SUCCESS)
                    return callResult;

                // Policies whose GetRemoteAccessPolicy call fails are skipped, and the method
                // still returns SUCCESS.
                foreach (uint policyHandle in policyHandles)
                {
                    callResult = (AmtCallStatus)service.GetRemoteAccessPolicy(policyHandle, out uint tunnelLifeTime, out uint trigger, out uint[] serverHandles, out byte[] data);
                    if (callResult == AmtCallStatus.SUCCESS)
                        policies.Add(new AmtRemoteAccessPolicy(policyHandle, tunnelLifeTime, (AmtRemoteAccessTrigger)trigger, serverHandles, data));
                }
            }
            // Both transports fall through to here, so the cache is set and SUCCESS returned even
            // when every entry was skipped.
            RemoteAccessPoliciesCache = (AmtRemoteAccessPolicy[])policies.ToArray(typeof(AmtRemoteAccessPolicy));
            remotePolicies = RemoteAccessPoliciesCache;

            return AmtCallStatus.SUCCESS;
        }

        /// <summary>
        /// Deletes one policy: through the WsmanRef rule reference on the WS-Management path, by
        /// Handle on the service path. Only success empties the policy cache.
        /// </summary>
        public AmtCallStatus RemoveRemoteAccessPolicy(AmtRemoteAccessPolicy policy)
        {
            if (system.WsMan != null)
            {
                try
                {
                    system.WsMan.Delete(policy.WsmanRef.Reference);
                    RemoteAccessPoliciesCache = null;
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.RemoveRemoteAccessPolicy WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.RemoveRemoteAccessPolicy CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.RemoveRemoteAccessPolicy", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                AmtCallStatus callResult = (AmtCallStatus)service.RemoveRemoteAccessPolicy(policy.Handle);
                if (callResult == AmtCallStatus.SUCCESS)
                {
                    RemoteAccessPoliciesCache = null;
                }

                return callResult;
            }
        }

        /// <summary>
        /// Creates a policy. The WS-Management path first loads the server list, from cache or
        /// device, to turn each handle in policy.Servers into its SAP reference, then calls
        /// AddRemoteAccessPolicyRule with the trigger, lifetime, GetData bytes and those
        /// references. The service path passes the handles directly and receives the new handle in
        /// policy.Handle.
        /// </summary>
        public AmtCallStatus AddRemoteAccessPolicy(AmtRemoteAccessPolicy policy)
        {
            if (system.WsMan != null)
            {
                try
                {
                    AmtCallStatus ret = GetRemoteServers(out AmtRemoteAccessServer[] serverHandles);
                    if (ret != AmtCallStatus.SUCCESS)
                    {
                        return ret;
                    }

                    ArrayList serverCreds = new ArrayList();
                    // Each wanted handle is matched against every server; a handle with no
                    // matching server adds nothing, and a handle listed twice in policy.Servers
                    // adds its reference twice.
                    foreach (uint handle in policy.Servers)
                    {
                        foreach (AmtRemoteAccessServer server in serverHandles)
                        {
                            if (server.Handle == handle)
                                serverCreds.Add(server.wsmanContext.ElementProvidingContext);
                        }
                    }

                    AMT_RemoteAccessService raService = new AMT_RemoteAccessService(system.WsMan);

                    CimReference PolicyRef;
                    // PolicyRef, the new rule's reference, is not stored on policy, so WsmanRef
                    // keeps whatever it held before.
                    ret = (AmtCallStatus)raService.AddRemoteAccessPolicyRule((ushort)policy.Trigger, policy.TunnelLifeTime, policy.GetData(), (CimReference[])serverCreds.ToArray(typeof(CimReference)), out PolicyRef);

                    if (ret != AmtCallStatus.SUCCESS)
                    {
                        return ret;
                    }

                    // The cache is emptied only after a successful add, so the next read picks up
                    // the new rule with its WsmanRef filled.
                    RemoteAccessPoliciesCache = null;
                    return ret;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.AddRemoteAccessPolicy WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.AddRemoteAccessPolicy CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.AddRemoteAccessPolicy", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                AmtCallStatus callResult = (AmtCallStatus)service.AddRemoteAccessPolicy(
                (uint)policy.Trigger,
                policy.TunnelLifeTime,
                policy.Servers,
                policy.GetData(),
                out policy.Handle);

                if (callResult == AmtCallStatus.SUCCESS)
                {
                    RemoteAccessPoliciesCache = null;
                }

                return callResult;
            }
        }

        /// <summary>
        /// Replaces a policy. The WS-Management path removes the rule through WsmanRef and adds it
        /// again from the same fields; a failed removal returns before any add, and if the add
        /// fails the removal stays in effect. The service path updates by Handle and empties the
        /// cache whatever the status.
        /// </summary>
        public AmtCallStatus UpdateRemoteAccessPolicy(AmtRemoteAccessPolicy policy)
        {
            if (system.WsMan != null)
            {
                // delete and  re-add
                AmtCallStatus ret = RemoveRemoteAccessPolicy(policy);
                if (ret != AmtCallStatus.SUCCESS)
                {
                    return ret;
                }

                ret = AddRemoteAccessPolicy(policy);
                return ret;
            }
            else
            {
                AmtCallStatus callResult = (AmtCallStatus)service.UpdateRemoteAccessPolicy(
                    policy.Handle,
                    policy.TunnelLifeTime,
                    policy.Servers,
                    policy.GetData());

                RemoteAccessPoliciesCache = null;

                return callResult;
            }
        }

        /// <summary>
        /// Asks the device to close the remote-access connection over the active transport and
        /// returns its status; no cache is touched.
        /// </summary>
        public AmtCallStatus CloseRemoteAccessConnection()
        {
            AmtCallStatus callResult;
            if (system.WsMan != null)
            {
                try
                {
                    AMT_RemoteAccessService raService = new AMT_RemoteAccessService(system.WsMan);
                    callResult = (AmtCallStatus)raService.CloseRemoteAccessConnection();
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.CloseRemoteAccessConnection WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.CloseRemoteAccessConnection CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.CloseRemoteAccessConnection", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                callResult = (AmtCallStatus)service.CloseRemoteAccessConnection();
            }
            return callResult;
        }

        /// <summary>
        /// Turns one interface slot on or off. Only slots 0 and 1 exist, and limited mode refuses
        /// the change. The WS-Management service sets both slots in one state code, so the other
        /// slot's current value is read first and combined with the new one: neither on gives
        /// 32768, slot 0 only 32769, slot 1 only 32770, both 32771. The service path sets the
        /// single slot and caches it on success.
        /// </summary>
        public AmtCallStatus EnableUserInitiatedInterface(uint source, bool enabled)
        {
            if (source >= 2 || system.LimitedFeatures)
                return AmtCallStatus.NOT_PERMITTED;

            if (system.WsMan != null)
            {
                bool amtEnabled;
                bool osEnabled;

                // The read's status is ignored; if it fails the out value is false, so that slot
                // is sent as off.
                if (source == 0)
                    amtEnabled = enabled;
                else
                    GetUserInitiatedInterfaceConfiguration(0, out amtEnabled);

                if (source == 1)
                    osEnabled = enabled;
                else
                    GetUserInitiatedInterfaceConfiguration(1, out osEnabled);

                // Worked example: slot 1 set to true while slot 0 reads false gives amtEnabled
                // false and osEnabled true, so 32770.
                ushort desiredState = 32768;
                if (amtEnabled && !osEnabled)
                    desiredState = 32769;
                if (!amtEnabled && osEnabled)
                    desiredState = 32770;
                if (amtEnabled && osEnabled)
                    desiredState = 32771;

                try
                {
                    CimReference u;
                    AMT_UserInitiatedConnectionService uiService = new AMT_UserInitiatedConnectionService(system.WsMan);
                    // Success clears the cache flags only; the cached values themselves
                    // are not set on this path.
                    var ret = (AmtCallStatus)uiService.RequestStateChange(desiredState, null, out u);
                    if (ret != AmtCallStatus.SUCCESS)
                    {
                        return ret;
                    }
                    UserInitiatedInterfaceConfigurationCacheSet = new bool[] { false, false };
                    return ret;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.EnableUserInitiatedInterface WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.EnableUserInitiatedInterface CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.EnableUserInitiatedInterface", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                AmtCallStatus callResult = (AmtCallStatus)service.EnableUserInitiatedInterface(source, enabled);
                if (callResult == AmtCallStatus.SUCCESS)
                {
                    UserInitiatedInterfaceConfigurationCache[source] = enabled;
                    UserInitiatedInterfaceConfigurationCacheSet[source] = true;
                }

                return callResult;
            }
        }

        /// <summary>
        /// Reads one slot, from the cache when its CacheSet flag is set. Limited mode reports true
        /// without caching anything. The WS-Management path reads the first enumerated service's
        /// EnabledState and fills both slots at once; the service path asks for the single slot and
        /// caches it on success.
        /// </summary>
        public AmtCallStatus GetUserInitiatedInterfaceConfiguration(uint source, out bool enabled)
        {
            if (UserInitiatedInterfaceConfigurationCacheSet[source])
            {
                enabled = UserInitiatedInterfaceConfigurationCache[source];
                return AmtCallStatus.SUCCESS;
            }

            if (system.LimitedFeatures)
            {
                enabled = true;
                return AmtCallStatus.SUCCESS;
            }

            // Every failure return below leaves enabled false.
            enabled = false;

            if (system.WsMan != null)
            {
                try
                {
                    var uiService = AMT_UserInitiatedConnectionService.Enumerate(system.WsMan);
                    // A null or empty enumeration returns FAILED_WEB_CALL without logging
                    // anything.
                    if (uiService != null && uiService.Count > 0)
                    {
                        // Only the first instance is read. Each of the four known codes replaces
                        // both arrays, so one read answers both slots; any other code leaves the
                        // arrays as they were, and the value returned is the existing cached one
                        // for source, false after ClearCache.
                        if (uiService[0].EnabledState == 32768)
                        {
                            UserInitiatedInterfaceConfigurationCache = new bool[2] { false, false };
                            UserInitiatedInterfaceConfigurationCacheSet = new bool[2] { true, true };
                        }
                        else if (uiService[0].EnabledState == 32769)
                        {
                            UserInitiatedInterfaceConfigurationCache = new bool[2] { true, false };
                            UserInitiatedInterfaceConfigurationCacheSet = new bool[2] { true, true };
                        }
                        else if (uiService[0].EnabledState == 32770)
                        {
                            UserInitiatedInterfaceConfigurationCache = new bool[2] { false, true };
                            UserInitiatedInterfaceConfigurationCacheSet = new bool[2] { true, true };
                        }
                        else if (uiService[0].EnabledState == 32771)
                        {
                            UserInitiatedInterfaceConfigurationCache = new bool[2] { true, true };
                            UserInitiatedInterfaceConfigurationCacheSet = new bool[2] { true, true };
                        }
                        enabled = UserInitiatedInterfaceConfigurationCache[source];
                        return AmtCallStatus.SUCCESS;
                    }
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
                catch (Exception ex)
                {
                    WSManException ex1 = ex as WSManException;
                    if (ex1 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetUserInitiatedInterfaceConfiguration WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex1.WSManFault.Code.Value, ex1.WSManFault.Code.Subcode.Value, ex1.WSManFault.Detail.Text, ex1.WSManFault.Reason.Text));
                    }
                    CimException ex2 = ex as CimException;
                    if (ex2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallError, "AmtRemoteAccessAdmin.GetUserInitiatedInterfaceConfiguration CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex2.CimFault.Code.Value, ex2.CimFault.Code.Subcode.Value, ex2.CimFault.Detail.Text, ex2.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRemoteAccessAdmin.GetUserInitiatedInterfaceConfiguration", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                // The service is not called for a source of 2 or more; NOT_PERMITTED is returned
                // instead.
                if (source >= 2)
                    return AmtCallStatus.NOT_PERMITTED;

                AmtCallStatus callResult = (AmtCallStatus)service.GetUserInitiatedInterfaceConfiguration(source, out enabled);

                if (callResult == AmtCallStatus.SUCCESS)
                {
                    UserInitiatedInterfaceConfigurationCache[source] = enabled;
                    UserInitiatedInterfaceConfigurationCacheSet[source] = true;
                }

                return callResult;
            }
        }
    }
}
