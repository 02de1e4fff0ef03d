namespace Midalin.MW.OM.Business.Common.SCCommunication {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ScWebServicesSoap", Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class ScWebServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private AuthenticationHeader authenticationHeaderValueField;

        private System.Threading.SendOrPostCallback GetFileOperationCompleted;

        private System.Threading.SendOrPostCallback GetFile1OperationCompleted;

        private System.Threading.SendOrPostCallback GetAFPUrlOperationCompleted;

        private System.Threading.SendOrPostCallback GetAFPDownloadAccessTokenOperationCompleted;

        private System.Threading.SendOrPostCallback IsOnLineOperationCompleted;

        private System.Threading.SendOrPostCallback GetSiteInfoOperationCompleted;

        private System.Threading.SendOrPostCallback UpdateMWExpertSystemCommPortOperationCompleted;

        private System.Threading.SendOrPostCallback PostOMScanningStatusOperationCompleted;

        private System.Threading.SendOrPostCallback PostOMSettingsOperationCompleted;

        private System.Threading.SendOrPostCallback ReportOMInstallResultOperationCompleted;

        private System.Threading.SendOrPostCallback GetOMLBrandingDataOperationCompleted;

        public ScWebServices() {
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

        public event GetFileCompletedEventHandler GetFileCompleted;

        public event GetFile1CompletedEventHandler GetFile1Completed;

        public event GetAFPUrlCompletedEventHandler GetAFPUrlCompleted;

        public event GetAFPDownloadAccessTokenCompletedEventHandler GetAFPDownloadAccessTokenCompleted;

        public event IsOnLineCompletedEventHandler IsOnLineCompleted;

        public event GetSiteInfoCompletedEventHandler GetSiteInfoCompleted;

        public event UpdateMWExpertSystemCommPortCompletedEventHandler UpdateMWExpertSystemCommPortCompleted;

        public event PostOMScanningStatusCompletedEventHandler PostOMScanningStatusCompleted;

        public event PostOMSettingsCompletedEventHandler PostOMSettingsCompleted;

        public event ReportOMInstallResultCompletedEventHandler ReportOMInstallResultCompleted;

        public event GetOMLBrandingDataCompletedEventHandler GetOMLBrandingDataCompleted;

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
        
        public System.IAsyncResult BeginGetFile(System.Guid omSerialNo, string Filename, string args, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFile", new object[] {
                        omSerialNo,
                        Filename,
                        args}, callback, asyncState);
        }

        public byte[] EndGetFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void GetFileAsync(System.Guid omSerialNo, string Filename, string args) {
            this.GetFileAsync(omSerialNo, Filename, args, null);
        }

        public void GetFileAsync(System.Guid omSerialNo, string Filename, string args, object userState) {
            if ((this.GetFileOperationCompleted == null)) {
                this.GetFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFileOperationCompleted);
            }
            this.InvokeAsync("GetFile", new object[] {
                        omSerialNo,
                        Filename,
                        args}, this.GetFileOperationCompleted, userState);
        }
        
        private void OnGetFileOperationCompleted(object arg) {
            if ((this.GetFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFileCompleted(this, new GetFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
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
        
        public System.IAsyncResult BeginGetFile1(System.Guid omSerialNo, int fileID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFile1", new object[] {
                        omSerialNo,
                        fileID}, callback, asyncState);
        }

        public byte[] EndGetFile1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void GetFile1Async(System.Guid omSerialNo, int fileID) {
            this.GetFile1Async(omSerialNo, fileID, null);
        }

        public void GetFile1Async(System.Guid omSerialNo, int fileID, object userState) {
            if ((this.GetFile1OperationCompleted == null)) {
                this.GetFile1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFile1OperationCompleted);
            }
            this.InvokeAsync("GetFile1", new object[] {
                        omSerialNo,
                        fileID}, this.GetFile1OperationCompleted, userState);
        }
        
        private void OnGetFile1OperationCompleted(object arg) {
            if ((this.GetFile1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFile1Completed(this, new GetFile1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetAFPUrl", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAFPUrl() {
            object[] results = this.Invoke("GetAFPUrl", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAFPUrl(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAFPUrl", new object[0], callback, asyncState);
        }

        public string EndGetAFPUrl(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetAFPUrlAsync() {
            this.GetAFPUrlAsync(null);
        }

        public void GetAFPUrlAsync(object userState) {
            if ((this.GetAFPUrlOperationCompleted == null)) {
                this.GetAFPUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAFPUrlOperationCompleted);
            }
            this.InvokeAsync("GetAFPUrl", new object[0], this.GetAFPUrlOperationCompleted, userState);
        }
        
        private void OnGetAFPUrlOperationCompleted(object arg) {
            if ((this.GetAFPUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAFPUrlCompleted(this, new GetAFPUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetAFPDownloadAccessTo" +
            "ken", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AfpAccessToken GetAFPDownloadAccessToken(System.Guid omSerialNo) {
            object[] results = this.Invoke("GetAFPDownloadAccessToken", new object[] {
                        omSerialNo});
            return ((AfpAccessToken)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAFPDownloadAccessToken(System.Guid omSerialNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAFPDownloadAccessToken", new object[] {
                        omSerialNo}, callback, asyncState);
        }

        public AfpAccessToken EndGetAFPDownloadAccessToken(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AfpAccessToken)(results[0]));
        }
        
        public void GetAFPDownloadAccessTokenAsync(System.Guid omSerialNo) {
            this.GetAFPDownloadAccessTokenAsync(omSerialNo, null);
        }

        public void GetAFPDownloadAccessTokenAsync(System.Guid omSerialNo, object userState) {
            if ((this.GetAFPDownloadAccessTokenOperationCompleted == null)) {
                this.GetAFPDownloadAccessTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAFPDownloadAccessTokenOperationCompleted);
            }
            this.InvokeAsync("GetAFPDownloadAccessToken", new object[] {
                        omSerialNo}, this.GetAFPDownloadAccessTokenOperationCompleted, userState);
        }
        
        private void OnGetAFPDownloadAccessTokenOperationCompleted(object arg) {
            if ((this.GetAFPDownloadAccessTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAFPDownloadAccessTokenCompleted(this, new GetAFPDownloadAccessTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/IsOnLine", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsOnLine() {
            object[] results = this.Invoke("IsOnLine", new object[0]);
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsOnLine(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsOnLine", new object[0], callback, asyncState);
        }

        public bool EndIsOnLine(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsOnLineAsync() {
            this.IsOnLineAsync(null);
        }

        public void IsOnLineAsync(object userState) {
            if ((this.IsOnLineOperationCompleted == null)) {
                this.IsOnLineOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsOnLineOperationCompleted);
            }
            this.InvokeAsync("IsOnLine", new object[0], this.IsOnLineOperationCompleted, userState);
        }
        
        private void OnIsOnLineOperationCompleted(object arg) {
            if ((this.IsOnLineCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsOnLineCompleted(this, new IsOnLineCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/GetSiteInfo", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SCRegistrationResponse GetSiteInfo(System.Guid siteGuid, out SiteInfoToken siteInfo, out bool isHosted) {
            object[] results = this.Invoke("GetSiteInfo", new object[] {
                        siteGuid});
            siteInfo = ((SiteInfoToken)(results[1]));
            isHosted = ((bool)(results[2]));
            return ((SCRegistrationResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSiteInfo(System.Guid siteGuid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSiteInfo", new object[] {
                        siteGuid}, callback, asyncState);
        }

        public SCRegistrationResponse EndGetSiteInfo(System.IAsyncResult asyncResult, out SiteInfoToken siteInfo, out bool isHosted) {
            object[] results = this.EndInvoke(asyncResult);
            siteInfo = ((SiteInfoToken)(results[1]));
            isHosted = ((bool)(results[2]));
            return ((SCRegistrationResponse)(results[0]));
        }
        
        public void GetSiteInfoAsync(System.Guid siteGuid) {
            this.GetSiteInfoAsync(siteGuid, null);
        }

        public void GetSiteInfoAsync(System.Guid siteGuid, object userState) {
            if ((this.GetSiteInfoOperationCompleted == null)) {
                this.GetSiteInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSiteInfoOperationCompleted);
            }
            this.InvokeAsync("GetSiteInfo", new object[] {
                        siteGuid}, this.GetSiteInfoOperationCompleted, userState);
        }
        
        private void OnGetSiteInfoOperationCompleted(object arg) {
            if ((this.GetSiteInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSiteInfoCompleted(this, new GetSiteInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/UpdateMWExpertSyste" +
            "mCommPort", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateMWExpertSystemCommPort(System.Guid siteGuid, int mwExpertSystemCommPort) {
            this.Invoke("UpdateMWExpertSystemCommPort", new object[] {
                        siteGuid,
                        mwExpertSystemCommPort});
        }
        
        public System.IAsyncResult BeginUpdateMWExpertSystemCommPort(System.Guid siteGuid, int mwExpertSystemCommPort, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateMWExpertSystemCommPort", new object[] {
                        siteGuid,
                        mwExpertSystemCommPort}, callback, asyncState);
        }

        public void EndUpdateMWExpertSystemCommPort(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateMWExpertSystemCommPortAsync(System.Guid siteGuid, int mwExpertSystemCommPort) {
            this.UpdateMWExpertSystemCommPortAsync(siteGuid, mwExpertSystemCommPort, null);
        }

        public void UpdateMWExpertSystemCommPortAsync(System.Guid siteGuid, int mwExpertSystemCommPort, object userState) {
            if ((this.UpdateMWExpertSystemCommPortOperationCompleted == null)) {
                this.UpdateMWExpertSystemCommPortOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateMWExpertSystemCommPortOperationCompleted);
            }
            this.InvokeAsync("UpdateMWExpertSystemCommPort", new object[] {
                        siteGuid,
                        mwExpertSystemCommPort}, this.UpdateMWExpertSystemCommPortOperationCompleted, userState);
        }
        
        private void OnUpdateMWExpertSystemCommPortOperationCompleted(object arg) {
            if ((this.UpdateMWExpertSystemCommPortCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateMWExpertSystemCommPortCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/PostOMScanningStatus", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void PostOMScanningStatus(System.Guid siteGuid, bool isScanning) {
            this.Invoke("PostOMScanningStatus", new object[] {
                        siteGuid,
                        isScanning});
        }
        
        public System.IAsyncResult BeginPostOMScanningStatus(System.Guid siteGuid, bool isScanning, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PostOMScanningStatus", new object[] {
                        siteGuid,
                        isScanning}, callback, asyncState);
        }

        public void EndPostOMScanningStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void PostOMScanningStatusAsync(System.Guid siteGuid, bool isScanning) {
            this.PostOMScanningStatusAsync(siteGuid, isScanning, null);
        }

        public void PostOMScanningStatusAsync(System.Guid siteGuid, bool isScanning, object userState) {
            if ((this.PostOMScanningStatusOperationCompleted == null)) {
                this.PostOMScanningStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPostOMScanningStatusOperationCompleted);
            }
            this.InvokeAsync("PostOMScanningStatus", new object[] {
                        siteGuid,
                        isScanning}, this.PostOMScanningStatusOperationCompleted, userState);
        }
        
        private void OnPostOMScanningStatusOperationCompleted(object arg) {
            if ((this.PostOMScanningStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PostOMScanningStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/PostOMSettings", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void PostOMSettings(System.Guid siteGuid, System.Data.DataSet dsSettings) {
            this.Invoke("PostOMSettings", new object[] {
                        siteGuid,
                        dsSettings});
        }
        
        public System.IAsyncResult BeginPostOMSettings(System.Guid siteGuid, System.Data.DataSet dsSettings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PostOMSettings", new object[] {
                        siteGuid,
                        dsSettings}, callback, asyncState);
        }

        public void EndPostOMSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void PostOMSettingsAsync(System.Guid siteGuid, System.Data.DataSet dsSettings) {
            this.PostOMSettingsAsync(siteGuid, dsSettings, null);
        }

        public void PostOMSettingsAsync(System.Guid siteGuid, System.Data.DataSet dsSettings, object userState) {
            if ((this.PostOMSettingsOperationCompleted == null)) {
                this.PostOMSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPostOMSettingsOperationCompleted);
            }
            this.InvokeAsync("PostOMSettings", new object[] {
                        siteGuid,
                        dsSettings}, this.PostOMSettingsOperationCompleted, userState);
        }
        
        private void OnPostOMSettingsOperationCompleted(object arg) {
            if ((this.PostOMSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PostOMSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quaveno.com/managedworkplace/servicecenter/3.0/ReportOMInstallResul" +
            "t", RequestNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", ResponseNamespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ReportOMInstallResult(System.Data.DataSet ds, out string Error) {
            object[] results = this.Invoke("ReportOMInstallResult", new object[] {
                        ds});
            Error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginReportOMInstallResult(System.Data.DataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportOMInstallResult", new object[] {
                        ds}, callback, asyncState);
        }

        public bool EndReportOMInstallResult(System.IAsyncResult asyncResult, out string Error) {
            object[] results = this.EndInvoke(asyncResult);
            Error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void ReportOMInstallResultAsync(System.Data.DataSet ds) {
            this.ReportOMInstallResultAsync(ds, null);
        }

        public void ReportOMInstallResultAsync(System.Data.DataSet ds, object userState) {
            if ((this.ReportOMInstallResultOperationCompleted == null)) {
                this.ReportOMInstallResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportOMInstallResultOperationCompleted);
            }
            this.InvokeAsync("ReportOMInstallResult", new object[] {
                        ds}, this.ReportOMInstallResultOperationCompleted, userState);
        }
        
        private void OnReportOMInstallResultOperationCompleted(object arg) {
            if ((this.ReportOMInstallResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportOMInstallResultCompleted(this, new ReportOMInstallResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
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
        
        public System.IAsyncResult BeginGetOMLBrandingData(System.Guid omlGuid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOMLBrandingData", new object[] {
                        omlGuid}, callback, asyncState);
        }

        public byte[] EndGetOMLBrandingData(System.IAsyncResult asyncResult, out string Error) {
            object[] results = this.EndInvoke(asyncResult);
            Error = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
        
        public void GetOMLBrandingDataAsync(System.Guid omlGuid) {
            this.GetOMLBrandingDataAsync(omlGuid, null);
        }

        public void GetOMLBrandingDataAsync(System.Guid omlGuid, object userState) {
            if ((this.GetOMLBrandingDataOperationCompleted == null)) {
                this.GetOMLBrandingDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOMLBrandingDataOperationCompleted);
            }
            this.InvokeAsync("GetOMLBrandingData", new object[] {
                        omlGuid}, this.GetOMLBrandingDataOperationCompleted, userState);
        }
        
        private void OnGetOMLBrandingDataOperationCompleted(object arg) {
            if ((this.GetOMLBrandingDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOMLBrandingDataCompleted(this, new GetOMLBrandingDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class SiteInfoToken {
        private string siteGuidField;

        private string varDomainField;

        private string companyNameField;

        private string streetField;

        private string pOBoxField;

        private string cityField;

        private string provinceField;

        private string postalCodeField;

        private string countryField;

        private string contactNameField;

        private string contactPhoneField;

        private string contactEmailField;

        public string SiteGuid {
            get {
                return this.siteGuidField;
            }
            set {
                this.siteGuidField = value;
            }
        }

        public string VarDomain {
            get {
                return this.varDomainField;
            }
            set {
                this.varDomainField = value;
            }
        }

        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }

        public string Street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }

        public string POBox {
            get {
                return this.pOBoxField;
            }
            set {
                this.pOBoxField = value;
            }
        }

        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }

        public string Province {
            get {
                return this.provinceField;
            }
            set {
                this.provinceField = value;
            }
        }

        public string PostalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }

        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }

        public string ContactName {
            get {
                return this.contactNameField;
            }
            set {
                this.contactNameField = value;
            }
        }

        public string ContactPhone {
            get {
                return this.contactPhoneField;
            }
            set {
                this.contactPhoneField = value;
            }
        }

        public string ContactEmail {
            get {
                return this.contactEmailField;
            }
            set {
                this.contactEmailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class SCRegistrationResponse {

        private bool successField;

        private string[] errorMessagesField;

        private bool isHostedField;

        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }

        public string[] ErrorMessages {
            get {
                return this.errorMessagesField;
            }
            set {
                this.errorMessagesField = value;
            }
        }

        public bool IsHosted {
            get {
                return this.isHostedField;
            }
            set {
                this.isHostedField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public partial class AfpAccessToken {

        private string tokenField;

        private System.DateTime expiryUtcTimeField;

        private string scopeField;

        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }

        public System.DateTime ExpiryUtcTime {
            get {
                return this.expiryUtcTimeField;
            }
            set {
                this.expiryUtcTimeField = value;
            }
        }

        public string Scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/", IsNullable=false)]
    public partial class AuthenticationHeader : System.Web.Services.Protocols.SoapHeader {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetFileCompletedEventHandler(object sender, GetFileCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetFile1CompletedEventHandler(object sender, GetFile1CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFile1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetFile1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetAFPUrlCompletedEventHandler(object sender, GetAFPUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAFPUrlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetAFPUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetAFPDownloadAccessTokenCompletedEventHandler(object sender, GetAFPDownloadAccessTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAFPDownloadAccessTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetAFPDownloadAccessTokenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public AfpAccessToken Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AfpAccessToken)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void IsOnLineCompletedEventHandler(object sender, IsOnLineCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IsOnLineCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal IsOnLineCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetSiteInfoCompletedEventHandler(object sender, GetSiteInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetSiteInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetSiteInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SCRegistrationResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SCRegistrationResponse)(this.results[0]));
            }
        }

        public SiteInfoToken siteInfo {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SiteInfoToken)(this.results[1]));
            }
        }

        public bool isHosted {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[2]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateMWExpertSystemCommPortCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void PostOMScanningStatusCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void PostOMSettingsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void ReportOMInstallResultCompletedEventHandler(object sender, ReportOMInstallResultCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReportOMInstallResultCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal ReportOMInstallResultCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public string Error {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void GetOMLBrandingDataCompletedEventHandler(object sender, GetOMLBrandingDataCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetOMLBrandingDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetOMLBrandingDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string Error {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
}
