// Stand-in for the 7-Zip command line 7z.exe, which the installers run beside themselves (014
// Unzip, 048 DeployDiagnosticCollector): the one command they give it, "x <archive> [-t7z|-tzip]
// [-r] [-aoa] [-y] -o<folder>", extracts every entry of the 7z or zip archive with its folders
// into <folder>, overwriting files there. Exit code 0 on success, 2 on an error, as 7-Zip's.
using System;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Common;

namespace SevenZip
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || args[0] != "x")
            {
                Console.Error.WriteLine("7z stand-in: only x <archive> -o<folder> is supported.");
                return 7;
            }
            string output = args.Where(a => a.StartsWith("-o")).Select(a => a.Substring(2).Trim('"')).DefaultIfEmpty(Directory.GetCurrentDirectory()).First();
            try
            {
                Directory.CreateDirectory(output);
                using (IArchive archive = ArchiveFactory.Open(args[1]))
                {
                    foreach (IArchiveEntry entry in archive.Entries.Where(e => !e.IsDirectory))
                    {
                        entry.WriteToDirectory(output, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                        Console.WriteLine("- " + entry.Key);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ERROR: " + args[1] + ": " + ex.Message);
                return 2;
            }
        }
    }
}
