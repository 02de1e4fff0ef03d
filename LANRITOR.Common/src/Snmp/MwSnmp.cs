/*
 * Holds the SNMP settings shared across the program: credential classes for community-string and
 * user-based authentication, a credential wrapper that can carry either one, a table of OID
 * strings and timeouts, and trap data separators. MwSnmpCredential stores its options through the
 * abstract base type, so a reader must check the runtime subclass before using community or user
 * fields. SnmpDefines sets SnmpConnectTimeout from application settings in its static constructor.
 * That constructor runs once, before the first static field is used; const members are fixed at
 * compile time and don't trigger it.
 */
using System;
using System.Configuration;
using System.Linq;

namespace LANRITOR.Common.Snmp
{
    /// <summary>
    /// Base for the two option shapes; the protected constructor means only subclasses can be
    /// instantiated, and it carries no fields of its own.
    /// </summary>
    public abstract class SNMPAuthenticationOptions
    {
        protected SNMPAuthenticationOptions()
        {
        }
    }

    public class SNMPAuthenticationOptions12c : SNMPAuthenticationOptions
    {
        public string Community;
    }

    /// <summary>
    /// The two flags and the password and algorithm fields are independent public fields; nothing
    /// here checks that a password is set when its flag is true.
    /// </summary>
    public class SNMPAuthenticationOptions3 : SNMPAuthenticationOptions
    {
        public string Username;
        public bool Authentication;
        public bool Privacy;
        public string AuthenticationPassword;
        public string PrivacyPassword;
        public SnmpAuthenticationAlgorithm AuthenticationAlgorithm;
        public SnmpPrivacyAlgorithm PrivacyAlgorithm;
        public string ContextName;
    }

    public class MwSnmpCredential
    {
        public Guid CredentialGuid { get; set; }
        public SNMPAuthenticationOptions Credential { get; set; }
        public bool IsOverridedCredential { get; set; }
    }

    public static class SnmpDefines
    {
        public const string OID_SYSDESCR = "1.3.6.1.2.1.1.1.0";
        public const string OID_SYSOBJECTID = "1.3.6.1.2.1.1.2.0";
        public const string OID_SYSUPTIME = "1.3.6.1.2.1.1.3.0";
        public const string OID_SYSCONTACT = "1.3.6.1.2.1.1.4.0";
        public const string OID_SYSNAME = "1.3.6.1.2.1.1.5.0";
        public const string OID_SYSLOCATION = "1.3.6.1.2.1.1.6.0";
        public const string OID_SYSSERVICES = "1.3.6.1.2.1.1.7.0";

        public const string OID_INTERFACES = "1.3.6.1.2.1.2";
        public const string OID_IFINDEX = "1.3.6.1.2.1.2.2.1.1";
        public const string OID_IFDESCR = "1.3.6.1.2.1.2.2.1.2";
        public const string OID_IFTYPE = "1.3.6.1.2.1.2.2.1.3";
        public const string OID_IFMTU = "1.3.6.1.2.1.2.2.1.4";
        public const string OID_IFSPEED = "1.3.6.1.2.1.2.2.1.5";
        public const string OID_IFPHYSADDRESS = "1.3.6.1.2.1.2.2.1.6";
        public const string OID_IFOPERSTATUS = "1.3.6.1.2.1.2.2.1.8";

        public const string OID_IPADENTADDR = "1.3.6.1.2.1.4.20.1.1";
        public const string OID_IPADENTIFINDEX = "1.3.6.1.2.1.4.20.1.2";

        /// <summary>
        /// Constants ending in a dot are prefixes: a caller appends an interface index to form a
        /// full instance OID, while the ones ending in .0 are complete scalar instances.
        /// </summary>
        public const string OID_HC_INOCTETS = "1.3.6.1.2.1.31.1.1.1.6.";//1.3.6.1.2.1.31.1.1.1.6.63 64 bit couner
        public const string OID_HC_IFSPEED = "1.3.6.1.2.1.31.1.1.1.15.";//1.3.6.1.2.1.31.1.1.1.15.63 64 bit couner

