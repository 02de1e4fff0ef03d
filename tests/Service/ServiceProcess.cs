using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace LANRITOR.Tests.Service
{
    /// <summary>
    /// MWExpertSystem.exe started in console mode as its own process (ProgramRunner's way, with
    /// stdin kept open for custom command codes and "stop"), on an installed site: a site folder
    /// holding MWData.sdf (the working directory), bin\omdesktop.xml, and the registry values the
    /// setup writes (Onsite Manager\Install Path) plus the OS's ProductOptions and Services keys, in a
    /// Mono registry of its own (MONO_REGISTRY_PATH).
    /// </summary>
    internal sealed class ServiceProcess : IDisposable
    {
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public string SiteDir { get; }

        public static string NewSite()
        {
            string site = ProgramRunner.NewDir();
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            foreach (string file in new[] { "omdesktop.xml", "omdesktop.xsd" })
            {
                string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
                if (File.Exists(from))
                {
                    File.Copy(from, Path.Combine(bin, file));
                }
            }
            string machine = Path.Combine(site, "registry", "LocalMachine");
            WriteRegistryValue(Path.Combine(machine, "software", "level platforms", "managed workplace", "onsite manager", "install"), "Path", site + "/");
            WriteRegistryValue(Path.Combine(machine, "system", "currentcontrolset", "control", "productoptions"), "ProductType", "WinNT");
            Directory.CreateDirectory(Path.Combine(machine, "system", "currentcontrolset", "services"));
            return site;
        }

        /// <summary>
        /// The installed service: its files in the site's bin (links to the tests' own), registered
        /// with that ImagePath, its config's ServiceCenterURL pointed at the central server; the
        /// service then starts from there.
        /// </summary>
        public static void InstallBin(string site, string serviceCenterUrl)
        {
            string bin = Path.Combine(site, "bin"), config = Path.Combine(bin, "MWExpertSystem.exe.config");
            WriteRegistryValue(Path.Combine(site, "registry", "LocalMachine", "system", "currentcontrolset", "services", "mwexpertsystem"), "ImagePath", Path.Combine(bin, "MWExpertSystem.exe"));
            using (var ln = Process.Start(new ProcessStartInfo("find", "\"" + AppDomain.CurrentDomain.BaseDirectory + "\" -maxdepth 1 -type f -exec ln -s -t \"" + bin + "\" {} +") { UseShellExecute = false, RedirectStandardError = true }))
            {
                ln.StandardError.ReadToEnd();
                ln.WaitForExit();
            }
            var xml = new System.Xml.XmlDocument();
            xml.Load(config);
            xml.SelectSingleNode("/configuration/MW/Primary/add[@key='ServiceCenterURL']/@value").Value = serviceCenterUrl;
            File.Delete(config);
            xml.Save(config);
        }

        private static void WriteRegistryValue(string keyDir, string name, string value)
        {
            Directory.CreateDirectory(keyDir);
            File.WriteAllText(Path.Combine(keyDir, "values.xml"),
                "<values>\n<value name=\"" + name + "\"\ntype=\"string\">" + System.Security.SecurityElement.Escape(value) + "</value>\n</values>");
        }

        public ServiceProcess(string siteDir, string binDir = null, string systemDrive = null)
        {
            SiteDir = siteDir;
            string exe = Path.Combine(binDir ?? Path.Combine(siteDir, "bin"), "MWExpertSystem.exe");
            exe = File.Exists(exe) ? exe : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MWExpertSystem.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = siteDir,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(siteDir, "registry");
            psi.EnvironmentVariables["LPIMWOMRoot"] = Path.Combine(siteDir, "bin");
            if (systemDrive != null) psi.EnvironmentVariables["SystemDrive"] = systemDrive;
            process = new Process { StartInfo = psi };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public string Output
        {
            get { lock (lines) return string.Join(Environment.NewLine, lines); }
        }

        /// <summary>Waits until a line holding the text is written; false on timeout or exit.</summary>
        public bool WaitFor(string text, int milliseconds = 60000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                lock (lines)
                {
                    if (lines.Any(l => l.Contains(text))) return true;
                }
                if (process.HasExited) { Thread.Sleep(200); lock (lines) return lines.Any(l => l.Contains(text)); }
                Thread.Sleep(100);
            }
            return false;
        }

        public void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public bool WaitForExit(int milliseconds = 60000)
        {
            return process.WaitForExit(milliseconds);
        }

        public int ExitCode => process.ExitCode;

        /// <summary>The processor time used so far (under Linux from /proc, whose clock ticks are 10 ms: Mono's Process answers 0).</summary>
        public TimeSpan ProcessorTime
        {
            get
            {
                string stat = "/proc/" + process.Id + "/stat";
                if (!File.Exists(stat)) { process.Refresh(); return process.TotalProcessorTime; }
                string[] fields = File.ReadAllText(stat).Split(')')[1].Split(' ');
                return TimeSpan.FromMilliseconds(10 * (long.Parse(fields[12]) + long.Parse(fields[13])));
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                using (var children = Process.Start(new ProcessStartInfo("pkill", "-P " + process.Id) { UseShellExecute = false })) children.WaitForExit();   // e.g. MWInstallManager.exe
                process.Kill();
                process.WaitForExit(10000);
            }
            process.Dispose();
        }
    }
}
