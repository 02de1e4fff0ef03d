using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Command for a list of devices. The device ids are copied into a new list, and a null list
    /// throws.
    /// </summary>
    [Serializable]
    public class AMTSetSOLIDERFlags : CommandData
    {
        private List<int> deviceIDList;
        public List<int> DeviceIDList
        {
            get { return deviceIDList; }
            set { deviceIDList = value; }
        }

        private EnableDisableSOLIDER solIderFlags;
        public EnableDisableSOLIDER SolIderFlags
        {
            get { return solIderFlags; }
            set { solIderFlags = value; }
        }

        public AMTSetSOLIDERFlags(List<int> devices, EnableDisableSOLIDER soliderflags)
        {
            this.deviceIDList = new List<int>();
            foreach (int deviceid in devices)
            {
                this.deviceIDList.Add(deviceid);
            }
            this.SolIderFlags = soliderflags;

        }
        public AMTSetSOLIDERFlags()
        { }
    }


}
