/*
 * Builds archives by writing a batch file of 7z.exe commands into a working directory and running
 * it, and copies the 7z files kept in an OMInstall folder. CreateZipFile owns BatchFile.bat in the
 * target directory: it waits for an old copy to go away, rewrites the file, and runs it through
 * RunProcess. RunProcess logs the captured output and returns the exit code. QuoteForCommand wraps
 * arguments containing command-line special characters in quotes.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;

namespace LANRITOR.Common.OMInstall
{
    public class ZipUtil
    {
        public const string BATCH_FILE_NAME = "BatchFile.bat";

        /// <summary>
        /// Characters that make cmd split or redirect a command line; a name containing any of them
        /// is quoted.
        /// </summary>
        private static readonly char[] CommandSpecialChars = { ' ', '&', '|', '<', '>', '^', '(', ')' };

        /// <summary>
        /// An empty list returns at once without touching the batch file. sevenZipPath is prepended
        /// as-is, so it must be empty or end with a separator. A failing 7z run throws.
        /// </summary>
        public static void CreateZipFile(string directory, string zipFileName, List<string> filesToInclude, bool useZipFormat = false, string sevenZipPath = "" )
        {
            if (filesToInclude.Count == 0)
            {
                return;
            }

            bool bHasRows = false;
            string batchFilename = BATCH_FILE_NAME;
            string fullBatchFilename = Path.Combine(directory, batchFilename);
            bool bBatchFileExists = File.Exists(fullBatchFilename);
            int attempt = 0;
            
            ILog log = LogManager.GetLogger("Log");

            // Up to five passes, each sleeping 5 s before trying to delete, so a leftover batch
            // file can delay the call by about 25 s. A Delete that still fails after the loop
            // throws to the caller.
            while (bBatchFileExists == true && attempt < 5)
            {
                log.Info("Batch File exists. Attempt = " + attempt);

                Thread.Sleep(5000);
                try
                {
                    File.Delete(fullBatchFilename);
                }
                catch (Exception)
                {
                    log.Info("Failed to delete " + fullBatchFilename);
                }

                bBatchFileExists = File.Exists(fullBatchFilename);
                attempt++;
            }

            if (bBatchFileExists == true)
            {
                log.Info("Batch File still exists. Trying to delete it.");
                File.Delete(fullBatchFilename);
            }


            // FileMode.Create truncates any existing file. UTF8Encoding with no arguments writes
            // no byte-order mark, so the first line begins directly with the command.
            using (FileStream fs = new FileStream(fullBatchFilename, FileMode.Create))
            {
                using (TextWriter writer = new StreamWriter(fs, new System.Text.UTF8Encoding()))
                {
                    string lineFormat;
                    if (useZipFormat)
                    {
                        // Example: sevenZipPath "C:\Tools\", archive out.zip and file my file.txt
                        // give the line C:\Tools\7z.exe a -tzip out.zip "my file.txt" || exit /b.
                        lineFormat = sevenZipPath + "7z.exe a -tzip {0} {1} || exit /b";
                    }
                    else
                    {
                        lineFormat = sevenZipPath + "7z.exe a {0} {1} || exit /b";
                    }
                    foreach (string s in filesToInclude)
                    {
                        string filename = QuoteForCommand(s);
                        // Each file is appended to the same archive by its own 7z invocation, so
                        // the archive grows one entry per line; a failing line ends the batch with
                        // its exit code.
                        writer.WriteLine(string.Format(lineFormat, QuoteForCommand(zipFileName), filename));

                        bHasRows = true;
                    }
                }
            }

            // bHasRows is true whenever the list was non-empty, since each entry writes one line.
            if (bHasRows == true)
            {
                // The working directory is the target directory, so relative archive and file
                // names resolve there. The exit code is that of the first failing 7z line, or else
                // of the last line.
                int exitCode = RunProcess(directory, Path.Combine(directory, batchFilename), "");
                if (exitCode != 0)
                {
                    throw new Exception("7z failed to create " + zipFileName + ", exit code " + exitCode);
                }
            }

        }

        private static string QuoteForCommand(string value)
        {
            // Empty, already-quoted or special-free values pass unchanged: a.txt stays a.txt, a
            // b.txt becomes "a b.txt", and "x y" is returned as given.
            if (string.IsNullOrEmpty(value) || value.StartsWith("\"") || value.IndexOfAny(CommandSpecialChars) < 0)
            {
                return value;
            }
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Runs the file hidden with both streams redirected, waits for it to exit, logs any
        /// non-empty output and errors, and returns its exit code.
        /// </summary>
        private static int RunProcess(string workingDirectory, string processName, string arguments)
        {
            int processExitCode = 0;
            ILog log = LogManager.GetLogger("Log");

            log.Info(string.Format("Launched {0} {1}", processName, arguments));

            string standardOutputHeader = "Standard Output: ";
            StringBuilder standardOutput = new StringBuilder(standardOutputHeader);
            StringBuilder standardError = new StringBuilder();

            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.FileName = processName;
            processInfo.WorkingDirectory = workingDirectory;
            processInfo.CreateNoWindow = true;
            processInfo.Arguments = arguments;
            processInfo.UseShellExecute = false;
            processInfo.RedirectStandardOutput = true;
            processInfo.RedirectStandardError = true;
            processInfo.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process procExtract = new Process())
            {
                // Standard output and standard error are both read asynchronously.
                procExtract.OutputDataReceived += (seder, e) => { standardOutput.Append(Environment.NewLine); standardOutput.Append(e.Data);  };
                procExtract.ErrorDataReceived += (seder, e) => { if (e.Data != null) { standardError.Append(Environment.NewLine); standardError.Append(e.Data); } };
                procExtract.StartInfo = processInfo;
                procExtract.Start();
                procExtract.BeginOutputReadLine();
                procExtract.BeginErrorReadLine();
                procExtract.WaitForExit();
                procExtract.CancelOutputRead();
                procExtract.CancelErrorRead();
                // Trim removes the newlines the output handler adds, including the one for the
                // final null line. So output made only of empty lines equals the bare header and
                // is not logged.
                if (!standardOutput.ToString().Trim().Equals(standardOutputHeader.Trim()))
                {
                    log.Info(standardOutput.ToString());
                }
                if (standardError.Length > 0)
                {
                    log.Info("Standard Error: " + standardError.ToString());
                }
                processExitCode = procExtract.ExitCode;
            }
            log.Info(processName + " ExitCode = "+processExitCode);

            return processExitCode;
        }
		
        /// <summary>
        /// Copies every file matching 7z*.* from OMInstall under Utils.GetCurrentDir into
        /// destinationDir, overwriting files of the same name. Both directories must exist, or a
        /// DirectoryNotFoundException naming the missing one is thrown before any copy.
        /// </summary>
        public static void Copy7zFilesFromInstallDir(string destinationDir)
        {
            string sourceDir = Path.Combine(Utils.GetCurrentDir(), "OMInstall");
            if (!Directory.Exists(sourceDir))
            {
                throw new DirectoryNotFoundException(sourceDir);
            }

            if (!Directory.Exists(destinationDir))
            {
                throw new DirectoryNotFoundException(destinationDir);
            }

            DirectoryInfo info = new DirectoryInfo(sourceDir);
            foreach (FileInfo sevenZipFile in info.GetFiles("7z*.*"))
            {
                File.Copy(sevenZipFile.FullName, Path.Combine(destinationDir, sevenZipFile.Name), true);
            }
        }

    }
}
