// Stand-in for the update server (MWUS), which cannot be had here: a small HTTP server on 127.0.0.1
// that answers the REST calls of 004's MWUS client that the service's patch and ASM modules make,
// from the data file it is given. It is not the update server. Usage:
//   UpdateServer.exe <port> <dataFile>
// The API sits at http://127.0.0.1:<port>/ (MWConfig MwusUrl). The data file is the tenant's data as
// JSON: {"Classifications":[..],"Categories":[..],"Devices":[..],"DeviceEvents":[..]}, items in the
// form of 004's PatchClassificationTransfer, PatchCategoryTransfer, PatchDevice and PatchDeviceEvent;
// it is read at each request.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:" + int.Parse(args[0]) + "/", dataFile = args[1];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("UpdateServer listening on " + url);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int code = 200;
                JToken answer;
                try
                {
                    answer = context.Request.HttpMethod == "GET" ? Serve(JObject.Parse(File.ReadAllText(dataFile)), context.Request.Url.AbsolutePath.TrimEnd('/')) : null;
                    if (answer == null)
                        code = 404;
                }
                catch (Exception ex)
                {
                    code = 500;
                    answer = new JObject { ["Message"] = ex.Message };
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + code);
                byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToString(Formatting.None));
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static JToken Serve(JObject data, string path)
        {
            switch (path)
            {
                case "/api/v1/admin/metadata/classifications":
                    return data["Classifications"] ?? new JArray();
                case "/api/v1/admin/metadata/categories":
                    return data["Categories"] ?? new JArray();
                case "/api/v1/devices/all":
                    return data["Devices"] ?? new JArray();
                case "/api/v1/patchstatus/deviceevents":
                    // the events and the anchor the client asks from next time: the latest change it was given
                    JArray events = (JArray)data["DeviceEvents"] ?? new JArray();
                    DateTime anchor = events.Select(e => (DateTime)e["LastChangeTime"]).DefaultIfEmpty(DateTime.UtcNow).Max();
                    return new JObject { ["Anchor"] = anchor, ["Values"] = events };
                default:
                    return null;
            }
        }
    }
}
