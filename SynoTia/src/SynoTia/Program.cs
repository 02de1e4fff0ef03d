/*
 * Entry point that exits early with 0 when another process of the same name is running. Otherwise
 * it parses the arguments and hands the chosen action, plus an optional update GUID, to one
 * WuaHelper call. It returns 0 on success and 1 when parsing fails or any exception escapes, which
 * the catch logs in full.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WUApiLib;

namespace SynoTia
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                if (IsThisToolAlreadyRunning())
                {
                    Logger.Info("SynoTia.exe is already running...");
                    return 0;
                }

                Dictionary<string, string> arguments;
                if (!ArgumentsParser.TryGetArguments(args, out arguments))
                {
                    return 1;
                }

                Guid? updateId = default(Guid?);

                if (arguments.ContainsKey("UPDATEGUID"))
                {
                    // A value that is not a valid GUID, including the empty string left by a
                    // trailing -u, makes the Guid constructor throw, and the catch below turns
                    // that into exit code 1.
                    updateId = new Guid(arguments["UPDATEGUID"]);
                }

                var wuaHelper = new WuaHelper();
                var action = arguments["ACTION"];

                switch (action.ToUpper())
                {
                    case "SCAN":                        
                        var updates = wuaHelper.GetAvailableUpdates(updateId);
                        foreach (IUpdate update in updates)
                        {
                            Logger.Info(update.Title);
                        }
                        break;
                    case "DETECTNOW":
                        wuaHelper.DetectNow(updateId);
                        break;
                    case "SCANDOWNLOAD":
                        wuaHelper.DownloadUpdates(updateId);
                        break;
                    case "SCANDOWNLOADINSTALL":
                        wuaHelper.InstallUpdates(updateId);
                        break;
                    default:
                        // Reached only for an action that passes ArgumentsParser but has no case
                        // here.
                        throw new Exception("Invalid action " + action);
                }

                return 0;
            }
            catch (Exception e)
            {
                Logger.Error("Unexpected exception executing SynoTia. Exception: " + e.ToString());
                return 1;
            }
        }

        private static bool IsThisToolAlreadyRunning()
        {
            var current = Process.GetCurrentProcess();
            var processes = Process.GetProcessesByName(current.ProcessName);
            // The current process is itself among those returned, so it is excluded by Id; any
            // other process with the same name counts as a running copy.
            return processes.Any(process => process.Id != current.Id);
        }
    }
}
