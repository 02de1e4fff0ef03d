using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ManageabilityStack;

[DebuggerStepThroughAttribute]
[DesignerCategoryAttribute("code")]
[WebServiceBindingAttribute(Name="WoxSoapBinding", Namespace="http://schemas.intel.com/platform/client/WoX/2008/01")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
public class WoxService : System.Web.Services.Protocols.SoapHttpClientProtocol {

    private System.Threading.SendOrPostCallback ConnectOperationCompleted;
    
    private System.Threading.SendOrPostCallback DisconnectOperationCompleted;
    
    private System.Threading.SendOrPostCallback GetVersionOperationCompleted;
    
    private System.Threading.SendOrPostCallback GetCapabilityOperationCompleted;
    
    private System.Threading.SendOrPostCallback GetNetAgentCapabilityOperationCompleted;
    
    private System.Threading.SendOrPostCallback AddDocumentOperationCompleted;
    
    private System.Threading.SendOrPostCallback RemoveDocumentOperationCompleted;
    
    private System.Threading.SendOrPostCallback AddNetAgentOperationCompleted;
    
    private System.Threading.SendOrPostCallback StartAgentOperationCompleted;
    
    private System.Threading.SendOrPostCallback StopAgentOperationCompleted;
    
    private System.Threading.SendOrPostCallback RemoveAgentOperationCompleted;
    
    private System.Threading.SendOrPostCallback AgentAddStunGeneratorOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentRemoveGeneratorOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentRemoveFilterOperationCompleted;
    
    private System.Threading.SendOrPostCallback AgentGetStatusOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentGetFilterStatusOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentGetGeneratorStatusOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentGetNextBufferedPacketOperationCompleted;
    
    private System.Threading.SendOrPostCallback NetAgentGetLastGeneratedPacketOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipAgentAddCredentialOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipAgentRemoveCredentialOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipAgentSetUnsupportedMethodResponseOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipAgentAddFilterOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipStatefulFilterTerminateTransactionOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipStatefulFilterGetStatusOperationCompleted;
    
    private System.Threading.SendOrPostCallback SipAgentAddRegisterGeneratorOperationCompleted;
    
    private System.Threading.SendOrPostCallback UpnpAddRootDeviceOperationCompleted;
    
    private System.Threading.SendOrPostCallback UpnpRemoveRootDeviceOperationCompleted;

protected new object[] Invoke(string methodName, object[] parameters)
{
	bool success = false;
	object[] log_results = null;
	
	AmtDebugForm.LogWebCall(this.Url, methodName, parameters, log_results);
	
	try
	{
		log_results = base.Invoke(methodName, parameters);
		success = true;
	}
	catch(System.Net.WebException ex)
	{
		if(ex.Status != System.Net.WebExceptionStatus.ConnectFailure && ex.Status != System.Net.WebExceptionStatus.NameResolutionFailure)
		{
			throw;
		}
		// Try it one more time.
		AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallWarning, methodName); // LOG WARNING!
	}
	
	if(success == false)
	{
		try
		{
			log_results = base.Invoke(methodName, parameters);
			success = true;
		}
		catch(System.Net.WebException ex)
		{
			AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, methodName); // LOG FAILURE!
			AmtDebugForm.LogException(this, ex); // LOG EXCEPTION!
			if(ex.Status != System.Net.WebExceptionStatus.ConnectFailure && ex.Status != System.Net.WebExceptionStatus.NameResolutionFailure)
			{
				throw;
			}
		}
	}
	
	if(success == false)
	{
		log_results = base.Invoke(methodName, parameters);
	}
	
	AmtDebugForm.LogWebCall(this.Url, methodName, parameters, log_results);	
	
	return log_results;
}



    public WoxService (string hostname) {
        //clever import of hostname and port number into url
        this.Url = "http://"+hostname+"/WoxService";
    }
    public event ConnectCompletedEventHandler ConnectCompleted;
    
    public event DisconnectCompletedEventHandler DisconnectCompleted;
    
    public event GetVersionCompletedEventHandler GetVersionCompleted;
    
    public event GetCapabilityCompletedEventHandler GetCapabilityCompleted;
    
    public event GetNetAgentCapabilityCompletedEventHandler GetNetAgentCapabilityCompleted;
    
    public event AddDocumentCompletedEventHandler AddDocumentCompleted;
    
    public event RemoveDocumentCompletedEventHandler RemoveDocumentCompleted;
    
    public event AddNetAgentCompletedEventHandler AddNetAgentCompleted;
    
    public event StartAgentCompletedEventHandler StartAgentCompleted;
    
    public event StopAgentCompletedEventHandler StopAgentCompleted;
    
    public event RemoveAgentCompletedEventHandler RemoveAgentCompleted;
    
    public event AgentAddStunGeneratorCompletedEventHandler AgentAddStunGeneratorCompleted;
    
    public event NetAgentRemoveGeneratorCompletedEventHandler NetAgentRemoveGeneratorCompleted;
    
    public event NetAgentRemoveFilterCompletedEventHandler NetAgentRemoveFilterCompleted;
    
    public event AgentGetStatusCompletedEventHandler AgentGetStatusCompleted;
    
    public event NetAgentGetFilterStatusCompletedEventHandler NetAgentGetFilterStatusCompleted;
    
    public event NetAgentGetGeneratorStatusCompletedEventHandler NetAgentGetGeneratorStatusCompleted;
    
    public event NetAgentGetNextBufferedPacketCompletedEventHandler NetAgentGetNextBufferedPacketCompleted;
    
    public event NetAgentGetLastGeneratedPacketCompletedEventHandler NetAgentGetLastGeneratedPacketCompleted;
    
    public event SipAgentAddCredentialCompletedEventHandler SipAgentAddCredentialCompleted;
    
    public event SipAgentRemoveCredentialCompletedEventHandler SipAgentRemoveCredentialCompleted;
    
    public event SipAgentSetUnsupportedMethodResponseCompletedEventHandler SipAgentSetUnsupportedMethodResponseCompleted;
    
    public event SipAgentAddFilterCompletedEventHandler SipAgentAddFilterCompleted;
    
    public event SipStatefulFilterTerminateTransactionCompletedEventHandler SipStatefulFilterTerminateTransactionCompleted;
    
    public event SipStatefulFilterGetStatusCompletedEventHandler SipStatefulFilterGetStatusCompleted;
    
    public event SipAgentAddRegisterGeneratorCompletedEventHandler SipAgentAddRegisterGeneratorCompleted;
    
    public event UpnpAddRootDeviceCompletedEventHandler UpnpAddRootDeviceCompleted;
    
    public event UpnpRemoveRootDeviceCompletedEventHandler UpnpRemoveRootDeviceCompleted;
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/Connect", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint Connect(uint HostPartitionID, ushort DefaultPort, [System.Xml.Serialization.XmlIgnoreAttribute()] bool DefaultPortSpecified, out uint AppHandle) {
        object[] results = this.Invoke("Connect", new object[] {
                    HostPartitionID,
                    DefaultPort,
                    DefaultPortSpecified});
        AppHandle = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginConnect(uint HostPartitionID, ushort DefaultPort, bool DefaultPortSpecified, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("Connect", new object[] {
                    HostPartitionID,
                    DefaultPort,
                    DefaultPortSpecified}, callback, asyncState);
    }
    
    public uint EndConnect(System.IAsyncResult asyncResult, out uint AppHandle) {
        object[] results = this.EndInvoke(asyncResult);
        AppHandle = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void ConnectAsync(uint HostPartitionID, ushort DefaultPort, bool DefaultPortSpecified) {
        this.ConnectAsync(HostPartitionID, DefaultPort, DefaultPortSpecified, null);
    }
    
    public void ConnectAsync(uint HostPartitionID, ushort DefaultPort, bool DefaultPortSpecified, object userState) {
        if ((this.ConnectOperationCompleted == null)) {
            this.ConnectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConnectOperationCompleted);
        }
        this.InvokeAsync("Connect", new object[] {
                    HostPartitionID,
                    DefaultPort,
                    DefaultPortSpecified}, this.ConnectOperationCompleted, userState);
    }
    
    private void OnConnectOperationCompleted(object arg) {
        if ((this.ConnectCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.ConnectCompleted(this, new ConnectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/Disconnect", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint Disconnect(uint AppHandle) {
        object[] results = this.Invoke("Disconnect", new object[] {
                    AppHandle});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginDisconnect(uint AppHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("Disconnect", new object[] {
                    AppHandle}, callback, asyncState);
    }
    
    public uint EndDisconnect(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void DisconnectAsync(uint AppHandle) {
        this.DisconnectAsync(AppHandle, null);
    }
    
    public void DisconnectAsync(uint AppHandle, object userState) {
        if ((this.DisconnectOperationCompleted == null)) {
            this.DisconnectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDisconnectOperationCompleted);
        }
        this.InvokeAsync("Disconnect", new object[] {
                    AppHandle}, this.DisconnectOperationCompleted, userState);
    }
    
    private void OnDisconnectOperationCompleted(object arg) {
        if ((this.DisconnectCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.DisconnectCompleted(this, new DisconnectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/GetVersion", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint GetVersion(out VersionType Version) {
        object[] results = this.Invoke("GetVersion", new object[0]);
        Version = ((VersionType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetVersion", new object[0], callback, asyncState);
    }
    
    public uint EndGetVersion(System.IAsyncResult asyncResult, out VersionType Version) {
        object[] results = this.EndInvoke(asyncResult);
        Version = ((VersionType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void GetVersionAsync() {
        this.GetVersionAsync(null);
    }
    
    public void GetVersionAsync(object userState) {
        if ((this.GetVersionOperationCompleted == null)) {
            this.GetVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionOperationCompleted);
        }
        this.InvokeAsync("GetVersion", new object[0], this.GetVersionOperationCompleted, userState);
    }
    
    private void OnGetVersionOperationCompleted(object arg) {
        if ((this.GetVersionCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/GetCapability", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint GetCapability(uint AppHandle, out CapabilityType Capability) {
        object[] results = this.Invoke("GetCapability", new object[] {
                    AppHandle});
        Capability = ((CapabilityType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginGetCapability(uint AppHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetCapability", new object[] {
                    AppHandle}, callback, asyncState);
    }
    
    public uint EndGetCapability(System.IAsyncResult asyncResult, out CapabilityType Capability) {
        object[] results = this.EndInvoke(asyncResult);
        Capability = ((CapabilityType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void GetCapabilityAsync(uint AppHandle) {
        this.GetCapabilityAsync(AppHandle, null);
    }
    
    public void GetCapabilityAsync(uint AppHandle, object userState) {
        if ((this.GetCapabilityOperationCompleted == null)) {
            this.GetCapabilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCapabilityOperationCompleted);
        }
        this.InvokeAsync("GetCapability", new object[] {
                    AppHandle}, this.GetCapabilityOperationCompleted, userState);
    }
    
    private void OnGetCapabilityOperationCompleted(object arg) {
        if ((this.GetCapabilityCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetCapabilityCompleted(this, new GetCapabilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/GetNetAgentCapability", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint GetNetAgentCapability(uint AppHandle, uint AgentType, out AgentCapabilityType CapabilityBuffer) {
        object[] results = this.Invoke("GetNetAgentCapability", new object[] {
                    AppHandle,
                    AgentType});
        CapabilityBuffer = ((AgentCapabilityType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginGetNetAgentCapability(uint AppHandle, uint AgentType, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetNetAgentCapability", new object[] {
                    AppHandle,
                    AgentType}, callback, asyncState);
    }
    
    public uint EndGetNetAgentCapability(System.IAsyncResult asyncResult, out AgentCapabilityType CapabilityBuffer) {
        object[] results = this.EndInvoke(asyncResult);
        CapabilityBuffer = ((AgentCapabilityType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void GetNetAgentCapabilityAsync(uint AppHandle, uint AgentType) {
        this.GetNetAgentCapabilityAsync(AppHandle, AgentType, null);
    }
    
    public void GetNetAgentCapabilityAsync(uint AppHandle, uint AgentType, object userState) {
        if ((this.GetNetAgentCapabilityOperationCompleted == null)) {
            this.GetNetAgentCapabilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNetAgentCapabilityOperationCompleted);
        }
        this.InvokeAsync("GetNetAgentCapability", new object[] {
                    AppHandle,
                    AgentType}, this.GetNetAgentCapabilityOperationCompleted, userState);
    }
    
    private void OnGetNetAgentCapabilityOperationCompleted(object arg) {
        if ((this.GetNetAgentCapabilityCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetNetAgentCapabilityCompleted(this, new GetNetAgentCapabilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/AddDocument", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint AddDocument(uint AppHandle, DocumentBufferType DocBuffer, out uint DocumentId) {
        object[] results = this.Invoke("AddDocument", new object[] {
                    AppHandle,
                    DocBuffer});
        DocumentId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginAddDocument(uint AppHandle, DocumentBufferType DocBuffer, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AddDocument", new object[] {
                    AppHandle,
                    DocBuffer}, callback, asyncState);
    }
    
    public uint EndAddDocument(System.IAsyncResult asyncResult, out uint DocumentId) {
        object[] results = this.EndInvoke(asyncResult);
        DocumentId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void AddDocumentAsync(uint AppHandle, DocumentBufferType DocBuffer) {
        this.AddDocumentAsync(AppHandle, DocBuffer, null);
    }
    
    public void AddDocumentAsync(uint AppHandle, DocumentBufferType DocBuffer, object userState) {
        if ((this.AddDocumentOperationCompleted == null)) {
            this.AddDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentOperationCompleted);
        }
        this.InvokeAsync("AddDocument", new object[] {
                    AppHandle,
                    DocBuffer}, this.AddDocumentOperationCompleted, userState);
    }
    
    private void OnAddDocumentOperationCompleted(object arg) {
        if ((this.AddDocumentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AddDocumentCompleted(this, new AddDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/RemoveDocument", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint RemoveDocument(uint AppHandle, uint DocumentId) {
        object[] results = this.Invoke("RemoveDocument", new object[] {
                    AppHandle,
                    DocumentId});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginRemoveDocument(uint AppHandle, uint DocumentId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("RemoveDocument", new object[] {
                    AppHandle,
                    DocumentId}, callback, asyncState);
    }
    
    public uint EndRemoveDocument(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void RemoveDocumentAsync(uint AppHandle, uint DocumentId) {
        this.RemoveDocumentAsync(AppHandle, DocumentId, null);
    }
    
    public void RemoveDocumentAsync(uint AppHandle, uint DocumentId, object userState) {
        if ((this.RemoveDocumentOperationCompleted == null)) {
            this.RemoveDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveDocumentOperationCompleted);
        }
        this.InvokeAsync("RemoveDocument", new object[] {
                    AppHandle,
                    DocumentId}, this.RemoveDocumentOperationCompleted, userState);
    }
    
    private void OnRemoveDocumentOperationCompleted(object arg) {
        if ((this.RemoveDocumentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.RemoveDocumentCompleted(this, new RemoveDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/AddNetAgent", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint AddNetAgent(uint AppHandle, ushort LocalPort, uint AgentType, uint StopMode, out uint AgentHandle) {
        object[] results = this.Invoke("AddNetAgent", new object[] {
                    AppHandle,
                    LocalPort,
                    AgentType,
                    StopMode});
        AgentHandle = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginAddNetAgent(uint AppHandle, ushort LocalPort, uint AgentType, uint StopMode, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AddNetAgent", new object[] {
                    AppHandle,
                    LocalPort,
                    AgentType,
                    StopMode}, callback, asyncState);
    }
    
    public uint EndAddNetAgent(System.IAsyncResult asyncResult, out uint AgentHandle) {
        object[] results = this.EndInvoke(asyncResult);
        AgentHandle = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void AddNetAgentAsync(uint AppHandle, ushort LocalPort, uint AgentType, uint StopMode) {
        this.AddNetAgentAsync(AppHandle, LocalPort, AgentType, StopMode, null);
    }
    
    public void AddNetAgentAsync(uint AppHandle, ushort LocalPort, uint AgentType, uint StopMode, object userState) {
        if ((this.AddNetAgentOperationCompleted == null)) {
            this.AddNetAgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddNetAgentOperationCompleted);
        }
        this.InvokeAsync("AddNetAgent", new object[] {
                    AppHandle,
                    LocalPort,
                    AgentType,
                    StopMode}, this.AddNetAgentOperationCompleted, userState);
    }
    
    private void OnAddNetAgentOperationCompleted(object arg) {
        if ((this.AddNetAgentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AddNetAgentCompleted(this, new AddNetAgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/StartAgent", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint StartAgent(uint AgentHandle, uint StartMode) {
        object[] results = this.Invoke("StartAgent", new object[] {
                    AgentHandle,
                    StartMode});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginStartAgent(uint AgentHandle, uint StartMode, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("StartAgent", new object[] {
                    AgentHandle,
                    StartMode}, callback, asyncState);
    }
    
    public uint EndStartAgent(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void StartAgentAsync(uint AgentHandle, uint StartMode) {
        this.StartAgentAsync(AgentHandle, StartMode, null);
    }
    
    public void StartAgentAsync(uint AgentHandle, uint StartMode, object userState) {
        if ((this.StartAgentOperationCompleted == null)) {
            this.StartAgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartAgentOperationCompleted);
        }
        this.InvokeAsync("StartAgent", new object[] {
                    AgentHandle,
                    StartMode}, this.StartAgentOperationCompleted, userState);
    }
    
    private void OnStartAgentOperationCompleted(object arg) {
        if ((this.StartAgentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.StartAgentCompleted(this, new StartAgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/StopAgent", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint StopAgent(uint AgentHandle) {
        object[] results = this.Invoke("StopAgent", new object[] {
                    AgentHandle});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginStopAgent(uint AgentHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("StopAgent", new object[] {
                    AgentHandle}, callback, asyncState);
    }
    
    public uint EndStopAgent(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void StopAgentAsync(uint AgentHandle) {
        this.StopAgentAsync(AgentHandle, null);
    }
    
    public void StopAgentAsync(uint AgentHandle, object userState) {
        if ((this.StopAgentOperationCompleted == null)) {
            this.StopAgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopAgentOperationCompleted);
        }
        this.InvokeAsync("StopAgent", new object[] {
                    AgentHandle}, this.StopAgentOperationCompleted, userState);
    }
    
    private void OnStopAgentOperationCompleted(object arg) {
        if ((this.StopAgentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.StopAgentCompleted(this, new StopAgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/RemoveAgent", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint RemoveAgent(uint AppHandle, uint AgentHandle) {
        object[] results = this.Invoke("RemoveAgent", new object[] {
                    AppHandle,
                    AgentHandle});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginRemoveAgent(uint AppHandle, uint AgentHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("RemoveAgent", new object[] {
                    AppHandle,
                    AgentHandle}, callback, asyncState);
    }
    
    public uint EndRemoveAgent(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void RemoveAgentAsync(uint AppHandle, uint AgentHandle) {
        this.RemoveAgentAsync(AppHandle, AgentHandle, null);
    }
    
    public void RemoveAgentAsync(uint AppHandle, uint AgentHandle, object userState) {
        if ((this.RemoveAgentOperationCompleted == null)) {
            this.RemoveAgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveAgentOperationCompleted);
        }
        this.InvokeAsync("RemoveAgent", new object[] {
                    AppHandle,
                    AgentHandle}, this.RemoveAgentOperationCompleted, userState);
    }
    
    private void OnRemoveAgentOperationCompleted(object arg) {
        if ((this.RemoveAgentCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.RemoveAgentCompleted(this, new RemoveAgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/AgentAddStunGenerator", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint AgentAddStunGenerator(uint AgentHandle, NetAddressType DestAddress, StunInfoType StunInfo, uint Action, out uint GeneratorId) {
        object[] results = this.Invoke("AgentAddStunGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    StunInfo,
                    Action});
        GeneratorId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginAgentAddStunGenerator(uint AgentHandle, NetAddressType DestAddress, StunInfoType StunInfo, uint Action, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AgentAddStunGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    StunInfo,
                    Action}, callback, asyncState);
    }
    
    public uint EndAgentAddStunGenerator(System.IAsyncResult asyncResult, out uint GeneratorId) {
        object[] results = this.EndInvoke(asyncResult);
        GeneratorId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void AgentAddStunGeneratorAsync(uint AgentHandle, NetAddressType DestAddress, StunInfoType StunInfo, uint Action) {
        this.AgentAddStunGeneratorAsync(AgentHandle, DestAddress, StunInfo, Action, null);
    }
    
    public void AgentAddStunGeneratorAsync(uint AgentHandle, NetAddressType DestAddress, StunInfoType StunInfo, uint Action, object userState) {
        if ((this.AgentAddStunGeneratorOperationCompleted == null)) {
            this.AgentAddStunGeneratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAgentAddStunGeneratorOperationCompleted);
        }
        this.InvokeAsync("AgentAddStunGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    StunInfo,
                    Action}, this.AgentAddStunGeneratorOperationCompleted, userState);
    }
    
    private void OnAgentAddStunGeneratorOperationCompleted(object arg) {
        if ((this.AgentAddStunGeneratorCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AgentAddStunGeneratorCompleted(this, new AgentAddStunGeneratorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentRemoveGenerator", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentRemoveGenerator(uint AgentHandle, uint GeneratorId) {
        object[] results = this.Invoke("NetAgentRemoveGenerator", new object[] {
                    AgentHandle,
                    GeneratorId});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentRemoveGenerator(uint AgentHandle, uint GeneratorId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentRemoveGenerator", new object[] {
                    AgentHandle,
                    GeneratorId}, callback, asyncState);
    }
    
    public uint EndNetAgentRemoveGenerator(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void NetAgentRemoveGeneratorAsync(uint AgentHandle, uint GeneratorId) {
        this.NetAgentRemoveGeneratorAsync(AgentHandle, GeneratorId, null);
    }
    
    public void NetAgentRemoveGeneratorAsync(uint AgentHandle, uint GeneratorId, object userState) {
        if ((this.NetAgentRemoveGeneratorOperationCompleted == null)) {
            this.NetAgentRemoveGeneratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentRemoveGeneratorOperationCompleted);
        }
        this.InvokeAsync("NetAgentRemoveGenerator", new object[] {
                    AgentHandle,
                    GeneratorId}, this.NetAgentRemoveGeneratorOperationCompleted, userState);
    }
    
    private void OnNetAgentRemoveGeneratorOperationCompleted(object arg) {
        if ((this.NetAgentRemoveGeneratorCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentRemoveGeneratorCompleted(this, new NetAgentRemoveGeneratorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentRemoveFilter", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentRemoveFilter(uint AgentHandle, uint FilterId) {
        object[] results = this.Invoke("NetAgentRemoveFilter", new object[] {
                    AgentHandle,
                    FilterId});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentRemoveFilter(uint AgentHandle, uint FilterId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentRemoveFilter", new object[] {
                    AgentHandle,
                    FilterId}, callback, asyncState);
    }
    
    public uint EndNetAgentRemoveFilter(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void NetAgentRemoveFilterAsync(uint AgentHandle, uint FilterId) {
        this.NetAgentRemoveFilterAsync(AgentHandle, FilterId, null);
    }
    
    public void NetAgentRemoveFilterAsync(uint AgentHandle, uint FilterId, object userState) {
        if ((this.NetAgentRemoveFilterOperationCompleted == null)) {
            this.NetAgentRemoveFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentRemoveFilterOperationCompleted);
        }
        this.InvokeAsync("NetAgentRemoveFilter", new object[] {
                    AgentHandle,
                    FilterId}, this.NetAgentRemoveFilterOperationCompleted, userState);
    }
    
    private void OnNetAgentRemoveFilterOperationCompleted(object arg) {
        if ((this.NetAgentRemoveFilterCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentRemoveFilterCompleted(this, new NetAgentRemoveFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/AgentGetStatus", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint AgentGetStatus(uint AgentHandle, out AgentStatusType AgentStatus) {
        object[] results = this.Invoke("AgentGetStatus", new object[] {
                    AgentHandle});
        AgentStatus = ((AgentStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginAgentGetStatus(uint AgentHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AgentGetStatus", new object[] {
                    AgentHandle}, callback, asyncState);
    }
    
    public uint EndAgentGetStatus(System.IAsyncResult asyncResult, out AgentStatusType AgentStatus) {
        object[] results = this.EndInvoke(asyncResult);
        AgentStatus = ((AgentStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void AgentGetStatusAsync(uint AgentHandle) {
        this.AgentGetStatusAsync(AgentHandle, null);
    }
    
    public void AgentGetStatusAsync(uint AgentHandle, object userState) {
        if ((this.AgentGetStatusOperationCompleted == null)) {
            this.AgentGetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAgentGetStatusOperationCompleted);
        }
        this.InvokeAsync("AgentGetStatus", new object[] {
                    AgentHandle}, this.AgentGetStatusOperationCompleted, userState);
    }
    
    private void OnAgentGetStatusOperationCompleted(object arg) {
        if ((this.AgentGetStatusCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AgentGetStatusCompleted(this, new AgentGetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentGetFilterStatus", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentGetFilterStatus(uint AgentHandle, uint FilterId, out FilterStatusType FilterStatus) {
        object[] results = this.Invoke("NetAgentGetFilterStatus", new object[] {
                    AgentHandle,
                    FilterId});
        FilterStatus = ((FilterStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentGetFilterStatus(uint AgentHandle, uint FilterId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentGetFilterStatus", new object[] {
                    AgentHandle,
                    FilterId}, callback, asyncState);
    }
    
    public uint EndNetAgentGetFilterStatus(System.IAsyncResult asyncResult, out FilterStatusType FilterStatus) {
        object[] results = this.EndInvoke(asyncResult);
        FilterStatus = ((FilterStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void NetAgentGetFilterStatusAsync(uint AgentHandle, uint FilterId) {
        this.NetAgentGetFilterStatusAsync(AgentHandle, FilterId, null);
    }
    
    public void NetAgentGetFilterStatusAsync(uint AgentHandle, uint FilterId, object userState) {
        if ((this.NetAgentGetFilterStatusOperationCompleted == null)) {
            this.NetAgentGetFilterStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentGetFilterStatusOperationCompleted);
        }
        this.InvokeAsync("NetAgentGetFilterStatus", new object[] {
                    AgentHandle,
                    FilterId}, this.NetAgentGetFilterStatusOperationCompleted, userState);
    }
    
    private void OnNetAgentGetFilterStatusOperationCompleted(object arg) {
        if ((this.NetAgentGetFilterStatusCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentGetFilterStatusCompleted(this, new NetAgentGetFilterStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentGetGeneratorStatus", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentGetGeneratorStatus(uint AgentHandle, uint GeneratorId, out GeneratorStatusType GeneratorStatus) {
        object[] results = this.Invoke("NetAgentGetGeneratorStatus", new object[] {
                    AgentHandle,
                    GeneratorId});
        GeneratorStatus = ((GeneratorStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentGetGeneratorStatus(uint AgentHandle, uint GeneratorId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentGetGeneratorStatus", new object[] {
                    AgentHandle,
                    GeneratorId}, callback, asyncState);
    }
    
    public uint EndNetAgentGetGeneratorStatus(System.IAsyncResult asyncResult, out GeneratorStatusType GeneratorStatus) {
        object[] results = this.EndInvoke(asyncResult);
        GeneratorStatus = ((GeneratorStatusType)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void NetAgentGetGeneratorStatusAsync(uint AgentHandle, uint GeneratorId) {
        this.NetAgentGetGeneratorStatusAsync(AgentHandle, GeneratorId, null);
    }
    
    public void NetAgentGetGeneratorStatusAsync(uint AgentHandle, uint GeneratorId, object userState) {
        if ((this.NetAgentGetGeneratorStatusOperationCompleted == null)) {
            this.NetAgentGetGeneratorStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentGetGeneratorStatusOperationCompleted);
        }
        this.InvokeAsync("NetAgentGetGeneratorStatus", new object[] {
                    AgentHandle,
                    GeneratorId}, this.NetAgentGetGeneratorStatusOperationCompleted, userState);
    }
    
    private void OnNetAgentGetGeneratorStatusOperationCompleted(object arg) {
        if ((this.NetAgentGetGeneratorStatusCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentGetGeneratorStatusCompleted(this, new NetAgentGetGeneratorStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentGetNextBufferedPacket", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentGetNextBufferedPacket(uint AgentHandle, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] Buffer, out PacketInfoType RxPacketInfo, out uint FilterId, out uint TimePassed, out uint NumUnReadPacket) {
        object[] results = this.Invoke("NetAgentGetNextBufferedPacket", new object[] {
                    AgentHandle});
        Buffer = ((byte[])(results[1]));
        RxPacketInfo = ((PacketInfoType)(results[2]));
        FilterId = ((uint)(results[3]));
        TimePassed = ((uint)(results[4]));
        NumUnReadPacket = ((uint)(results[5]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentGetNextBufferedPacket(uint AgentHandle, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentGetNextBufferedPacket", new object[] {
                    AgentHandle}, callback, asyncState);
    }
    
    public uint EndNetAgentGetNextBufferedPacket(System.IAsyncResult asyncResult, out byte[] Buffer, out PacketInfoType RxPacketInfo, out uint FilterId, out uint TimePassed, out uint NumUnReadPacket) {
        object[] results = this.EndInvoke(asyncResult);
        Buffer = ((byte[])(results[1]));
        RxPacketInfo = ((PacketInfoType)(results[2]));
        FilterId = ((uint)(results[3]));
        TimePassed = ((uint)(results[4]));
        NumUnReadPacket = ((uint)(results[5]));
        return ((uint)(results[0]));
    }
    
    public void NetAgentGetNextBufferedPacketAsync(uint AgentHandle) {
        this.NetAgentGetNextBufferedPacketAsync(AgentHandle, null);
    }
    
    public void NetAgentGetNextBufferedPacketAsync(uint AgentHandle, object userState) {
        if ((this.NetAgentGetNextBufferedPacketOperationCompleted == null)) {
            this.NetAgentGetNextBufferedPacketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentGetNextBufferedPacketOperationCompleted);
        }
        this.InvokeAsync("NetAgentGetNextBufferedPacket", new object[] {
                    AgentHandle}, this.NetAgentGetNextBufferedPacketOperationCompleted, userState);
    }
    
    private void OnNetAgentGetNextBufferedPacketOperationCompleted(object arg) {
        if ((this.NetAgentGetNextBufferedPacketCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentGetNextBufferedPacketCompleted(this, new NetAgentGetNextBufferedPacketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/NetAgentGetLastGeneratedPacket", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint NetAgentGetLastGeneratedPacket(uint AgentHandle, uint GeneratorId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] Buffer, out PacketInfoType TxPacketInfo, out uint TimePassed) {
        object[] results = this.Invoke("NetAgentGetLastGeneratedPacket", new object[] {
                    AgentHandle,
                    GeneratorId});
        Buffer = ((byte[])(results[1]));
        TxPacketInfo = ((PacketInfoType)(results[2]));
        TimePassed = ((uint)(results[3]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginNetAgentGetLastGeneratedPacket(uint AgentHandle, uint GeneratorId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("NetAgentGetLastGeneratedPacket", new object[] {
                    AgentHandle,
                    GeneratorId}, callback, asyncState);
    }
    
    public uint EndNetAgentGetLastGeneratedPacket(System.IAsyncResult asyncResult, out byte[] Buffer, out PacketInfoType TxPacketInfo, out uint TimePassed) {
        object[] results = this.EndInvoke(asyncResult);
        Buffer = ((byte[])(results[1]));
        TxPacketInfo = ((PacketInfoType)(results[2]));
        TimePassed = ((uint)(results[3]));
        return ((uint)(results[0]));
    }
    
    public void NetAgentGetLastGeneratedPacketAsync(uint AgentHandle, uint GeneratorId) {
        this.NetAgentGetLastGeneratedPacketAsync(AgentHandle, GeneratorId, null);
    }
    
    public void NetAgentGetLastGeneratedPacketAsync(uint AgentHandle, uint GeneratorId, object userState) {
        if ((this.NetAgentGetLastGeneratedPacketOperationCompleted == null)) {
            this.NetAgentGetLastGeneratedPacketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNetAgentGetLastGeneratedPacketOperationCompleted);
        }
        this.InvokeAsync("NetAgentGetLastGeneratedPacket", new object[] {
                    AgentHandle,
                    GeneratorId}, this.NetAgentGetLastGeneratedPacketOperationCompleted, userState);
    }
    
    private void OnNetAgentGetLastGeneratedPacketOperationCompleted(object arg) {
        if ((this.NetAgentGetLastGeneratedPacketCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.NetAgentGetLastGeneratedPacketCompleted(this, new NetAgentGetLastGeneratedPacketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipAgentAddCredential", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipAgentAddCredential(uint AgentHandle, CredentialDataType Credential, out uint CredentialId) {
        object[] results = this.Invoke("SipAgentAddCredential", new object[] {
                    AgentHandle,
                    Credential});
        CredentialId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipAgentAddCredential(uint AgentHandle, CredentialDataType Credential, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipAgentAddCredential", new object[] {
                    AgentHandle,
                    Credential}, callback, asyncState);
    }
    
    public uint EndSipAgentAddCredential(System.IAsyncResult asyncResult, out uint CredentialId) {
        object[] results = this.EndInvoke(asyncResult);
        CredentialId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void SipAgentAddCredentialAsync(uint AgentHandle, CredentialDataType Credential) {
        this.SipAgentAddCredentialAsync(AgentHandle, Credential, null);
    }
    
    public void SipAgentAddCredentialAsync(uint AgentHandle, CredentialDataType Credential, object userState) {
        if ((this.SipAgentAddCredentialOperationCompleted == null)) {
            this.SipAgentAddCredentialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipAgentAddCredentialOperationCompleted);
        }
        this.InvokeAsync("SipAgentAddCredential", new object[] {
                    AgentHandle,
                    Credential}, this.SipAgentAddCredentialOperationCompleted, userState);
    }
    
    private void OnSipAgentAddCredentialOperationCompleted(object arg) {
        if ((this.SipAgentAddCredentialCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipAgentAddCredentialCompleted(this, new SipAgentAddCredentialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipAgentRemoveCredential", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipAgentRemoveCredential(uint AgentHandle, uint CredentialId) {
        object[] results = this.Invoke("SipAgentRemoveCredential", new object[] {
                    AgentHandle,
                    CredentialId});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipAgentRemoveCredential(uint AgentHandle, uint CredentialId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipAgentRemoveCredential", new object[] {
                    AgentHandle,
                    CredentialId}, callback, asyncState);
    }
    
    public uint EndSipAgentRemoveCredential(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void SipAgentRemoveCredentialAsync(uint AgentHandle, uint CredentialId) {
        this.SipAgentRemoveCredentialAsync(AgentHandle, CredentialId, null);
    }
    
    public void SipAgentRemoveCredentialAsync(uint AgentHandle, uint CredentialId, object userState) {
        if ((this.SipAgentRemoveCredentialOperationCompleted == null)) {
            this.SipAgentRemoveCredentialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipAgentRemoveCredentialOperationCompleted);
        }
        this.InvokeAsync("SipAgentRemoveCredential", new object[] {
                    AgentHandle,
                    CredentialId}, this.SipAgentRemoveCredentialOperationCompleted, userState);
    }
    
    private void OnSipAgentRemoveCredentialOperationCompleted(object arg) {
        if ((this.SipAgentRemoveCredentialCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipAgentRemoveCredentialCompleted(this, new SipAgentRemoveCredentialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipAgentSetUnsupportedMethodResponse", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipAgentSetUnsupportedMethodResponse(uint AgentHandle, SipResponseInfoType RespInfo) {
        object[] results = this.Invoke("SipAgentSetUnsupportedMethodResponse", new object[] {
                    AgentHandle,
                    RespInfo});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipAgentSetUnsupportedMethodResponse(uint AgentHandle, SipResponseInfoType RespInfo, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipAgentSetUnsupportedMethodResponse", new object[] {
                    AgentHandle,
                    RespInfo}, callback, asyncState);
    }
    
    public uint EndSipAgentSetUnsupportedMethodResponse(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void SipAgentSetUnsupportedMethodResponseAsync(uint AgentHandle, SipResponseInfoType RespInfo) {
        this.SipAgentSetUnsupportedMethodResponseAsync(AgentHandle, RespInfo, null);
    }
    
    public void SipAgentSetUnsupportedMethodResponseAsync(uint AgentHandle, SipResponseInfoType RespInfo, object userState) {
        if ((this.SipAgentSetUnsupportedMethodResponseOperationCompleted == null)) {
            this.SipAgentSetUnsupportedMethodResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipAgentSetUnsupportedMethodResponseOperationCompleted);
        }
        this.InvokeAsync("SipAgentSetUnsupportedMethodResponse", new object[] {
                    AgentHandle,
                    RespInfo}, this.SipAgentSetUnsupportedMethodResponseOperationCompleted, userState);
    }
    
    private void OnSipAgentSetUnsupportedMethodResponseOperationCompleted(object arg) {
        if ((this.SipAgentSetUnsupportedMethodResponseCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipAgentSetUnsupportedMethodResponseCompleted(this, new SipAgentSetUnsupportedMethodResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipAgentAddFilter", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipAgentAddFilter(uint AgentHandle, uint Type, uint Action, SipResponseInfoType RespInfo, SipResponseInfoType StatefulProvisionalRespInfo, string StringtoMatch, out uint FilterId) {
        object[] results = this.Invoke("SipAgentAddFilter", new object[] {
                    AgentHandle,
                    Type,
                    Action,
                    RespInfo,
                    StatefulProvisionalRespInfo,
                    StringtoMatch});
        FilterId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipAgentAddFilter(uint AgentHandle, uint Type, uint Action, SipResponseInfoType RespInfo, SipResponseInfoType StatefulProvisionalRespInfo, string StringtoMatch, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipAgentAddFilter", new object[] {
                    AgentHandle,
                    Type,
                    Action,
                    RespInfo,
                    StatefulProvisionalRespInfo,
                    StringtoMatch}, callback, asyncState);
    }
    
    public uint EndSipAgentAddFilter(System.IAsyncResult asyncResult, out uint FilterId) {
        object[] results = this.EndInvoke(asyncResult);
        FilterId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void SipAgentAddFilterAsync(uint AgentHandle, uint Type, uint Action, SipResponseInfoType RespInfo, SipResponseInfoType StatefulProvisionalRespInfo, string StringtoMatch) {
        this.SipAgentAddFilterAsync(AgentHandle, Type, Action, RespInfo, StatefulProvisionalRespInfo, StringtoMatch, null);
    }
    
    public void SipAgentAddFilterAsync(uint AgentHandle, uint Type, uint Action, SipResponseInfoType RespInfo, SipResponseInfoType StatefulProvisionalRespInfo, string StringtoMatch, object userState) {
        if ((this.SipAgentAddFilterOperationCompleted == null)) {
            this.SipAgentAddFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipAgentAddFilterOperationCompleted);
        }
        this.InvokeAsync("SipAgentAddFilter", new object[] {
                    AgentHandle,
                    Type,
                    Action,
                    RespInfo,
                    StatefulProvisionalRespInfo,
                    StringtoMatch}, this.SipAgentAddFilterOperationCompleted, userState);
    }
    
    private void OnSipAgentAddFilterOperationCompleted(object arg) {
        if ((this.SipAgentAddFilterCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipAgentAddFilterCompleted(this, new SipAgentAddFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipStatefulFilterTerminateTransaction", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipStatefulFilterTerminateTransaction(uint AgentHandle, uint FilterId, SipResponseDocumentType FinalRespDoc, uint SipRespOpt) {
        object[] results = this.Invoke("SipStatefulFilterTerminateTransaction", new object[] {
                    AgentHandle,
                    FilterId,
                    FinalRespDoc,
                    SipRespOpt});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipStatefulFilterTerminateTransaction(uint AgentHandle, uint FilterId, SipResponseDocumentType FinalRespDoc, uint SipRespOpt, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipStatefulFilterTerminateTransaction", new object[] {
                    AgentHandle,
                    FilterId,
                    FinalRespDoc,
                    SipRespOpt}, callback, asyncState);
    }
    
    public uint EndSipStatefulFilterTerminateTransaction(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void SipStatefulFilterTerminateTransactionAsync(uint AgentHandle, uint FilterId, SipResponseDocumentType FinalRespDoc, uint SipRespOpt) {
        this.SipStatefulFilterTerminateTransactionAsync(AgentHandle, FilterId, FinalRespDoc, SipRespOpt, null);
    }
    
    public void SipStatefulFilterTerminateTransactionAsync(uint AgentHandle, uint FilterId, SipResponseDocumentType FinalRespDoc, uint SipRespOpt, object userState) {
        if ((this.SipStatefulFilterTerminateTransactionOperationCompleted == null)) {
            this.SipStatefulFilterTerminateTransactionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipStatefulFilterTerminateTransactionOperationCompleted);
        }
        this.InvokeAsync("SipStatefulFilterTerminateTransaction", new object[] {
                    AgentHandle,
                    FilterId,
                    FinalRespDoc,
                    SipRespOpt}, this.SipStatefulFilterTerminateTransactionOperationCompleted, userState);
    }
    
    private void OnSipStatefulFilterTerminateTransactionOperationCompleted(object arg) {
        if ((this.SipStatefulFilterTerminateTransactionCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipStatefulFilterTerminateTransactionCompleted(this, new SipStatefulFilterTerminateTransactionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipStatefulFilterGetStatus", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipStatefulFilterGetStatus(uint AgentHandle, uint FilterId, out uint TransactionStatus) {
        object[] results = this.Invoke("SipStatefulFilterGetStatus", new object[] {
                    AgentHandle,
                    FilterId});
        TransactionStatus = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipStatefulFilterGetStatus(uint AgentHandle, uint FilterId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipStatefulFilterGetStatus", new object[] {
                    AgentHandle,
                    FilterId}, callback, asyncState);
    }
    
    public uint EndSipStatefulFilterGetStatus(System.IAsyncResult asyncResult, out uint TransactionStatus) {
        object[] results = this.EndInvoke(asyncResult);
        TransactionStatus = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void SipStatefulFilterGetStatusAsync(uint AgentHandle, uint FilterId) {
        this.SipStatefulFilterGetStatusAsync(AgentHandle, FilterId, null);
    }
    
    public void SipStatefulFilterGetStatusAsync(uint AgentHandle, uint FilterId, object userState) {
        if ((this.SipStatefulFilterGetStatusOperationCompleted == null)) {
            this.SipStatefulFilterGetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipStatefulFilterGetStatusOperationCompleted);
        }
        this.InvokeAsync("SipStatefulFilterGetStatus", new object[] {
                    AgentHandle,
                    FilterId}, this.SipStatefulFilterGetStatusOperationCompleted, userState);
    }
    
    private void OnSipStatefulFilterGetStatusOperationCompleted(object arg) {
        if ((this.SipStatefulFilterGetStatusCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipStatefulFilterGetStatusCompleted(this, new SipStatefulFilterGetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/SipAgentAddRegisterGenerator", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SipAgentAddRegisterGenerator(uint AgentHandle, NetAddressType DestAddress, SipRegisterInfoType RegisterInfo, bool PersistentConnection, StunInfoType StunInfo, uint NATKeepAliveInterval, uint Action, out uint GeneratorId) {
        object[] results = this.Invoke("SipAgentAddRegisterGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    RegisterInfo,
                    PersistentConnection,
                    StunInfo,
                    NATKeepAliveInterval,
                    Action});
        GeneratorId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginSipAgentAddRegisterGenerator(uint AgentHandle, NetAddressType DestAddress, SipRegisterInfoType RegisterInfo, bool PersistentConnection, StunInfoType StunInfo, uint NATKeepAliveInterval, uint Action, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SipAgentAddRegisterGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    RegisterInfo,
                    PersistentConnection,
                    StunInfo,
                    NATKeepAliveInterval,
                    Action}, callback, asyncState);
    }
    
    public uint EndSipAgentAddRegisterGenerator(System.IAsyncResult asyncResult, out uint GeneratorId) {
        object[] results = this.EndInvoke(asyncResult);
        GeneratorId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void SipAgentAddRegisterGeneratorAsync(uint AgentHandle, NetAddressType DestAddress, SipRegisterInfoType RegisterInfo, bool PersistentConnection, StunInfoType StunInfo, uint NATKeepAliveInterval, uint Action) {
        this.SipAgentAddRegisterGeneratorAsync(AgentHandle, DestAddress, RegisterInfo, PersistentConnection, StunInfo, NATKeepAliveInterval, Action, null);
    }
    
    public void SipAgentAddRegisterGeneratorAsync(uint AgentHandle, NetAddressType DestAddress, SipRegisterInfoType RegisterInfo, bool PersistentConnection, StunInfoType StunInfo, uint NATKeepAliveInterval, uint Action, object userState) {
        if ((this.SipAgentAddRegisterGeneratorOperationCompleted == null)) {
            this.SipAgentAddRegisterGeneratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSipAgentAddRegisterGeneratorOperationCompleted);
        }
        this.InvokeAsync("SipAgentAddRegisterGenerator", new object[] {
                    AgentHandle,
                    DestAddress,
                    RegisterInfo,
                    PersistentConnection,
                    StunInfo,
                    NATKeepAliveInterval,
                    Action}, this.SipAgentAddRegisterGeneratorOperationCompleted, userState);
    }
    
    private void OnSipAgentAddRegisterGeneratorOperationCompleted(object arg) {
        if ((this.SipAgentAddRegisterGeneratorCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SipAgentAddRegisterGeneratorCompleted(this, new SipAgentAddRegisterGeneratorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/UpnpAddRootDevice", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint UpnpAddRootDevice(uint AgentHandle, UpnpRootDeviceType RootDevice, ushort AdditionalPort, out uint DeviceId) {
        object[] results = this.Invoke("UpnpAddRootDevice", new object[] {
                    AgentHandle,
                    RootDevice,
                    AdditionalPort});
        DeviceId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginUpnpAddRootDevice(uint AgentHandle, UpnpRootDeviceType RootDevice, ushort AdditionalPort, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpnpAddRootDevice", new object[] {
                    AgentHandle,
                    RootDevice,
                    AdditionalPort}, callback, asyncState);
    }
    
    public uint EndUpnpAddRootDevice(System.IAsyncResult asyncResult, out uint DeviceId) {
        object[] results = this.EndInvoke(asyncResult);
        DeviceId = ((uint)(results[1]));
        return ((uint)(results[0]));
    }
    
    public void UpnpAddRootDeviceAsync(uint AgentHandle, UpnpRootDeviceType RootDevice, ushort AdditionalPort) {
        this.UpnpAddRootDeviceAsync(AgentHandle, RootDevice, AdditionalPort, null);
    }
    
    public void UpnpAddRootDeviceAsync(uint AgentHandle, UpnpRootDeviceType RootDevice, ushort AdditionalPort, object userState) {
        if ((this.UpnpAddRootDeviceOperationCompleted == null)) {
            this.UpnpAddRootDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpnpAddRootDeviceOperationCompleted);
        }
        this.InvokeAsync("UpnpAddRootDevice", new object[] {
                    AgentHandle,
                    RootDevice,
                    AdditionalPort}, this.UpnpAddRootDeviceOperationCompleted, userState);
    }
    
    private void OnUpnpAddRootDeviceOperationCompleted(object arg) {
        if ((this.UpnpAddRootDeviceCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.UpnpAddRootDeviceCompleted(this, new UpnpAddRootDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/WoX/2008/01/UpnpRemoveRootDevice", RequestNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", ResponseNamespace="http://schemas.intel.com/platform/client/WoX/2008/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint UpnpRemoveRootDevice(uint AgentHandle, uint DeviceId) {
        object[] results = this.Invoke("UpnpRemoveRootDevice", new object[] {
                    AgentHandle,
                    DeviceId});
        return ((uint)(results[0]));
    }
    
    public System.IAsyncResult BeginUpnpRemoveRootDevice(uint AgentHandle, uint DeviceId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpnpRemoveRootDevice", new object[] {
                    AgentHandle,
                    DeviceId}, callback, asyncState);
    }
    
    public uint EndUpnpRemoveRootDevice(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void UpnpRemoveRootDeviceAsync(uint AgentHandle, uint DeviceId) {
        this.UpnpRemoveRootDeviceAsync(AgentHandle, DeviceId, null);
    }
    
    public void UpnpRemoveRootDeviceAsync(uint AgentHandle, uint DeviceId, object userState) {
        if ((this.UpnpRemoveRootDeviceOperationCompleted == null)) {
            this.UpnpRemoveRootDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpnpRemoveRootDeviceOperationCompleted);
        }
        this.InvokeAsync("UpnpRemoveRootDevice", new object[] {
                    AgentHandle,
                    DeviceId}, this.UpnpRemoveRootDeviceOperationCompleted, userState);
    }
    
    private void OnUpnpRemoveRootDeviceOperationCompleted(object arg) {
        if ((this.UpnpRemoveRootDeviceCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.UpnpRemoveRootDeviceCompleted(this, new UpnpRemoveRootDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}
