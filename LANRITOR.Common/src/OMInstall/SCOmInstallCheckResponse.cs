/*
 * Carries an install-check answer: whether OM already exists, on which machine and site, and
 * whether the check succeeded.
 */
using System;
using System.Xml.Serialization;

namespace LANRITOR.Common.OMInstall
{
    [Serializable]
    public class SCOmInstallCheckResponse
    {
        public string ExistingInstallMachineName;
        public bool DoesOMAlreadyExist;
        public bool Success = true;
        public string ExistingOMSiteName = string.Empty;
    }
}
