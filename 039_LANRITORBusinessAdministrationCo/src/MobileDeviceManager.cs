namespace LANRITOR.Business.Administration.Common.Install
{
    using System;

    using Common.Administration;
    

    /// <summary>
    /// Serializable lets instances be binary-serialized; base type must support it too.
    /// </summary>
    [Serializable]
    public class MobileDeviceManager : MonitoringAgent
    {
        public MobileDeviceManager()
        {
        }
    }
}
