/*
 * Turns command-line switches into a dictionary keyed by ACTION and UPDATEGUID, taking each
 * switch's value from the argument right after it. Any other switch, help included, prints usage
 * and makes TryGetArguments return false. A missing action defaults to SCAN, and an action outside
 * the four accepted names also fails.
 */
using System;
using System.Collections.Generic;

namespace SynoTia
{
    public class ArgumentsParser
    {
        public static bool TryGetArguments(string[] args, out Dictionary<string, string> arguments)
        {
            arguments = new Dictionary<string, string>();
            for (var index = 0; index < args.Length; index++)
            {
                var argument = args[index];
                // Arguments without a leading dash are skipped, which is how a switch's value,
                // already read through index + 1, is passed over on the next pass; a value that
                // itself begins with a dash is read as a switch.
                if (!argument.StartsWith("-") && !argument.StartsWith("--")) continue;

                // Upper-casing makes switches case-insensitive, so -a, -A and --Action all match.
                switch (argument.ToUpper())
                {
                    case "--ACTION":
                    case "-A":
                        // Add throws ArgumentException when the same switch appears twice, e.g. -a
                        // Scan --action Scan, and the exception is not caught in this method.
                        arguments.Add("ACTION", GetArgumentValue(args, index + 1));
                        break;
                    case "--UPDATEGUID":
                    case "-U":
                        arguments.Add("UPDATEGUID", GetArgumentValue(args, index + 1));
                        break;
                    case "--HELP":
                    case "-H":
                        DisplayUsage();
                        return false;
                    default:
                        DisplayUsage();
                        return false;
                }
            }

            if (!arguments.ContainsKey("ACTION"))
            {
                arguments.Add("ACTION", "SCAN");
            }

            var actionArgument = arguments["ACTION"];
            // The check is case-insensitive, so scandownload passes, while the empty value left by
            // a trailing -a with nothing after it fails here.
            if (actionArgument.ToUpper() != "SCAN"
                && actionArgument.ToUpper() != "SCANDOWNLOAD"
                && actionArgument.ToUpper() != "SCANDOWNLOADINSTALL"
                && actionArgument.ToUpper() != "DETECTNOW")
            {
                Console.WriteLine("Invalid action. Possible values are: Scan, ScanDownload, ScanDownloadInstall");
                DisplayUsage();
                return false;
            }

            return true;
        }

        private static string GetArgumentValue(IReadOnlyList<string> args, int index)
        {
            // Returns an empty string rather than throwing when the switch is the last argument,
            // e.g. args {"-u"} gives index 1, which is greater than Count - 1 = 0.
            return index <= args.Count - 1
                ? args[index]
                : string.Empty;
        }

        private static void DisplayUsage()
        {
            Console.WriteLine();
            Console.WriteLine("USAGE arguments:");
            Console.WriteLine("\t-a or --action ==> [OPTIONAL] The possible values are SCAN, DOWNLOAD, INSTALL. The default action is SCAN.");
            Console.WriteLine("\t-u or --updateguid ==> [OPTIONAL] The UpdateId (GUID) that needs to be searched, downloaded or installed.");
            Console.WriteLine("\t-h or --help ==> [OPTIONAL] Prints the arguments usage.");
            Console.WriteLine();
            Console.WriteLine("EXAMPLES:");
            Console.WriteLine("\tSynoTia.exe ==> Starts a Windows Update scan.");
            Console.WriteLine("\tSynoTia.exe -a Scan ==> Starts a Windows Update scan.");
            Console.WriteLine("\tSynoTia.exe -a DetectNow ==> Starts a Windows Update scan and installs updates which have passed the deadline.");
            Console.WriteLine("\tSynoTia.exe -a Scan -u d1b79aae-c23f-416f-b869-0477a0a64744 ==> Starts a Windows Update scan for the specified UpdateId.");
            Console.WriteLine("\tSynoTia.exe -a ScanDownload ==> Scans and downloads all approved updates.");
            Console.WriteLine("\tSynoTia.exe -a ScanDownload -u d1b79aae-c23f-416f-b869-0477a0a64744 ==> Scans and downloads the specified update.");
            Console.WriteLine("\tSynoTia.exe -a ScanDownloadInstall ==>  Scans, downloads and installs all approved updates.");
            Console.WriteLine("\tSynoTia.exe -a ScanDownloadInstall -u d1b79aae-c23f-416f-b869-0477a0a64744 ==> Scans, downloads and installs the specified update.");
        }
    }
}
