/*
 * Holds the agent identity and the Service Center URLs for an install, and writes them into
 * configuration. SCMessagingURL and SCURL are read lazily from the injected IMWSettingProvider,
 * and SaveSCUrl stores both through ConfigurationHelper. SetOMGuid sets AgentGuid from one of
 * three sources, tried in order: an explicit OMGuid, the database site GUID, or a newly generated
 * GUID.
 */
using System;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common.OMInstall;
using LANRITOR.Common;
using LANRITOR.Setup;

namespace Midalin.MW.OMInstall.Business.InstallManager
{
    public abstract class ConfiguratorBase
    {
        private IMWSettingProvider mwSettingProvider;
        /// <summary>
        /// Declared as a public field, not a property, so that SetOMGuid can pass it as an out
        /// argument to SetNewInstallationID.
        /// </summary>
        public Guid AgentGuid = Guid.Empty;

        private string _strSCMessagingURL = string.Empty;
        private string _strSCURL = string.Empty;

        public ConfiguratorBase(IMWSettingProvider MwSettingProvider)
        {
            mwSettingProvider = MwSettingProvider;
        }

        public Guid OMGuid
        {
            get; set;
        }

        /// <summary>
        /// Here and in SCURL, an empty result is not cached, so the provider is asked again on
        /// every read until it returns a value.
        /// </summary>
        private string SCMessagingURL
        {
            get
            {
                if (string.IsNullOrEmpty(_strSCMessagingURL))
                {
                    _strSCMessagingURL = mwSettingProvider.GetValue(MWSettingEntryString.SCMessagingURL);
                }

                return _strSCMessagingURL;
            }
        }

        public string SCURL
        {
            get
            {
                if (string.IsNullOrEmpty(_strSCURL))
                {
                    _strSCURL = mwSettingProvider.GetValue(MWSettingEntryString.SCURL);
                }

                return _strSCURL;
            }
        }

        /// <summary>
        /// Does nothing once AgentGuid is set. Otherwise a non-empty OMGuid is used and written to
        /// MWConfig. Without one, the database site GUID is used, and if that is also empty a new
        /// GUID is generated and saved.
        /// </summary>
        public void SetOMGuid()
        {
            if (AgentGuid.CompareTo(Guid.Empty) == 0)
            {
                if (OMGuid == Guid.Empty)
                {
                    AgentGuid = DataBaseUtil.GetSiteGUID();
                    if (AgentGuid.CompareTo(Guid.Empty) == 0)
                    {
                        ConfigurationHelper.SetNewInstallationID(out AgentGuid);
                    }
                }
                else
                {
                    AgentGuid = OMGuid;
                    ConfigurationHelper.SetInstallationID(AgentGuid);
                }
            }
        }

        /// <summary>
        /// Saves the messaging URL first, and the SC URL only if that save succeeded. strOutError
        /// holds the error from the last save that ran.
        /// </summary>
        public bool SaveSCUrl(out string strOutError)
        {
            bool bRet = true;
            bRet = ConfigurationHelper.SaveSCMessagingURLToMWExpertSystemConfig(SCMessagingURL, out strOutError);
            if (bRet)
                bRet = ConfigurationHelper.SaveSCURLToMWExpertSystemConfig(SCURL, out strOutError);
            return bRet;
        }

    }
}
