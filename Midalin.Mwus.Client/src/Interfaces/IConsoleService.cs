using Midalin.Mwus.Client.DataModel;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Represents API for embedded console functionalities
    /// </summary>
    public interface IConsoleService
    {
        /// <summary>
        /// Synchronize now.
        /// </summary>
        void SyncNow();

        /// <summary>
        /// Last sync informations.
        /// </summary>
        /// <returns></returns>
        List<SyncDataModel> GetAllSyncResults();

        /// <summary>
        /// Latest sync information.
        /// </summary>
        /// <returns></returns>
        SyncDataModel GetLatestSyncResult();

        /// <summary>
        /// Is synchronization in progress.
        /// </summary>
        bool IsSynchronizingNow();

        /// <summary>
        /// Log file name.
        /// </summary>
        /// <returns></returns>
        string LogFileName();

        /// <summary>
        /// MWUs Version
        /// </summary>
        /// <returns></returns>
        string GetMwusVersion();
    }
}
