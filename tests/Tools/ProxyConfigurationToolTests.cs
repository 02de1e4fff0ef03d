using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using IXTADOR.Common.Encryption;
using Xunit;

namespace LANRITOR.Tests.Tools
{
    /// <summary>Keeps the tests that type and click on the shared Xvfb screen from running beside others.</summary>
    [CollectionDefinition("Screen", DisableParallelization = true)]
    public class ScreenCollection { }

    /// <summary>
    /// MWProxyConfigurationTool under Xvfb, driven with xdotool. The settings live in a Mono registry
    /// store of the test; the connection test's SC locator URL points at an HttpListener on 127.0.0.1 that,
    /// as the licence service's stand-in, refuses every request (403): the tool logs the failed test and stores.
    /// The password's encryption needs the installed machine's MwRsaKey container (MachineKeyContainer).
    /// </summary>
    [Collection("Screen")]
    public class ProxyConfigurationToolTests : IDisposable
    {
        readonly string dir = ProgramRunner.NewDir();
        readonly HttpListener peer = new HttpListener();
        readonly List<string> requests = new List<string>();
        readonly Dictionary<string, string> env = new Dictionary<string, string>();
        readonly MachineKeyContainer machineKey = new MachineKeyContainer();
        readonly List<Process> running = new List<Process>();
        readonly int peerPort;
        string exe;

        string Values
        {
            get
            {
                return Path.Combine(dir, "registry", "LocalMachine", "software", IntPtr.Size == 8 ? "wow6432node" : "",
                    "level platforms", "managed workplace", "values.xml");
            }
        }

        public ProxyConfigurationToolTests()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            peerPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            peer.Prefixes.Add("http://127.0.0.1:" + peerPort + "/");
            peer.Start();
            peer.BeginGetContext(Answer, null);

            // The program's own copy with its config, plus the SC locator URL setting; the rest loads from the test folder.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            exe = Path.Combine(dir, "MWProxyConfigurationTool.exe");
            File.Copy(Path.Combine(bin, "MWProxyConfigurationTool.exe"), exe);
            var config = XDocument.Load(exe.Replace(dir, bin) + ".config");
            config.Root.AddFirst(new XElement("appSettings", new XElement("add",
                new XAttribute("key", "SCLocatorURL"), new XAttribute("value", "http://127.0.0.1:" + peerPort + "/ScLocator"))));
            config.Save(exe + ".config");
            env["MONO_PATH"] = bin;
            env["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry");
        }

        public void Dispose()
        {
            foreach (Process p in running)
                if (!p.HasExited) p.Kill();
            peer.Close();
            machineKey.Dispose();
        }

        void Answer(IAsyncResult ar)
        {
            try
            {
                var context = peer.EndGetContext(ar);
                lock (requests) requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                context.Response.StatusCode = 403;
                context.Response.Close();
                peer.BeginGetContext(Answer, null);
            }
            catch (Exception) { } // the listener closed
        }

        string Stored(string name)
        {
            XElement value = XElement.Load(Values).Elements("value").SingleOrDefault(v => (string)v.Attribute("name") == name);
            return value == null ? null : value.Value;
        }

