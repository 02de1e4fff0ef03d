using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    [Serializable]
    public class AMTSetKVMOptions : CommandData
    {

        private bool optinPolicy;
        public bool OptInPolicy
        {
            get { return optinPolicy; }
            set { optinPolicy = value; }
        }
        private int optinTimeout;
        public int OptinTimeout
        {
            get { return optinTimeout; }
            set { optinTimeout = value; }
        }
        private int sessionTimeout;
        public int SessionTimeout
        {
            get { return sessionTimeout; }
            set { sessionTimeout = value; }
        }
        private int defaultScreen;
        public int DefaultScreen
        {
            get { return defaultScreen; }
            set { defaultScreen = value; }
        }
        private string rfbPassword;
        public string RFBPassword
        {
            get { return rfbPassword; }
            set { rfbPassword = value; }
        }
        private List<int> deviceIDList;
        public List<int> DeviceIDList
        {
            get { return deviceIDList; }
            set { deviceIDList = value; }
        }

        /// <summary>
        /// Sets only the opt-in policy and devices. The timeouts, screen and password stay at their
        /// defaults (0 or null) unless set afterwards.
        /// </summary>
        public AMTSetKVMOptions(List<int> devices, bool optin)
        {
            this.OptInPolicy = optin;
            this.deviceIDList = new List<int>();
            foreach (int deviceid in devices)
            {
                this.deviceIDList.Add(deviceid);
            }

        }
        public AMTSetKVMOptions()
        { }
    }

}
