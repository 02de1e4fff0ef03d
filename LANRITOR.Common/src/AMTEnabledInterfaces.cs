using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Plain flag holder. All flags default to false.
    /// </summary>
    [Serializable]
    public class AMTEnabledInterfaces
    {
        private bool ideRedirection;
        public bool IdeRedirection
        {
            get { return ideRedirection; }
            set { ideRedirection = value; }
        }

        private bool serialOverLAN;
        public bool SerialOverLAN
        {
            get { return serialOverLAN; }
            set { serialOverLAN = value; }
        }

        private bool webUI;
        public bool WebUI
        {
            get { return webUI; }
            set { webUI = value; }
        }

        public AMTEnabledInterfaces()
        { }
    }
}
