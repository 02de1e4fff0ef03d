namespace LANRITOR.OM.DesktopReporter.OMDesktopService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AllowDenyResult", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public enum AllowDenyResult : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        No = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timeout = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ignored = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoActiveUsers = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommunicationError = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NOTSUPPORTED = 7,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OMLSTATUS", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public enum OMLSTATUS : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_UNKNOWN = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_STARTED = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_RUNNING = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_STOPPED = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_RAS_CONNECTED = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_RAS_DISCONNECTED = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_RAS_REQUEST = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_SC_CONNECTED = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_SC_NOTCONNECTED = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_ONSITE = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OML_OFFSITE = 10,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WUAInfoType", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public enum WUAInfoType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Download = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Install = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WUANotifierResult", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public enum WUANotifierResult : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ok = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Postpone = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0", ConfigurationName="OMDesktopService.IOMDesktopService")]
    public interface IOMDesktopService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWUANotifier/RequestPermission", ReplyAction="http://tempuri.org/IWUANotifier/RequestPermissionResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionResponse RequestPermission(LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWUANotifier/SubmitProgress", ReplyAction="http://tempuri.org/IWUANotifier/SubmitProgressResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressResponse SubmitProgress(LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWUANotifier/NotifyRebootRequired", ReplyAction="http://tempuri.org/IWUANotifier/NotifyRebootRequiredResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredResponse NotifyRebootRequired(LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWUANotifier/NotifyRebootRequiredWithInfo", ReplyAction="http://tempuri.org/IWUANotifier/NotifyRebootRequiredWithInfoResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoResponse NotifyRebootRequiredWithInfo(LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWUANotifier/CancelPatchNotifications", ReplyAction="http://tempuri.org/IWUANotifier/CancelPatchNotificationsResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsResponse CancelPatchNotifications(LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0/IOMDesktopService/GetUserC" +
            "onsent", ReplyAction="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0/IOMDesktopService/GetUserC" +
            "onsentResponse")]
        LANRITOR.OM.DesktopReporter.OMDesktopService.AllowDenyResult GetUserConsent(LANRITOR.OM.DesktopReporter.OMDesktopService.UserConsentCredentials ucc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0/IOMDesktopService/IsOnli" +
            "ne", ReplyAction="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0/IOMDesktopService/IsOnline" +
            "Response")]
        bool IsOnline();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0/IOMDesktopService/OmStatu" +
            "s", IsOneWay=true)]
        void OmStatus(LANRITOR.OM.DesktopReporter.OMDesktopService.OMLSTATUS status);
    }
}
