/*
 * Shared base of the folder collectors: a subclass supplies only its Name and GetLogFolderPath.
 * Collect copies that folder into a temporary folder, zips it, and passes the temporary folder to
 * ZipUtil.CleanUp. The steps run in a fixed order and the first failure stops the run; failures to
 * create the folder or to copy into it also set Program.exitCode to 4 and 5.
 */
using log4net;
using System.IO;
using System.Reflection;


namespace MWDiagnosticCollector.Collectors
{
    public abstract class LogCollector  : ILogCollector
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string Name { get; set; }
        public string TempDir { get; set; }
        public string LogFolderDir { get; set; }

        public string OutputFileName { get; set; }

        public virtual bool Collect()
        {
            logger.Info("Entering Collect()");
            LogFolderDir = GetLogFolderPath();
            logger.Info("Found log folder path: " + LogFolderDir);

            TempDir = GetTempDirName();

            if (!ZipUtil.CreateTempDirectory(TempDir))
            {
                Program.exitCode = 4;
                return false;
            }

            logger.Info("Temporary folder path: " + TempDir);

            if (!ZipUtil.CopyDirectory(LogFolderDir, TempDir, null, null))
            {
                Program.exitCode = 5;
                return false;
            }


            string fileName;
            if (!ZipUtil.CreateZipFile(Name,TempDir, out fileName))
            {
                return false;
            }

            ZipUtil.CleanUp(TempDir);

            // OutputFileName changes only after a successful zip, and TempDir still holds the
            // temporary folder path afterwards.
            OutputFileName = fileName;

            logger.Info("CollectedZipFileName " + OutputFileName);

            return true;
        }

        public abstract string GetLogFolderPath();

        /// <summary>
        /// Example: Name "DM" gives a DMLogsTemp folder beside the executable; a null Name gives
        /// just "LogsTemp".
        /// </summary>
        public string GetTempDirName()
        {
            return Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), Name+"LogsTemp");
        }
    }

    
}
