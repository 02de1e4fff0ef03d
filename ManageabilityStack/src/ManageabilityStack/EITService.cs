#pragma warning disable 1591

namespace ManageabilityStack {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EITSoapBinding", Namespace="http://schemas.intel.com/platform/client/EIT/2004/01")]
    public class EITService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadBuffOperationCompleted;
        
        private System.Threading.SendOrPostCallback WriteBuffOperationCompleted;
        
        private ReadBuffCompletedEventHandler readBuffCompleted;
        
        private WriteBuffCompletedEventHandler writeBuffCompleted;
		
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
		

		
		public EITService(string hostname) {
            this.Url = "http://" + hostname + "/EITService"; 
        }
        
        public event ReadBuffCompletedEventHandler ReadBuffCompleted {
            add {
                ReadBuffCompletedEventHandler ReadBuffCompletedEvent;
                ReadBuffCompletedEvent = readBuffCompleted;
                ReadBuffCompletedEventHandler ReadBuffCompletedEventHandler;
                do
                {
                    ReadBuffCompletedEventHandler = ReadBuffCompletedEvent;
                    ReadBuffCompletedEvent = System.Threading.Interlocked.CompareExchange<ReadBuffCompletedEventHandler>(ref readBuffCompleted, ((ReadBuffCompletedEventHandler)(System.Delegate.Combine(ReadBuffCompletedEventHandler, value))), ReadBuffCompletedEventHandler);
                }
                while ((ReadBuffCompletedEvent != ReadBuffCompletedEventHandler));
            }
            remove {
                ReadBuffCompletedEventHandler x;
                x = readBuffCompleted;
                ReadBuffCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<ReadBuffCompletedEventHandler>(ref readBuffCompleted, ((ReadBuffCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        public event WriteBuffCompletedEventHandler WriteBuffCompleted {
            add {
                WriteBuffCompletedEventHandler WriteBuffCompletedEvent;
                WriteBuffCompletedEvent = writeBuffCompleted;
                WriteBuffCompletedEventHandler WriteBuffCompletedEventHandler;
                do
                {
                    WriteBuffCompletedEventHandler = WriteBuffCompletedEvent;
                    WriteBuffCompletedEvent = System.Threading.Interlocked.CompareExchange<WriteBuffCompletedEventHandler>(ref writeBuffCompleted, ((WriteBuffCompletedEventHandler)(System.Delegate.Combine(WriteBuffCompletedEventHandler, value))), WriteBuffCompletedEventHandler);
                }
                while ((WriteBuffCompletedEvent != WriteBuffCompletedEventHandler));
            }
            remove {
                WriteBuffCompletedEventHandler x;
                x = writeBuffCompleted;
                WriteBuffCompletedEventHandler y;
                do
                {
                    y = x;
                    x = System.Threading.Interlocked.CompareExchange<WriteBuffCompletedEventHandler>(ref writeBuffCompleted, ((WriteBuffCompletedEventHandler)(System.Delegate.Remove(y, value))), y);
                }
                while ((x != y));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EIT/2004/01/ReadBuff", RequestNamespace="http://schemas.intel.com/platform/client/EIT/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EIT/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public uint ReadBuff([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] uint Region, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] uint Offset, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] uint Length, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")] out byte[] Data) {
            object[] results = this.Invoke("ReadBuff", new object[] {
                        Region,
                        Offset,
                        Length});
            Data = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginReadBuff(uint Region, uint Offset, uint Length, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadBuff", new object[] {
                        Region,
                        Offset,
                        Length}, callback, asyncState);
        }
        
        public uint EndReadBuff(System.IAsyncResult asyncResult, out byte[] Data) {
            object[] results = this.EndInvoke(asyncResult);
            Data = ((byte[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public void ReadBuffAsync(uint Region, uint Offset, uint Length) {
            this.ReadBuffAsync(Region, Offset, Length, null);
        }
        
        public void ReadBuffAsync(uint Region, uint Offset, uint Length, object userState) {
            if ((this.ReadBuffOperationCompleted == null)) {
                this.ReadBuffOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadBuffOperationCompleted);
            }
            this.InvokeAsync("ReadBuff", new object[] {
                        Region,
                        Offset,
                        Length}, this.ReadBuffOperationCompleted, userState);
        }
        
        private void OnReadBuffOperationCompleted(object arg) {
            if ((this.readBuffCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.readBuffCompleted(this, new ReadBuffCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EIT/2004/01/WriteBuff", RequestNamespace="http://schemas.intel.com/platform/client/EIT/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EIT/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("StatusCode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public uint WriteBuff([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] uint Region, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] uint Offset, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")] byte[] Data) {
            object[] results = this.Invoke("WriteBuff", new object[] {
                        Region,
                        Offset,
                        Data});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginWriteBuff(uint Region, uint Offset, byte[] Data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WriteBuff", new object[] {
                        Region,
                        Offset,
                        Data}, callback, asyncState);
        }
        
        public uint EndWriteBuff(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }
        
        public void WriteBuffAsync(uint Region, uint Offset, byte[] Data) {
            this.WriteBuffAsync(Region, Offset, Data, null);
        }
        
        public void WriteBuffAsync(uint Region, uint Offset, byte[] Data, object userState) {
            if ((this.WriteBuffOperationCompleted == null)) {
                this.WriteBuffOperationCompleted = new System.Threading.SendOrPostCallback(this.OnWriteBuffOperationCompleted);
            }
            this.InvokeAsync("WriteBuff", new object[] {
                        Region,
                        Offset,
                        Data}, this.WriteBuffOperationCompleted, userState);
        }
        
        private void OnWriteBuffOperationCompleted(object arg) {
            if ((this.writeBuffCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.writeBuffCompleted(this, new WriteBuffCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReadBuffCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadBuffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public uint Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
        
        public byte[] Data {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
            }
        }
    }
}

#pragma warning restore 1591
