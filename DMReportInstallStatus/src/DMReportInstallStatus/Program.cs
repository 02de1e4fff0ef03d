/*
 * Reports the outcome of an install step to a web service. Main takes the OM GUID, error code and
 * install status from the command line. Init then fills the remaining static properties: the
 * customer GUID and messaging URL from MWSetting.xml, the VAR domain name from a DMInstaller web
 * call, and LastError from the registry. GenerateReportXML builds a small XML status document from
 * those properties, and Main POSTs it through the proxy chosen by ProxyConfiguration. Each step
 * logs through SetupLog, and any exception ends the run with a Fatal log entry instead of
 * propagating.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Threading.Tasks;
using LANRITOR.Setup;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DMReportInstallStatus
{
    class Program
    {
        /// <summary>
        /// Main's positional arguments 0, 2 and 1 fill OMGuid, InstallStatus and ErrorCode, while
        /// LastError is read from the registry.
        /// </summary>
        static string OMGuid { get; set; }
        static string InstallStatus { get; set; }
        static string ErrorCode { get; set; }
        static string LastError { get; set; }

        // MWSetting values
        static string SCMessagingURL { get; set; }
        /// <summary>
        /// Despite the surrounding markers, this value comes from the JSON returned by the
        /// DMInstaller endpoint, not from MWSetting.xml.
        /// </summary>
        static string VarDomainName { get; set; }
        static string CustomerGuid { get; set; }
        // end MWSetting values

        static string DMInstallStatusServiceURL { get; set; }

        /// 
        /// Input parameter usage explanation
        ///     OMGuid - Can be found under Settings > Management Settings > OM GUID
        ///     ErrorCode - the same as status code defined in onsiteManagerInstaller.wsf. There's no way to obtain this reliably at this point of the deployment
        ///     LastError - optional, return the content of DmExitError under registry path SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install
        ///
        static void Main(string[] args)
        {
            // Every failure below ends in the single catch and is logged as Fatal, and Main still
            // returns without an error code. Examples are fewer than three arguments, a missing
            // MWSetting.xml entry and an unreachable service.
            try
            {
                SetupLog.Info("--- DMReportInstallStatus.exe started.");

                // Arguments are positional: OM GUID, then error code, then install status; any
                // further arguments are ignored.
                OMGuid = args[0];
                ErrorCode = args[1];
                InstallStatus = args[2];

                SetupLog.Info("OMGuid " + OMGuid);
                SetupLog.Info("ErrorCode " + ErrorCode);
                SetupLog.Info("InstallStatus " + InstallStatus);

                // Must run before GenerateReportXML, which reads VarDomainName and LastError, and
                // before the request, which needs DMInstallStatusServiceURL.
                Init(); // init setting

                UTF8Encoding encoding = new UTF8Encoding();
                string postData = GenerateReportXML();
                SetupLog.Info("postData " + postData);

                // The XML is posted as the raw UTF-8 body, and ContentLength is the byte count,
                // which exceeds the character count when values hold non-ASCII text.
                byte[] data = encoding.GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(DMInstallStatusServiceURL);

                // A new ProxyConfiguration probes the locator URL once. The request uses the
                // system default proxy if that probe succeeded, or a null proxy, meaning a direct
                // connection, if it failed.
                ProxyConfiguration pc = new ProxyConfiguration();
                request.Proxy = pc.BuildDefaultWebProxy();

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;

                // The response is awaited, so the post completes before exit and a server-side
                // rejection throws into the catch as well.
                Stream stream = request.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                request.GetResponse().Close();
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("DMReportInstallStatus.exe Exception: " + ex);
            }
        }

        private static void Init()
        {
            // Must come first because it fills SCMessagingURL, which InitDMInstallStatusServiceURL
            // and SetSecurityProtocol both read; a throw here skips the rest of Init.
            RetrieveSCMessagingInfo();
            RetrieveLastErrorFromRegistry();
            InitDMInstallStatusServiceURL();
            SetSecurityProtocol();
        }

        #region retrieve LastError
        private static void RetrieveLastErrorFromRegistry()
        {
            // retrieve info from registry
            string key = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
            // In a 64-bit process this opens the Wow6432Node form of the key, read-only. In a
            // 32-bit process the key is unchanged, so the fallback below reopens the same key.
            RegistryKey RK = Registry.LocalMachine.OpenSubKey((Utils.RegistryRedirectionFor64bitMode(key)), false);
            if (RK == null)
            {
                // Try 32 bit
                RK = Registry.LocalMachine.OpenSubKey(key, false);
            }
            // LastError is never left null: a missing key or value gives an empty string, which
            // GenerateReportXML relies on when it calls LastError.ToString().
            if (RK != null)
            {
                object oVal = RK.GetValue("DmExitError");
                if (oVal != null)
                {
                    LastError = oVal.ToString();
                }
                else
                {
                    LastError = "";
                }
            }
            else
            {
                LastError = "";
            }
            if (RK != null)
            {
                RK.Close();
            }
            SetupLog.Info("LastError from Registry " + LastError);
        }
        #endregion

        #region Retrieve SCMessaging Information from MWSetting.xml
        private static void RetrieveSCMessagingInfo()
        {
            // MWSetting.xml Path
            string xmlFilePath = Path.Combine(GetCurrentDir(), "MWSetting.xml");
            // Load throws if the file is missing or is not well-formed XML, which aborts the whole
            // report through Main's catch.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlFilePath);

            // CustomerGuid is read before the request because the DMInstaller URL ends with it and
            // SendRequest names it in its log message.
            CustomerGuid = GetValue("CustomerGuid", xmlDoc);
            SCMessagingURL = GetValue("SCMessagingURL", xmlDoc);

            // TLS 1.2 is set process-wide before the HttpClient call below; later in Init,
            // SetSecurityProtocol makes its own attempt for the messaging URL.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The whole URL is lowercased, then its scwebservices.asmx segment is replaced. A URL
            // ending in .../sc/ScWebServices.asmx becomes .../sc/DMInstaller/api/DMInstaller/
            // followed by the customer GUID, with the inserted part keeping its mixed case.
            // Path.Combine adds no separator because its first part already ends in a slash.
            var responseJObjectsMessage = GetResponse(SCMessagingURL
                                                      .ToLower()
                                                      .Replace("ScWebServices.asmx".ToLower(), Path.Combine("DMInstaller/api/DMInstaller/", CustomerGuid)));
            // Blocking on the task makes this step synchronous; if both attempts in GetResponse
            // fail, the exception surfaces here wrapped in an AggregateException.
            responseJObjectsMessage.Wait();
            // The body is deserialized, turned back into JSON text and parsed as a JObject, so its
            // top level must be a JSON object; dynamic access then reads its VarDomainName
            // property.
            dynamic jObject = JObject.Parse(Newtonsoft.Json.JsonConvert.DeserializeObject<object>(responseJObjectsMessage.Result).ToString());
            VarDomainName = jObject.VarDomainName;
        }

        /// <summary>
        /// Tries the URL once; on any exception it logs the error and retries a single time with
        /// "http" replaced by "https". An exception from the retry propagates to the caller.
        /// </summary>
        private static async Task<string> GetResponse(string url)
        {
            try
            {
                return await SendRequest(url);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal($"GetResponse exception from {url} - {ex}");
                return await SendRequest(url.Replace("http", "https"));
            }
        }

        /// <summary>
        /// Uses a new HttpClient per call, disposed when the call ends. A non-success response is
        /// logged with its body, singling out the service's message about an unknown CustomerGuid.
        /// EnsureSuccessStatusCode then throws HttpRequestException, and that exception is what
        /// triggers the retry in GetResponse.
        /// </summary>
        private static async Task<string> SendRequest(string url)
        {
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage responseMsg = await client.GetAsync(url);
                if (!responseMsg.IsSuccessStatusCode)
                {
                    string errMsg = await responseMsg.Content.ReadAsStringAsync();
                    if (errMsg.Contains("CustomerGuid could not be found"))
                    {
                        SetupLog.Fatal("CustomerGuid " + CustomerGuid + " could not be found from " + url);
                    }
                    else
                    {
                        SetupLog.Fatal("the DMInstaller end-point could not be reached " + errMsg);
                    }
                }

                responseMsg.EnsureSuccessStatusCode();
                return await responseMsg.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Returns the Value attribute of the first MWSetting/Entry whose Key attribute equals the
        /// key; a missing entry or attribute throws NullReferenceException, because nothing here
        /// checks for null.
        /// </summary>
        private static String GetValue(String key, XmlDocument xmlDoc)
        {
            string sValue = string.Empty;
            String strXPath = @"//MWSetting/Entry[@Key='" + key + @"']";
            sValue = xmlDoc.SelectSingleNode(strXPath).Attributes.GetNamedItem("Value").Value;
            return sValue;
        }
        #endregion

        #region Generate DMInstallStatusService Request URL
        /// <summary>
        /// Cuts SCMessagingURL at the last case-insensitive occurrence of scwebservices.asmx, trims
        /// trailing slashes and appends the page name, keeping the original case. For example,
        /// .../sc/ScWebServices.asmx gives .../sc/DMInstallStatusService.aspx. If the segment is
        /// absent, LastIndexOf returns -1 and Substring throws.
        /// </summary>
        private static void InitDMInstallStatusServiceURL()
        {
            DMInstallStatusServiceURL = SCMessagingURL
                .Substring(0, SCMessagingURL.LastIndexOf("scwebservices.asmx", SCMessagingURL.Length, StringComparison.OrdinalIgnoreCase));

            DMInstallStatusServiceURL = DMInstallStatusServiceURL.TrimEnd('/');
            DMInstallStatusServiceURL += "/DMInstallStatusService.aspx";
            SetupLog.Info("DMInstallStatusServiceURL " + DMInstallStatusServiceURL);
        }
        #endregion

        #region set security protocol
        /// <summary>
        /// Failure is never fatal: a false result or an exception is only logged as a warning, and
        /// the post in Main goes ahead with whatever ServicePointManager.SecurityProtocol holds.
        /// </summary>
        private static void SetSecurityProtocol()
        {
            try
            {
                // LANRITOR.Common.WebTools requires .Net framework version 4.5 or higher,             
                // .NET 3.5 doesn't have SecurityProtocolType.Tls12 enum to set security protocol
                LANRITOR.Common.WebTools webTool = new LANRITOR.Common.WebTools();
                var isSuccess = webTool.TrySetSecurityProtocolForScMessaging(new Uri(SCMessagingURL), SecurityProtocolType.Tls12);
                if (!isSuccess)
                {
                    SetupLog.Warn(string.Format("SetSecurityProtocol(). Unable to set the security protocol {0}. Error: {1}", SecurityProtocolType.Tls12, webTool.ErrorMessage));
                    SetupLog.Warn(string.Format("SetSecurityProtocol(). System default security protocol \"{0}\" will be used.", ServicePointManager.SecurityProtocol));
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn(string.Format("SetSecurityProtocol(). The default TLS version {0} will be used. Exception: {1}", ServicePointManager.SecurityProtocol, ex.ToString()));
            }
        }
        #endregion

        #region Generate Report CML
        /// <summary>
        /// Produces one status root with one add element per value, in this order, such as
        /// &lt;status&gt;&lt;add name="OMGuid" value="..." /&gt;...&lt;/status&gt;. The result has
        /// no XML declaration.
        /// </summary>
        private static string GenerateReportXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement status = xmlDoc.CreateElement("status");
            xmlDoc.AppendChild(status);

            AddElementEntry(xmlDoc, "OMGuid", OMGuid.ToString());
            AddElementEntry(xmlDoc, "VarDomainName", VarDomainName);
            AddElementEntry(xmlDoc, "ErrorCode", ErrorCode.ToString());
            AddElementEntry(xmlDoc, "LastError", LastError.ToString());
            AddElementEntry(xmlDoc, "InstallStatus", InstallStatus.ToString());

            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Appends to xmlDoc.FirstChild, which must already be the status root; GenerateReportXML
        /// appends that root before any entry.
        /// </summary>
        private static void AddElementEntry(XmlDocument xmlDoc, string name, string value)
        {
            XmlElement common = xmlDoc.CreateElement("add");

            XmlAttribute commonattr = xmlDoc.CreateAttribute("name");
            commonattr.Value = name;
            common.Attributes.Append(commonattr);

            XmlAttribute commonattrvalue = xmlDoc.CreateAttribute("value");
            commonattrvalue.Value = value;
            common.Attributes.Append(commonattrvalue);

            xmlDoc.FirstChild.AppendChild(common);
        }
        #endregion

        /// <summary>
        /// This is the executable's folder, not the working directory, so MWSetting.xml must sit
        /// beside the executable.
        /// </summary>
        private static string GetCurrentDir()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

    }

    #region ProxyConfiguration
    public class ProxyConfiguration
    {
        /// <summary>
        /// Each read calls GetSCLocatorURL again, re-reading configuration and the environment
        /// variable.
        /// </summary>
        public string TEST_SERVER_URL
        {
            get
            {
                return LANRITOR.Common.SCLocatorHelper.GetSCLocatorURL();
            }
        }

        private bool m_enableProxy;
        public bool EnableProxy
        {
            get { return m_enableProxy; }
            set { m_enableProxy = value; }
        }

        /// <summary>
        /// This flag, not a null cachedProxy, records whether probing has happened, because null is
        /// a valid cached result meaning no proxy.
        /// </summary>
        private bool hasCachedProxyBeenBuilt;
        private IWebProxy cachedProxy;


        #region Constructor
        public ProxyConfiguration()
        {
            hasCachedProxyBeenBuilt = false;
            this.EnableProxy = false;
        }
        #endregion


        #region BuildDefaultWebProxy
        /// 
        /// Build a web proxy object with internal caching
        /// 
        /// A web proxy object for required web proxy
        public IWebProxy BuildDefaultWebProxy()
        {
            // Only the first call on an instance probes; later calls return the cached choice.
            if (!hasCachedProxyBeenBuilt)
            {

                // Probes with the system default proxy; if the locator answers, that proxy is the
                // one cached and returned.
                IWebProxy proxyCandidate = WebRequest.DefaultWebProxy;

                try
                {
                    WebRequest request = WebRequest.Create(TEST_SERVER_URL);
                    request.Proxy = proxyCandidate;

                    //Make request to the URL
                    WebResponse response = request.GetResponse();
                    response.Close();

                    //Cache the result if we get here
                    this.cachedProxy = proxyCandidate;

                    //Explicitly log fact we are using proxy
                    if (proxyCandidate != null)
                    {
                        // GetProxy returns the destination itself when the destination bypasses
                        // the proxy, so only a different URI is logged as proxy use.
                        Uri proxyUri = proxyCandidate.GetProxy(new Uri(TEST_SERVER_URL));

                        Uri testServerUri = new Uri(TEST_SERVER_URL);
                        if (proxyUri != testServerUri)
                        {
                            SetupLog.Info(string.Format("DMReportInstallStatus - Using proxy {0} for HTTP/HTTPS communications.", proxyUri));
                        }

                    }

                }
                catch (Exception ex)
                {
                    //Cache the location to avoid exceptions for the next call
                    this.cachedProxy = null;
                    SetupLog.Fatal(string.Format("DMReportInstallStatus - Error reaching {0} with error {1}. No working proxy detected.", TEST_SERVER_URL, ex.ToString()));

                    // This direct attempt only adds a log entry on failure; the cached result
                    // stays null either way.
                    try
                    {
                        WebRequest.Create(TEST_SERVER_URL).GetResponse().Close();
                    }
                    catch (Exception ex2)
                    {
                        SetupLog.Fatal(string.Format("DMReportInstallStatus - Error reaching {0} directly with error {1}.", TEST_SERVER_URL, ex2.ToString()));
                        //NO "else" here because we don't want to know whether direct connection worked
                    }

                }

                // Set after both branches, so a failed probe is not repeated by later calls on
                // this instance.
                hasCachedProxyBeenBuilt = true;
            }

            return this.cachedProxy;
        }
        #endregion
    }
    #endregion

    #region Utils
    public class Utils
    {
        #region RegistryRedirectionFor64bitMode
        /// 
        /// Redirect the key if the app is runing in 64 bit mode
        /// 
        /// A source key containing the Software/* prefix
        /// A processed key
        /// 
        /// An OM valid key will be
        ///     "Software\Level Platforms\Managed Workplace"
        /// HKEY_LOCAL_MACHINE\" & Utils.RegistryRedirectionFor64bitMode("Software\Level Platforms\Managed Workplace") should be called to get the key
        /// 
        public static string RegistryRedirectionFor64bitMode(string strKey)
        {
            // IntPtr.Size is 8 only in a 64-bit process. There, a key starting with SOFTWARE\ in
            // any case, and not already containing Wow6432Node, is rewritten. For example,
            // Software\Level Platforms\Managed Workplace becomes SOFTWARE\Wow6432Node\Level
            // Platforms\Managed Workplace. Other keys, and every key in a 32-bit process, are
            // returned unchanged.
            if (IntPtr.Size == 8)
            {
                //If 64bit process, then use 32bit versions
                string sKeyToCheck = @"SOFTWARE\";
                if ((strKey.ToUpper().IndexOf(sKeyToCheck) == 0) && (strKey.ToUpper().IndexOf("WOW6432NODE") < 0))
                {
                    strKey = sKeyToCheck + @"Wow6432Node\" + strKey.Substring(sKeyToCheck.Length);
                }
            }
            return strKey;
        }
        #endregion
    }
    #endregion
}
