using System;
using System.Collections.Generic;
using Midalin.MW.SCInterface.RmmAgent.Automation;

namespace Midalin.MW.OM.Business.RemoteAccess
{
    /// <summary>
    /// Runs a script on a device for the remote-access code: the script, the files it needs copied
    /// beside it and its parameters; the exit code, standard output and error, the command line
    /// that ran and the automation error come back.
    /// </summary>
    public interface IRemoteAccessScriptRunner
    {
        bool RunScript(Guid deviceGuid, string ipAddress, string scriptPath, List<string> filesToCopy, string parameters,
            bool runAsLoggedOnUser, int timeoutInMs, ref int? returnCode, ref string standardOut, ref string standardError,
            ref string executedPath, ref AutomationTaskError taskError);

        void CompleteInitialization();
    }
}
