/*
 * Drives the Windows Update Agent through COM, with one update session, made in the constructor,
 * supplying every searcher, downloader and installer. Each public operation starts from
 * GetAvailableUpdates, which lists software updates not yet installed, optionally narrowed to one
 * UpdateID. DownloadUpdatesInternal accepts EULAs and fetches what is not on disk, and
 * InstallUpdatesInternal installs the result and returns the updates whose per-update result asks
 * for a new download. InstallUpdates(UpdateCollection) repeats these two steps to retry those
 * updates, while InstallUpdates(Guid?) makes one pass; both, like DownloadUpdates, call
 * EnableUpdateServices first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using WUApiLib;

namespace SynoTia
{
    internal class WuaHelper
    {
        /// <summary>
        /// Created once per WuaHelper and shared by all the searches, downloads and installs it
        /// performs.
        /// </summary>
        private readonly UpdateSession updateSession;

        public WuaHelper()
        {
            // The class is resolved through GetTypeFromCLSID, so one path serves Windows and other
            // platforms, and the new instance is cast to UpdateSession.
            var updateSessionInstance = GetTypeFromCLSID(new Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE"));
            updateSession = (UpdateSession)Activator.CreateInstance(updateSessionInstance);
        }

        public UpdateCollection GetAvailableUpdates(Guid? updateId = default(Guid?))
        {
            var updateSearcher = updateSession.CreateUpdateSearcher();
            // Online searches go to the update service, and potentially superseded updates are
            // kept in the results.
            updateSearcher.Online = true;
            updateSearcher.IncludePotentiallySupersededUpdates = true;
            var searchCriteria = "Type='Software' AND IsInstalled=0";

            if (updateId != null)
            {
                // Interpolating the Guid uses its default hyphenated form, e.g. Type='Software'
                // AND IsInstalled=0 AND UpdateID='d1b79aae-c23f-416f-b869-0477a0a64744'.
                searchCriteria = $"{searchCriteria} AND UpdateID='{updateId}'";
            }

            var searchResults = updateSearcher.Search(searchCriteria);
            return searchResults.Updates;
        }

        public void DownloadUpdates(Guid? updateId = default(Guid?))
        {
            EnableUpdateServices();
            var updatesToDownload = GetAvailableUpdates(updateId);
            DownloadUpdatesInternal(updatesToDownload);
        }

        public void InstallUpdates(Guid? updateId = default(Guid?))
        {
            EnableUpdateServices();
            var updatesToInstall = GetAvailableUpdates(updateId);
            // The collection InstallUpdatesInternal returns is not used here; only the overload
            // taking a collection retries it.
            var downloadedUpdates = DownloadUpdatesInternal(updatesToInstall);
            InstallUpdatesInternal(downloadedUpdates);
        }

        public void InstallUpdates(UpdateCollection updates)
        {
            EnableUpdateServices();
            var attempt = 1;
            var downloadedUpdates = updates;
            // Each attempt downloads the current set and installs it, and the next set holds only
            // the updates whose install returned 0x8024200D, so the loop ends when none remain or
            // after 10 attempts. E.g. three updates with one such failure leave one update for
            // attempt 2; a failed download yields an empty set and the loop stops after that
            // attempt.
            while (downloadedUpdates.Count > 0 && attempt <= 10)
            {
                Logger.Info($"Download and Install attempt# {attempt}. Number of Updates: {downloadedUpdates.Count}");
                var downloadedUpdatesInternal = DownloadUpdatesInternal(downloadedUpdates);
                downloadedUpdates = InstallUpdatesInternal(downloadedUpdatesInternal);
                attempt++;
            }
        }

        public void PrintInstalledUpdates()
        {
            // Unlike GetAvailableUpdates, this searches installed, non-hidden updates and leaves
            // IncludePotentiallySupersededUpdates unset.
            var updateSearcher = updateSession.CreateUpdateSearcher();
            updateSearcher.Online = true;
            var searchResults = updateSearcher.Search("IsInstalled=1 AND IsHidden=0");
            Logger.Info("The following updates are available");
            foreach (IUpdate update in searchResults.Updates)
            {
                Logger.Info(update.Title);
            }
        }

        /// <summary>
        /// Returns a new collection holding only updates that report IsDownloaded after a download
        /// call that returned orcSucceeded or orcSucceededWithErrors, or all of them when none needed
        /// downloading. Otherwise it stays empty.
        /// </summary>
        private UpdateCollection DownloadUpdatesInternal(UpdateCollection updateCollection)
        {
            // Used only for the duration logged after a download.
            var startTime = DateTime.Now;
            // A new collection of the agent's collection class; this one is returned, never the
            // input collection.
            var downloadedUpdates = (UpdateCollection)Activator.CreateInstance(GetTypeFromCLSID(new Guid("13639463-00DB-4646-803D-528026140D88")));

            for (int i = 0; i < updateCollection.Count; i++)
            {
                var update = updateCollection[i];
                // EULAs are accepted for every update, including ones already on disk, before any
                // download or install is attempted.
                if (!update.EulaAccepted)
                {
                    update.AcceptEula();
                }
            }

            // An empty input skips all the work and returns the empty collection.
            if (updateCollection.Count > 0)
            {
                var updatesToDownload = (UpdateCollection)Activator.CreateInstance(GetTypeFromCLSID(new Guid("13639463-00DB-4646-803D-528026140D88")));

                foreach (IUpdate update in updateCollection)
                {
                    // Only updates not yet on disk go to the downloader, so a run after a partial
                    // download fetches just the rest.
                    if (!update.IsDownloaded)
                    {
                        updatesToDownload.Add(update);
                    }
                }

                if (updatesToDownload.Count > 0)
                {
                    var updateDownloader = updateSession.CreateUpdateDownloader();
                    updateDownloader.Updates = updatesToDownload;
                    Logger.Info($"Downloading Updates... This may take several minutes. UpdatesToDownload: {updatesToDownload.Count}");
                    var downloadResult = updateDownloader.Download();
                    // Only the two success codes lead to collecting; any other result code leaves
                    // the returned collection empty, so nothing from this batch is installed.
                    if (downloadResult.ResultCode == OperationResultCode.orcSucceeded || downloadResult.ResultCode == OperationResultCode.orcSucceededWithErrors)
                    {
                        //Adds only the updates that are on disk, so a partial download still installs them.
                        foreach (IUpdate update in updateCollection)
                        {
                            // The loop walks the whole input, so updates that were on disk before
                            // this call are returned too.
                            if (update.IsDownloaded)
                            {
                                downloadedUpdates.Add(update);
                            }
                        }
                    }
                    else
                    {
                        Logger.Info($"Download was not successful. ResultCode: {downloadResult.ResultCode}");
                    }

                    Logger.Info($"Download Finished. UpdatesDownloaded: {downloadedUpdates.Count} HResult: {downloadResult.HResult} Duration: {DateTime.Now.Subtract(startTime)}");
                }
                else
                {
                    Logger.Warn("There is no updates to downloaded.");
                    foreach (IUpdate update in updateCollection)
                    {
                        downloadedUpdates.Add(update);
                    }
                }
            }

            return downloadedUpdates;
        }

        private UpdateCollection InstallUpdatesInternal(UpdateCollection updatesToInstall)
        {
            Logger.Info("Installing updates now...");
            var startTime = DateTime.Now;
            // Holds only the updates to retry with a fresh download; it stays empty on success, on
            // an empty input and on failures with any other per-update HResult.
            var notInstalledUpdates = (UpdateCollection)Activator.CreateInstance(GetTypeFromCLSID(new Guid("13639463-00DB-4646-803D-528026140D88")));

            if (updatesToInstall.Count > 0)
            {
                // The cast to IUpdateInstaller4 exposes Commit, which is called below when a
                // reboot is required.
                var updateInstaller = (IUpdateInstaller4)updateSession.CreateUpdateInstaller();
                updateInstaller.Updates = updatesToInstall;
                var installResult = updateInstaller.Install();
                // Only orcSucceeded counts here; orcSucceededWithErrors goes to the per-update
                // scan below.
                if (installResult.ResultCode == OperationResultCode.orcSucceeded)
                {
                    Logger.Info($"Updates installed successfully. Duration: {DateTime.Now.Subtract(startTime)}");

                    if (installResult.RebootRequired)
                    {
                        //perform explicit commit
                        updateInstaller.Commit(0u);
                        Logger.Info("Installation committed. Reboot is required for one of more updates.");
                    }
                    else
                    {
                        Logger.Info("Reboot is NOT required.");
                    }
                }
                else
                {
                    Logger.Error($"Updates failed to install. ResultCode: {installResult.ResultCode}. HResult: {installResult.HResult} (0x{installResult.HResult:X})");

                    // Per-update results are read by the same index as the update in
                    // updatesToInstall; -2145116147 is the signed 32-bit form of 0x8024200D, the
                    // code named in the warning.
                    for (int i = 0; i <= updatesToInstall.Count - 1; i++)
                    {
                        if (installResult.GetUpdateResult(i).HResult == -2145116147)
                        {
                            Logger.Warn("Installing Update " + updatesToInstall[i].Title + " returned HResult 0x8024200D and needs to be downloaded again.");
                            notInstalledUpdates.Add(updatesToInstall[i]);
                        }
                    }
                }
            }
            else
            {
                Logger.Info("No updates to be installed.");
            }

            return notInstalledUpdates;
        }

        public void DetectNow(Guid? updateId = default(Guid?))
        {
            Logger.Info("Starting DETECTNOW...");
            // Searches all not-installed software updates, or just the one UpdateID when given.
            var approvedUpdates = GetAvailableUpdates(updateId);
            Logger.Info($"Number of Approved Updates: {approvedUpdates.Count}");
            var updatesToInstall = (UpdateCollection)Activator.CreateInstance(GetTypeFromCLSID(new Guid("13639463-00DB-4646-803D-528026140D88")));

            foreach (IUpdate approvedUpdate in approvedUpdates)
            {
                // Deadline comes back as an object that is null when the update has none;
                // otherwise it is cast to DateTime.
                if (approvedUpdate.Deadline != null)
                {
                    Logger.Info($"UpdateID: {approvedUpdate.Identity.UpdateID}, Title: {approvedUpdate.Title}, Deadline: + {(DateTime)approvedUpdate.Deadline}");
                    // Compare is negative when the deadline is earlier than the current UTC time,
                    // i.e. already passed; updates with a later deadline, or none, are only
                    // logged.
                    if (DateTime.Compare((DateTime)approvedUpdate.Deadline, DateTime.UtcNow) < 0)
                    {
                        var updateIdGuid = new Guid(approvedUpdate.Identity.UpdateID);
                        Logger.Info("Deadline expired. The patch will be installed.");
                        updatesToInstall.Add(approvedUpdate);
                    }
                }
                else
                {
                    Logger.Info("UpdateID: " + approvedUpdate.Identity.UpdateID + ", Title: " + approvedUpdate.Title);
                }
            }

            if (updatesToInstall.Count > 0)
            {
                // Uses the retrying overload, which also enables update services first.
                InstallUpdates(updatesToInstall);
            }

            Logger.Info("DETECTNOW Completed.");
        }

        private void EnableUpdateServices()
        {
            var type = GetTypeFromCLSID(new Guid("BFE18E9C-6D87-4450-B37C-E02F0B373803"));
            // The class from GetTypeFromCLSID is cast to AutomaticUpdates and used through
            // IAutomaticUpdates.
            IAutomaticUpdates automaticUpdates = (AutomaticUpdates)Activator.CreateInstance(type);

            // EnableService runs only when ServiceEnabled reports false, so later calls do nothing
            // once the service is on.
            if (!automaticUpdates.ServiceEnabled)
            {
                Logger.Info("Not all updates services where enabled. Enabling Now" + automaticUpdates.ServiceEnabled.ToString());
                automaticUpdates.EnableService();
                Logger.Info("Update services enabled successfully.");
            }
        }

        /// <summary>
        /// The class of a Windows Update Agent CLSID: the COM class on Windows. Where there is no
        /// COM (Mono elsewhere), the class that carries the CLSID in the stand-in agent
        /// WindowsUpdateAgent.dll beside this program.
        /// </summary>
        private static Type GetTypeFromCLSID(Guid clsid)
        {
            // On Windows NT platforms the class comes straight from the COM registration for the
            // CLSID.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return Type.GetTypeFromCLSID(clsid);
            }

            var agent = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WindowsUpdateAgent.dll"));
            // Matches on each class's GUID; with no match the COMException carries 0x80040154,
            // cast with unchecked because that value exceeds int.MaxValue.
            return agent.GetTypes().FirstOrDefault(t => t.IsClass && t.GUID == clsid)
                ?? throw new COMException("Class not registered: " + clsid, unchecked((int)0x80040154));
        }
    }
}
