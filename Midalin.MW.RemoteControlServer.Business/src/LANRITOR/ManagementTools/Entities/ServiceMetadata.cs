using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// One Windows service as the services tool lists it (Win32_Service with the start type refined
    /// from the registry).
    /// </summary>
    [DataContract]
    public class ServiceMetadata
    {
        [DataMember] public string ServiceName { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string ImagePath { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public string LogOnAs { get; set; }
        [DataMember] public bool IsLocalSystemAccount { get; set; }
        [DataMember] public bool InteractWithDesktop { get; set; }
        [DataMember] public ServiceStartupType StartupType { get; set; }
        [DataMember] public ServiceState State { get; set; }
        [DataMember] public ServiceStatus Status { get; set; }
        [DataMember] public ServiceType Type { get; set; }
        [DataMember] public bool CanPauseAndContinue { get; set; }
        [DataMember] public bool CanStop { get; set; }
        [DataMember] public bool CanBeStarted { get; set; }
        [DataMember] public bool CanBeStopped { get; set; }
        [DataMember] public bool CanBePaused { get; set; }
        [DataMember] public bool CanBeResumed { get; set; }
    }
}
