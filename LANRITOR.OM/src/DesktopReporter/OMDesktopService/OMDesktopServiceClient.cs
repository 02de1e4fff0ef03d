// The data contracts, message contracts and client of IOMDesktopService that Reference.cs names but does
// not hold, in the generated form.
namespace LANRITOR.OM.DesktopReporter.OMDesktopService {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WUANotificationInfo", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public partial class WUANotificationInfo : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUAInfoType infoType;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WUANotifierResult_SelectedPatches", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public partial class WUANotifierResult_SelectedPatches : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult wuaNotifierResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RebootInfo", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public partial class RebootInfo : object {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WUAProgressInfo", Namespace="http://schemas.datacontract.org/2004/07/LANRITOR.OM.Desktop")]
    public partial class WUAProgressInfo : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUAInfoType infoType;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserConsentCredentials", Namespace="http://vendor.example/ManagedWorkplace/OMDesktop/2010_0")]
    public partial class UserConsentCredentials : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nounce { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestPermission", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RequestPermissionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotificationInfo info;
        
        public RequestPermissionRequest() {
        }
        
        public RequestPermissionRequest(LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotificationInfo info) {
            this.info = info;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestPermissionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RequestPermissionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult_SelectedPatches RequestPermissionResult;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SubmitProgress", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SubmitProgressRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUAProgressInfo info;
        
        public SubmitProgressRequest() {
        }
        
        public SubmitProgressRequest(LANRITOR.OM.DesktopReporter.OMDesktopService.WUAProgressInfo info) {
            this.info = info;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SubmitProgressResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SubmitProgressResponse {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyRebootRequired", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NotifyRebootRequiredRequest {
        
        public NotifyRebootRequiredRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyRebootRequiredResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NotifyRebootRequiredResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult NotifyRebootRequiredResult;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyRebootRequiredWithInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NotifyRebootRequiredWithInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.RebootInfo info;
        
        public NotifyRebootRequiredWithInfoRequest() {
        }
        
        public NotifyRebootRequiredWithInfoRequest(LANRITOR.OM.DesktopReporter.OMDesktopService.RebootInfo info) {
            this.info = info;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NotifyRebootRequiredWithInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NotifyRebootRequiredWithInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult NotifyRebootRequiredWithInfoResult;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelPatchNotifications", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CancelPatchNotificationsRequest {
        
        public CancelPatchNotificationsRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelPatchNotificationsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CancelPatchNotificationsResponse {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IOMDesktopServiceChannel : LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class OMDesktopServiceClient : System.ServiceModel.ClientBase<LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService>, LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService {
        
        public OMDesktopServiceClient() {
        }
        
        public OMDesktopServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OMDesktopServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionResponse LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService.RequestPermission(LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionRequest request) {
            return base.Channel.RequestPermission(request);
        }
        
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult_SelectedPatches RequestPermission(LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotificationInfo info) {
            LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionRequest inValue = new LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionRequest();
            inValue.info = info;
            LANRITOR.OM.DesktopReporter.OMDesktopService.RequestPermissionResponse retVal = ((LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService)(this)).RequestPermission(inValue);
            return retVal.RequestPermissionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressResponse LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService.SubmitProgress(LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressRequest request) {
            return base.Channel.SubmitProgress(request);
        }
        
        public void SubmitProgress(LANRITOR.OM.DesktopReporter.OMDesktopService.WUAProgressInfo info) {
            LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressRequest inValue = new LANRITOR.OM.DesktopReporter.OMDesktopService.SubmitProgressRequest();
            inValue.info = info;
            ((LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService)(this)).SubmitProgress(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredResponse LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService.NotifyRebootRequired(LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredRequest request) {
            return base.Channel.NotifyRebootRequired(request);
        }
        
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult NotifyRebootRequired() {
            LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredRequest inValue = new LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredRequest();
            LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredResponse retVal = ((LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService)(this)).NotifyRebootRequired(inValue);
            return retVal.NotifyRebootRequiredResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoResponse LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService.NotifyRebootRequiredWithInfo(LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoRequest request) {
            return base.Channel.NotifyRebootRequiredWithInfo(request);
        }
        
        public LANRITOR.OM.DesktopReporter.OMDesktopService.WUANotifierResult NotifyRebootRequiredWithInfo(LANRITOR.OM.DesktopReporter.OMDesktopService.RebootInfo info) {
            LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoRequest inValue = new LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoRequest();
            inValue.info = info;
            LANRITOR.OM.DesktopReporter.OMDesktopService.NotifyRebootRequiredWithInfoResponse retVal = ((LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService)(this)).NotifyRebootRequiredWithInfo(inValue);
            return retVal.NotifyRebootRequiredWithInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsResponse LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService.CancelPatchNotifications(LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsRequest request) {
            return base.Channel.CancelPatchNotifications(request);
        }
        
        public void CancelPatchNotifications() {
            LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsRequest inValue = new LANRITOR.OM.DesktopReporter.OMDesktopService.CancelPatchNotificationsRequest();
            ((LANRITOR.OM.DesktopReporter.OMDesktopService.IOMDesktopService)(this)).CancelPatchNotifications(inValue);
        }
        
        public LANRITOR.OM.DesktopReporter.OMDesktopService.AllowDenyResult GetUserConsent(LANRITOR.OM.DesktopReporter.OMDesktopService.UserConsentCredentials ucc) {
            return base.Channel.GetUserConsent(ucc);
        }
        
        public bool IsOnline() {
            return base.Channel.IsOnline();
        }
        
        public void OmStatus(LANRITOR.OM.DesktopReporter.OMDesktopService.OMLSTATUS status) {
            base.Channel.OmStatus(status);
        }
    }
}
