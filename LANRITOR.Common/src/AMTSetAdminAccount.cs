using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Command applying one parameter set to listed devices. The ids are copied, and a null list
    /// throws.
    /// </summary>
    [Serializable]
    public class AMTSetAdminAccount : CommandData
    {
        private bool amtconfigured;
        public bool AMTConfigured
        {
            get { return amtconfigured; }
            set { amtconfigured = value; }
        }


        /// <summary>
        /// The parameters object is kept by reference, not copied.
        /// </summary>
        private AMTAdminAccountParameters amtAdminAccountParameters;
        private List<int> deviceIDList;
        public AMTAdminAccountParameters AMTAdminAccountParameters
        {
            get { return amtAdminAccountParameters; }
            set { amtAdminAccountParameters = value; }
        }

        public List<int> DeviceIDList
        {
            get { return deviceIDList; }
            set { deviceIDList = value; }
        }

        public AMTSetAdminAccount(bool amtconfigured, List<int> devices,
            AMTAdminAccountParameters amtadminaccountparameters)
        {
            this.AMTConfigured = amtconfigured;
            this.AMTAdminAccountParameters = amtadminaccountparameters;
            this.deviceIDList = new List<int>();
            foreach (int deviceid in devices)
            {
                this.deviceIDList.Add(deviceid);
            }
        }
        public AMTSetAdminAccount()
        { }
    }


    /// <summary>
    /// Variant that carries parameter sets with no device list. The list is created inline, so it
    /// is never null after construction unless a caller sets it to null.
    /// </summary>
    [Serializable]
    public class AMTSetAdminAccountForEntireSite : CommandData
    {
        private bool amtconfigured;
        public bool AMTConfigured
        {
            get { return amtconfigured; }
            set { amtconfigured = value; }
        }

        
        private List<AMTAdminAccountParameters> amtAdminAccountParametersList=new List<AMTAdminAccountParameters>();        
        public List<AMTAdminAccountParameters> AmtAdminAccountParametersList
        {
            get { return amtAdminAccountParametersList; }
            set { amtAdminAccountParametersList = value; }
        }

               

        /// <summary>
        /// A null list throws here. The entries are added by reference.
        /// </summary>
        public AMTSetAdminAccountForEntireSite(List<AMTAdminAccountParameters> amtadminaccountparameterlist)
        {
            foreach (AMTAdminAccountParameters amtparameterentry in amtadminaccountparameterlist)
            {
                this.AmtAdminAccountParametersList.Add(amtparameterentry);
            }
        }

        public AMTSetAdminAccountForEntireSite(AMTAdminAccountParameters amtadminaccountparameters)
        {            
            this.AmtAdminAccountParametersList.Add(amtadminaccountparameters);
        }

        public AMTSetAdminAccountForEntireSite()
        { }
    }

    /// <summary>
    /// Holds a password in plain form. It is kept in every serialized copy of the command.
    /// </summary>
    [Serializable]
    public class AMTAdminAccountParameters
    {
        private string adminUserName;
        public string AdminUserName
        {
            get { return adminUserName; }
            set { adminUserName = value; }
        }

        private string adminPassword;
        public string AdminPassword
        {
            get { return adminPassword; }
            set { adminPassword = value; }
        }
        private int port;
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public AMTAdminAccountParameters()
        { }
    }


}
