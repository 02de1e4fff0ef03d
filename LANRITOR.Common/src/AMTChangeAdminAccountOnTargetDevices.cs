using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Carries both the current and the desired credentials in plain form. The device ids are
    /// copied, and a null list throws.
    /// </summary>
    [Serializable]
    public class AMTChangeAdminAccountOnTargetDevices : CommandData
    {
        private string currentAdminUserName;
        public string CurrentAdminUserName
        {
            get { return currentAdminUserName; }
            set { currentAdminUserName = value; }
        }
        private string currentAdminPassword;
        public string CurrentAdminPassword
        {
            get { return currentAdminPassword; }
            set { currentAdminPassword = value; }
        }
        private string desiredAdminUserName;
        public string DesiredAdminUserName
        {
            get { return desiredAdminUserName; }
            set { desiredAdminUserName = value; }
        }
        private string desiredAdminPassword;
        public string DesiredAdminPassword
        {
            get { return desiredAdminPassword; }
            set { desiredAdminPassword = value; }
        }
        private List<int> deviceIDList;
        public List<int> DeviceIDList
        {
            get { return deviceIDList; }
            set { deviceIDList = value; }
        }

        public AMTChangeAdminAccountOnTargetDevices(string currentusername, string currentpassword,
            string desiredadminusername, string desiredadminpassword, List<int> devices)
        {
            this.CurrentAdminUserName = currentusername;
            this.CurrentAdminPassword = currentpassword;
            this.DesiredAdminUserName = desiredadminusername;
            this.DesiredAdminPassword = desiredadminpassword;
            this.deviceIDList = new List<int>();
            foreach (int deviceid in devices)
            {
                this.deviceIDList.Add(deviceid);
            }
        }
        public AMTChangeAdminAccountOnTargetDevices()
        { }
    }


}
