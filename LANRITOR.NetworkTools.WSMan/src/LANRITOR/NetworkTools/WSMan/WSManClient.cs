/*
 * Wraps a WS-Management automation COM object to query one remote host by IP address. The
 * constructor creates that COM object, builds connection options and opens a single session, and
 * every later call shares it. The public operations are enumerate, get, class-metadata enumerate
 * and get, identify, invoke and put. Each builds a resource locator from the caller's URI parts,
 * sends it over the shared session, parses each XML reply into an XDocument and releases the
 * locator in a finally block. COM and access-denied failures do not throw: they become a uint
 * return code, which is also stored in WSManErrorCode and WSManErrorMessage and reset at the start
 * of each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Linq;
using System.Net;
using System.Xml;
using System.Runtime.InteropServices;
using LANRITOR.Security;
using log4net;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Holds three COM references: the automation object, the session and the connection options.
    /// They are created in the constructor and released together by Dispose or Close. Every
    /// operation after construction goes through the one session field, so all calls run against
    /// the same host and credentials.
    /// </summary>
    public class WSManClient : IDisposable
    {
        #region Constants

        public const string Dialect_WQL = @"http://schemas.microsoft.com/wbem/wsman/1/WQL";
        public const string Dialect_Selector = @"http://schemas.microsoft.com/wbem/wsman/1/wsman/SelectorFilter";
        public const string Dialect_Association = @"http://schemas.dmtf.org/wbem/wsman/1/cimbinding/AssociationFilter";
        public const string WMI_PREFIX = @"http://schemas.microsoft.com/wbem/wsman/1/wmi";
        public const string WINRM_PREFIX = @"http://schemas.microsoft.com/wbem/wsman/1";
        public const string DTMF_PREFIX = @"http://schemas.dmtf.org/wbem/wscim/1";
        public const string CIM_PREFIX = @"http://schemas.dmtf.org/wbem/cim-xml/2/";

        public const string CIM_SCHEMA = @"http://schemas.dmtf.org/wbem/cim-xml/2/cim-schema/2/*?__cimnamespace={0}";

        #endregion
        #region Properties 

        /// <summary>
        /// Set to DefaultSessionTimeout by the constructor and freely writable afterwards.
        /// </summary>
        public long SessionTimeout {get; set;}
        public long BatchItems {get; set;}
        /// <summary>
        /// Caps how many parsed records the private Enumerate loop keeps before it stops reading.
        /// With the default of 10000, the loop breaks right after the 10000th successfully parsed
        /// item. A value of zero or less stops after the first parsed item, because count is
        /// already 1 when it is compared.
        /// </summary>
        public long MaxRecords {get; set;}

        #endregion
        #region Member Variables
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// HRESULT reported whenever an UnauthorizedAccessException is caught, since that exception
        /// carries no COM error code of its own to copy.
        /// </summary>
        private const uint E_ACCESSDENIED = 0x80070005;

        /// <summary>
        /// Starting values copied into the public properties by the constructor.
        /// </summary>
        private long DefaultSessionTimeout = 30000; // ms
        private long DefaultBatchItems = 5000;    // number of data items to enumeration
        private long DefaultMaxRecords = 10000;     // safety catch value. we wont enumerate/allocate records > than this number

        private System.Net.IPAddress ipAddress = System.Net.IPAddress.None;
        private string hostName = string.Empty;
        /// <summary>
        /// Created once in the constructor and used to build every session, connection-options
        /// object and resource locator; set to null by Dispose.
        /// </summary>
        private WSManAutomation.IWSManEx3 wsman = null;
        private WSManAutomation.IWSManSession session = null;
        private WSManAutomation.IWSManConnectionOptions options = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Last error from the most recent public operation. Every public operation clears it to
        /// null-free values (0 and "") on entry, so it never carries over an error from an earlier
        /// call.
        /// </summary>
        public string WSManErrorMessage { get; private set; } = null;
        public uint WSManErrorCode { get; private set; } = 0;

        #endregion
        #region CTOR

        /// <summary>
        /// The authentication argument must not be null, because Equals is called on it. It is
        /// compared case-sensitively against "Kerberos", "Basic" and "Negotiate". An empty or null
        /// userName opens an unauthenticated session whatever the authentication value, unless it
        /// is exactly "Kerberos", which is rejected first.
        /// </summary>
        public WSManClient(System.Net.IPAddress ipAddress, string authentication, string userName, string password)
        {
            SessionTimeout = DefaultSessionTimeout;
            BatchItems = DefaultBatchItems;
            MaxRecords = DefaultMaxRecords;

            // Instantiates the automation object from its COM class id. This must happen before
            // CreateSession, which uses the wsman field to build both the options and the session.
            Type type = Type.GetTypeFromCLSID(new Guid("BCED617B-EC03-420B-8508-977DC7A686BD"));
            wsman = (WSManAutomation.IWSManEx3)Activator.CreateInstance(type);

            this.ipAddress = ipAddress;

            // Rejected because the session is opened by IP address only. The check comes after the
            // COM object is created, so an exception here leaves that object for the finalizer
            // path.
            if (authentication.Equals("Kerberos") == true)
            {
                throw new ArgumentException("Kerberos authenication is not supported unless host name provided");
            }

            // CreateSession returns null, rather than throwing, when opening the session raises a
            // COM or access-denied error. A constructed client can therefore hold a null session.
            session = CreateSession(authentication, userName, password);
            WSManErrorCode = 0;
            WSManErrorMessage = "";

            if (logger.IsDebugEnabled == true)
            {
                logger.DebugFormat("WSManClient: ipAddress({0}) autentication({1}) userName({2}) batchItems({3}) timeout({4})",
                                    ipAddress, authentication, userName, session.BatchItems, session.Timeout);
            }
        }
        /// <summary>
        /// Finalizer path: Dispose(false) releases nothing, because COM references are only
        /// released when disposing is true.
        /// </summary>
        ~WSManClient()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Close();
        }
        #endregion
        #region Destructor
        /// <summary>
        /// Releases options, then session, then the automation object, nulling each field.
        /// IsDisposed is set only inside the disposing branch, so a second Close is a no-op while
        /// the finalizer call changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing == true)
                {
                    if (options != null)
                    {
                        Marshal.ReleaseComObject(options);
                        options = null;
                    }
                    if (session != null)
                    {
                        Marshal.ReleaseComObject(session);
                        session = null;
                    }
                    if (wsman != null)
                    {
                        Marshal.ReleaseComObject(wsman);
                        wsman = null;
                    }
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Dispose and Close are equivalent: both release the COM objects and suppress the
        /// finalizer so it never runs afterwards.
        /// </summary>
        public void Close()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Private methods


        /// <summary>
        /// The options are built first and stored in the options field, even for the
        /// unauthenticated branch, which does not pass them. This keeps Dispose responsible for
        /// releasing them. The flag value passed to CreateSession is chosen from the authentication
        /// string, and credential-based modes add the username/password flag.
        /// </summary>
        private WSManAutomation.IWSManSession CreateSession(string authentication, string userName, string password)
        {
            WSManAutomation.IWSManSession mySession = null;

            try
            {
                options = CreateSessionOptions(authentication, userName, password);

                // An empty user name always selects the no-authentication flag and passes null
                // options, ignoring the authentication string.
                if (string.IsNullOrEmpty(userName) == true)
                {
                    // Sesion without agent credentials
                    mySession = wsman.CreateSession(ipAddress.ToString(), (int)WSManAutomation._WSManSessionFlags.WSManFlagUseNoAuthentication, null);
                }
                else
                {
                    // Session with agent credentials (non-kerberos)
                    if (authentication.Equals("Kerberos") == true)
                    {
                        mySession = wsman.CreateSession(ipAddress.ToString(), (int)(WSManAutomation._WSManSessionFlags.WSManFlagUseKerberos), options);
                    }
                    else if (authentication.Equals("Basic") == true)
                    {
                        mySession = wsman.CreateSession(ipAddress.ToString(), (int)(WSManAutomation._WSManSessionFlags.WSManFlagUseBasic |
                            WSManAutomation._WSManSessionFlags.WSManFlagCredUsernamePassword), options);
                    }
                    else if (authentication.Equals("Negotiate") == true)
                    {
                        mySession = wsman.CreateSession(ipAddress.ToString(), (int)(WSManAutomation._WSManSessionFlags.WSManFlagUseNegotiate |
                            WSManAutomation._WSManSessionFlags.WSManFlagCredUsernamePassword), options);
                    }
                    else
                    {
                        // An unknown scheme with a user name raises ArgumentException. It is not a
                        // COM or access exception, so the generic catch below logs it and rethrows
                        // it to the constructor.
                        logger.ErrorFormat("ctor: {0} authenication not supported", authentication);
                        throw new ArgumentException(string.Format("ctor: {0} authenication not supported", authentication));
                    }
                }
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                logger.DebugFormat("InitializeSession: ipaddress({0}) errorcode(0x{1:X}) message({2})", ipAddress, e.ErrorCode, e.Message);
                // mySession is still null whenever CreateSession itself threw, so this extra error
                // detail is logged only if the exception came after assignment.
                if (mySession != null)
                {
                    logger.DebugFormat("InitializeSession: Error({0})", mySession.Error);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                logger.DebugFormat("InitializeSession: ipaddress({0}) errorcode(0x{1:X}) message({2})", ipAddress, E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                // another error code encountered
                logger.DebugFormat("InitializeSession: message({0})", e.Message);
                throw;
            }
            // Null when a COM or access-denied exception was caught; all other exceptions have
            // already propagated.
            return (mySession);
        }

        /// <summary>
        /// Every exception is logged and swallowed here, so the result can be null or a partly
        /// configured options object. The caller does not check for null before storing it.
        /// </summary>
        private WSManAutomation.IWSManConnectionOptions CreateSessionOptions(string authentication, string userName, string password)
        {
            WSManAutomation.IWSManConnectionOptions myOptions = null;

            try
            {
                myOptions = wsman.CreateConnectionOptions();

                // Credentials are copied only for Basic or Negotiate with a non-empty user name.
                // Kerberos and unknown schemes get options without a user name or password.
                if ((string.IsNullOrEmpty(userName) == false) && (authentication.Equals("Kerberos") == false))
                {
                    if ((authentication.Equals("Basic") == true) || (authentication.Equals("Negotiate") == true))
                    {
                        myOptions.UserName = userName;
                        myOptions.Password = password;
                    }
                }
            }
            catch (COMException e)
            {
                logger.ErrorFormat("CreateSessionOptions: ipAddress({0}) autentication({1}), errorcode(0x{2:x}) message({3})", ipAddress, authentication, e.ErrorCode, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                logger.ErrorFormat("CreateSessionOptions: ipAddress({0}) authentication({1}) message({2})", ipAddress, authentication, e.Message);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("CreateSessionOptions: ipAddress({0}) autentication({1}) message({2})", ipAddress, authentication, e.Message);
            }

            return (myOptions);
        }

        #endregion
        #region Wmi Methods

        /// <summary>
        /// Builds the URI as "{schema}/{nameSpace}/{wmiObject}" and delegates to the private
        /// Enumerate, which does the reading and caps the result count. It returns 0 on success or
        /// the COM/access HRESULT. Records parsed before a mid-stream failure stay in results,
        /// because the private method fills the list it hands back.
        /// </summary>
        public uint Enumerate(string schema, string nameSpace, string wmiObject, out List<XDocument> results, string filter = null, string dialect = null)
        {
            WSManAutomation.IWSManResourceLocator resourceLocator = null;
            uint returnCode = 0;

            // Assigned before any early return so the out list is never null, even when the
            // request is refused by the filter check below.
            results = new List<XDocument>();

            WSManErrorCode = 0;
            WSManErrorMessage = "";

            // A filter is accepted only together with a dialect and the wildcard object "*". For
            // example, filter "SELECT * FROM Win32_Service" with Dialect_WQL and wmiObject "*"
            // proceeds, but the same filter with wmiObject "Win32_Service" returns 0 with an empty
            // list and no request sent.
            if ((string.IsNullOrEmpty(filter) == false) && ((string.IsNullOrEmpty(dialect) == true) || (wmiObject.Equals("*") == false)))
            {
                return returnCode;
            }

            try
            {
                // create a resource locator details
                resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}/{2}", schema, nameSpace, wmiObject));

                // errors are encountered when enumerating with remote endpoints 
                // so we will not use data transfer optimization
                if (string.IsNullOrEmpty(filter) == false)
                {
                    // Both branches request whole objects with WSManFlagReturnObject. The only
                    // difference is whether the filter and dialect are forwarded or null is sent.
                    returnCode = Enumerate(out results, resourceLocator, WSManAutomation._WSManEnumFlags.WSManFlagReturnObject, filter, dialect);
                }
                else
                {
                    returnCode = Enumerate(out results, resourceLocator, WSManAutomation._WSManEnumFlags.WSManFlagReturnObject, null, null);
                }
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                // The same HRESULT is both returned and kept in WSManErrorCode, so callers can use
                // either.
                returnCode = (uint)e.ErrorCode;
                logger.DebugFormat(" Enumerate: errorcode(0x{0:X}) message({1})", e.ErrorCode, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat(" Enumerate: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Enumerate: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat("Enumerate: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (Exception e)
            {
                logger.DebugFormat("Enumerate: message({0})", e.Message);
                throw;
            }
            finally
            {
                if (resourceLocator != null)
                {
                    // The locator is released here even though the private Enumerate also used it,
                    // because that method only releases its own enumerator.
                    Marshal.ReleaseComObject(resourceLocator);
                    resourceLocator = null;
                }
            }
            return (returnCode);
        }

        /// <summary>
        /// Fetches class definitions from the CIM schema endpoint with subclasses included. When
        /// className has an entry in CIMParents, the request is narrowed with a ClassName selector
        /// naming the mapped CIM parent. Otherwise no selector is added and the whole namespace is
        /// enumerated. MaxRecords does not apply to this loop.
        /// </summary>
        public uint MetaDataEnumerate(string className, out List<XDocument> xdocs,
            bool includeQualifiers = false, string wmiNamespace = "root/cimv2")
        {
            WSManAutomation.IWSManResourceLocator resourceLocator = null;
            uint returnCode = 0;
            bool parentMapping = false;

            xdocs = new List<XDocument>();

            WSManErrorCode = 0;
            WSManErrorMessage = "";

            Stopwatch timer = null;
            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                if (string.IsNullOrEmpty(wmiNamespace) == true)
                {
                    wmiNamespace = "root/cimv2";
                }

                // Explicit null or empty namespaces fall back to root/cimv2, just as the default
                // parameter does, before the URI is formatted from CIM_SCHEMA.
                resourceLocator = wsman.CreateResourceLocator(string.Format(CIM_SCHEMA, wmiNamespace));

                if (includeQualifiers == true)
                {
                    // The third argument is passed as 1 for both options, alongside the true
                    // value.
                    resourceLocator.AddOption("IncludeQualifiers", true, 1);
                }

                resourceLocator.AddOption("IncludeSubclasses", true, 1);

                // not all classes map to CIM; but most parents do. this will isolate result set to class and subclasses (not all subclasses are mapped to CIM)             
                if(CIMParents.ContainsKey(className))
                {
                    // The selector names the parent, not className itself. For example,
                    // "Win32_Processor" becomes ClassName=CIM_Processor, so the result set is
                    // whatever the endpoint returns for that parent and its subclasses. Lookup is
                    // case-sensitive, so "win32_processor" gets no selector.
                    resourceLocator.AddSelector("ClassName", CIMParents[className]);
                    parentMapping = true;
                }

                // Get class definitions and subclasses
                WSManAutomation.IWSManEnumerator wsEnumerator = session.Enumerate(resourceLocator, "", "", 0);

                // Reads every item until the stream ends. An item whose XML fails to parse is
                // logged and dropped, and the loop continues.
                while (wsEnumerator.AtEndOfStream == false)
                {
                    string rawXmlData = null;

                    try
                    {
                        rawXmlData = wsEnumerator.ReadItem();
                        XDocument xdoc = XDocument.Parse(rawXmlData);
                        xdocs.Add(xdoc);
                    }
                    catch (XmlException e1)
                    {
                        // one bad record will not preclude us from evaluating other records
                        logger.ErrorFormat("Enumerate: Xml exception was encountered when parsing an element. " + Environment.NewLine +
                            "resourceUri({0})class({1})" + Environment.NewLine +
                            "raw data({2})" + Environment.NewLine +
                            "Discarding record", resourceLocator.resourceUri,  className, rawXmlData);
                    }
                }
                // The enumerator is released on the success path only, after the loop finishes.
                Marshal.ReleaseComObject(wsEnumerator);
                returnCode = 0;
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;
                returnCode = (uint)e.ErrorCode;

                logger.DebugFormat("MetaDataEnumerate: errorcode(0x{0:X}) message({1})", e.ErrorCode, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat(" Enumerate: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("MetaDataEnumerate: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat("MetaDataEnumerate: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (Exception e)
            {
                logger.DebugFormat("MetaDataEnumerate: message({0})", e.Message);
                throw;
            }
            finally
            {
                // Timing is measured only when debug logging was on at entry. The count logged is
                // however many documents were parsed before completion or failure.
                if (timer != null)
                {
                    timer.Stop();
                    logger.DebugFormat("MetaDataEnumerate: completed in {0} milliseconds, Address({1}) className({2}) IsMapped({3}) count({4})", 
                        timer.ElapsedMilliseconds, ipAddress.ToString(), className, parentMapping, xdocs.Count );
                }
                if (resourceLocator != null)
                {
                    Marshal.ReleaseComObject(resourceLocator);
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Fetches a single class definition by putting className directly in the ClassName
        /// selector, with no CIMParents mapping. It returns 0 with xdoc set on success, or an
        /// HRESULT with xdoc null on a COM or access failure.
        /// </summary>
        public uint MetaDataGet(string className, out XDocument xdoc, 
            bool includeQualifiers = false, string wmiNamespace = "root/cimv2")
        {
            WSManAutomation.IWSManResourceLocator resourceLocator = null;
            uint returnCode = 0;
            xdoc = null;

            WSManErrorCode = 0;
            WSManErrorMessage = "";

            Stopwatch timer = null;
            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                if (string.IsNullOrEmpty(wmiNamespace) == true)
                {
                    wmiNamespace = "root/cimv2";
                }

                resourceLocator = wsman.CreateResourceLocator(string.Format(CIM_SCHEMA, wmiNamespace));

                if (includeQualifiers == true)
                {
                    resourceLocator.AddOption("IncludeQualifiers", true, 1);
                }

                // Get all class definitions and subclasses will include all 
                resourceLocator.AddSelector("ClassName", className);

                // A flags value of 0 is passed, so this is a plain get of one resource.
                string rawXmlData = session.Get(resourceLocator, 0);

                try
                {
                    xdoc = XDocument.Parse(rawXmlData);
                }
                catch (XmlException e1)
                {
                    // an unparsable reply is reported to the caller
                    logger.ErrorFormat("GET: Xml exception was encountered when parsing an element. " + Environment.NewLine +
                        "resourceUri({0})class({1})" + Environment.NewLine +
                        "raw data({2})" + Environment.NewLine +
                        "Discarding record", resourceLocator.resourceUri, className, rawXmlData);
                    // A parse error is not caught by the COM or access handlers below. It reaches
                    // the generic handler, which logs it again and rethrows it to the caller.
                    throw;
                }
                returnCode = 0;
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;
                returnCode = (uint)e.ErrorCode;

                logger.DebugFormat("MetaDataGet: errorcode(0x{0:X}) message({1})", e.ErrorCode, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat(" GET: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("MetaDataGet: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
                if (resourceLocator != null)
                {
                    logger.DebugFormat("MetaDataGet: resourceUri({0}) errorcode(0x{1:X})", resourceLocator.resourceUri, resourceLocator.Error);
                }
            }
            catch (Exception e)
            {
                logger.DebugFormat("MetaDataGet: message({0})", e.Message);
                throw;
            }
            finally
            {
                if (timer != null)
                {
                    timer.Stop();
                    logger.DebugFormat("MetaDataGet: completed in {0} milliseconds, Address({1}) className({2}))",
                        timer.ElapsedMilliseconds, ipAddress.ToString(), className);
                }
                if (resourceLocator != null)
                {
                    Marshal.ReleaseComObject(resourceLocator);
                }
            }

            return returnCode;
        }

        #region CIM mappings
        // not all classes are mapped to CIM; but most parents do. this will isolate result set to class and subclasses (not all subclasses are mapped to CIM) 
        private static Dictionary<string, string> CIMParents = new Dictionary<string, string>()
        {
            {   "Win32_Bios", "CIM_BIOSElement"},
            {   "Win32_BaseBoard", "CIM_Card"},
            {   "Win32_CDROMDrive", "CIM_CDROMDrive" },
            {   "Win32_ComputerSystem", "CIM_UnitaryComputerSystem"},
            {   "Win32_DesktopMonitor", "CIM_DesktopMonitor"},
            {   "Win32_DiskDrive", "CIM_DiskDrive"},
            {   "Win32_Environment", "CIM_SystemResource"},
            {   "Win32_LogicalDisk", "CIM_LogicalDisk"},
            {   "Win32_MemoryArray", "CIM_StorageExtent"},
            {   "Win32_MemoryDevice", "CIM_StorageExtent"},
            {   "Win32_MotherBoardDevice", "CIM_LogicalDevice"},
            {   "Win32_NetworkAdapter", "CIM_NetworkAdapter"},
            {   "Win32_NetworkAdapterConfiguration", "CIM_Setting" },
            {   "Win32_OperatingSystem", "CIM_OperatingSystem"},
            {   "Win32_PhysicalMemoryArray", "CIM_PhysicalPackage"},
            {   "Win32_PhysicalMemory", "CIM_PhysicalMemory"},
            {   "Win32_Processor", "CIM_Processor"},
            {   "Win32_Printer", "CIM_Printer"},
            {   "Win32_QuickFixEngineering", "CIM_LogicalElement"},
            {   "Win32_ScheduledJob", "CIM_Job"},
            {   "Win32_Service", "CIM_Service"},
            {   "Win32_Share", "CIM_LogicalElement"},
            {   "Win32_StartupCommand", "CIM_Setting"},
            {   "Win32_SoundDevice", "CIM_LogicalDevice"},
            {   "Win32_SystemEnclosure", "CIM_Chassis"},
            {   "Win32_VideoController", "CIM_PCVideoController"},
            {   "Win32_PerfFormattedData", "CIM_StatisticalInformation"}
        };
        #endregion

        /// <summary>
        /// Shared reading loop for the public Enumerate. It opens an enumerator on the shared
        /// session, parses each item and stops at end of stream or once MaxRecords parsed items are
        /// held. The results list is created before any work, so a COM or access failure part way
        /// through still hands back the records already parsed.
        /// </summary>
        private uint Enumerate(out List<XDocument> results, WSManAutomation.IWSManResourceLocator resourceLocator, WSManAutomation._WSManEnumFlags flags, string filter = null, string dialect = null)
        {
            uint returnCode = 0;
            int count = 0;
            results = new List<XDocument>();
            WSManAutomation.IWSManEnumerator wsEnumerator = null;

            Stopwatch timer = null;
            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                // The flags enum is cast to int for the COM call. Filter and dialect may be null
                // when no filtering is wanted.
                wsEnumerator = session.Enumerate(resourceLocator, filter, dialect, (int)flags);

                while (wsEnumerator.AtEndOfStream == false)
                {
                    string rawXmlData = null;

                    try
                    {
                        // rawXmlData is declared per iteration so the error log below shows the
                        // exact text that failed to parse, or null if ReadItem itself threw.
                        rawXmlData = wsEnumerator.ReadItem();
                        XDocument xdoc = XDocument.Parse(rawXmlData);
                        results.Add(xdoc);
                        count++;

                        // Only successfully parsed items are counted, so discarded records do not
                        // use up the MaxRecords budget.
                        if (count >= MaxRecords)
                        {
                            logger.InfoFormat("Enumerate: Reached the requested maximum number of records {0} ipaddress({1}) resource({2}) filter({3})",
                                MaxRecords, ipAddress, resourceLocator.ToString(), filter);
                            break;
                        }
                    }
                    catch (XmlException e1)
                    {
                        // one bad record will not preclude us from evaluating other records
                        logger.ErrorFormat("Enumerate: Xml exception was encountered when parsing an element. " + Environment.NewLine +
                            "resourceUri({0})" + Environment.NewLine +
                            "filter({1})" + Environment.NewLine +
                            "raw data({2})" + Environment.NewLine +
                            "Discarding record", resourceLocator.resourceUri,  filter, rawXmlData);
                    }
                }
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                // wsEnumerator is null here if opening the enumeration failed; otherwise its own
                // Error value is logged as well.
                returnCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                logger.DebugFormat(" Enumerate: resourceUri({0}) filter({1}) errorcode(0x{2:X}) message({3})",
                    resourceLocator.resourceUri, (filter != null ? filter : "null"), e.ErrorCode, e.Message);
                if (wsEnumerator != null)
                {
                    logger.DebugFormat(" Enumerate: resourceUri({0}) errorcode({1:X})", resourceLocator.resourceUri, wsEnumerator.Error);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat(" Enumerate: resourceUri({0}) filter({1}) errorcode(0x{2:X}) message({3})",
                    resourceLocator.resourceUri, (filter != null ? filter : "null"), E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                logger.DebugFormat("Enumerate: message({0})", e.Message);
                throw;
            }
            finally
            {
                // The timer exists only if debug logging was on at entry, and logging is checked
                // again so nothing is written if it was turned off meanwhile.
                if ((timer != null) && (logger.IsDebugEnabled == true))
                {
                    timer.Stop();

                    logger.DebugFormat("Enumerate: completed in {0} milliseconds, Address({1}) count({2}) filter({3})",
                        timer.ElapsedMilliseconds, ipAddress.ToString(), count, (filter != null ? filter : "null"));
                }
                if (wsEnumerator != null)
                {
                    Marshal.ReleaseComObject(wsEnumerator);
                    wsEnumerator = null;
                }
            }

            return returnCode;
        }


        /// <summary>
        /// Convenience overload for at most one selector. A null or empty selectorName sends no
        /// selector at all, and selectorValue is then ignored.
        /// </summary>
        public uint Get(string schema, string nameSpace, string wmiObject, out XDocument xdoc, string selectorName = null,
             string selectorValue = null, string fragmentPath = null)
        {
            Dictionary<string, string> selectorSet = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(selectorName) == false)
            {
                selectorSet.Add(selectorName, selectorValue);
            }
            return (Get(schema, nameSpace, wmiObject, out xdoc, selectorSet, fragmentPath));
        }

        public uint Get(string schema, string nameSpace, string wmiObject, out XDocument getResults, 
            Dictionary<string, string> selectorSet,  string fragmentPath = null)
        {
            uint returnCode = 0;
            Stopwatch timer = null;
            getResults = null;
            WSManErrorCode = 0;
            WSManErrorMessage = "";
            WSManAutomation.IWSManResourceLocator resourceLocator = null;

            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                // create a resource locator details
                if (string.IsNullOrEmpty(nameSpace) == false)
                {
                    resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}/{2}", schema, nameSpace, wmiObject));
                }
                else
                {
                    resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}", schema, wmiObject));
                }

                foreach (KeyValuePair<string, string> kvp in selectorSet)
                {
                    resourceLocator.AddSelector(kvp.Key, kvp.Value);
                }

                // Only null skips this; an empty string is still assigned as the fragment path.
                if(fragmentPath != null)
                {
                    resourceLocator.FragmentPath = fragmentPath;
                }

                // A flags value of 0 is passed. The raw reply must be well-formed XML, or
                // XDocument.Parse throws.
                string getResultsRaw = session.Get(resourceLocator, 0);
                getResults = XDocument.Parse(getResultsRaw);
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                returnCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                logger.DebugFormat(" Get: errorcode({0:X}) message({1})", e.ErrorCode, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Get: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                logger.DebugFormat("Get: message({0})", e.Message);
                throw;
            }
            finally
            {
                if ((timer != null) && (logger.IsDebugEnabled == true))
                {
                    timer.Stop();

                    logger.DebugFormat("Get: completed in {0} milliseconds, Address({1}) resource({2})",
                        timer.ElapsedMilliseconds, ipAddress.ToString(), resourceLocator);
                }
                if (resourceLocator != null)
                {
                    Marshal.ReleaseComObject(resourceLocator);
                    resourceLocator = null;
                }
            }
            return (returnCode);
        }

        /// <summary>
        /// This operation obtains identification information from a management endpoint.
        /// </summary>
        public uint Identify(bool NoAuthentication, out XDocument identResults)
        {
            // With NoAuthentication, a temporary unauthenticated session to the same address is
            // opened and released in finally. Otherwise the shared authenticated session is used
            // and left open. Returns 0 with the parsed identify reply, or an HRESULT with
            // identResults null.
            uint returnCode = 0;
            WSManAutomation.IWSManSession sessionIdentify = null;
            Stopwatch timer = null;
            identResults = null;
            WSManErrorCode = 0;
            WSManErrorMessage = "";

            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                if (NoAuthentication == true)
                {
                    sessionIdentify = wsman.CreateSession(ipAddress.ToString(), (int)WSManAutomation._WSManSessionFlags.WSManFlagUseNoAuthentication, null);
                }
                else
                {
                    // The shared session is borrowed, not owned, which is why finally releases
                    // sessionIdentify only in the NoAuthentication case.
                    sessionIdentify = session;
                }

                string identResultsRaw = sessionIdentify.Identify(0);
                identResults = XDocument.Parse(identResultsRaw);
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                returnCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Identify: Address({0}) errorcode({1}) message({2})", ipAddress.ToString(), e.ErrorCode, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Identify: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                logger.DebugFormat("Identify: Address({0}) message(0x{1:X})", ipAddress.ToString(), e.Message);
                throw;
            }
            finally
            {
                // Releasing only the temporary session keeps the shared session alive for later
                // calls.
                if (NoAuthentication == true)
                {
                    if (sessionIdentify != null)
                    {
                        Marshal.ReleaseComObject(sessionIdentify);
                    }
                }
                if (logger.IsDebugEnabled == true)
                {
                    timer.Stop();
                    logger.DebugFormat("Identify: completed in {0} milliseconds, Address({1})", timer.ElapsedMilliseconds, ipAddress.ToString());
                }
            }

            return (returnCode);
        }


        /// <summary>
        /// Single-selector convenience overload: a null or empty selectorName sends no selector.
        /// Unlike Get, selectorName and selectorValue have no defaults here.
        /// </summary>
        public uint Invoke(string schema, string nameSpace, string wmiObject, out XDocument invokeResult, string selectorName,
            string selectorValue, string actionUri, string parametersXml = null)
        {
            Dictionary<string, string> selectorSet = new Dictionary<string, string>();

            if(string.IsNullOrEmpty(selectorName) == false)
            {
                selectorSet.Add(selectorName, selectorValue);
            }
            return (Invoke(schema, nameSpace, wmiObject, out invokeResult, selectorSet, actionUri, parametersXml));
        }

        /// <summary>
        /// The locator is always built as "{schema}/{nameSpace}/{wmiObject}", with no
        /// empty-namespace shortcut, and all selectors are added. The action is sent only when both
        /// actionUri and parametersXml are non-empty; otherwise the method returns 0 with xdoc null
        /// and nothing is sent. The finally block still releases the locator on that early return.
        /// </summary>
        public uint Invoke(string schema, string nameSpace, string wmiObject, out XDocument xdoc, 
            Dictionary<string, string> selectorSet, string actionUri, string parametersXml)
        {
            uint returnCode = 0;
            xdoc = null;
    
            WSManErrorCode = 0;
            WSManErrorMessage = "";

            WSManAutomation.IWSManResourceLocator resourceLocator = null;

            Stopwatch timer = null;

            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                // create a resource locator details
                resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}/{2}", schema, nameSpace, wmiObject));
                
                foreach (KeyValuePair<string, string> kvp in selectorSet)
                {
                    resourceLocator.AddSelector(kvp.Key, kvp.Value);
                }
                
                // Because this check comes after the selectors are added, an early return still
                // goes through finally, which stops the timer and releases the locator.
                if((string.IsNullOrEmpty(parametersXml) == true) || (string.IsNullOrEmpty(actionUri) == true))
                {
                    return returnCode;
                }

                string invokeResultsRaw = session.Invoke(actionUri, resourceLocator, parametersXml, 0);
                xdoc = XDocument.Parse(invokeResultsRaw);
            }
            catch (COMException e)
            {
                // if credentials are wrong => COMException is thrown with ErrorCode = E_ACCESSDENIED
                WSManErrorCode = (uint)e.ErrorCode;
                returnCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Invoke: errorcode(0x{0:X}) message({1})", e.ErrorCode, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                // if credentials are wrong => UnauthorizedAccessException is thrown
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Invoke: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                // Any exception other than COM or access-denied is recorded in WSManErrorMessage
                // and not rethrown. The return code stays 0 and xdoc may be null, so a zero result
                // alone does not prove the action succeeded.
                logger.DebugFormat("Invoke: message({0})", e.Message);
                WSManErrorMessage = e.Message;
                // no error propagation
            }
            finally
            {
                if (logger.IsDebugEnabled == true)
                {
                    timer.Stop();
                    logger.DebugFormat("Invoke: completed in {0} milliseconds, Address({1}) resource({2})",
                        timer.ElapsedMilliseconds, ipAddress.ToString(), (resourceLocator != null ? resourceLocator.resourceUri : "null"));
                }
                if (resourceLocator != null)
                {
                    Marshal.ReleaseComObject(resourceLocator);
                    resourceLocator = null;
                }
            }
            return (returnCode);
        }


        /// <summary>
        /// Sends parametersXml as the new resource representation to the URI built like Get's,
        /// without selectors. It returns 0 with the parsed reply, or an HRESULT with xdoc null on a
        /// COM or access failure. Any other exception, including a reply that is not valid XML, is
        /// rethrown.
        /// </summary>
        public uint Put(string schema, string nameSpace, string wmiObject, out XDocument xdoc, string parametersXml)
        {
            uint returnCode = 0;
            xdoc = null;
            Stopwatch timer = null;
            WSManErrorCode = 0;
            WSManErrorMessage = "";
            WSManAutomation.IWSManResourceLocator resourceLocator = null;

            if (logger.IsDebugEnabled == true)
            {
                timer = new Stopwatch();
                timer.Start();
            }

            try
            {
                // create a resource locator details
                if (string.IsNullOrEmpty(nameSpace) == false)
                {
                    resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}/{2}", schema, nameSpace, wmiObject));
                }
                else
                {
                    resourceLocator = wsman.CreateResourceLocator(string.Format("{0}/{1}", schema, wmiObject));
                }

                // A flags value of 0 is passed, and the reply text is parsed as the updated
                // resource.
                string putResultsRaw = session.Put(resourceLocator, parametersXml, 0);
                xdoc = XDocument.Parse(putResultsRaw);
            }
            catch (COMException e)
            {
                WSManErrorCode = (uint)e.ErrorCode;
                returnCode = (uint)e.ErrorCode;
                WSManErrorMessage = e.Message;

                logger.DebugFormat(" Put: errorcode({0:X}) message({1})", e.ErrorCode, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                WSManErrorCode = E_ACCESSDENIED;
                returnCode = E_ACCESSDENIED;
                WSManErrorMessage = e.Message;

                logger.DebugFormat("Put: errorcode(0x{0:X}) message({1})", E_ACCESSDENIED, e.Message);
            }
            catch (Exception e)
            {
                logger.DebugFormat("Put: message({0})", e.Message);
                throw;
            }
            finally
            {
                if ((timer != null) && (logger.IsDebugEnabled == true))
                {
                    timer.Stop();
                    logger.DebugFormat("Put: completed in {0} milliseconds, Address({1}) resource({2})",
                        timer.ElapsedMilliseconds, ipAddress.ToString(), resourceLocator);
                }
                if (resourceLocator != null)
                {
                    Marshal.ReleaseComObject(resourceLocator);
                    resourceLocator = null;
                }
            }

            return returnCode;
        }

        #endregion //Wmi Methods
    }

}