        void Store(params string[] nameValues)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Values));
            var values = new XElement("values");
            for (int i = 0; i < nameValues.Length; i += 2)
                values.Add(new XElement("value", new XAttribute("name", nameValues[i]), new XAttribute("type", "string"), nameValues[i + 1]));
            values.Save(Values);
        }

        static string Xdotool(string args)
        {
            var psi = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Thread.Sleep(300);
                return output.Trim();
            }
        }

        /// <summary>The titles of all windows on the screen: Mono names each control's window after its text.</summary>
        static string Titles()
        {
            return Xdotool("search --name \"\" getwindowname %@");
        }

        // Starts the program and waits for its form (the group box bears the same title, but is no larger than 400 wide).
        Process Start(out string form)
        {
            var p = ToolRunner.Start(exe, env, "");
            running.Add(p);
            form = null;
            for (int i = 0; i < 60 && form == null && !p.HasExited; i++, Thread.Sleep(500))
                form = Xdotool("search --onlyvisible --name \"^Proxy Server Settings$\"").Split('\n')
                    .FirstOrDefault(w => w != "" && Xdotool("getwindowgeometry " + w).Contains("420x327"));
            return p;
        }

        // The program's exit code; one still on the screen after 30 s is ended.
        int Finish(Process p, out string output)
        {
            if (!p.WaitForExit(30000))
                p.Kill();
            running.Remove(p);
            return ToolRunner.Finish(p, out output);
        }

        static void Click(string form, int x, int y)
        {
            Xdotool("mousemove --window " + form + " " + x + " " + y + " click 1");
        }

        [Fact]
        public void ValidProxy_IsTestedAgainstThePeer_AndStoredWithThePasswordEncrypted()
        {
            Store("UseProxyServer", "false");
            string form, output;
            var p = Start(out form);
            Assert.NotNull(form);
            Click(form, 34, 64);
            Click(form, 170, 118);
            foreach (string field in new[] { "127.0.0.1", peerPort.ToString(), "ops@site", "secret", "secret" })
            {
                Xdotool("type --delay 30 " + field);
                Xdotool("key Tab");
            }
            Click(form, 270, 300);

            Assert.Equal(0, Finish(p, out output));
            lock (requests) Assert.Equal(new[] { "GET /ScLocator" }, requests);
            Assert.Equal("true", Stored("UseProxyServer"));
            Assert.Equal("http://127.0.0.1", Stored("ProxyServer"));
            Assert.Equal(peerPort.ToString(), Stored("ProxyServerPort"));
            Assert.Equal("ops@site", Stored("ProxyServerUsername"));
            Assert.Equal("Basic", Stored("AuthenticationType"));
            Assert.DoesNotContain("secret", Stored("ProxyServerPassword"));
            Assert.Equal("secret", EncryptionUtil.AsymmetricDecryptString(Stored("ProxyServerPassword"), true, true));
        }

        [Fact]
        public void EmptyAddressAndBadPort_AreRefusedWithTheirMessages_AndNoProxyLeaves()
        {
            string form, output;
            var p = Start(out form);
            Assert.NotNull(form);
            Click(form, 34, 64);
            Click(form, 170, 144);
            Xdotool("type --delay 30 80a");
            Click(form, 270, 300);

            Xdotool("mousemove --window " + form + " 397 120"); // the error marks right of the address and the port
            Assert.Contains("Proxy Server Address is a required field", Titles());
            Xdotool("mousemove --window " + form + " 208 146");
            Assert.Contains("Port should be a number", Titles());
            Assert.False(p.HasExited);

            Click(form, 34, 40); // "Do not use a proxy server": nothing was stored, so OK just closes
            Click(form, 270, 300);
            Assert.Equal(0, Finish(p, out output));
            Assert.Empty(requests);
            Assert.False(File.Exists(Values));
        }

        [Fact]
        public void StoredProxy_IsShownAndStoredAgain_AndNoProxyTurnsItOffAfterTheWarning()
        {
            Store("UseProxyServer", "true", "ProxyServer", "http://127.0.0.1", "ProxyServerPort", "3128", "ProxyServerUsername", "ops@site",
                "ProxyServerPassword", EncryptionUtil.AsymmetricEncryptString("secret", true, true), "AuthenticationType", "Digest");
            string form, output;
            var p = Start(out form); // OK as shown: the stored proxy is tested and stored again, with the empty password of the screen
            Assert.NotNull(form);
            Click(form, 270, 300);
            Assert.Equal(0, Finish(p, out output));
            lock (requests) Assert.Equal(new[] { "GET /ScLocator" }, requests);
            Assert.Equal("3128", Stored("ProxyServerPort"));
            Assert.Equal("Digest", Stored("AuthenticationType"));
            Assert.Equal("", EncryptionUtil.AsymmetricDecryptString(Stored("ProxyServerPassword"), true, true));

            p = Start(out form);
            Assert.NotNull(form);
            Click(form, 34, 40);
            Click(form, 270, 300);
            string warning = null;
            for (int i = 0; i < 20 && string.IsNullOrEmpty(warning); i++, Thread.Sleep(300))
                warning = Xdotool("search --onlyvisible --name \"^Proxy Server$\"");
            Assert.False(string.IsNullOrEmpty(warning));
            Xdotool("key --window " + warning.Split('\n')[0] + " Return"); // "Yes", the default button

            Assert.Equal(0, Finish(p, out output));
            Assert.Equal(1, requests.Count);
            Assert.Equal("false", Stored("UseProxyServer"));
        }
    }
}
