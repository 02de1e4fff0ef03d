#pragma warning disable 1591

namespace ManageabilityStack {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GeneralInfoSoapBinding", Namespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01")]
    public class GeneralInfoService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetCoreVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCodeVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProvisioningStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVlanParametersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHostNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConfigServerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAdminAclEntryStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAdminNetAclEntryStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPasswordModelOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEnabledInterfacesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNetworkStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSecurityParametersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIderSessionLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuditPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuditLogStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadAuditLogRecordsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMeCapabilitiesOperationCompleted;

        private System.Threading.SendOrPostCallback GetMeCapabilityInfoOperationCompleted;

        private System.Threading.SendOrPostCallback GetUuidOperationCompleted;
        
        public event GetCoreVersionCompletedEventHandler GetCoreVersionCompleted;
        
        public event GetCodeVersionsCompletedEventHandler GetCodeVersionsCompleted;
        
        public event GetProvisioningModeCompletedEventHandler GetProvisioningModeCompleted;
        
        public event GetProvisioningStateCompletedEventHandler GetProvisioningStateCompleted;
        
        public event GetVlanParametersCompletedEventHandler GetVlanParametersCompleted;
        
        public event GetHostNameCompletedEventHandler GetHostNameCompleted;
        
        public event GetConfigServerInfoCompletedEventHandler GetConfigServerInfoCompleted;
        
        public event GetAdminAclEntryStatusCompletedEventHandler GetAdminAclEntryStatusCompleted;
        
        public event GetAdminNetAclEntryStatusCompletedEventHandler GetAdminNetAclEntryStatusCompleted;
        
        public event GetPasswordModelCompletedEventHandler GetPasswordModelCompleted;
        
        public event GetEnabledInterfacesCompletedEventHandler GetEnabledInterfacesCompleted;
        
        public event GetNetworkStateCompletedEventHandler GetNetworkStateCompleted;
        
        public event GetSecurityParametersCompletedEventHandler GetSecurityParametersCompleted;
        
        public event GetIderSessionLogCompletedEventHandler GetIderSessionLogCompleted;
        
        public event GetAuditPolicyCompletedEventHandler GetAuditPolicyCompleted;
         
        public event GetAuditLogStatusCompletedEventHandler GetAuditLogStatusCompleted;
         
        public event ReadAuditLogRecordsCompletedEventHandler ReadAuditLogRecordsCompleted;
        
        public event GetMeCapabilitiesCompletedEventHandler GetMeCapabilitiesCompleted;

        public event GetMeCapabilityInfoCompletedEventHandler GetMeCapabilityInfoCompleted;

        public event GetUuidCompletedEventHandler GetUuidCompleted;

        protected object[] Invoke(string methodName, object[] parameters) {

            bool _successfulCall = false;
            object[] _results = null;

            AmtDebugForm.LogWebCall(this.Url, methodName, parameters, _results);
            try {
                _results = base.Invoke(methodName, parameters);
                _successfulCall = true;
            } catch (System.Net.WebException ex) {
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallWarning, methodName);
                if (ex.Response != null && methodName.Equals("GetCoreVersion")) {
                    if (((System.Net.HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized) throw (ex);
                    if (((System.Net.HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.NotFound) throw (ex);
                }
            }
            if (!_successfulCall) {
                try {
                    _results = base.Invoke(methodName, parameters);
                    _successfulCall = true;
                } catch (System.Net.WebException ex) {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, methodName);
                    AmtDebugForm.LogException(this, ex);
                    if (ex.Response != null && methodName.Equals("GetCoreVersion")) {
                        if (((System.Net.HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized) throw (ex);
                        if (((System.Net.HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.NotFound) throw (ex);
                    }
                }
            }
            if (!_successfulCall) {
                _results = base.Invoke(methodName, parameters);
            }
            AmtDebugForm.LogWebCall(this.Url, methodName, parameters, _results);

            return _results;
        }

        public GeneralInfoService(string hostname) {
            this.Url = "http://" + hostname + "/GeneralInfoService";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetCoreVersion", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetCoreVersion(out string Version) {
            object[] results = this.Invoke("GetCoreVersion", new object[0]);
            Version = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCoreVersion(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCoreVersion", new object[0], callback, asyncState);
        }
        
        public uint EndGetCoreVersion(System.IAsyncResult asyncResult, out string Version) {
            object[] results = this.EndInvoke(asyncResult);
            Version = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetCoreVersionAsync() {
            this.GetCoreVersionAsync(null);
        }
        
        public void GetCoreVersionAsync(object userState) {
            if ((this.GetCoreVersionOperationCompleted == null)) {
                this.GetCoreVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCoreVersionOperationCompleted);
            }
            this.InvokeAsync("GetCoreVersion", new object[0], this.GetCoreVersionOperationCompleted, userState);
        }
        
        private void OnGetCoreVersionOperationCompleted(object arg) {
            if ((this.GetCoreVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCoreVersionCompleted(this, new GetCoreVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetCodeVersions", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetCodeVersions(out string BiosVersion, [System.Xml.Serialization.XmlElementAttribute("Versions")] out FirmwareVersionType[] Versions) {
            object[] results = this.Invoke("GetCodeVersions", new object[0]);
            BiosVersion = ((string)(results[1]));
            Versions = ((FirmwareVersionType[])(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCodeVersions(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCodeVersions", new object[0], callback, asyncState);
        }
        
        public uint EndGetCodeVersions(System.IAsyncResult asyncResult, out string BiosVersion, out FirmwareVersionType[] Versions) {
            object[] results = this.EndInvoke(asyncResult);
            BiosVersion = ((string)(results[1]));
            Versions = ((FirmwareVersionType[])(results[2]));
            return ((uint)(results[0]));
        }
        
        public void GetCodeVersionsAsync() {
            this.GetCodeVersionsAsync(null);
        }
        
        public void GetCodeVersionsAsync(object userState) {
            if ((this.GetCodeVersionsOperationCompleted == null)) {
                this.GetCodeVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCodeVersionsOperationCompleted);
            }
            this.InvokeAsync("GetCodeVersions", new object[0], this.GetCodeVersionsOperationCompleted, userState);
        }
        
        private void OnGetCodeVersionsOperationCompleted(object arg) {
            if ((this.GetCodeVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCodeVersionsCompleted(this, new GetCodeVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetProvisioningMode", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetProvisioningMode(out uint ProvisioningMode) {
            object[] results = this.Invoke("GetProvisioningMode", new object[0]);
            ProvisioningMode = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetProvisioningMode(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProvisioningMode", new object[0], callback, asyncState);
        }
        
        public uint EndGetProvisioningMode(System.IAsyncResult asyncResult, out uint ProvisioningMode) {
            object[] results = this.EndInvoke(asyncResult);
            ProvisioningMode = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetProvisioningModeAsync() {
            this.GetProvisioningModeAsync(null);
        }
        
        public void GetProvisioningModeAsync(object userState) {
            if ((this.GetProvisioningModeOperationCompleted == null)) {
                this.GetProvisioningModeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProvisioningModeOperationCompleted);
            }
            this.InvokeAsync("GetProvisioningMode", new object[0], this.GetProvisioningModeOperationCompleted, userState);
        }
        
        private void OnGetProvisioningModeOperationCompleted(object arg) {
            if ((this.GetProvisioningModeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetProvisioningModeCompleted(this, new GetProvisioningModeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetProvisioningState", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetProvisioningState(out ProvisioningStateType ProvisioningState) {
            object[] results = this.Invoke("GetProvisioningState", new object[0]);
            ProvisioningState = ((ProvisioningStateType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetProvisioningState(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProvisioningState", new object[0], callback, asyncState);
        }
        
        public uint EndGetProvisioningState(System.IAsyncResult asyncResult, out ProvisioningStateType ProvisioningState) {
            object[] results = this.EndInvoke(asyncResult);
            ProvisioningState = ((ProvisioningStateType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetProvisioningStateAsync() {
            this.GetProvisioningStateAsync(null);
        }
        
        public void GetProvisioningStateAsync(object userState) {
            if ((this.GetProvisioningStateOperationCompleted == null)) {
                this.GetProvisioningStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProvisioningStateOperationCompleted);
            }
            this.InvokeAsync("GetProvisioningState", new object[0], this.GetProvisioningStateOperationCompleted, userState);
        }
        
        private void OnGetProvisioningStateOperationCompleted(object arg) {
            if ((this.GetProvisioningStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetProvisioningStateCompleted(this, new GetProvisioningStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetVlanParameters", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetVlanParameters(uint InterfaceHandle, [System.Xml.Serialization.XmlIgnoreAttribute()] bool InterfaceHandleSpecified, out bool VlanMode, out ushort VlanTag) {
            object[] results = this.Invoke("GetVlanParameters", new object[] {
                        InterfaceHandle,
                        InterfaceHandleSpecified});
            VlanMode = ((bool)(results[1]));
            VlanTag = ((ushort)(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVlanParameters(uint InterfaceHandle, bool InterfaceHandleSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVlanParameters", new object[] {
                        InterfaceHandle,
                        InterfaceHandleSpecified}, callback, asyncState);
        }
        
        public uint EndGetVlanParameters(System.IAsyncResult asyncResult, out bool VlanMode, out ushort VlanTag) {
            object[] results = this.EndInvoke(asyncResult);
            VlanMode = ((bool)(results[1]));
            VlanTag = ((ushort)(results[2]));
            return ((uint)(results[0]));
        }
        
        public void GetVlanParametersAsync(uint InterfaceHandle, bool InterfaceHandleSpecified) {
            this.GetVlanParametersAsync(InterfaceHandle, InterfaceHandleSpecified, null);
        }
        
        public void GetVlanParametersAsync(uint InterfaceHandle, bool InterfaceHandleSpecified, object userState) {
            if ((this.GetVlanParametersOperationCompleted == null)) {
                this.GetVlanParametersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVlanParametersOperationCompleted);
            }
            this.InvokeAsync("GetVlanParameters", new object[] {
                        InterfaceHandle,
                        InterfaceHandleSpecified}, this.GetVlanParametersOperationCompleted, userState);
        }
        
        private void OnGetVlanParametersOperationCompleted(object arg) {
            if ((this.GetVlanParametersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVlanParametersCompleted(this, new GetVlanParametersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetHostName", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetHostName(out string HostName) {
            object[] results = this.Invoke("GetHostName", new object[0]);
            HostName = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetHostName(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetHostName", new object[0], callback, asyncState);
        }
        
        public uint EndGetHostName(System.IAsyncResult asyncResult, out string HostName) {
            object[] results = this.EndInvoke(asyncResult);
            HostName = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetHostNameAsync() {
            this.GetHostNameAsync(null);
        }
        
        public void GetHostNameAsync(object userState) {
            if ((this.GetHostNameOperationCompleted == null)) {
                this.GetHostNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetHostNameOperationCompleted);
            }
            this.InvokeAsync("GetHostName", new object[0], this.GetHostNameOperationCompleted, userState);
        }
        
        private void OnGetHostNameOperationCompleted(object arg) {
            if ((this.GetHostNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetHostNameCompleted(this, new GetHostNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetConfigServerInfo", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetConfigServerInfo(out uint Ip, out ushort Port) {
            object[] results = this.Invoke("GetConfigServerInfo", new object[0]);
            Ip = ((uint)(results[1]));
            Port = ((ushort)(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetConfigServerInfo(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConfigServerInfo", new object[0], callback, asyncState);
        }
        
        public uint EndGetConfigServerInfo(System.IAsyncResult asyncResult, out uint Ip, out ushort Port) {
            object[] results = this.EndInvoke(asyncResult);
            Ip = ((uint)(results[1]));
            Port = ((ushort)(results[2]));
            return ((uint)(results[0]));
        }
        
        public void GetConfigServerInfoAsync() {
            this.GetConfigServerInfoAsync(null);
        }
        
        public void GetConfigServerInfoAsync(object userState) {
            if ((this.GetConfigServerInfoOperationCompleted == null)) {
                this.GetConfigServerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConfigServerInfoOperationCompleted);
            }
            this.InvokeAsync("GetConfigServerInfo", new object[0], this.GetConfigServerInfoOperationCompleted, userState);
        }
        
        private void OnGetConfigServerInfoOperationCompleted(object arg) {
            if ((this.GetConfigServerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConfigServerInfoCompleted(this, new GetConfigServerInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetAdminAclEntryStatus", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetAdminAclEntryStatus(out bool IsDefault) {
            object[] results = this.Invoke("GetAdminAclEntryStatus", new object[0]);
            IsDefault = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAdminAclEntryStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAdminAclEntryStatus", new object[0], callback, asyncState);
        }
        
        public uint EndGetAdminAclEntryStatus(System.IAsyncResult asyncResult, out bool IsDefault) {
            object[] results = this.EndInvoke(asyncResult);
            IsDefault = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetAdminAclEntryStatusAsync() {
            this.GetAdminAclEntryStatusAsync(null);
        }
        
        public void GetAdminAclEntryStatusAsync(object userState) {
            if ((this.GetAdminAclEntryStatusOperationCompleted == null)) {
                this.GetAdminAclEntryStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAdminAclEntryStatusOperationCompleted);
            }
            this.InvokeAsync("GetAdminAclEntryStatus", new object[0], this.GetAdminAclEntryStatusOperationCompleted, userState);
        }
        
        private void OnGetAdminAclEntryStatusOperationCompleted(object arg) {
            if ((this.GetAdminAclEntryStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAdminAclEntryStatusCompleted(this, new GetAdminAclEntryStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetAdminNetAclEntryStatus", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetAdminNetAclEntryStatus(out bool IsDefault) {
            object[] results = this.Invoke("GetAdminNetAclEntryStatus", new object[0]);
            IsDefault = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAdminNetAclEntryStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAdminNetAclEntryStatus", new object[0], callback, asyncState);
        }
        
        public uint EndGetAdminNetAclEntryStatus(System.IAsyncResult asyncResult, out bool IsDefault) {
            object[] results = this.EndInvoke(asyncResult);
            IsDefault = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetAdminNetAclEntryStatusAsync() {
            this.GetAdminNetAclEntryStatusAsync(null);
        }
        
        public void GetAdminNetAclEntryStatusAsync(object userState) {
            if ((this.GetAdminNetAclEntryStatusOperationCompleted == null)) {
                this.GetAdminNetAclEntryStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAdminNetAclEntryStatusOperationCompleted);
            }
            this.InvokeAsync("GetAdminNetAclEntryStatus", new object[0], this.GetAdminNetAclEntryStatusOperationCompleted, userState);
        }
        
        private void OnGetAdminNetAclEntryStatusOperationCompleted(object arg) {
            if ((this.GetAdminNetAclEntryStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAdminNetAclEntryStatusCompleted(this, new GetAdminNetAclEntryStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetPasswordModel", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetPasswordModel(out PasswordModelType PasswordModel) {
            object[] results = this.Invoke("GetPasswordModel", new object[0]);
            PasswordModel = ((PasswordModelType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPasswordModel(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPasswordModel", new object[0], callback, asyncState);
        }
        
        public uint EndGetPasswordModel(System.IAsyncResult asyncResult, out PasswordModelType PasswordModel) {
            object[] results = this.EndInvoke(asyncResult);
            PasswordModel = ((PasswordModelType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetPasswordModelAsync() {
            this.GetPasswordModelAsync(null);
        }
        
        public void GetPasswordModelAsync(object userState) {
            if ((this.GetPasswordModelOperationCompleted == null)) {
                this.GetPasswordModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPasswordModelOperationCompleted);
            }
            this.InvokeAsync("GetPasswordModel", new object[0], this.GetPasswordModelOperationCompleted, userState);
        }
        
        private void OnGetPasswordModelOperationCompleted(object arg) {
            if ((this.GetPasswordModelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPasswordModelCompleted(this, new GetPasswordModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetEnabledInterfaces", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetEnabledInterfaces([System.Xml.Serialization.XmlElementAttribute("EnabledInterfaces")] out EnabledInterfacesType[] EnabledInterfaces) {
            object[] results = this.Invoke("GetEnabledInterfaces", new object[0]);
            EnabledInterfaces = ((EnabledInterfacesType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEnabledInterfaces(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEnabledInterfaces", new object[0], callback, asyncState);
        }
        
        public uint EndGetEnabledInterfaces(System.IAsyncResult asyncResult, out EnabledInterfacesType[] EnabledInterfaces) {
            object[] results = this.EndInvoke(asyncResult);
            EnabledInterfaces = ((EnabledInterfacesType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetEnabledInterfacesAsync() {
            this.GetEnabledInterfacesAsync(null);
        }
        
        public void GetEnabledInterfacesAsync(object userState) {
            if ((this.GetEnabledInterfacesOperationCompleted == null)) {
                this.GetEnabledInterfacesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEnabledInterfacesOperationCompleted);
            }
            this.InvokeAsync("GetEnabledInterfaces", new object[0], this.GetEnabledInterfacesOperationCompleted, userState);
        }
        
        private void OnGetEnabledInterfacesOperationCompleted(object arg) {
            if ((this.GetEnabledInterfacesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEnabledInterfacesCompleted(this, new GetEnabledInterfacesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetNetworkState", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetNetworkState(out bool IsEnabled) {
            object[] results = this.Invoke("GetNetworkState", new object[0]);
            IsEnabled = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNetworkState(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNetworkState", new object[0], callback, asyncState);
        }
        
        public uint EndGetNetworkState(System.IAsyncResult asyncResult, out bool IsEnabled) {
            object[] results = this.EndInvoke(asyncResult);
            IsEnabled = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetNetworkStateAsync() {
            this.GetNetworkStateAsync(null);
        }
        
        public void GetNetworkStateAsync(object userState) {
            if ((this.GetNetworkStateOperationCompleted == null)) {
                this.GetNetworkStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNetworkStateOperationCompleted);
            }
            this.InvokeAsync("GetNetworkState", new object[0], this.GetNetworkStateOperationCompleted, userState);
        }
        
        private void OnGetNetworkStateOperationCompleted(object arg) {
            if ((this.GetNetworkStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNetworkStateCompleted(this, new GetNetworkStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetSecurityParameters", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetSecurityParameters(out bool EnterpriseMode, out bool TlsEnabled, out bool HwCryptoEnabled, out ProvisioningStateType ProvisioningState, out bool NetworkInterfaceEnabled, out bool SOLEnabled, out bool IDEREnabled, out bool FWUpdateEnabled, out bool LinkIsUp) {
            object[] results = this.Invoke("GetSecurityParameters", new object[0]);
            EnterpriseMode = ((bool)(results[1]));
            TlsEnabled = ((bool)(results[2]));
            HwCryptoEnabled = ((bool)(results[3]));
            ProvisioningState = ((ProvisioningStateType)(results[4]));
            NetworkInterfaceEnabled = ((bool)(results[5]));
            SOLEnabled = ((bool)(results[6]));
            IDEREnabled = ((bool)(results[7]));
            FWUpdateEnabled = ((bool)(results[8]));
            LinkIsUp = ((bool)(results[9]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSecurityParameters(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSecurityParameters", new object[0], callback, asyncState);
        }
        
        public uint EndGetSecurityParameters(System.IAsyncResult asyncResult, out bool EnterpriseMode, out bool TlsEnabled, out bool HwCryptoEnabled, out ProvisioningStateType ProvisioningState, out bool NetworkInterfaceEnabled, out bool SOLEnabled, out bool IDEREnabled, out bool FWUpdateEnabled, out bool LinkIsUp) {
            object[] results = this.EndInvoke(asyncResult);
            EnterpriseMode = ((bool)(results[1]));
            TlsEnabled = ((bool)(results[2]));
            HwCryptoEnabled = ((bool)(results[3]));
            ProvisioningState = ((ProvisioningStateType)(results[4]));
            NetworkInterfaceEnabled = ((bool)(results[5]));
            SOLEnabled = ((bool)(results[6]));
            IDEREnabled = ((bool)(results[7]));
            FWUpdateEnabled = ((bool)(results[8]));
            LinkIsUp = ((bool)(results[9]));
            return ((uint)(results[0]));
        }
        
        public void GetSecurityParametersAsync() {
            this.GetSecurityParametersAsync(null);
        }
        
        public void GetSecurityParametersAsync(object userState) {
            if ((this.GetSecurityParametersOperationCompleted == null)) {
                this.GetSecurityParametersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSecurityParametersOperationCompleted);
            }
            this.InvokeAsync("GetSecurityParameters", new object[0], this.GetSecurityParametersOperationCompleted, userState);
        }
        
        private void OnGetSecurityParametersOperationCompleted(object arg) {
            if ((this.GetSecurityParametersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSecurityParametersCompleted(this, new GetSecurityParametersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2004/01/GetIderSessionLog", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetIderSessionLog([System.Xml.Serialization.XmlElementAttribute("LogData")] out GenInfoIderSessionLogEntryType[] LogData) {
            object[] results = this.Invoke("GetIderSessionLog", new object[0]);
            LogData = ((GenInfoIderSessionLogEntryType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetIderSessionLog(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetIderSessionLog", new object[0], callback, asyncState);
        }
        
        public uint EndGetIderSessionLog(System.IAsyncResult asyncResult, out GenInfoIderSessionLogEntryType[] LogData) {
            object[] results = this.EndInvoke(asyncResult);
            LogData = ((GenInfoIderSessionLogEntryType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetIderSessionLogAsync() {
            this.GetIderSessionLogAsync(null);
        }
        
        public void GetIderSessionLogAsync(object userState) {
            if ((this.GetIderSessionLogOperationCompleted == null)) {
                this.GetIderSessionLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIderSessionLogOperationCompleted);
            }
            this.InvokeAsync("GetIderSessionLog", new object[0], this.GetIderSessionLogOperationCompleted, userState);
        }
        
        private void OnGetIderSessionLogOperationCompleted(object arg) {
            if ((this.GetIderSessionLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIderSessionLogCompleted(this, new GetIderSessionLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/GetAuditPolicy", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetAuditPolicy([System.Xml.Serialization.XmlArrayItemAttribute("AuditPolicyRecords", Namespace="http://schemas.intel.com/platform/client/AuditLog/2008/01", IsNullable=false)] out AuditPolicyType[] AuditPolicyRecords) {
            object[] results = this.Invoke("GetAuditPolicy", new object[0]);
            AuditPolicyRecords = ((AuditPolicyType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAuditPolicy(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuditPolicy", new object[0], callback, asyncState);
        }
        
        public uint EndGetAuditPolicy(System.IAsyncResult asyncResult, out AuditPolicyType[] AuditPolicyRecords) {
            object[] results = this.EndInvoke(asyncResult);
            AuditPolicyRecords = ((AuditPolicyType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetAuditPolicyAsync() {
            this.GetAuditPolicyAsync(null);
        }
        
        public void GetAuditPolicyAsync(object userState) {
            if ((this.GetAuditPolicyOperationCompleted == null)) {
                this.GetAuditPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuditPolicyOperationCompleted);
            }
            this.InvokeAsync("GetAuditPolicy", new object[0], this.GetAuditPolicyOperationCompleted, userState);
        }
        
        private void OnGetAuditPolicyOperationCompleted(object arg) {
            if ((this.GetAuditPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuditPolicyCompleted(this, new GetAuditPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/GetAuditLogStatus", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetAuditLogStatus(out uint PercentageFree, out uint NumberOfRecords, out uint TimeOfLastRecord, out uint State, out uint MaxAllowedAuditors) {
            object[] results = this.Invoke("GetAuditLogStatus", new object[0]);
            PercentageFree = ((uint)(results[1]));
            NumberOfRecords = ((uint)(results[2]));
            TimeOfLastRecord = ((uint)(results[3]));
            State = ((uint)(results[4]));
            MaxAllowedAuditors = ((uint)(results[5]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAuditLogStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuditLogStatus", new object[0], callback, asyncState);
        }
        
        public uint EndGetAuditLogStatus(System.IAsyncResult asyncResult, out uint PercentageFree, out uint NumberOfRecords, out uint TimeOfLastRecord, out uint State, out uint MaxAllowedAuditors) {
            object[] results = this.EndInvoke(asyncResult);
            PercentageFree = ((uint)(results[1]));
            NumberOfRecords = ((uint)(results[2]));
            TimeOfLastRecord = ((uint)(results[3]));
            State = ((uint)(results[4]));
            MaxAllowedAuditors = ((uint)(results[5]));
            return ((uint)(results[0]));
        }
        
        public void GetAuditLogStatusAsync() {
            this.GetAuditLogStatusAsync(null);
        }
        
        public void GetAuditLogStatusAsync(object userState) {
            if ((this.GetAuditLogStatusOperationCompleted == null)) {
                this.GetAuditLogStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuditLogStatusOperationCompleted);
            }
            this.InvokeAsync("GetAuditLogStatus", new object[0], this.GetAuditLogStatusOperationCompleted, userState);
        }
        
        private void OnGetAuditLogStatusOperationCompleted(object arg) {
            if ((this.GetAuditLogStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuditLogStatusCompleted(this, new GetAuditLogStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/ReadAuditLogRecords", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint ReadAuditLogRecords(uint StartIndex, out uint TotalRecordCount, [System.Xml.Serialization.XmlElementAttribute("EventRecords", DataType="base64Binary")] out byte[][] EventRecords) {
            object[] results = this.Invoke("ReadAuditLogRecords", new object[] {
                        StartIndex});
            TotalRecordCount = ((uint)(results[1]));
            EventRecords = ((byte[][])(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginReadAuditLogRecords(uint StartIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAuditLogRecords", new object[] {
                        StartIndex}, callback, asyncState);
        }
        
        public uint EndReadAuditLogRecords(System.IAsyncResult asyncResult, out uint TotalRecordCount, out byte[][] EventRecords) {
            object[] results = this.EndInvoke(asyncResult);
            TotalRecordCount = ((uint)(results[1]));
            EventRecords = ((byte[][])(results[2]));
            return ((uint)(results[0]));
        }
        
        public void ReadAuditLogRecordsAsync(uint StartIndex) {
            this.ReadAuditLogRecordsAsync(StartIndex, null);
        }
        
        public void ReadAuditLogRecordsAsync(uint StartIndex, object userState) {
            if ((this.ReadAuditLogRecordsOperationCompleted == null)) {
                this.ReadAuditLogRecordsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAuditLogRecordsOperationCompleted);
            }
            this.InvokeAsync("ReadAuditLogRecords", new object[] {
                        StartIndex}, this.ReadAuditLogRecordsOperationCompleted, userState);
        }
        
        private void OnReadAuditLogRecordsOperationCompleted(object arg) {
            if ((this.ReadAuditLogRecordsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAuditLogRecordsCompleted(this, new ReadAuditLogRecordsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/GetMeCapabilities", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetMeCapabilities([System.Xml.Serialization.XmlElementAttribute("Data")] out CapabilityDataType[] Data) {
            object[] results = this.Invoke("GetMeCapabilities", new object[0]);
            Data = ((CapabilityDataType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMeCapabilities(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMeCapabilities", new object[0], callback, asyncState);
        }
        
        public uint EndGetMeCapabilities(System.IAsyncResult asyncResult, out CapabilityDataType[] Data) {
            object[] results = this.EndInvoke(asyncResult);
            Data = ((CapabilityDataType[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetMeCapabilitiesAsync() {
            this.GetMeCapabilitiesAsync(null);
        }
        
        public void GetMeCapabilitiesAsync(object userState) {
            if ((this.GetMeCapabilitiesOperationCompleted == null)) {
                this.GetMeCapabilitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMeCapabilitiesOperationCompleted);
            }
            this.InvokeAsync("GetMeCapabilities", new object[0], this.GetMeCapabilitiesOperationCompleted, userState);
        }
        
        private void OnGetMeCapabilitiesOperationCompleted(object arg) {
            if ((this.GetMeCapabilitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMeCapabilitiesCompleted(this, new GetMeCapabilitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/GetMeCapabilityInfo", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetMeCapabilityInfo([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Request, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] Response) {
            object[] results = this.Invoke("GetMeCapabilityInfo", new object[] {
                        Request});
            Response = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMeCapabilityInfo(byte[] Request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMeCapabilityInfo", new object[] {
                        Request}, callback, asyncState);
        }
        
        public uint EndGetMeCapabilityInfo(System.IAsyncResult asyncResult, out byte[] Response) {
            object[] results = this.EndInvoke(asyncResult);
            Response = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetMeCapabilityInfoAsync(byte[] Request) {
            this.GetMeCapabilityInfoAsync(Request, null);
        }
        
        public void GetMeCapabilityInfoAsync(byte[] Request, object userState) {
            if ((this.GetMeCapabilityInfoOperationCompleted == null)) {
                this.GetMeCapabilityInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMeCapabilityInfoOperationCompleted);
            }
            this.InvokeAsync("GetMeCapabilityInfo", new object[] {
                        Request}, this.GetMeCapabilityInfoOperationCompleted, userState);
        }
        
        private void OnGetMeCapabilityInfoOperationCompleted(object arg) {
            if ((this.GetMeCapabilityInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMeCapabilityInfoCompleted(this, new GetMeCapabilityInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/GeneralInfo/2008/01/GetUuid", RequestNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/GeneralInfo/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetUuid([System.Xml.Serialization.XmlArrayAttribute()][System.Xml.Serialization.XmlArrayItemAttribute("Byte", Namespace="http://schemas.intel.com/platform/client/Common/2006/01", IsNullable=false)] out byte[] UUID) {
            object[] results = this.Invoke("GetUuid", new object[0]);
            UUID = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUuid(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUuid", new object[0], callback, asyncState);
        }
        
        public uint EndGetUuid(System.IAsyncResult asyncResult, out byte[] UUID) {
            object[] results = this.EndInvoke(asyncResult);
            UUID = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetUuidAsync() {
            this.GetUuidAsync(null);
        }
        
        public void GetUuidAsync(object userState) {
            if ((this.GetUuidOperationCompleted == null)) {
                this.GetUuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUuidOperationCompleted);
            }
            this.InvokeAsync("GetUuid", new object[0], this.GetUuidOperationCompleted, userState);
        }
        
        private void OnGetUuidOperationCompleted(object arg) {
            if ((this.GetUuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUuidCompleted(this, new GetUuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
		}
    }
}

#pragma warning restore 1591
