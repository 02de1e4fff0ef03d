using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Command naming one device and its new host name.
    /// </summary>
    [Serializable]
    public class AMTSetHostName : CommandData
    {
        private int deviceID;
        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        private string hostName;
        public string HostName
        {
            get { return hostName; }
            set { hostName = value; }
        }

        public AMTSetHostName(int deviceid, string hostname)
        {
            this.DeviceID = deviceid;
            this.HostName = hostname;
        }
        public AMTSetHostName()
        { }
    }


}
