// Stand-in for the Windows Update Agent: the session, automatic updates, and the downloader and
// installer, which change the state of the updates in the list.
using System.Linq;
using System.Runtime.InteropServices;
using WUApiLib;

namespace WindowsUpdateAgent
{
    [Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")]
    public class UpdateSessionClass : UpdateSession
    {
        public IUpdateSearcher CreateUpdateSearcher()
        {
            return new UpdateSearcher();
        }

        public IUpdateDownloader CreateUpdateDownloader()
        {
            return new UpdateDownloader();
        }

        public IUpdateInstaller CreateUpdateInstaller()
        {
            return new UpdateInstaller();
        }
    }

    [Guid("BFE18E9C-6D87-4450-B37C-E02F0B373803")]
    public class AutomaticUpdatesClass : AutomaticUpdates
    {
        public bool ServiceEnabled => UpdateList.Current.ServiceEnabled;

        public void EnableService()
        {
            UpdateList.Current.ServiceEnabled = true;
            UpdateList.Current.Save();
        }
    }

    internal class UpdateDownloader : IUpdateDownloader
    {
        public UpdateCollection Updates { get; set; }

        /// <summary>
        /// An update whose EULA is not accepted is not downloaded.
        /// </summary>
        public IDownloadResult Download()
        {
            var failed = 0;
            foreach (Update update in Updates)
            {
                if (update.EulaAccepted)
                {
                    update.Flags.Add("downloaded");
                }
                else
                {
                    failed++;
                }
            }

            UpdateList.Current.Save();
            return new OperationResult(Updates.Count, failed, failed == 0 ? 0 : UpdateOperations.EulaNotAccepted);
        }
    }

    internal class UpdateInstaller : IUpdateInstaller4
    {
        private int[] results = new int[0];

        public UpdateCollection Updates { get; set; }

        /// <summary>
        /// Installs the downloaded updates. One that is not downloaded, or whose content is bad,
        /// fails with 0x8024200D and must be downloaded again.
        /// </summary>
        public IInstallationResult Install()
        {
            var rebootRequired = false;
            results = new int[Updates.Count];
            for (var i = 0; i < Updates.Count; i++)
            {
                var update = (Update)Updates[i];
                if (!update.IsDownloaded || update.Flags.Remove("redownload"))
                {
                    update.Flags.Remove("downloaded");
                    results[i] = UpdateOperations.NeedAnotherDownload;
                    continue;
                }

                update.Flags.Add("installed");
                rebootRequired |= update.Flags.Contains("reboot");
            }

            UpdateList.Current.Save();
            var failed = results.Where(r => r != 0).ToArray();
            return new OperationResult(results.Length, failed.Length, failed.FirstOrDefault(), rebootRequired, results);
        }

        /// <summary>
        /// Commits the pending reboot of the installed updates that need one.
        /// </summary>
        public void Commit(uint dwFlags)
        {
            foreach (Update update in Updates)
            {
                if (update.IsInstalled && update.Flags.Contains("reboot"))
                {
                    update.Flags.Add("committed");
                }
            }

            UpdateList.Current.Save();
        }
    }

    internal static class UpdateOperations
    {
        // WU_E_UH_NEEDANOTHERDOWNLOAD
        public const int NeedAnotherDownload = unchecked((int)0x8024200D);

        // E_ABORT: the agent does not download an update whose EULA is not accepted.
        public const int EulaNotAccepted = unchecked((int)0x80004004);
    }

    internal class OperationResult : IDownloadResult, IInstallationResult, IUpdateInstallationResult
    {
        private readonly int[] updateResults;

        public OperationResult(int count, int failed, int hResult, bool rebootRequired = false, int[] updateResults = null)
        {
            ResultCode = failed == 0 ? OperationResultCode.orcSucceeded
                : failed == count ? OperationResultCode.orcFailed
                : OperationResultCode.orcSucceededWithErrors;
            HResult = hResult;
            RebootRequired = rebootRequired;
            this.updateResults = updateResults;
        }

        public int HResult { get; private set; }

        public OperationResultCode ResultCode { get; private set; }

        public bool RebootRequired { get; private set; }

        public IUpdateInstallationResult GetUpdateResult(int updateIndex)
        {
            return new OperationResult(1, updateResults[updateIndex] == 0 ? 0 : 1, updateResults[updateIndex]);
        }
    }
}
