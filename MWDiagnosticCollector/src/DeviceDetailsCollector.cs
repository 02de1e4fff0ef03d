/*
 * Gathers a hardware and software snapshot of the machine, writes it as one XML file, and hands
 * that file to the run's temporary folder instead of zipping a log folder. Collect reads installed
 * .NET Framework versions from the registry and architecture, processor count and memory through
 * WMI. It logs each value, then writes them together with OS version, machine name, processor name
 * and MDAC version. The XML is built in a DeviceDetailsLog folder beside the executable and then
 * moved into TempDir; a failure while writing or moving makes Collect return false.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Reflection;
using System.Xml;

namespace MWDiagnosticCollector.Collectors
{
    public class DeviceDetailsCollector : LogCollector 
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public DeviceDetailsCollector()
        {
            this.Name = "DeviceDetails";
        }
        public override string GetLogFolderPath()
        {

            return Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "DeviceDetailsLog"); ;
        }

        /// <summary>
        /// Replaces the base flow: nothing is zipped, and OutputFileName is just the XML file's
        /// name, DeviceDetails.xml. The registry and WMI calls before the try blocks are outside
        /// them, so an exception there leaves this method instead of returning false.
        /// </summary>
        public override bool Collect()
        {

            logger.Info("Entering Collect()");

            // Here LogFolderDir is only the staging folder for the XML and is created on first
            // use.
            LogFolderDir = GetLogFolderPath();

            if (!Directory.Exists(LogFolderDir))
            {
                Directory.CreateDirectory(LogFolderDir);
            }

            List<string> dotNetVersionFromRegistry = GetDotNetVersionFromRegistry();

            foreach(string version in dotNetVersionFromRegistry)
            {
                logger.InfoFormat("Found .NET version '{0}' installed.", version);
            }

            string osArchitecture = GetOSArchitecture();
            logger.InfoFormat("Found OS Architecture: '{0}'", osArchitecture);

            string numOfProcessors = GetNumberOfProcessors();
            logger.InfoFormat("Found Number of Processors: '{0}'", numOfProcessors);


            string physMem = GetTotalPhysicalMemory();
            logger.InfoFormat("Found Physical Memory: '{0}'", physMem);

            OutputFileName = this.Name + ".xml";
            // currentDir is the fallback destination below and also appears in the move error
            // message.
            string currentDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var xmlPath = Path.Combine(LogFolderDir, OutputFileName);
            logger.InfoFormat("Creating XML file '{0}'", xmlPath);
            

            try
            {
                // XmlWriter.Create with a path overwrites an existing file, so an old staging copy
                // does not block writing.
                using (XmlWriter writer = XmlWriter.Create(xmlPath))
                {
                    logger.InfoFormat("Begin writing to XML file '{0}'", xmlPath);
                    writer.WriteStartDocument();
                    // Layout: Device holds a DotNetVersions element with one Version child per
                    // detected version, followed by one element per single value.
                    writer.WriteStartElement("Device");
                    writer.WriteStartElement("DotNetVersions");

                    foreach (string version in dotNetVersionFromRegistry)
                    {
                        writer.WriteStartElement("Version");
                        writer.WriteString(version);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement(); // End of DotNetVersions
                    writer.WriteElementString("OSVersion", Environment.OSVersion.ToString());
                    writer.WriteElementString("OSArchitecture", osArchitecture);
                    writer.WriteElementString("NumberofProcessors", numOfProcessors);
                    writer.WriteElementString("PhysicalMemory", physMem);
                    writer.WriteElementString("MachineName", Environment.MachineName);
                    writer.WriteElementString("ProcessorName", WinRegistry.GetRegSZ("HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0", "ProcessorNameString").ToString());
                    writer.WriteElementString("MDACVersion", WinRegistry.GetRegSZ("SOFTWARE\\Microsoft\\DataAccess", "FullInstallVer").ToString());
                    writer.WriteEndElement(); // End of Device.   
                    writer.WriteEndDocument();
                    logger.InfoFormat("End writing to XML file '{0}'", xmlPath);

                }

            }
            catch (Exception ex)
            {
                // The using block has already closed the writer, so any partly written XML stays
                // in the staging folder.
                logger.Error(string.Format("An exception has occurred writing device details to XML file '{0}': {1}", xmlPath, ex));
                return false;
            }

            try
            {
                // A TempDir set by the caller before Collect is kept; otherwise the XML goes to
                // the executable's folder.
                if (string.IsNullOrEmpty(TempDir))
                {
                    TempDir = currentDir;
                }
                // File.Move throws when the destination file already exists, and the catch below
                // turns that into false.
                File.Move(xmlPath, Path.Combine(TempDir, OutputFileName));
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("An exception has occurred moving file '{0}' from '{1}' to '{2}': {3}", xmlPath, currentDir, TempDir, ex));
                return false;
            }

            logger.Info("Output file name: " + OutputFileName);
            return true;
        }

        /// <summary>
        /// Retrieves the installed .NET Framework versions from the registry.
        /// </summary>
        private List<string> GetDotNetVersionFromRegistry()
        {
            logger.Info ("Entering GetDotNetVersionFromRegistry()");
            List<string> netVersion = new List<string>();
            // The 32-bit registry view is opened explicitly, so the same key is read whether this
            // process runs as 32- or 64-bit.
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
              
                    object value = ndpKey.GetValue("Release");
                    // A missing Release value sends the lookup to the older per-version keys;
                    // otherwise the list holds exactly one entry.
                    if (value == null)
                    {
                        netVersion = CheckForPre45DotVersion();
                    }
                    else
                    {
                        int releaseKey = Convert.ToInt32(value);
                        netVersion.Add(CheckFor45DotVersion(releaseKey));


                    }
                
            }

            logger.Info("Leaving GetDotNetVersionFromRegistry()");
            return netVersion;
        }

        /// <summary>
        /// Walks each NDP subkey whose name starts with "v" and builds display lines of the form
        /// name, two spaces, version, optionally followed by two spaces, SP and the pack number.
        /// Example: key v3.5 with Version 3.5.30729.4926, SP 1 and Install 1 gives "v3.5
        /// 3.5.30729.4926  SP1".
        /// </summary>
        private List<string> CheckForPre45DotVersion()
        {
            logger.Info("Entering CheckForPre45DotVersion()");
            List<string> netVersion = new List<string>();
            using (RegistryKey rootKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\"))
            {
                foreach (string versionKeyName in rootKey.GetSubKeyNames())
                {
                    if (versionKeyName.StartsWith("v"))
                    {
                        RegistryKey versionKey = rootKey.OpenSubKey(versionKeyName);
                        string version = (string)versionKey.GetValue("Version", "");
                        object spValue = versionKey.GetValue("SP", "");
                        string SP = (spValue == null) ? "" : spValue.ToString();
                        object installvalue = versionKey.GetValue("Install", "");
                        string install = (installvalue == null) ? "" : installvalue.ToString();
                        
                        // With no Install value, the key is listed with its version alone. With
                        // Install 1 it is listed only when it also has a service pack, so Install
                        // 1 without SP adds no line here.
                        if (install == "")
                        {
                            netVersion.Add(versionKeyName + "  " + version);
                        }
                        else if ((SP != "") && (install == "1"))
                        {
                            netVersion.Add(versionKeyName + "  " + version + "  SP" + SP);
                        }
                        // A key with no Version of its own is read through its subkeys instead.
                        if (version == "")
                        {
                            foreach (string subKeyName in versionKey.GetSubKeyNames())
                            {
                                RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                version = (string)subKey.GetValue("Version", "");
                                // SP is refreshed only when the subkey has a version, so a subkey
                                // without one keeps the SP read before it.
                                if (version != "")
                                    SP = subKey.GetValue("SP", "").ToString();

                                install = subKey.GetValue("Install", "").ToString(); ;
                                // Lines for subkeys without Install use the parent key's name;
                                // installed subkeys are indented two spaces and use their own
                                // name.
                                if (install == "")   
                                        netVersion.Add(versionKeyName + "  " + version);
                                    
                                else if ((SP != "") && (install == "1"))
                                {
                                    netVersion.Add("  " + subKeyName + "  " + version + "  SP" + SP);
                                }
                                else if (install == "1")
                                {
                                    netVersion.Add("  " + subKeyName + "  " + version);
                                }
                                subKey.Close();
                            }
                        }
                        versionKey.Close();
                    }
                }
            }
            logger.Info("Leaving CheckForPre45DotVersion()");
            return netVersion;
        }

        /// <summary>
        /// Returns the label of the highest threshold the Release value reaches, testing from the
        /// top down. Example: 379893 fails the first test and passes the second, giving "4.5.2 or
        /// later". Anything under 378389 falls through to the final message.
        /// </summary>
        private string CheckFor45DotVersion(int releaseKey)
        {
            logger.Info("Entering CheckFor45DotVersion()");
            if (releaseKey >= 393295)
            {
                return "4.6 or later";
            }
            if ((releaseKey >= 379893))
            {
                return "4.5.2 or later";
            }
            if ((releaseKey >= 378675))
            {
                return "4.5.1 or later";
            }
            if ((releaseKey >= 378389))
            {
                return "4.5 or later";
            }
            // This line should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            logger.Info("Leaving CheckFor45DotVersion()");
            return "No 4.5 or later version detected";
        }

        /// <summary>
        /// Reads SystemType from Win32_ComputerSystem and compares it in lowercase: "x64-based PC"
        /// gives "64-bit" and "X86-based PC" gives "32-bit". The last instance returned wins, and
        /// the result is empty when none is returned.
        /// </summary>
        private string GetOSArchitecture()
        {
            logger.Info("Entering GetOSArchitecture()");
            string osArchitecture = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SystemType FROM Win32_ComputerSystem"))
            {
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementObject os in collection)
                    {
                        if (os["SystemType"].ToString().ToLower().StartsWith("x64") || os["SystemType"].ToString().ToLower().StartsWith("64-bit"))
                        {
                            osArchitecture = "64-bit";
                        }
                        else
                        {
                            osArchitecture = "32-bit";
                        }
                    
                    }
                }
            }

            logger.Info("Leaving GetOSArchitecture()");
            return osArchitecture;

        }

        /// <summary>
        /// Returns NumberOfProcessors as text from the last instance returned, or empty when WMI
        /// returns none.
        /// </summary>
        private string GetNumberOfProcessors()
        {
            logger.Info("Entering GetNumberOfProcessors()");
            string numOfProcessors = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT NumberOfProcessors FROM Win32_ComputerSystem"))
            {
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementObject os in collection)
                    {
                        numOfProcessors = os["NumberOfProcessors"].ToString();
                    }
                }
            }

            logger.Info("Leaving GetNumberOfProcessors()");
            return numOfProcessors;


        }


        /// <summary>
        /// Appends "bytes" with no space, so 17179869184 becomes "17179869184bytes"; the result is
        /// empty when WMI returns no instance.
        /// </summary>
        private string GetTotalPhysicalMemory()
        {
            logger.Info("Entering GetTotalPhysicalMemory()");
            string totalPhysicalMemory = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem"))
            {
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementObject os in collection)
                    {
                        totalPhysicalMemory = os["TotalPhysicalMemory"].ToString() + "bytes";
                    }
                }
            }

            logger.Info("Leaving GetTotalPhysicalMemory()");
            return totalPhysicalMemory;


        }

    }
}
