namespace DotNetWSManClient.FirmwareUpdate
{
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

using System.CodeDom.Compiler;


    [WebServiceBindingAttribute(Name = "FirmwareUpdateSoapBinding", Namespace = "http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01")]
    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class FirmwareUpdateService : SoapHttpClientProtocol
    {        
        private System.Threading.SendOrPostCallback GetCoreVersionOperationCompleted;

        private System.Threading.SendOrPostCallback GetCodeVersionsOperationCompleted;

        private System.Threading.SendOrPostCallback GetFirmwareUpdateStateOperationCompleted;

        public FirmwareUpdateService(string hostname)
        {
            this.Url = "http://" + hostname + "/FirmwareUpdateService";
        }

        protected object[] Invoke(string methodName, object[] parameters)
        {
            bool success = false;            
            object[] results = null;

            ManageabilityStack.AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);
            
            try
            {                
                results = base.Invoke(methodName, parameters);
                success = true;
            }
            catch (System.Net.WebException)
            {
                ManageabilityStack.AmtDebugForm.LogEvent(this, ManageabilityStack.AmtDebugForm.EventType.CallWarning, methodName);
            }

            if (success == false)
            {
                try
                {
                    results = base.Invoke(methodName, parameters);
                    success = true;
                }
                catch (System.Net.WebException except)
                {
                    ManageabilityStack.AmtDebugForm.LogEvent(this, ManageabilityStack.AmtDebugForm.EventType.CallFailed, methodName);
                    ManageabilityStack.AmtDebugForm.LogException(this, except);
                }                    
            }

            if (success == false)
            {
                results = base.Invoke(methodName, parameters);
            }

            ManageabilityStack.AmtDebugForm.LogWebCall(this.Url, methodName, parameters, results);
            return results;
        }

        public event GetCoreVersionCompletedEventHandler GetCoreVersionCompleted;
        public event GetCodeVersionsCompletedEventHandler GetCodeVersionsCompleted;
        public event GetFirmwareUpdateStateCompletedEventHandler GetFirmwareUpdateStateCompleted;
        [SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01/GetCoreVersion", RequestNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetCoreVersion(out string Version)
        {
            object[] results = this.Invoke("GetCoreVersion", new object[0]);
            Version = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCoreVersion(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCoreVersion", new object[0], callback, asyncState);
        }
        
        public uint EndGetCoreVersion(System.IAsyncResult asyncResult, out string Version)
        {
            object[] results = this.EndInvoke(asyncResult);
            Version = ((string)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetCoreVersionAsync()
        {
            this.GetCoreVersionAsync(null);
        }
        
        public void GetCoreVersionAsync(object userState)
        {
            if ((this.GetCoreVersionOperationCompleted == null))
            {
                this.GetCoreVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCoreVersionOperationCompleted);
            }
            this.InvokeAsync("GetCoreVersion", new object[0], this.GetCoreVersionOperationCompleted, userState);
        }
        
        private void OnGetCoreVersionOperationCompleted(object arg)
        {
            if ((this.GetCoreVersionCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCoreVersionCompleted(this, new GetCoreVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01/GetCodeVersions", RequestNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetCodeVersions(out string BiosVersion, [System.Xml.Serialization.XmlElementAttribute("Versions")] out FirmwareVersionType[] Versions)
        {
            object[] results = this.Invoke("GetCodeVersions", new object[0]);
            BiosVersion = ((string)(results[1]));
            Versions = ((FirmwareVersionType[])(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCodeVersions(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCodeVersions", new object[0], callback, asyncState);
        }
        
        public uint EndGetCodeVersions(System.IAsyncResult asyncResult, out string BiosVersion, out FirmwareVersionType[] Versions)
        {
            object[] results = this.EndInvoke(asyncResult);
            BiosVersion = ((string)(results[1]));
            Versions = ((FirmwareVersionType[])(results[2]));
            return ((uint)(results[0]));
        }
        
        public void GetCodeVersionsAsync()
        {
            this.GetCodeVersionsAsync(null);
        }
        
        public void GetCodeVersionsAsync(object userState)
        {
            if ((this.GetCodeVersionsOperationCompleted == null))
            {
                this.GetCodeVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCodeVersionsOperationCompleted);
            }
            this.InvokeAsync("GetCodeVersions", new object[0], this.GetCodeVersionsOperationCompleted, userState);
        }
        
        private void OnGetCodeVersionsOperationCompleted(object arg)
        {
            if ((this.GetCodeVersionsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCodeVersionsCompleted(this, new GetCodeVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01/GetFirmwareUpdateState", RequestNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/FirmwareUpdate/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode")]
        public uint GetFirmwareUpdateState(out FirmwareUpdateStateType FirmwareUpdateState)
        {
            object[] results = this.Invoke("GetFirmwareUpdateState", new object[0]);
            FirmwareUpdateState = ((FirmwareUpdateStateType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetFirmwareUpdateState(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFirmwareUpdateState", new object[0], callback, asyncState);
        }
        
        public uint EndGetFirmwareUpdateState(System.IAsyncResult asyncResult, out FirmwareUpdateStateType FirmwareUpdateState)
        {
            object[] results = this.EndInvoke(asyncResult);
            FirmwareUpdateState = ((FirmwareUpdateStateType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public void GetFirmwareUpdateStateAsync()
        {
            this.GetFirmwareUpdateStateAsync(null);
        }
        
        public void GetFirmwareUpdateStateAsync(object userState)
        {
            if ((this.GetFirmwareUpdateStateOperationCompleted == null))
            {
                this.GetFirmwareUpdateStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFirmwareUpdateStateOperationCompleted);
            }
            this.InvokeAsync("GetFirmwareUpdateState", new object[0], this.GetFirmwareUpdateStateOperationCompleted, userState);
        }
        
        private void OnGetFirmwareUpdateStateOperationCompleted(object arg)
        {
            if ((this.GetFirmwareUpdateStateCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFirmwareUpdateStateCompleted(this, new GetFirmwareUpdateStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