        public const string OID_INOCTETS = "1.3.6.1.2.1.2.2.1.10.";//1.3.6.1.2.1.2.2.1.10.63 i.e. InOctet.InterfaceId
        public const string OID_OUTOCTETS = "1.3.6.1.2.1.2.2.1.16.";//1.3.6.1.2.1.2.2.1.16.63 i.e. OutOctet.InterfaceId
        public const string OID_HC_OUTOCTETS = "1.3.6.1.2.1.31.1.1.1.10.";//1.3.6.1.2.1.31.1.1.1.10.63 64 bit couner

        /// <summary>
        /// Same column as OID_IFOPERSTATUS but in prefix form, for appending an index.
        /// </summary>
        public const string OID_OPERSTATUS = "1.3.6.1.2.1.2.2.1.8.";

        public const string OID_HRDEVICEDESCRIPTION_1 = "1.3.6.1.2.1.25.3.2.1.3.1";
        public const string OID_HRDEVICEID_1 = "1.3.6.1.2.1.25.3.2.1.4.1";

        // SNMP_router_MIB
        public const string OID_IPFORWARDING = "1.3.6.1.2.1.4.1.0";

        // SNMP_switch_MIB
        public const string OID_DOT1BASENUMPORTS = "1.3.6.1.2.1.17.1.2.0";
        public const string OID_DOT1STPROOTCOST = "1.3.6.1.2.1.17.2.6.0";//root cost from switch to root switch
        public const string OID_DOT1STPROOTPORT = "1.3.6.1.2.1.17.2.7.0";//Port used from switch to root switch in SPT route 

        // SNMP_UPS_MIB
        public const string OID_UPSIDENTMANUFACTURER = "1.3.6.1.2.1.33.1.1.1";//upsIdentManufacturer 

        // SNMP_printer_MIB
        public const string OID_PRTMARKERLIFECOUNT = "1.3.6.1.2.1.43.10.2.1.4.1.1";//Life Count

        // SNMP_LinuxOS_MIB
        public const string OID_ENTPHYSICALSERIALNUM_1 = "1.3.6.1.2.1.47.1.1.1.1.11.1";   //serial number
        public const string SYSOBJECTID_LINUX = "1.3.6.1.4.1.8072.3.2.10";

        public const string SnmpTableIndexColumnName = "SnmpTableIndex";

        /// <summary>
        /// Six of the seven system scalars above; OID_SYSSERVICES is not included.
        /// </summary>
        public static readonly string[] Get_SysInfo_oids = new string[] 
        { 
            OID_SYSDESCR,
            OID_SYSOBJECTID,
            OID_SYSUPTIME,
            OID_SYSCONTACT,
            OID_SYSNAME,
            OID_SYSLOCATION
        };

        public const int SnmpGetTimeout = 5000;
        /// <summary>
        /// Static and writable rather than const so the static constructor can replace the 3000
        /// default from configuration.
        /// </summary>
        public static int SnmpConnectTimeout = 3000;
        public const int SnmpPort = 161;

        public static readonly string[] GetInterfaceOids = new string[]
        {
            OID_IFINDEX,
            OID_IFDESCR,
            OID_IFTYPE,
            OID_IFMTU,
            OID_IFPHYSADDRESS,
            OID_IFOPERSTATUS
        };

        public static readonly string[] GetAdEntAddrOids = new string[]
        {
            OID_IPADENTADDR,
            OID_IPADENTIFINDEX
        };

        /// <summary>
        /// A missing key gives null and TryParse fails, as does text that is not an integer, so the
        /// default 3000 stays; "4500" gives 4500. Any parsed integer, zero or negative included, is
        /// stored as is.
        /// </summary>
        static SnmpDefines()
        {
            int connectTimeout;
            if (Int32.TryParse(ConfigurationManager.AppSettings["SnmpConnectTimeout"], out connectTimeout))
            {
                SnmpConnectTimeout = connectTimeout;
            }
        }
    }

    public class SnmpTrapConstants
    {
        public SnmpTrapConstants()
        {
        }

        /// <summary>
        /// Writable statics, not consts: any assignment changes the separator for the whole
        /// process, so code joining and splitting trap data must see the same value.
        /// </summary>
        public static string TrapVariableBindingDataSeparator = ";&&;";
        public static string TrapDataSeparatorString = ";||;";
    }
}
