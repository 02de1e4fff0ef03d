namespace Midalin.MW.OMInstall.Business.InstallManager {
    /// <summary>
    /// The WSE form of the central server's ScWebServices client (the operations the installers
    /// call): its calls carry the WS-Security header of the policy and client credential set on it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ScWebServicesSoap", Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class ScWebServicesWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        public ScWebServicesWse() {
            this.Url = "http://localhost/SCMessaging/ScWebServices.asmx";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/IsOnLine", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsOnLine() {
            object[] results = this.Invoke("IsOnLine", new object[0]);
            return ((bool)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/PostOMSettings", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void PostOMSettings(System.Guid siteGuid, System.Data.DataSet dsSettings) {
            this.Invoke("PostOMSettings", new object[] {
                        siteGuid,
                        dsSettings});
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/ReportOMInstallResul" +
            "t", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ReportOMInstallResult(System.Data.DataSet ds, out string Error) {
            object[] results = this.Invoke("ReportOMInstallResult", new object[] {
                        ds});
            Error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
    }
}
