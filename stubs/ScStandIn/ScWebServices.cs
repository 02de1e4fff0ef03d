// Stand-in for the SC's SOAP service ScWebServices.asmx beside its WCF services (WcfServices.cs), on
// http://127.0.0.1:<port+1>/scmessaging/ScWebServices.asmx, with the operations the installer calls
// through its WSE client: IsOnLine; ReportOMInstallResult, kept as <dataDir>/OMInstallResult/<OMGuid>.xml
// when each row's reseller domain stands in customers.txt, else refused with the reason;
// PostOMSettings, kept as <dataDir>/OMSettings/<site>.xml for a site that Installer.svc registered
// (<dataDir>/Agents/<site>.txt), else a fault. As under WSE on the SC, every call must carry a
// WS-Security UsernameToken of the installer's account (the one 016's WseSecurityProvider sends):
// password in text or digest form, created within 5 minutes, its nonce not seen before; else a fault.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace ScStandIn
{
    public static class ScWebServices
    {
        const string Ns = "http://www.quaveno.com/managedworkplace/servicecenter/3.0/";
        const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        const string UserName = "MWInstall";
        const string Password = "ScWse-3d7c91f4";
        static readonly HashSet<string> nonces = new HashSet<string>();

        public static void Start(int port)
        {
            HttpListener listener = new HttpListener();
            string address = "http://127.0.0.1:" + (port + 1) + "/scmessaging/ScWebServices.asmx";
            listener.Prefixes.Add("http://*:" + (port + 1) + "/scmessaging/ScWebServices.asmx/");
            listener.Start();
            Console.WriteLine("ScStandIn SOAP service on " + address);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        Serve(context);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        Answer(context, 500, Fault("soap:Server", ex.Message, true));
                    }
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            names.AddNamespace("wsse", Wsse);
            names.AddNamespace("wsu", Wsu);
            names.AddNamespace("sc", Ns);
            XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            Console.WriteLine("SOAP " + call.LocalName);
            string faultCode;
            string error = CheckToken(request.SelectSingleNode("/soap:Envelope/soap:Header/wsse:Security/wsse:UsernameToken", names), names, out faultCode);
            if (error != null)
            {
                Console.WriteLine("SOAP refused: " + error);
                Answer(context, 500, Fault(faultCode, error, false));
                return;
            }
            if (call.NamespaceURI == Ns && call.LocalName == "IsOnLine")
            {
                Answer(context, 200, Response("IsOnLine", "<IsOnLineResult>true</IsOnLineResult>"));
            }
            else if (call.NamespaceURI == Ns && call.LocalName == "ReportOMInstallResult")
            {
                DataSet ds = ReadDataSet(call.SelectSingleNode("sc:ds", names), "ds");
                error = ReportOMInstallResult(ds);
                Answer(context, 200, Response("ReportOMInstallResult", "<ReportOMInstallResultResult>" + (error == null ? "true" : "false") +
                    "</ReportOMInstallResultResult><Error>" + SecurityElement.Escape(error ?? "") + "</Error>"));
            }
            else if (call.NamespaceURI == Ns && call.LocalName == "PostOMSettings")
            {
                Guid site = new Guid(call.SelectSingleNode("sc:siteGuid", names).InnerText);
                if (!File.Exists(Path.Combine(StandInState.SiteDir("Agents"), site + ".txt")))
                {
                    Answer(context, 500, Fault("soap:Client", "Site " + site + " is not registered.", true));
                    return;
                }
                ReadDataSet(call.SelectSingleNode("sc:dsSettings", names), "dsSettings")
                    .WriteXml(Path.Combine(StandInState.SiteDir("OMSettings"), site + ".xml"), XmlWriteMode.WriteSchema);
                Answer(context, 200, Response("PostOMSettings", ""));
            }
            else
            {
                Answer(context, 500, Fault("soap:Client", "Server did not recognize the value of HTTP Header SOAPAction: " + context.Request.Headers["SOAPAction"] + ".", true));
            }
        }

        static string CheckToken(XmlNode token, XmlNamespaceManager names, out string faultCode)
        {
            faultCode = "wsse:InvalidSecurity";
            if (token == null)
            {
                return "Security requirements are not satisfied because the security header is not present in the incoming message.";
            }
            XmlElement password = token.SelectSingleNode("wsse:Password", names) as XmlElement;
            string nonce = token.SelectSingleNode("wsse:Nonce", names)?.InnerText ?? "";
            string created = token.SelectSingleNode("wsu:Created", names)?.InnerText ?? "";
            DateTime createdTime;
            faultCode = "wsse:FailedAuthentication";
            if (password == null || token.SelectSingleNode("wsse:Username", names)?.InnerText != UserName)
            {
                return "The security token could not be authenticated or authorized.";
            }
            string expected = Password;
            if (password.GetAttribute("Type").EndsWith("#PasswordDigest"))
            {
                byte[] nonceBytes;
                try
                {
                    nonceBytes = Convert.FromBase64String(nonce);
                }
                catch (FormatException)
                {
                    nonceBytes = new byte[0];
                }
                using (SHA1 sha = SHA1.Create())
                {
                    expected = Convert.ToBase64String(sha.ComputeHash(nonceBytes.Concat(Encoding.UTF8.GetBytes(created + Password)).ToArray()));
                }
            }
            if (password.InnerText != expected)
            {
                return "The security token could not be authenticated or authorized.";
            }
            faultCode = "wsse:MessageExpired";
            if (!DateTime.TryParse(created, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out createdTime) ||
                Math.Abs((DateTime.UtcNow - createdTime).TotalMinutes) > 5)
            {
                return "The message has expired: the UsernameToken was not created within the last 5 minutes.";
            }
            faultCode = "wsse:InvalidSecurityToken";
            lock (nonces)
            {
                if (nonce.Length > 0 && !nonces.Add(nonce))
                {
                    return "Replay detected: the UsernameToken's nonce was already used.";
                }
            }
            return null;
        }

        static string ReportOMInstallResult(DataSet ds)
        {
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return "The install result holds no row.";
            }
            DataTable table = ds.Tables[0];
            Guid omGuid = Guid.Empty;
            HashSet<string> varDomains = new HashSet<string>(Program.ReadCustomers().Values, StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in table.Rows)
            {
                if (!table.Columns.Contains("OMGuid") || !Guid.TryParse(row["OMGuid"].ToString(), out omGuid))
                {
                    return "OMGuid is missing.";
                }
                string varDomainName = table.Columns.Contains("VarDomainName") ? row["VarDomainName"].ToString() : "";
                if (!varDomains.Contains(varDomainName))
                {
                    return "VarDomainName '" + varDomainName + "' could not be found.";
                }
            }
            ds.WriteXml(Path.Combine(StandInState.SiteDir("OMInstallResult"), omGuid + ".xml"), XmlWriteMode.WriteSchema);
            return null;
        }

        static DataSet ReadDataSet(XmlNode node, string name)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DataSet), new XmlRootAttribute(name) { Namespace = Ns });
            return (DataSet)serializer.Deserialize(new XmlNodeReader(node));
        }

        static string Response(string operation, string content)
        {
            return "<" + operation + "Response xmlns=\"" + Ns + "\">" + content + "</" + operation + "Response>";
        }

        /// <summary>A fault of the body's processing has a detail element; a header's (security) fault has none.</summary>
        static string Fault(string code, string text, bool detail)
        {
            return "<soap:Fault><faultcode xmlns:wsse=\"" + Wsse + "\">" + code + "</faultcode><faultstring>" + SecurityElement.Escape(text) +
                "</faultstring>" + (detail ? "<detail />" : "") + "</soap:Fault>";
        }

        static void Answer(HttpListenerContext context, int status, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                body + "</soap:Body></soap:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
