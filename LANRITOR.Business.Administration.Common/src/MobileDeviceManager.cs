/*
 * Declares a serializable MonitoringAgent subtype with only an empty parameterless constructor.
 */
namespace LANRITOR.Business.Administration.Common.Install
{
    using System;

    

    [Serializable]
    public class MobileDeviceManager : MonitoringAgent
    {
        public MobileDeviceManager()
        {
        }
    }
}
