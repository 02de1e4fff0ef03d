namespace Midalin.MW.OMInstall.Business.InstallManager {
    using Midalin.MW.OM.Business.Common.SCCommunication;

    /// <summary>
    /// The WSE form of the central server's ScWebServices client (same operations): its calls carry
    /// the WS-Security header of the policy and client credential set on it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ScWebServicesSoap", Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class ScWebServicesWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        private AuthenticationHeader authenticationHeaderValueField;

        public ScWebServicesWse() {
            this.Url = "http://localhost/SCMessaging/ScWebServices.asmx";
        }

        public AuthenticationHeader AuthenticationHeaderValue {
            get {
                return this.authenticationHeaderValueField;
            }
            set {
                this.authenticationHeaderValueField = value;
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetFile", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetFile(System.Guid omSerialNo, string Filename, string args) {
            object[] results = this.Invoke("GetFile", new object[] {
                        omSerialNo,
                        Filename,
                        args});
            return ((byte[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.WebMethodAttribute(MessageName="GetFile1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetFileByFileID", RequestElementName="GetFileByFileID", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseElementName="GetFileByFileIDResponse", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetFileByFileIDResult", DataType="base64Binary")]
        public byte[] GetFile(System.Guid omSerialNo, int fileID) {
            object[] results = this.Invoke("GetFile1", new object[] {
                        omSerialNo,
                        fileID});
            return ((byte[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetAFPUrl", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAFPUrl() {
            object[] results = this.Invoke("GetAFPUrl", new object[0]);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetAFPDownloadAccessTo" +
            "ken", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AfpAccessToken GetAFPDownloadAccessToken(System.Guid omSerialNo) {
            object[] results = this.Invoke("GetAFPDownloadAccessToken", new object[] {
                        omSerialNo});
            return ((AfpAccessToken)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/IsOnLine", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsOnLine() {
            object[] results = this.Invoke("IsOnLine", new object[0]);
            return ((bool)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetSiteInfo", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SCRegistrationResponse GetSiteInfo(System.Guid siteGuid, out SiteInfoToken siteInfo, out bool isHosted) {
            object[] results = this.Invoke("GetSiteInfo", new object[] {
                        siteGuid});
            siteInfo = ((SiteInfoToken)(results[1]));
            isHosted = ((bool)(results[2]));
            return ((SCRegistrationResponse)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/UpdateMWExpertSyste" +
            "mCommPort", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateMWExpertSystemCommPort(System.Guid siteGuid, int mwExpertSystemCommPort) {
            this.Invoke("UpdateMWExpertSystemCommPort", new object[] {
                        siteGuid,
                        mwExpertSystemCommPort});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/PostOMScanningStatus", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void PostOMScanningStatus(System.Guid siteGuid, bool isScanning) {
            this.Invoke("PostOMScanningStatus", new object[] {
                        siteGuid,
                        isScanning});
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

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetOMLBrandingD" +
            "ata", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetOMLBrandingData(System.Guid omlGuid, out string Error) {
            object[] results = this.Invoke("GetOMLBrandingData", new object[] {
                        omlGuid});
            Error = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
    }
}
