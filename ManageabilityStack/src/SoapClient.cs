using System;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml.Serialization;
using ManageabilityStack;

#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="EventManagerClientSoapBinding", Namespace="http://schemas.intel.com/platform/client/EventManagerClient/2006/01")]
public class EventManagerClientService : System.Web.Services.Protocols.SoapHttpClientProtocol {

    protected object[] Invoke(string methodName, object[] parameters)
    {
        bool success = false;
        object[] result = null;
        AmtDebugForm.LogWebCall(this.Url, methodName, parameters, result);
        try { result = base.Invoke(methodName, parameters); success = true; }
        catch (System.Net.WebException) { AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallWarning, methodName); }
        if (success == false) {
            try { result = base.Invoke(methodName, parameters); success = true; }
            catch (System.Net.WebException e) { AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, methodName); AmtDebugForm.LogException(this, e); }
        }
        if (success == false) { result = base.Invoke(methodName, parameters); }
        AmtDebugForm.LogWebCall(this.Url, methodName, parameters, result);
        return result;
    }

    public EventManagerClientService(string hostname) {
        this.Url = "http://" + hostname + "/EventManagerClientService";
    }
    private System.Threading.SendOrPostCallback SoapAlertOperationCompleted;
    
    public event SoapAlertCompletedEventHandler SoapAlertCompleted;
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManagerClient/2006/01/SoapAlert", RequestElementName="SoapAlertRequest", RequestNamespace="http://schemas.intel.com/platform/client/EventManagerClient/2006/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManagerClient/2006/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute("Status")]
    public uint SoapAlert([System.Xml.Serialization.XmlElementAttribute("SoapAlertRecords")] EventLogRecordType[] SoapAlertRecords) {
        object[] results = this.Invoke("SoapAlert", new object[] {
                    SoapAlertRecords});
        return ((uint)(results[0]));
    }

    public System.IAsyncResult BeginSoapAlert(EventLogRecordType[] SoapAlertRecords, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SoapAlert", new object[] {
                    SoapAlertRecords}, callback, asyncState);
    }
    
    public uint EndSoapAlert(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((uint)(results[0]));
    }
    
    public void SoapAlertAsync(EventLogRecordType[] SoapAlertRecords) {
        this.SoapAlertAsync(SoapAlertRecords, null);
    }

    public void SoapAlertAsync(EventLogRecordType[] SoapAlertRecords, object userState) {
        if ((this.SoapAlertOperationCompleted == null)) {
            this.SoapAlertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSoapAlertOperationCompleted);
        }
        this.InvokeAsync("SoapAlert", new object[] {
                    SoapAlertRecords}, this.SoapAlertOperationCompleted, userState);
    }
    
    private void OnSoapAlertOperationCompleted(object arg) {
        if ((this.SoapAlertCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SoapAlertCompleted(this, new SoapAlertCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class SoapAlertCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;
    
    internal SoapAlertCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
