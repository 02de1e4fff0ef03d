using System;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// What the Service Center tells an installation about itself.
    /// </summary>
    [Serializable]
    public class SCInfo
    {
        public string ScUrl { get; set; }

        public bool IsHosted { get; set; }

        public string SCMessagingUrl { get; set; }
    }
}
