// Stand-in for the central service (SC), which cannot be had here: a small HTTP server on
// 127.0.0.1 that serves the SC endpoints the programs of this project call, from the data it is
// given and sent. It is not the SC. Usage:
//   ScStandIn.exe <port> <dataDir>
// <dataDir>/customers.txt holds one "CustomerGuid=VarDomainName" a line; what the programs post is
// kept under <dataDir>. The SC locator belongs to the licence service, which always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace ScStandIn
{
    public static class Program
    {
        static string dataDir;

        public static int Main(string[] args)
        {
            int port = int.Parse(args[0]);
            dataDir = args[1];
            Directory.CreateDirectory(dataDir);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            WcfServices.Start(port, dataDir);
            ScWebServices.Start(port);
            TicketManagement.Start(port, dataDir);
            RemoteBridgeService.Start(port);
            Cdn.Start(port, dataDir);
            Console.WriteLine("ScStandIn listening on http://127.0.0.1:" + port + "/");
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
                    Answer(context, 500, "text/plain", ex.Message);
                }
            }
        }

        static void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string method = context.Request.HttpMethod;
            Console.WriteLine(method + " " + path);
            const string dmInstaller = "/DMInstaller/api/DMInstaller/";
            int at = path.IndexOf(dmInstaller, StringComparison.OrdinalIgnoreCase);

            if (path.IndexOf("/LicenseService/", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Answer(context, 403, "text/plain", "Refused.");
            }
            else if (at >= 0 && method == "GET")
            {
                string customerGuid = path.Substring(at + dmInstaller.Length).Trim('/');
                string varDomainName;
                if (ReadCustomers().TryGetValue(customerGuid, out varDomainName))
                {
                    Answer(context, 200, "application/json",
                        "{\"CustomerGuid\":\"" + customerGuid + "\",\"VarDomainName\":\"" + varDomainName + "\"}");
                }
                else
                {
                    Answer(context, 404, "text/plain", "CustomerGuid could not be found");
                }
            }
            else if (path.EndsWith("/DMInstallStatusService.aspx", StringComparison.OrdinalIgnoreCase) && method == "POST")
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(body);
                XmlNode omGuid = doc.SelectSingleNode("/status/add[@name='OMGuid']/@value");
                if (omGuid == null || omGuid.Value.Length == 0)
                {
                    Answer(context, 400, "text/plain", "OMGuid is missing.");
                    return;
                }
                string dir = Path.Combine(dataDir, "DMInstallStatus");
                Directory.CreateDirectory(dir);
                // The program does not wait for the answer.
                using (MemoryStream content = new MemoryStream())
                {
                    doc.Save(content);
                    StandInState.KeepWhole(Path.Combine(dir, Path.GetFileName(omGuid.Value) + ".xml"), content.ToArray());
                }
                Answer(context, 200, "text/plain", "OK");
            }
            else
            {
                Answer(context, 404, "text/plain", "Not found.");
            }
        }

        internal static Dictionary<string, string> ReadCustomers()
        {
            Dictionary<string, string> customers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string file = Path.Combine(dataDir, "customers.txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        customers[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return customers;
        }

        static void Answer(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
