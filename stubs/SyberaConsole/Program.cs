// Stand-in for the SYBERA antivirus console, an outside server that cannot be had here: a small
// HTTP server on 127.0.0.1 that answers the REST calls of 010's SyberaProvider (accounts, settings
// policies, devices, installer URL, device status and shields, virus chest) from what it is sent.
// It is not the console. Usage:
//   SyberaConsole.exe <port> [<stateFile>]
// The console's API sits at http://127.0.0.1:<port>/ (the AvmUrl setting). Devices appear on the
// console when an AV agent reports in; here the agent's report is the call
//   PUT /agent/accounts/{account}/devices/{agentUuid}
//   {"name":..,"status":{..SyberaStatus..},"shields":[{feature,..}],"virusChest":[{id,fileName,..}]}
// With a state file, everything is kept there between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyberaConsole
{
    public class State
    {
        public List<JObject> Accounts = new List<JObject>();   // {id,name,origin}
        public List<JObject> Settings = new List<JObject>();   // {id,name,sybera_account_id,items}
        public List<JObject> Devices = new List<JObject>();    // {id,name,status,uuid,agentId,agentUuid,setting,tasks,account,report}
    }

    public static class Program
    {
        static State state = new State();
        static string stateFile;
        static string baseUrl;

        public static int Main(string[] args)
        {
            int port = int.Parse(args[0]);
            stateFile = args.Length > 1 ? args[1] : null;
            if (stateFile != null && File.Exists(stateFile))
                state = JsonConvert.DeserializeObject<State>(File.ReadAllText(stateFile));
            baseUrl = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("SyberaConsole listening on " + baseUrl);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int code = 200;
                object answer;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (state)
                    {
                        answer = Serve(context.Request.HttpMethod, context.Request.Url, body, ref code);
                        if (stateFile != null && context.Request.HttpMethod != "GET")
                            File.WriteAllText(stateFile, JsonConvert.SerializeObject(state));
                    }
                }
                catch (Exception ex)
                {
                    code = 400;
                    answer = new { error = ex.Message };
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : JsonConvert.SerializeObject(answer));
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static object NotFound(ref int code, string what)
        {
            code = 404;
            return new { error = what + " not found" };
        }

        static object Serve(string method, Uri url, string body, ref int code)
        {
            string[] p = url.AbsolutePath.Trim('/').Split('/');
            var query = HttpUtility.ParseQueryString(url.Query);
            JToken sent = string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body);
            string route = method + " " + string.Join("/", p.Select((s, i) => i % 2 == 1 ? "*" : s));

            if (route == "POST accounts")
            {
                var account = new JObject { ["id"] = NewId(), ["name"] = sent["name"], ["origin"] = sent["origin"] };
                state.Accounts.Add(account);
                // Each new account gets one policy, which the client takes as its default.
                state.Settings.Add(new JObject { ["id"] = NewId(), ["name"] = "Default", ["sybera_account_id"] = account["id"], ["items"] = new JArray() });
                return new { id = account["id"] };
            }
            if (method == "PUT" && p.Length == 5 && p[0] == "agent" && p[1] == "accounts" && p[3] == "devices")
                return AgentReport(p[2], p[4], (JObject)sent);

            if (p[0] == "accounts")
            {
                string accountId = p[1];
                if (!state.Accounts.Any(a => (string)a["id"] == accountId))
                    return NotFound(ref code, "account " + accountId);
                switch (route)
                {
                    case "GET accounts/*/settings":
                        return state.Settings.Where(s => (string)s["sybera_account_id"] == accountId)
                            .Select(s => new { id = s["id"], name = s["name"], sybera_account_id = s["sybera_account_id"] });
                    case "POST accounts/*/settings":
                        var setting = new JObject { ["id"] = NewId(), ["name"] = sent["name"], ["sybera_account_id"] = accountId, ["items"] = sent["items"] ?? new JArray() };
                        state.Settings.Add(setting);
                        return new { id = setting["id"], name = setting["name"], sybera_account_id = accountId };
                    case "GET accounts/*/devices":
                        return state.Devices.Where(d => (string)d["account"] == accountId).Select(DeviceItem);
                    case "GET accounts/*/installer":
                        return Installer(accountId, query, ref code);
                }
                JObject device = p.Length > 3 ? FindDevice(accountId, p[3]) : null;
                if (device == null)
                    return NotFound(ref code, "device");
                JObject report = (JObject)device["report"];
                switch (route)
                {
                    case "PUT accounts/*/devices/*":
                        device["status"] = sent["status"];
                        return null;
                    case "DELETE accounts/*/devices/*":
                        state.Devices.Remove(device);
                        return null;
                    case "GET accounts/*/devices/*/status":
                        JObject status = (JObject)(report["status"] ?? new JObject()).DeepClone();
                        status["deviceId"] = device["agentUuid"];
                        return status;
                    case "GET accounts/*/devices/*/shields":
                        return new JObject { ["deviceId"] = device["agentUuid"], ["shieldStatuses"] = new JObject { ["shieldStatuses"] = report["shields"] ?? new JArray() } };
                    case "GET accounts/*/devices/*/virus-chest":
                        var items = ((JArray)(report["virusChest"] ?? new JArray())).ToList();
                        int limit = int.Parse(query["limit"] ?? "1000"), page = int.Parse(query["page"] ?? "1");
                        var pageItems = items.Skip((page - 1) * limit).Take(limit).ToList();
                        return new { realTotal = items.Count, availableTotal = items.Count(i => (string)i["status"] == "ACTIVE"), count = pageItems.Count, items = pageItems };
                    case "PUT accounts/*/devices/*/virus-chest/*":
                        // .../virus-chest/delete|restore: marks the items for the agent; no itemIds means all.
                        string mark = p[5] == "delete" ? "DELETE_REQ" : p[5] == "restore" ? "RESTORE_REQ" : null;
                        if (mark == null)
                            break;
                        var ids = sent?["itemIds"]?.Select(t => (string)t).ToList();
                        foreach (JObject item in (JArray)(report["virusChest"] ?? new JArray()))
                            if (ids == null || ids.Contains((string)item["id"]))
                            {
                                item["status"] = mark;
                                item["statusChangedTime"] = DateTime.UtcNow.ToString("o");
                            }
                        return null;
                }
                return NotFound(ref code, route);
            }

            if (p[0] == "settings" && p.Length >= 2)
            {
                JObject setting = state.Settings.FirstOrDefault(s => (string)s["id"] == p[1]);
                if (setting == null)
                    return NotFound(ref code, "setting " + p[1]);
                switch (route)
                {
                    case "GET settings/*":
                        return new JObject { ["id"] = setting["id"], ["name"] = setting["name"], ["items"] = setting["items"] };
                    case "PUT settings/*":
                        setting["items"] = sent;
                        return null;
                    case "DELETE settings/*":
                        state.Settings.Remove(setting);
                        return null;
                    case "POST settings/*/assign":
                    case "POST settings/*/unassign":
                        bool assign = p[2] == "assign";
                        var assigned = new List<string>();
                        foreach (string d in sent["devices"].Select(t => (string)t))
                        {
                            JObject device = FindDevice((string)setting["sybera_account_id"], d);
                            if (device == null)
                                continue;
                            device["setting"] = assign ? setting["id"] : null;
                            assigned.Add(d);
                        }
                        return new { devices = assigned, type = sent["type"] };
                }
            }
            return NotFound(ref code, route);
        }

        static object AgentReport(string accountId, string agentUuid, JObject report)
        {
            JObject device = FindDevice(accountId, agentUuid);
            if (device == null)
            {
                device = new JObject { ["id"] = NewId(), ["uuid"] = agentUuid, ["agentId"] = NewId(), ["agentUuid"] = agentUuid, ["status"] = "ENABLED", ["tasks"] = new JArray(), ["account"] = accountId };
                state.Devices.Add(device);
            }
            device["name"] = report["name"];
            device["report"] = report;
            return DeviceItem(device);
        }

        static object Installer(string accountId, System.Collections.Specialized.NameValueCollection query, ref int code)
        {
            string settingId = query["settingId"];
            if (settingId != null && !state.Settings.Any(s => (string)s["id"] == settingId && (string)s["sybera_account_id"] == accountId))
                return NotFound(ref code, "setting " + settingId);
            string file = query["brand"] + "-" + query["platform"] + "-" + query["installerType"] + "." + (query["packageType"] ?? "EXE").ToLower();
            return new
            {
                url = baseUrl + "installers/" + accountId + "/" + file,
                config = query["configuration"],
                publicKey = (string)null,
                license = (string)null,
                iniFile = "[Setup]\r\naccount=" + accountId + "\r\nsetting=" + settingId + "\r\nsilent=" + query["silent"] + "\r\nfeatures=" + query["features"] + "\r\n"
            };
        }

        static JObject FindDevice(string accountId, string id)
        {
            return state.Devices.FirstOrDefault(d => (string)d["account"] == accountId &&
                ((string)d["id"] == id || (string)d["uuid"] == id || (string)d["agentUuid"] == id));
        }

        static JObject DeviceItem(JObject d)
        {
            return new JObject { ["id"] = d["id"], ["name"] = d["name"], ["status"] = d["status"], ["uuid"] = d["uuid"], ["agentId"] = d["agentId"], ["agentUuid"] = d["agentUuid"], ["setting"] = d["setting"], ["tasks"] = d["tasks"] };
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
