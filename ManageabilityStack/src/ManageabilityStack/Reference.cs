#pragma warning disable 1591

namespace ManageabilityStack {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EndpointAccessControlAdminSoapBinding", Namespace="http://schemas.intel.com/platform/client/EACAdmin/2006/01")]
    public class EndpointAccessControlAdminService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SetPostureSignerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPostureSignerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEACStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnableEACOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdatePostureStateOperationCompleted;
        
        private SetPostureSignerCompletedEventHandler setPostureSignerCompleted;
        
        private GetPostureSignerCompletedEventHandler getPostureSignerCompleted;
        
        private GetEACStatusCompletedEventHandler getEACStatusCompleted;
        
        private EnableEACCompletedEventHandler enableEACCompleted;
        
        private UpdatePostureStateCompletedEventHandler updatePostureStateCompleted;
		
        protected object[] Invoke(string methodName, object[] parameters){
            bool InvokeSuccessful = false;
            object[] results = null;
            
            AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);

            try
            {
                results = base.Invoke(methodName, parameters);
                InvokeSuccessful = true;
            }
            catch(System.Net.WebException)
            {
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallWarning, methodName);
            }           

            if(!InvokeSuccessful)
            {
                try
                {
                    results = base.Invoke(methodName, parameters);
                    InvokeSuccessful = true;
                }
                catch(System.Net.WebException e)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, methodName);
                    AmtDebugForm.LogException(this, e);
                }     
            }
            
            if(!InvokeSuccessful)
            {
                results = base.Invoke(methodName, parameters);
            }

            AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);

            return results;
        }
		

		
		public EndpointAccessControlAdminService(string hostname) {
            this.Url = "http://" + hostname + "/EndpointAccessControlAdminService"; 
        }

        public event SetPostureSignerCompletedEventHandler SetPostureSignerCompleted {
            add {
                SetPostureSignerCompletedEventHandler SetPostureSignerCompletedEvent;
                SetPostureSignerCompletedEvent = setPostureSignerCompleted;
                SetPostureSignerCompletedEventHandler SetPostureSignerCompletedEventHandler;
                do
                {
                    SetPostureSignerCompletedEventHandler = SetPostureSignerCompletedEvent;
                    SetPostureSignerCompletedEvent = System.Threading.Interlocked.CompareExchange<SetPostureSignerCompletedEventHandler>(ref setPostureSignerCompleted, ((SetPostureSignerCompletedEventHandler)(System.Delegate.Combine(SetPostureSignerCompletedEventHandler, value))), SetPostureSignerCompletedEventHandler);
                }
                while ((SetPostureSignerCompletedEvent != SetPostureSignerCompletedEventHandler));
            }
            remove {
                SetPostureSignerCompletedEventHandler x;
                x = setPostureSignerCompleted;
                SetPostureSignerCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<SetPostureSignerCompletedEventHandler>(ref setPostureSignerCompleted, ((SetPostureSignerCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        public event GetPostureSignerCompletedEventHandler GetPostureSignerCompleted {
            add {
                GetPostureSignerCompletedEventHandler GetPostureSignerCompletedEvent;
                GetPostureSignerCompletedEvent = getPostureSignerCompleted;
                GetPostureSignerCompletedEventHandler GetPostureSignerCompletedEventHandler;
                do
                {
                    GetPostureSignerCompletedEventHandler = GetPostureSignerCompletedEvent;
                    GetPostureSignerCompletedEvent = System.Threading.Interlocked.CompareExchange<GetPostureSignerCompletedEventHandler>(ref getPostureSignerCompleted, ((GetPostureSignerCompletedEventHandler)(System.Delegate.Combine(GetPostureSignerCompletedEventHandler, value))), GetPostureSignerCompletedEventHandler);
                }
                while ((GetPostureSignerCompletedEvent != GetPostureSignerCompletedEventHandler));
            }
            remove {
                GetPostureSignerCompletedEventHandler x;
                x = getPostureSignerCompleted;
                GetPostureSignerCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<GetPostureSignerCompletedEventHandler>(ref getPostureSignerCompleted, ((GetPostureSignerCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        public event GetEACStatusCompletedEventHandler GetEACStatusCompleted {
            add {
                GetEACStatusCompletedEventHandler GetEACStatusCompletedEvent;
                GetEACStatusCompletedEvent = getEACStatusCompleted;
                GetEACStatusCompletedEventHandler GetEACStatusCompletedEventHandler;
                do
                {
                    GetEACStatusCompletedEventHandler = GetEACStatusCompletedEvent;
                    GetEACStatusCompletedEvent = System.Threading.Interlocked.CompareExchange<GetEACStatusCompletedEventHandler>(ref getEACStatusCompleted, ((GetEACStatusCompletedEventHandler)(System.Delegate.Combine(GetEACStatusCompletedEventHandler, value))), GetEACStatusCompletedEventHandler);
                }
                while ((GetEACStatusCompletedEvent != GetEACStatusCompletedEventHandler));
            }
            remove {
                GetEACStatusCompletedEventHandler x;
                x = getEACStatusCompleted;
                GetEACStatusCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<GetEACStatusCompletedEventHandler>(ref getEACStatusCompleted, ((GetEACStatusCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        public event EnableEACCompletedEventHandler EnableEACCompleted {
            add {
                EnableEACCompletedEventHandler EnableEACCompletedEvent;
                EnableEACCompletedEvent = enableEACCompleted;
                EnableEACCompletedEventHandler EnableEACCompletedEventHandler;
                do
                {
                    EnableEACCompletedEventHandler = EnableEACCompletedEvent;
                    EnableEACCompletedEvent = System.Threading.Interlocked.CompareExchange<EnableEACCompletedEventHandler>(ref enableEACCompleted, ((EnableEACCompletedEventHandler)(System.Delegate.Combine(EnableEACCompletedEventHandler, value))), EnableEACCompletedEventHandler);
                }
                while ((EnableEACCompletedEvent != EnableEACCompletedEventHandler));
            }
            remove {
                EnableEACCompletedEventHandler x;
                x = enableEACCompleted;
                EnableEACCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<EnableEACCompletedEventHandler>(ref enableEACCompleted, ((EnableEACCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        public event UpdatePostureStateCompletedEventHandler UpdatePostureStateCompleted {
            add {
                UpdatePostureStateCompletedEventHandler UpdatePostureStateCompletedEvent;
                UpdatePostureStateCompletedEvent = updatePostureStateCompleted;
                UpdatePostureStateCompletedEventHandler UpdatePostureStateCompletedEventHandler;
                do
                {
                    UpdatePostureStateCompletedEventHandler = UpdatePostureStateCompletedEvent;
                    UpdatePostureStateCompletedEvent = System.Threading.Interlocked.CompareExchange<UpdatePostureStateCompletedEventHandler>(ref updatePostureStateCompleted, ((UpdatePostureStateCompletedEventHandler)(System.Delegate.Combine(UpdatePostureStateCompletedEventHandler, value))), UpdatePostureStateCompletedEventHandler);
                }
                while ((UpdatePostureStateCompletedEvent != UpdatePostureStateCompletedEventHandler));
            }
            remove {
                UpdatePostureStateCompletedEventHandler x;
                x = updatePostureStateCompleted;
                UpdatePostureStateCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<UpdatePostureStateCompletedEventHandler>(ref updatePostureStateCompleted, ((UpdatePostureStateCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EAC/2006/01/SetPostureSigner", RequestNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("StatusCode")]
        public uint SetPostureSigner(uint SignCertificateHandle, [System.Xml.Serialization.XmlIgnoreAttribute()] bool SignCertificateHandleSpecified) {
            object[] results = this.Invoke("SetPostureSigner", new object[] {
                        SignCertificateHandle,
                        SignCertificateHandleSpecified});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginSetPostureSigner(uint SignCertificateHandle, bool SignCertificateHandleSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetPostureSigner", new object[] {
                        SignCertificateHandle,
                        SignCertificateHandleSpecified}, callback, asyncState);
        }
        
        public uint EndSetPostureSigner(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }
        
        public void SetPostureSignerAsync(uint SignCertificateHandle, bool SignCertificateHandleSpecified) {
            this.SetPostureSignerAsync(SignCertificateHandle, SignCertificateHandleSpecified, null);
        }
        
        public void SetPostureSignerAsync(uint SignCertificateHandle, bool SignCertificateHandleSpecified, object userState) {
            if ((this.SetPostureSignerOperationCompleted == null)) {
                this.SetPostureSignerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetPostureSignerOperationCompleted);
            }
            this.InvokeAsync("SetPostureSigner", new object[] {
                        SignCertificateHandle,
                        SignCertificateHandleSpecified}, this.SetPostureSignerOperationCompleted, userState);
        }
        
        private void OnSetPostureSignerOperationCompleted(object arg) {
            if ((this.setPostureSignerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPostureSignerCompleted(this, new SetPostureSignerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EAC/2006/01/GetPostureSigner", RequestNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("StatusCode")]
        public uint GetPostureSigner(out uint SignCertificateHandle, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool SignCertificateHandleSpecified) {
            object[] results = this.Invoke("GetPostureSigner", new object[0]);
            SignCertificateHandle = ((uint)(results[1]));
            SignCertificateHandleSpecified = ((bool)(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPostureSigner(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPostureSigner", new object[0], callback, asyncState);
        }
        
        public uint EndGetPostureSigner(System.IAsyncResult asyncResult, out uint SignCertificateHandle, out bool SignCertificateHandleSpecified) {
            object[] results = this.EndInvoke(asyncResult);
            SignCertificateHandle = ((uint)(results[1]));
            SignCertificateHandleSpecified = ((bool)(results[2]));
            return ((uint)(results[0]));
        }
        
        public void GetPostureSignerAsync() {
            this.GetPostureSignerAsync(null);
        }
        
        public void GetPostureSignerAsync(object userState) {
            if ((this.GetPostureSignerOperationCompleted == null)) {
                this.GetPostureSignerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPostureSignerOperationCompleted);
            }
            this.InvokeAsync("GetPostureSigner", new object[0], this.GetPostureSignerOperationCompleted, userState);
        }
        
        private void OnGetPostureSignerOperationCompleted(object arg) {
            if ((this.getPostureSignerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPostureSignerCompleted(this, new GetPostureSignerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EAC/2006/01/GetEACStatus", RequestNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("StatusCode")]
        public uint GetEACStatus(out bool Enabled) {
            object[] results = this.Invoke("GetEACStatus", new object[0]);
            Enabled = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEACStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEACStatus", new object[0], callback, asyncState);
        }
        
        public uint EndGetEACStatus(System.IAsyncResult asyncResult, out bool Enabled) {
            object[] results = this.EndInvoke(asyncResult);
            Enabled = ((bool)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetEACStatusAsync() {
            this.GetEACStatusAsync(null);
        }
        
        public void GetEACStatusAsync(object userState) {
            if ((this.GetEACStatusOperationCompleted == null)) {
                this.GetEACStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEACStatusOperationCompleted);
            }
            this.InvokeAsync("GetEACStatus", new object[0], this.GetEACStatusOperationCompleted, userState);
        }
        
        private void OnGetEACStatusOperationCompleted(object arg) {
            if ((this.getEACStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEACStatusCompleted(this, new GetEACStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EAC/2006/01/EnableEAC", RequestNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("StatusCode")]
        public uint EnableEAC(bool Enabled) {
            object[] results = this.Invoke("EnableEAC", new object[] {
                        Enabled});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginEnableEAC(bool Enabled, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnableEAC", new object[] {
                        Enabled}, callback, asyncState);
        }
        
        public uint EndEnableEAC(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }
        
        public void EnableEACAsync(bool Enabled) {
            this.EnableEACAsync(Enabled, null);
        }
        
        public void EnableEACAsync(bool Enabled, object userState) {
            if ((this.EnableEACOperationCompleted == null)) {
                this.EnableEACOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnableEACOperationCompleted);
            }
            this.InvokeAsync("EnableEAC", new object[] {
                        Enabled}, this.EnableEACOperationCompleted, userState);
        }
        
        private void OnEnableEACOperationCompleted(object arg) {
            if ((this.enableEACCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.enableEACCompleted(this, new EnableEACCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EAC/2006/01/UpdatePostureState", RequestNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EAC/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("StatusCode")]
        public uint UpdatePostureState(PostureUpdateType PostureUpdate) {
            object[] results = this.Invoke("UpdatePostureState", new object[] {
                        PostureUpdate});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePostureState(PostureUpdateType PostureUpdate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePostureState", new object[] {
                        PostureUpdate}, callback, asyncState);
        }
        
        public uint EndUpdatePostureState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }
        
        public void UpdatePostureStateAsync(PostureUpdateType PostureUpdate) {
            this.UpdatePostureStateAsync(PostureUpdate, null);
        }
        
        public void UpdatePostureStateAsync(PostureUpdateType PostureUpdate, object userState) {
            if ((this.UpdatePostureStateOperationCompleted == null)) {
                this.UpdatePostureStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdatePostureStateOperationCompleted);
            }
            this.InvokeAsync("UpdatePostureState", new object[] {
                        PostureUpdate}, this.UpdatePostureStateOperationCompleted, userState);
        }
        
        private void OnUpdatePostureStateOperationCompleted(object arg) {
            if ((this.updatePostureStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updatePostureStateCompleted(this, new UpdatePostureStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SetPostureSignerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SetPostureSignerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetPostureSignerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPostureSignerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
        
        public uint SignCertificateHandle {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[1]));
            }
        }
        
        public bool SignCertificateHandleSpecified {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[2]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnableEACCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal EnableEACCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UpdatePostureStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpdatePostureStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
