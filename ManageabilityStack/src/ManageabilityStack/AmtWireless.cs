/*
 * Wraps a managed system's wireless configuration in one object that reads profiles, supported
 * 802.11 standards, wireless support, the active profile and radio state, and that adds, updates
 * and removes profiles. When the AmtSystem has a WS-Management connection, reads use typed CIM
 * classes; otherwise they use the WirelessConfigurationService. The active-profile name, radio
 * state and all profile writes always go through the service. Each read result is kept in a
 * private field until ClearCache resets it, and profile writes clear only the profile list.
 * WS-Management read failures are logged through AmtDebugForm and Debug.Print and become cached
 * empty or false results instead of exceptions.
 */
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Exceptions;
using Intel.Manageability.WSManagement;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ManageabilityStack
{
    public class AmtWireless
    {
        public enum AmtWirelessSecurityType : int
        {
            WPA = 0,
            RSN = 1
        };

        public enum AmtWirelessEncryptionType : int
        {
            TKIP = 0,
            CCMP = 1
        };

        /// <summary>
        /// Selects which one of PassPhrase63, RawKey256 or xProfile GetProfile places at the
        /// innermost level; the other two fields are ignored when the nested form is built.
        /// </summary>
        public enum AmtWirelessAuthenticationType : int
        {
            PassPhrase = 0,
            RawKey = 1,
            XProfile = 2
        };

        /// <summary>
        /// Flat form of one wireless profile; because the class is Serializable, every field,
        /// including the passphrase and raw key, is part of its serialized form.
        /// </summary>
        [Serializable]
        public class AmtWirelessProfile
        {
            public string Name = null;
            public string SSID = null;
            public byte Priority = 0;
            /// <summary>
            /// When left unset, these three enum fields default to their zero members WPA, TKIP and
            /// PassPhrase. GetWirelessProfiles also leaves these values when a CIM instance lacks
            /// the matching property.
            /// </summary>
            public AmtWirelessSecurityType SecurityType;
            public AmtWirelessEncryptionType EncryptionType;
            public AmtWirelessAuthenticationType AuthenticationType;
            public string PassPhrase63 = null;
            public byte[] RawKey256 = null;
            public XProfileType xProfile = null;

            public AmtWirelessProfile()
            {
            }

            /// <summary>
            /// Builds the service's nested form from the inside out: the credential chosen by
            /// AuthenticationType goes into a TKIP or CCMP wrapper, that wrapper into a WPA or RSN
            /// wrapper, and that into Security.Item. For RSN, CCMP and PassPhrase "secret" the
            /// result is Security.Item = RSN{Item = CCMP{Item = "secret"}}. SSID must not be null,
            /// because Encoding.UTF8.GetBytes rejects a null string.
            /// </summary>
            public ProfileType GetProfile()
            {
                ProfileType p = new ProfileType();

                p.ProfileName = this.Name;
                p.Priority = this.Priority;
                p.SSID = Encoding.UTF8.GetBytes(this.SSID);


                // Only one credential field is passed on; an AuthenticationType outside the three
                // cases leaves authInfo null.
                object authInfo = null;
                switch (this.AuthenticationType)
                {
                    case AmtWirelessAuthenticationType.PassPhrase:
                        authInfo = this.PassPhrase63;
                        break;
                    case AmtWirelessAuthenticationType.RawKey:
                        authInfo = this.RawKey256;
                        break;
                    case AmtWirelessAuthenticationType.XProfile:
                        authInfo = this.xProfile;
                        break;
                }

                object encInfo = null;
                switch (this.EncryptionType)
                {
                    case AmtWirelessEncryptionType.TKIP:
                        encInfo = new DataEncryptionTKIPType();
                        ((DataEncryptionTKIPType)encInfo).Item = authInfo;
                        break;
                    case AmtWirelessEncryptionType.CCMP:
                        encInfo = new DataEncryptionCCMPType();
                        ((DataEncryptionCCMPType)encInfo).Item = authInfo;
                        break;
                }

                object securityInfo = null;
                switch (this.SecurityType)
                {
                    case AmtWirelessSecurityType.WPA:
                        securityInfo = new ProfileSecuritySettingWPAType();
                        ((ProfileSecuritySettingWPAType)securityInfo).Item = encInfo;
                        break;
                    case AmtWirelessSecurityType.RSN:
                        securityInfo = new ProfileSecuritySettingRSNType();
                        ((ProfileSecuritySettingRSNType)securityInfo).Item = encInfo;
                        break;
                }

                p.Security = new ProfileSecuritySettingsType();
                p.Security.Item = securityInfo;

                return p;
            }

            /// <summary>
            /// Reverses GetProfile by comparing exact runtime types at each nesting level, so
            /// subclasses of the wrapper types do not match. Security.Item must be a WPA or RSN
            /// wrapper and its Item a TKIP or CCMP wrapper; otherwise the info variable stays null
            /// and the next GetType call throws NullReferenceException.
            /// </summary>
            public AmtWirelessProfile(ProfileType profile)
            {
                this.Name = profile.ProfileName;
                this.Priority = profile.Priority;
                // Mirrors the UTF-8 encoding in GetProfile; profile.SSID must not be null.
                this.SSID = Encoding.UTF8.GetString(profile.SSID);

                object encryptionInfo = null;
                if (profile.Security.Item.GetType() == typeof(ProfileSecuritySettingWPAType))
                {
                    ProfileSecuritySettingWPAType s = (ProfileSecuritySettingWPAType)profile.Security.Item;
                    this.SecurityType = AmtWirelessSecurityType.WPA;
                    encryptionInfo = s.Item;
                }
                else if (profile.Security.Item.GetType() == typeof(ProfileSecuritySettingRSNType))
                {
                    ProfileSecuritySettingRSNType s = (ProfileSecuritySettingRSNType)profile.Security.Item;
                    this.SecurityType = AmtWirelessSecurityType.RSN;
                    encryptionInfo = s.Item;
                }

                object authenticationInfo = null;
                if (encryptionInfo.GetType() == typeof(DataEncryptionTKIPType))
                {
                    DataEncryptionTKIPType e = (DataEncryptionTKIPType)encryptionInfo;
                    this.EncryptionType = AmtWirelessEncryptionType.TKIP;
                    authenticationInfo = e.Item;
                }
                else if (encryptionInfo.GetType() == typeof(DataEncryptionCCMPType))
                {
                    DataEncryptionCCMPType e = (DataEncryptionCCMPType)encryptionInfo;
                    this.EncryptionType = AmtWirelessEncryptionType.CCMP;
                    authenticationInfo = e.Item;
                }

                // The credential kind is inferred from its runtime type: a string means
                // passphrase, a byte array means raw key, and XProfileType means xProfile. Only
                // the matching field is filled, and the other two stay null.
                if (authenticationInfo.GetType() == typeof(string))
                {
                    this.AuthenticationType = AmtWirelessAuthenticationType.PassPhrase;
                    this.PassPhrase63 = (string)authenticationInfo;
                }
                else if (authenticationInfo.GetType() == typeof(Byte[]))
                {
                    this.AuthenticationType = AmtWirelessAuthenticationType.RawKey;
                    this.RawKey256 = (Byte[])authenticationInfo;
                }
                else if (authenticationInfo.GetType() == typeof(XProfileType))
                {
                    this.AuthenticationType = AmtWirelessAuthenticationType.XProfile;
                    this.xProfile = (XProfileType)authenticationInfo;
                }
            }
        }

        /// <summary>
        /// Flags filled by GetWirelessCapabilities from CIM port types or from service feature
        /// types. All four start false, and that all-false result is also what callers get when the
        /// query fails.
        /// </summary>
        public class AmtWirelessCapabilities
        {
            public bool a = false;
            public bool b = false;
            public bool g = false;
            public bool n = false;

            public AmtWirelessCapabilities()
            {
            }
        }

        /// <summary>
        /// Used for profile writes, for the active-profile and radio queries, and for reads when
        /// the system has no WS-Management connection.
        /// </summary>
        WirelessConfigurationService service;
        /// <summary>
        /// Its WsMan property decides, on every read, which transport is used.
        /// </summary>
        AmtSystem system;
        /// <summary>
        /// Null means the answer is not yet known; after the first call this holds the cached
        /// answer, including a false cached after a failure.
        /// </summary>
        bool? IsWirelessSupportedCache = null;
        /// <summary>
        /// Null means not fetched; an empty array is a cached result and does not trigger a
        /// refetch.
        /// </summary>
        AmtWirelessProfile[] WirelessProfilesCache = null;
        AmtWirelessCapabilities WirelessCapabilitiesCache = null;
        AmtWirelessProfile ActiveProfileCache = null;
        /// <summary>
        /// IsRadioOnCache means something only while IsRadioOnCached is true, because a plain bool
        /// cannot mark a missing value.
        /// </summary>
        bool IsRadioOnCache = false;
        bool IsRadioOnCached = false;

        public AmtWireless(WirelessConfigurationService service, AmtSystem system)
        {
            this.service = service;
            this.system = system;
        }

        /// <summary>
        /// Drops both references; any later call that reaches service or system then throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            service = null;
            system = null;
        }

        /// <summary>
        /// Makes every getter query the device again on its next use. IsRadioOnCache keeps its old
        /// value, but that value is ignored once the flag is false.
        /// </summary>
        public void ClearCache()
        {
            WirelessCapabilitiesCache = null;
            WirelessProfilesCache = null;
            ActiveProfileCache = null;
            IsRadioOnCached = false;
            IsWirelessSupportedCache = null;
        }

        /// <summary>
        /// Fills the capability, profile and active-profile caches in that order. An exception from
        /// one call skips the calls after it and is logged rather than rethrown, so those later
        /// caches stay empty.
        /// </summary>
        public void FetchCache()
        {
            try
            {
                GetWirelessCapabilities();
                GetWirelessProfiles();
                GetActiveProfile();
            }
            catch (Exception ex)
            {
                Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType());
                Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the Wireless data.", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
            }

        }

        /// <summary>
        /// Decides support by trying to read the CIM_EthernetPort instance whose DeviceID is set
        /// below: a successful Get means supported, and any exception means unsupported. Without a
        /// WS-Management connection the answer is false and no query is made. Either answer stays
        /// cached until ClearCache, so a transient failure keeps reporting false.
        /// </summary>
        public bool IsWirelessSupported()
        {
            if (IsWirelessSupportedCache != null) return (bool)IsWirelessSupportedCache;

            if (system.WsMan != null)
            {
                try
                {
                    CIM_EthernetPort ethernetPort = new CIM_EthernetPort(system.WsMan);
                    CIM_EthernetPort.CimKeys keys = new CIM_EthernetPort.CimKeys();
                    keys.DeviceID = "Intel(r) AMT Ethernet Port 1";
                    // The value read is not examined; only whether Get returns or throws matters.
                    ethernetPort.Get(keys);

                    IsWirelessSupportedCache = true;
                }
                catch (Exception ex)
                {
                    // Fault details are added when the exception carries them, and the CallFailed
                    // entry below is written for every exception type.
                    if (ex is WSManException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.IsWirelessSupported WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((WSManException)ex).WSManFault.Code.Value, ((WSManException)ex).WSManFault.Code.Subcode.Value, ((WSManException)ex).WSManFault.Detail.Text, ((WSManException)ex).WSManFault.Reason.Text));
                    }
                    if (ex is CimException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.IsWirelessSupported CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((CimException)ex).CimFault.Code.Value, ((CimException)ex).CimFault.Code.Subcode.Value, ((CimException)ex).CimFault.Detail.Text, ((CimException)ex).CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWireless.IsWirelessSupported", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    IsWirelessSupportedCache = false;
                }
            }
            else
            {
                IsWirelessSupportedCache = false;
            }

            return (bool)IsWirelessSupportedCache;
        }

        /// <summary>
        /// Returns all profiles from whichever transport the system offers and caches the array.
        /// Over WS-Management each CIM_WiFiEndpointSettings instance is mapped field by field;
        /// missing properties give empty strings, priority 0 and the zero enum members. Any
        /// exception is logged, and an empty array is cached in its place.
        /// </summary>
        public AmtWirelessProfile[] GetWirelessProfiles()
        {
            if (WirelessProfilesCache != null) return WirelessProfilesCache;

            if (system.WsMan != null)
            {
                ArrayList profilesList = new ArrayList();
                try
                {
                    Collection<CIM_WiFiEndpointSettings> settingsCollection = CIM_WiFiEndpointSettings.Enumerate(system.WsMan);
                    foreach (CIM_WiFiEndpointSettings settings in settingsCollection)
                    {
                        AmtWirelessProfile profile = new AmtWirelessProfile();

                        profile.Name = settings.ElementNameExist ? settings.ElementName : String.Empty;
                        profile.SSID = settings.SSIDExist ? settings.SSID : String.Empty;
                        profile.Priority = settings.PriorityExist ? settings.Priority : (byte)0;
                        // AuthenticationMethod values other than 4 to 7 leave SecurityType at its
                        // default, WPA.
                        if (settings.AuthenticationMethodExist)
                        {
                            // 4: WPA PSK, 5: WPA 802.1x, 6: RSN PSK, 7: RSN 802.1x
                            if (settings.AuthenticationMethod == 4 ||
                                settings.AuthenticationMethod == 5)
                                profile.SecurityType = AmtWirelessSecurityType.WPA;
                            else if (settings.AuthenticationMethod == 6 ||
                                settings.AuthenticationMethod == 7)
                                profile.SecurityType = AmtWirelessSecurityType.RSN;
                        }
                        // Other EncryptionMethod values leave EncryptionType at its default, TKIP.
                        if (settings.EncryptionMethodExist)
                        {
                            // 3: TKIP, 4: CCMP
                            if (settings.EncryptionMethod == 3)
                                profile.EncryptionType = AmtWirelessEncryptionType.TKIP;
                            else if (settings.EncryptionMethod == 4)
                                profile.EncryptionType = AmtWirelessEncryptionType.CCMP;
                        }
                        if (settings.PSKPassPhraseExist)
                        {
                            profile.AuthenticationType = AmtWirelessAuthenticationType.PassPhrase;
                            profile.PassPhrase63 = settings.PSKPassPhrase;
                        }
                        // Checked after the passphrase, so when both properties exist the profile
                        // ends up as RawKey while PassPhrase63 stays set.
                        if (settings.PSKValueExist)
                        {
                            profile.AuthenticationType = AmtWirelessAuthenticationType.RawKey;
                            profile.RawKey256 = settings.PSKValue;
                        }

                        // For methods 5 and 7 no 802.1x details are read, so the profile is kept
                        // with only the fields above and a warning names it.
                        if( settings.AuthenticationMethodExist &&
                            ( settings.AuthenticationMethod == 5 ||
                            settings.AuthenticationMethod == 7 ) )
                        {
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Warning,
                                "Unable to retrieve 802.1x wireless profile information via WSMAN.",
                                string.Format( "Affected profile: {0}", profile.Name ) );
                        }

                        profilesList.Add(profile);
                    }

                    // ArrayList.ToArray(Type) builds a typed AmtWirelessProfile[], which makes the
                    // direct cast valid.
                    WirelessProfilesCache = (AmtWirelessProfile[])profilesList.ToArray(typeof(AmtWirelessProfile));
                    return WirelessProfilesCache;
                }
                catch (Exception ex)
                {
                    if (ex is WSManException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.GetWirelessProfiles WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((WSManException)ex).WSManFault.Code.Value, ((WSManException)ex).WSManFault.Code.Subcode.Value, ((WSManException)ex).WSManFault.Detail.Text, ((WSManException)ex).WSManFault.Reason.Text));
                    }
                    if (ex is CimException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.GetWirelessProfiles CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((CimException)ex).CimFault.Code.Value, ((CimException)ex).CimFault.Code.Subcode.Value, ((CimException)ex).CimFault.Detail.Text, ((CimException)ex).CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWireless.GetWirelessProfiles", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    WirelessProfilesCache = new AmtWirelessProfile[0];
                    return WirelessProfilesCache;
                }
            }
            else
            {
                // Without WS-Management, the service first lists profile names, and then each name
                // is fetched and converted. A null name list is cached as an empty array.
                AmtCallStatus s = (AmtCallStatus)service.EnumerateWirelessProfiles(out string[] profiles);

                if (profiles == null)
                {
                    WirelessProfilesCache = new AmtWirelessProfile[0];
                    return WirelessProfilesCache;
                }

                ArrayList profileList = new ArrayList();

                foreach (string s2 in profiles)
                {
                    // Costs one extra service call per name; the converting constructor throws if
                    // the returned nested security items are of unexpected types.
                    service.GetWirelessProfile(s2, out ProfileType profile);

                    profileList.Add(new AmtWirelessProfile(profile));
                }

                WirelessProfilesCache = (AmtWirelessProfile[])profileList.ToArray(typeof(AmtWirelessProfile));
                return WirelessProfilesCache;
            }
        }

        /// <summary>
        /// Sends the converted profile, clears only the profile cache so the next
        /// GetWirelessProfiles refetches, and returns the service status unchanged.
        /// </summary>
        public AmtCallStatus UpdateWirelessProfile(AmtWirelessProfile profile)
        {
            AmtCallStatus result = (AmtCallStatus)service.UpdateWirelessProfile(profile.GetProfile());

            WirelessProfilesCache = null;

            return result;
        }

        /// <summary>
        /// The device-side profile is identified only by Name; the argument's other fields are not
        /// used.
        /// </summary>
        public AmtCallStatus RemoveWirelessProfile(AmtWirelessProfile profile)
        {
            AmtCallStatus result = (AmtCallStatus)service.RemoveWirelessProfile(profile.Name);

            WirelessProfilesCache = null;

            return result;
        }

        /// <summary>
        /// Follows the same flow as UpdateWirelessProfile: convert with GetProfile, send, then
        /// clear the cached list whether or not the call succeeded.
        /// </summary>
        public AmtCallStatus AddWirelessProfile(AmtWirelessProfile profile)
        {
            ProfileType p = profile.GetProfile();
            AmtCallStatus result = (AmtCallStatus)service.AddWirelessProfile(p);

            WirelessProfilesCache = null;

            return result;
        }

        /// <summary>
        /// Reports which of 802.11a, b, g and n the port supports. Over WS-Management it reads
        /// SupportedPortTypes; a missing property is thrown as an exception so it follows the
        /// logged failure path, which caches the all-false flags. Otherwise it asks the service for
        /// FeatureType values.
        /// </summary>
        public AmtWirelessCapabilities GetWirelessCapabilities()
        {
            if (WirelessCapabilitiesCache != null) return WirelessCapabilitiesCache;

            AmtWirelessCapabilities c = new AmtWirelessCapabilities();
            c.a = false;
            c.b = false;
            c.g = false;
            c.n = false;

            if (system.WsMan != null)
            {
                try
                {
                    CIM_WiFiPortCapabilities caps = new CIM_WiFiPortCapabilities(system.WsMan);
                    caps.Get();
                    if (!caps.SupportedPortTypesExist)
                        throw new Exception("CIM_WiFiPortCapabilities.SupportedPortTypes does not exist.");
                    ushort[] ports = caps.SupportedPortTypes;
                    foreach (ushort port in ports)
                    {
                        // 70: 802.11a, 71: 802.11b, 72: 802.11g, 73: 802.11n
                        if (port == 70)
                            c.a = true;
                        if (port == 71)
                            c.b = true;
                        if (port == 72)
                            c.g = true;
                        if (port == 73)
                            c.n = true;
                    }
                    WirelessCapabilitiesCache = c;
                    return WirelessCapabilitiesCache;
                }
                catch (Exception ex)
                {
                    if (ex is WSManException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.GetWirelessCapabilities WSMAN error", string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((WSManException)ex).WSManFault.Code.Value, ((WSManException)ex).WSManFault.Code.Subcode.Value, ((WSManException)ex).WSManFault.Detail.Text, ((WSManException)ex).WSManFault.Reason.Text));
                    }
                    if (ex is CimException)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWireless.GetWirelessCapabilities CIM error", string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ((CimException)ex).CimFault.Code.Value, ((CimException)ex).CimFault.Code.Subcode.Value, ((CimException)ex).CimFault.Detail.Text, ((CimException)ex).CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWireless.GetWirelessCapabilities", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    WirelessCapabilitiesCache = c;
                    return c;
                }
            }
            else
            {
                AmtCallStatus s;
                FeatureType[] config;
                try
                {
                    s = (AmtCallStatus)service.GetWirelessCapabilities(out config);
                }
                catch (Exception)
                {
                    WirelessCapabilitiesCache = c;
                    return c;
                }
                // A non-success status returns all-false flags without caching them, so the next
                // call asks the service again. An exception, by contrast, caches those flags.
                if (s != AmtCallStatus.SUCCESS) return c;
                
                // Duplicate entries are harmless because a match only sets a flag; FeatureType
                // values not listed are ignored.
                foreach (FeatureType ft in config)
                {
                    if (ft == FeatureType.Item80211a)
                        c.a = true;
                    if (ft == FeatureType.Item80211b)
                        c.b = true;
                    if (ft == FeatureType.Item80211g)
                        c.g = true;
                    if (ft == FeatureType.Item80211n)
                        c.n = true;
                }

                WirelessCapabilitiesCache = c;
                return WirelessCapabilitiesCache;
            }

        }

        /// <summary>
        /// Joins the supported standards by prefixing each entry with ", " and dropping the first
        /// two characters. With a and g set, the builder holds ", 802.11a, 802.11g", which becomes
        /// "802.11a, 802.11g"; with none set, the result is an empty string.
        /// </summary>
        public string GetWirelessCapabilitiesStr()
        {
            AmtWirelessCapabilities capabilities = GetWirelessCapabilities();

            StringBuilder c = new StringBuilder();

            if (capabilities.a)
                c.Append(", 802.11a");
            if (capabilities.b)
                c.Append(", 802.11b");
            if (capabilities.g)
                c.Append(", 802.11g");
            if (capabilities.n)
                c.Append(", 802.11n");

            // The length is either 0 or at least 9, so this check only separates the empty case
            // from a non-empty list.
            if (c.Length < 2)
            {
                return c.ToString();
            }
            else
            {
                return c.ToString().Substring(2);
            }
        }

        /// <summary>
        /// Reads the active profile name from the service's wireless settings and matches it
        /// against GetWirelessProfiles using string.CompareTo, which is culture-sensitive. Returns
        /// the first profile that matches, which is the same instance held in the profile cache, or
        /// null when none matches.
        /// </summary>
        public AmtWirelessProfile GetActiveProfile()
        {
            if (ActiveProfileCache != null) return ActiveProfileCache;

            AmtCallStatus s = (AmtCallStatus)service.GetWirelessSettings(out WirelessSettingsType wirelessConfiguration);
            AmtWirelessProfile[] profiles = GetWirelessProfiles();

            foreach (AmtWirelessProfile profile in profiles)
            {
                if (profile.Name.CompareTo(wirelessConfiguration.ActiveProfile) == 0)
                {
                    return profile;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads radio state from the service's wireless settings. enabled stays false unless a
        /// successful read says otherwise, and only a SUCCESS result is cached, so failures are
        /// retried on the next call. An exception from the service becomes FAILED_WEB_CALL instead
        /// of propagating.
        /// </summary>
        public AmtCallStatus IsRadioOn(out bool enabled)
        {
            enabled = false;

            if (IsRadioOnCached)
            {
                enabled = IsRadioOnCache;
                return AmtCallStatus.SUCCESS;
            }

            AmtCallStatus s;
            WirelessSettingsType wirelessConfiguration;
            try
            {
                s = (AmtCallStatus)service.GetWirelessSettings(out wirelessConfiguration);
            }
            catch (Exception)
            {
                return AmtCallStatus.FAILED_WEB_CALL;
            }
            if (s == AmtCallStatus.SUCCESS)
            {
                enabled = wirelessConfiguration.RadioOn;
                IsRadioOnCache = wirelessConfiguration.RadioOn;
                IsRadioOnCached = true;
            }

            return s;
        }
    }
}
