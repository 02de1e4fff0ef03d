using System;
using System.ServiceModel;

namespace LANRITOR.AutoUpdate.Configuration
{
    /// <summary>
    /// Interface implemented by the LANRITOR App server and consumed by the OM to get help and patch notes link from RedirectService
    /// </summary>
    [ServiceContract()]
    public interface IHelpLinkService
    {
        /// <summary>
        /// Each call resolves a link for the preference's version and language.
        /// </summary>
        [OperationContract]
        string GetSCOnlineHelp(HelpLinkPreference preference);

        [OperationContract]
        string GetVarAdminOnlineHelp(HelpLinkPreference preference);

        [OperationContract]
        string GetWhatsNewURL(HelpLinkPreference preference);

        [OperationContract]
        Version GetWhatsNewVersion(HelpLinkPreference preference);

        /// <summary>
        /// Returns both URL and version, while GetEulaVersion returns only the version.
        /// </summary>
        [OperationContract]
        EulaInfo GetEulaURL(HelpLinkPreference preference);

        [OperationContract]
        int GetEulaVersion(Version scVersion);
    }
}
