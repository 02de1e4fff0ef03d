// Stand-in for the CDN that holds the installer's packages, beside the SC's messaging services:
// GET http://127.0.0.1:<port+1>/scmessaging/cdn/<path> answers the file <dataDir>/Cdn/<path>, 404
// when there is none. The installer (014 Cdn/CdnPackageProvider.cs) reads the manifest
// cdn/<SC version>/<package>.json ({"PackageName", "PackageURL", "PackageHash": base64 MD5}) and
// downloads the package it names.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace ScStandIn
{
    public static class Cdn
    {
        public static void Start(int port, string dataDir)
        {
            string root = Path.Combine(dataDir, "Cdn");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + (port + 1) + "/scmessaging/cdn/");
            listener.Start();
            Console.WriteLine("ScStandIn CDN on http://127.0.0.1:" + (port + 1) + "/scmessaging/cdn/ from " + root);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                    string file = Path.Combine(root, path.Substring(path.IndexOf("/cdn/", StringComparison.OrdinalIgnoreCase) + 5));
                    Console.WriteLine(context.Request.HttpMethod + " " + path);
                    try
                    {
                        if (context.Request.HttpMethod == "GET" && File.Exists(file))
                        {
                            byte[] data = File.ReadAllBytes(file);
                            context.Response.ContentLength64 = data.Length;
                            context.Response.OutputStream.Write(data, 0, data.Length);
                        }
                        else
                        {
                            context.Response.StatusCode = 404;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        context.Response.StatusCode = 500;
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
