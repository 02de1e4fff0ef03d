using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Command for a list of devices. The constructor copies the ids, and a null list throws there.
    /// </summary>
    [Serializable]
    public class AMTSetPowerStatus : CommandData
    {
        private List<int> deviceIDList;
        public List<int> DeviceIDList
        {
            get { return deviceIDList; }
            set { deviceIDList = value; }
        }

        private string powerstatus;
        public string PowerStatus
        {
            get { return powerstatus; }
            set { powerstatus = value; }
        }

        public AMTSetPowerStatus(List<int> devices, string powerstatus)
        {
            this.PowerStatus = powerstatus;
            this.deviceIDList = new List<int>();
            foreach (int deviceid in devices)
            {
                this.deviceIDList.Add(deviceid);
            }

        }
        public AMTSetPowerStatus()
        { }
    }


}
