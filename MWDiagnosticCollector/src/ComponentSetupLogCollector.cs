/*
 * Gives the inherited copy-and-zip flow a fixed folder to collect under the name ComponentSetup.
 * The folder is a Setup directory under ProgramData on the drive named by the SystemDrive
 * environment variable.
 */
using Microsoft.Win32;
using log4net;
using System;
using System.Reflection;

namespace MWDiagnosticCollector.Collectors
{
    internal class ComponentSetupLogCollector : LogCollector
    {

        
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public ComponentSetupLogCollector()
        {
            this.Name = "ComponentSetup";
        }

        public override string GetLogFolderPath()
        {         
            return Environment.GetEnvironmentVariable("SystemDrive") + @"\ProgramData\Obsavio MSP\Managed Workplace\Service Center\Setup\";
        }
    }
}
