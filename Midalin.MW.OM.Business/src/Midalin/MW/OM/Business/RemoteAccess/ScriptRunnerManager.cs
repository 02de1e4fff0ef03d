/*
 * Keeps a single shared script runner in the static Instance: Initialize stores the runner it is
 * given and, for a non-OML setup, finishes the runner's initialization straight away.
 */
using Midalin.MW.RemoteControlServer.Business;
using LANRITOR.Communication.Commands;
using System.ServiceModel;
using System.Reflection;
using log4net;
using LANRITOR.Security.Cryptography;
using LANRITOR.RemoteAccess.Common;
using LANRITOR.OM.Desktop;
using Midalin.MW.OM.Business.RemoteAccess.Servers;
using LANRITOR.OM.DesktopReporter.OMDesktopService;
using LANRITOR.Business.Administration.Common;
using Midalin.MW.OM.Business.Common;

namespace Midalin.MW.OM.Business.RemoteAccess
{
    /// <summary>
    /// Process-wide holder for the remote-access script runner.
    /// </summary>
    public class ScriptRunnerManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly ScriptRunnerManager Instance = new ScriptRunnerManager();

        /// <summary>
        /// Null until Initialize runs, and replaced by each later call.
        /// </summary>
        public IRemoteAccessScriptRunner ScriptRunner;

        public void Initialize(IRemoteAccessScriptRunner scriptRunner, bool isOml)
        {
            this.ScriptRunner = scriptRunner;

            // When isOml is true, CompleteInitialization is not called here.
            if (!isOml)
            {
                // Runs after the field is set, so a null runner throws here but is still stored.
                ScriptRunner.CompleteInitialization();
            }
        }
    }
}
