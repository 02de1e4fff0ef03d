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
    [System.Web.Services.WebServiceBindingAttribute(Name="EventManagerSoapBinding", Namespace="http://schemas.intel.com/platform/client/EventManager/2004/01")]
    public class EventManagerService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback SubscribeForAlertOperationCompleted;

        private System.Threading.SendOrPostCallback EnumerateAlertSubscriptionsOperationCompleted;

        private System.Threading.SendOrPostCallback GetAlertSubscriptionOperationCompleted;

        private System.Threading.SendOrPostCallback EnumerateAlertPoliciesOperationCompleted;

        private System.Threading.SendOrPostCallback CancelAlertSubscriptionOperationCompleted;

        private System.Threading.SendOrPostCallback SetAlertCommunityStringOperationCompleted;

        private System.Threading.SendOrPostCallback GetAlertCommunityStringOperationCompleted;

        private System.Threading.SendOrPostCallback AddEventFilterOperationCompleted;

        private System.Threading.SendOrPostCallback EnumerateEventFiltersOperationCompleted;

        private System.Threading.SendOrPostCallback GetEventFilterOperationCompleted;

        private System.Threading.SendOrPostCallback UpdateEventFilterOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveEventFilterOperationCompleted;

        private System.Threading.SendOrPostCallback GetEventLogStatusOperationCompleted;

        private System.Threading.SendOrPostCallback ReadEventLogRecordsOperationCompleted;

        private System.Threading.SendOrPostCallback ClearEventLogOperationCompleted;

        private System.Threading.SendOrPostCallback FreezeEventLogOperationCompleted;

        private System.Threading.SendOrPostCallback SetEventLogTimestampClockOperationCompleted;

        private System.Threading.SendOrPostCallback GetEventLogTimestampClockOperationCompleted;

        private System.Threading.SendOrPostCallback EnumerateSensorsOperationCompleted;

        private System.Threading.SendOrPostCallback GetSensorAttributesOperationCompleted;

        private System.Threading.SendOrPostCallback SubscribeForGeneralAlertOperationCompleted;

        private System.Threading.SendOrPostCallback EnumerateGeneralAlertSubscriptionsOperationCompleted;

        private System.Threading.SendOrPostCallback GetGeneralAlertSubscriptionOperationCompleted;

        protected object[] Invoke(string methodName, object[] parameters) {
            bool success = false;
            object[] ret = null;
           
            AmtDebugForm.LogWebCall(Url, methodName, parameters, ret);    

            try {
                ret = base.Invoke(methodName, parameters);
                success = true;
            } catch (System.Net.WebException) {
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallWarning, methodName);
                if (methodName == "AddEventFilter" || methodName == "SubscribeForAlert" || methodName == "SubscribeForGeneralAlert" || methodName == "RemoveEventFilter" || methodName == "CancelAlertSubscription") throw;
            } 
            if (!success) {
                try {
                    ret = base.Invoke(methodName, parameters);
                    success = true;
                } catch (System.Net.WebException e) {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, methodName);
                    AmtDebugForm.LogException(this, e);
                }
            }
            if (!success) {
                ret = base.Invoke(methodName, parameters);
            }
            AmtDebugForm.LogWebCall(Url, methodName, parameters, ret);
            return ret;
        }

        public EventManagerService(string hostname) {
            this.Url = "http://" + hostname + "/EventManagerService";
        }

        public event SubscribeForAlertCompletedEventHandler SubscribeForAlertCompleted;

        public event EnumerateAlertSubscriptionsCompletedEventHandler EnumerateAlertSubscriptionsCompleted;

        public event GetAlertSubscriptionCompletedEventHandler GetAlertSubscriptionCompleted;

        public event EnumerateAlertPoliciesCompletedEventHandler EnumerateAlertPoliciesCompleted;

        public event CancelAlertSubscriptionCompletedEventHandler CancelAlertSubscriptionCompleted;

        public event SetAlertCommunityStringCompletedEventHandler SetAlertCommunityStringCompleted;

        public event GetAlertCommunityStringCompletedEventHandler GetAlertCommunityStringCompleted;

        public event AddEventFilterCompletedEventHandler AddEventFilterCompleted;

        public event EnumerateEventFiltersCompletedEventHandler EnumerateEventFiltersCompleted;

        public event GetEventFilterCompletedEventHandler GetEventFilterCompleted;

        public event UpdateEventFilterCompletedEventHandler UpdateEventFilterCompleted;

        public event RemoveEventFilterCompletedEventHandler RemoveEventFilterCompleted;

        public event GetEventLogStatusCompletedEventHandler GetEventLogStatusCompleted;

        public event ReadEventLogRecordsCompletedEventHandler ReadEventLogRecordsCompleted;

        public event ClearEventLogCompletedEventHandler ClearEventLogCompleted;

        public event FreezeEventLogCompletedEventHandler FreezeEventLogCompleted;

        public event SetEventLogTimestampClockCompletedEventHandler SetEventLogTimestampClockCompleted;

        public event GetEventLogTimestampClockCompletedEventHandler GetEventLogTimestampClockCompleted;

        public event EnumerateSensorsCompletedEventHandler EnumerateSensorsCompleted;

        public event GetSensorAttributesCompletedEventHandler GetSensorAttributesCompleted;

        public event SubscribeForGeneralAlertCompletedEventHandler SubscribeForGeneralAlertCompleted;

        public event EnumerateGeneralAlertSubscriptionsCompletedEventHandler EnumerateGeneralAlertSubscriptionsCompleted;

        public event GetGeneralAlertSubscriptionCompletedEventHandler GetGeneralAlertSubscriptionCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/SubscribeForAlert", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint SubscribeForAlert(AlertSubscriptionType SubscriptionInfo, out uint SubscriptionHandle) {
            object[] results = this.Invoke("SubscribeForAlert", new object[] {
                        SubscriptionInfo});
            SubscriptionHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginSubscribeForAlert(AlertSubscriptionType SubscriptionInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubscribeForAlert", new object[] {
                        SubscriptionInfo}, callback, asyncState);
        }
        
        public uint EndSubscribeForAlert(System.IAsyncResult asyncResult, out uint SubscriptionHandle) {
            object[] results = this.EndInvoke(asyncResult);
            SubscriptionHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }

        public void SubscribeForAlertAsync(AlertSubscriptionType SubscriptionInfo) {
            this.SubscribeForAlertAsync(SubscriptionInfo, null);
        }
        
        public void SubscribeForAlertAsync(AlertSubscriptionType SubscriptionInfo, object userState) {
            if ((this.SubscribeForAlertOperationCompleted == null)) {
                this.SubscribeForAlertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubscribeForAlertOperationCompleted);
            }
            this.InvokeAsync("SubscribeForAlert", new object[] {
                        SubscriptionInfo}, this.SubscribeForAlertOperationCompleted, userState);
        }
        
        private void OnSubscribeForAlertOperationCompleted(object arg) {
            if ((this.SubscribeForAlertCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubscribeForAlertCompleted(this, new SubscribeForAlertCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/EnumerateAlertSubscripti" +
            "ons", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint EnumerateAlertSubscriptions(uint StartIndex, byte AlertSubscriptionPolicyID, [System.Xml.Serialization.XmlIgnoreAttribute()] bool AlertSubscriptionPolicyIDSpecified, out uint TotalSubscriptionCount, out uint SubscriptionsReturned, [System.Xml.Serialization.XmlArrayItemAttribute("AlertSubscriptionHandle", IsNullable=false)] out uint[] SubscriptionHandles) {
            object[] results = this.Invoke("EnumerateAlertSubscriptions", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified});
            TotalSubscriptionCount = ((uint)(results[1]));
            SubscriptionsReturned = ((uint)(results[2]));
            SubscriptionHandles = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateAlertSubscriptions(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateAlertSubscriptions", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified}, callback, asyncState);
        }
        
        public uint EndEnumerateAlertSubscriptions(System.IAsyncResult asyncResult, out uint TotalSubscriptionCount, out uint SubscriptionsReturned, out uint[] SubscriptionHandles) {
            object[] results = this.EndInvoke(asyncResult);
            TotalSubscriptionCount = ((uint)(results[1]));
            SubscriptionsReturned = ((uint)(results[2]));
            SubscriptionHandles = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }

        public void EnumerateAlertSubscriptionsAsync(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified) {
            this.EnumerateAlertSubscriptionsAsync(StartIndex, AlertSubscriptionPolicyID, AlertSubscriptionPolicyIDSpecified, null);
        }
        
        public void EnumerateAlertSubscriptionsAsync(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified, object userState) {
            if ((this.EnumerateAlertSubscriptionsOperationCompleted == null)) {
                this.EnumerateAlertSubscriptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnumerateAlertSubscriptionsOperationCompleted);
            }
            this.InvokeAsync("EnumerateAlertSubscriptions", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified}, this.EnumerateAlertSubscriptionsOperationCompleted, userState);
        }
        
        private void OnEnumerateAlertSubscriptionsOperationCompleted(object arg) {
            if ((this.EnumerateAlertSubscriptionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnumerateAlertSubscriptionsCompleted(this, new EnumerateAlertSubscriptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/GetAlertSubscription", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetAlertSubscription(uint SubscriptionID, out AlertSubscriptionType SubscriptionInfo) {
            object[] results = this.Invoke("GetAlertSubscription", new object[] {
                        SubscriptionID});
            SubscriptionInfo = ((AlertSubscriptionType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAlertSubscription(uint SubscriptionID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAlertSubscription", new object[] {
                        SubscriptionID}, callback, asyncState);
        }
        
        public uint EndGetAlertSubscription(System.IAsyncResult asyncResult, out AlertSubscriptionType SubscriptionInfo) {
            object[] results = this.EndInvoke(asyncResult);
            SubscriptionInfo = ((AlertSubscriptionType)(results[1]));
            return ((uint)(results[0]));
        }

        public void GetAlertSubscriptionAsync(uint SubscriptionID) {
            this.GetAlertSubscriptionAsync(SubscriptionID, null);
        }
        
        public void GetAlertSubscriptionAsync(uint SubscriptionID, object userState) {
            if ((this.GetAlertSubscriptionOperationCompleted == null)) {
                this.GetAlertSubscriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertSubscriptionOperationCompleted);
            }
            this.InvokeAsync("GetAlertSubscription", new object[] {
                        SubscriptionID}, this.GetAlertSubscriptionOperationCompleted, userState);
        }
        
        private void OnGetAlertSubscriptionOperationCompleted(object arg) {
            if ((this.GetAlertSubscriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertSubscriptionCompleted(this, new GetAlertSubscriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/EnumerateAlertPolicies", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint EnumerateAlertPolicies(uint StartIndex, out uint TotalPolicyCount, out uint PoliciesReturned, [System.Xml.Serialization.XmlArrayAttribute()][System.Xml.Serialization.XmlArrayItemAttribute("AlertSubscriptionPolicyID", IsNullable=false)] out byte[] PolicyHandles) {
            object[] results = this.Invoke("EnumerateAlertPolicies", new object[] {
                        StartIndex});
            TotalPolicyCount = ((uint)(results[1]));
            PoliciesReturned = ((uint)(results[2]));
            PolicyHandles = ((byte[])(results[3]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateAlertPolicies(uint StartIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateAlertPolicies", new object[] {
                        StartIndex}, callback, asyncState);
        }
        
        public uint EndEnumerateAlertPolicies(System.IAsyncResult asyncResult, out uint TotalPolicyCount, out uint PoliciesReturned, out byte[] PolicyHandles) {
            object[] results = this.EndInvoke(asyncResult);
            TotalPolicyCount = ((uint)(results[1]));
            PoliciesReturned = ((uint)(results[2]));
            PolicyHandles = ((byte[])(results[3]));
            return ((uint)(results[0]));
        }

        public void EnumerateAlertPoliciesAsync(uint StartIndex) {
            this.EnumerateAlertPoliciesAsync(StartIndex, null);
        }
        
        public void EnumerateAlertPoliciesAsync(uint StartIndex, object userState) {
            if ((this.EnumerateAlertPoliciesOperationCompleted == null)) {
                this.EnumerateAlertPoliciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnumerateAlertPoliciesOperationCompleted);
            }
            this.InvokeAsync("EnumerateAlertPolicies", new object[] {
                        StartIndex}, this.EnumerateAlertPoliciesOperationCompleted, userState);
        }
        
        private void OnEnumerateAlertPoliciesOperationCompleted(object arg) {
            if ((this.EnumerateAlertPoliciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnumerateAlertPoliciesCompleted(this, new EnumerateAlertPoliciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/CancelAlertSubscriptio" +
            "n", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint CancelAlertSubscription(uint SubscriptionHandle) {
            object[] results = this.Invoke("CancelAlertSubscription", new object[] {
                        SubscriptionHandle});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginCancelAlertSubscription(uint SubscriptionHandle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelAlertSubscription", new object[] {
                        SubscriptionHandle}, callback, asyncState);
        }
        
        public uint EndCancelAlertSubscription(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void CancelAlertSubscriptionAsync(uint SubscriptionHandle) {
            this.CancelAlertSubscriptionAsync(SubscriptionHandle, null);
        }
        
        public void CancelAlertSubscriptionAsync(uint SubscriptionHandle, object userState) {
            if ((this.CancelAlertSubscriptionOperationCompleted == null)) {
                this.CancelAlertSubscriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelAlertSubscriptionOperationCompleted);
            }
            this.InvokeAsync("CancelAlertSubscription", new object[] {
                        SubscriptionHandle}, this.CancelAlertSubscriptionOperationCompleted, userState);
        }
        
        private void OnCancelAlertSubscriptionOperationCompleted(object arg) {
            if ((this.CancelAlertSubscriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelAlertSubscriptionCompleted(this, new CancelAlertSubscriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/SetAlertCommunityStr" +
            "ing", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint SetAlertCommunityString(byte Length, [System.Xml.Serialization.XmlArrayAttribute()][System.Xml.Serialization.XmlArrayItemAttribute("Byte", IsNullable=false)] byte[] CommunityString) {
            object[] results = this.Invoke("SetAlertCommunityString", new object[] {
                        Length,
                        CommunityString});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginSetAlertCommunityString(byte Length, byte[] CommunityString, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAlertCommunityString", new object[] {
                        Length,
                        CommunityString}, callback, asyncState);
        }
        
        public uint EndSetAlertCommunityString(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void SetAlertCommunityStringAsync(byte Length, byte[] CommunityString) {
            this.SetAlertCommunityStringAsync(Length, CommunityString, null);
        }
        
        public void SetAlertCommunityStringAsync(byte Length, byte[] CommunityString, object userState) {
            if ((this.SetAlertCommunityStringOperationCompleted == null)) {
                this.SetAlertCommunityStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAlertCommunityStringOperationCompleted);
            }
            this.InvokeAsync("SetAlertCommunityString", new object[] {
                        Length,
                        CommunityString}, this.SetAlertCommunityStringOperationCompleted, userState);
        }
        
        private void OnSetAlertCommunityStringOperationCompleted(object arg) {
            if ((this.SetAlertCommunityStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAlertCommunityStringCompleted(this, new SetAlertCommunityStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/GetAlertCommunityStri" +
            "ng", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetAlertCommunityString(out byte Length, [System.Xml.Serialization.XmlArrayAttribute()][System.Xml.Serialization.XmlArrayItemAttribute("Byte", IsNullable=false)] out byte[] CommunityString) {
            object[] results = this.Invoke("GetAlertCommunityString", new object[0]);
            Length = ((byte)(results[1]));
            CommunityString = ((byte[])(results[2]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAlertCommunityString(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAlertCommunityString", new object[0], callback, asyncState);
        }
        
        public uint EndGetAlertCommunityString(System.IAsyncResult asyncResult, out byte Length, out byte[] CommunityString) {
            object[] results = this.EndInvoke(asyncResult);
            Length = ((byte)(results[1]));
            CommunityString = ((byte[])(results[2]));
            return ((uint)(results[0]));
        }

        public void GetAlertCommunityStringAsync() {
            this.GetAlertCommunityStringAsync(null);
        }
        
        public void GetAlertCommunityStringAsync(object userState) {
            if ((this.GetAlertCommunityStringOperationCompleted == null)) {
                this.GetAlertCommunityStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertCommunityStringOperationCompleted);
            }
            this.InvokeAsync("GetAlertCommunityString", new object[0], this.GetAlertCommunityStringOperationCompleted, userState);
        }
        
        private void OnGetAlertCommunityStringOperationCompleted(object arg) {
            if ((this.GetAlertCommunityStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertCommunityStringCompleted(this, new GetAlertCommunityStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/AddEventFilter", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint AddEventFilter(EventFilterType EventFilter, out uint EventFilterHandle) {
            object[] results = this.Invoke("AddEventFilter", new object[] {
                        EventFilter});
            EventFilterHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginAddEventFilter(EventFilterType EventFilter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddEventFilter", new object[] {
                        EventFilter}, callback, asyncState);
        }
        
        public uint EndAddEventFilter(System.IAsyncResult asyncResult, out uint EventFilterHandle) {
            object[] results = this.EndInvoke(asyncResult);
            EventFilterHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }

        public void AddEventFilterAsync(EventFilterType EventFilter) {
            this.AddEventFilterAsync(EventFilter, null);
        }
        
        public void AddEventFilterAsync(EventFilterType EventFilter, object userState) {
            if ((this.AddEventFilterOperationCompleted == null)) {
                this.AddEventFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEventFilterOperationCompleted);
            }
            this.InvokeAsync("AddEventFilter", new object[] {
                        EventFilter}, this.AddEventFilterOperationCompleted, userState);
        }
        
        private void OnAddEventFilterOperationCompleted(object arg) {
            if ((this.AddEventFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddEventFilterCompleted(this, new AddEventFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/EnumerateEventFilter" +
            "s", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint EnumerateEventFilters(uint StartIndex, byte AlertSubscriptionPolicyID, [System.Xml.Serialization.XmlIgnoreAttribute()] bool AlertSubscriptionPolicyIDSpecified, out uint TotalEventFilterCount, out uint FiltersReturned, [System.Xml.Serialization.XmlArrayItemAttribute("EventFilterHandle", IsNullable=false)] out uint[] Filters) {
            object[] results = this.Invoke("EnumerateEventFilters", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified});
            TotalEventFilterCount = ((uint)(results[1]));
            FiltersReturned = ((uint)(results[2]));
            Filters = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateEventFilters(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateEventFilters", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified}, callback, asyncState);
        }
        
        public uint EndEnumerateEventFilters(System.IAsyncResult asyncResult, out uint TotalEventFilterCount, out uint FiltersReturned, out uint[] Filters) {
            object[] results = this.EndInvoke(asyncResult);
            TotalEventFilterCount = ((uint)(results[1]));
            FiltersReturned = ((uint)(results[2]));
            Filters = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }

        public void EnumerateEventFiltersAsync(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified) {
            this.EnumerateEventFiltersAsync(StartIndex, AlertSubscriptionPolicyID, AlertSubscriptionPolicyIDSpecified, null);
        }
        
        public void EnumerateEventFiltersAsync(uint StartIndex, byte AlertSubscriptionPolicyID, bool AlertSubscriptionPolicyIDSpecified, object userState) {
            if ((this.EnumerateEventFiltersOperationCompleted == null)) {
                this.EnumerateEventFiltersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnumerateEventFiltersOperationCompleted);
            }
            this.InvokeAsync("EnumerateEventFilters", new object[] {
                        StartIndex,
                        AlertSubscriptionPolicyID,
                        AlertSubscriptionPolicyIDSpecified}, this.EnumerateEventFiltersOperationCompleted, userState);
        }
        
        private void OnEnumerateEventFiltersOperationCompleted(object arg) {
            if ((this.EnumerateEventFiltersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnumerateEventFiltersCompleted(this, new EnumerateEventFiltersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/GetEventFilter", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetEventFilter(uint EventFilterHandle, out EventFilterType EventFilter) {
            object[] results = this.Invoke("GetEventFilter", new object[] {
                        EventFilterHandle});
            EventFilter = ((EventFilterType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEventFilter(uint EventFilterHandle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEventFilter", new object[] {
                        EventFilterHandle}, callback, asyncState);
        } 

        public uint EndGetEventFilter(System.IAsyncResult asyncResult, out EventFilterType EventFilter) {
            object[] results = this.EndInvoke(asyncResult);
            EventFilter = ((EventFilterType)(results[1]));
            return ((uint)(results[0]));
        }

        public void GetEventFilterAsync(uint EventFilterHandle) {
            this.GetEventFilterAsync(EventFilterHandle, null);
        }
        
        public void GetEventFilterAsync(uint EventFilterHandle, object userState) {
            if ((this.GetEventFilterOperationCompleted == null)) {
                this.GetEventFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventFilterOperationCompleted);
            }
            this.InvokeAsync("GetEventFilter", new object[] {
                        EventFilterHandle}, this.GetEventFilterOperationCompleted, userState);
        }
        
        private void OnGetEventFilterOperationCompleted(object arg) {
            if ((this.GetEventFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventFilterCompleted(this, new GetEventFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/UpdateEventFilter", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint UpdateEventFilter(uint EventFilterHandle, EventFilterType EventFilter) {
            object[] results = this.Invoke("UpdateEventFilter", new object[] {
                        EventFilterHandle,
                        EventFilter});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateEventFilter(uint EventFilterHandle, EventFilterType EventFilter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateEventFilter", new object[] {
                        EventFilterHandle,
                        EventFilter}, callback, asyncState);
        }
        
        public uint EndUpdateEventFilter(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }
        
        public void UpdateEventFilterAsync(uint EventFilterHandle, EventFilterType EventFilter) {
            this.UpdateEventFilterAsync(EventFilterHandle, EventFilter, null);
        }
        
        public void UpdateEventFilterAsync(uint EventFilterHandle, EventFilterType EventFilter, object userState) {
            if ((this.UpdateEventFilterOperationCompleted == null)) {
                this.UpdateEventFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateEventFilterOperationCompleted);
            }
            this.InvokeAsync("UpdateEventFilter", new object[] {
                        EventFilterHandle,
                        EventFilter}, this.UpdateEventFilterOperationCompleted, userState);
        }
        
        private void OnUpdateEventFilterOperationCompleted(object arg) {
            if ((this.UpdateEventFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateEventFilterCompleted(this, new UpdateEventFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/RemoveEventFilter", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint RemoveEventFilter(uint EventFilterHandle) {
            object[] results = this.Invoke("RemoveEventFilter", new object[] {
                        EventFilterHandle});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginRemoveEventFilter(uint EventFilterHandle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveEventFilter", new object[] {
                        EventFilterHandle}, callback, asyncState);
        }
        
        public uint EndRemoveEventFilter(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void RemoveEventFilterAsync(uint EventFilterHandle) {
            this.RemoveEventFilterAsync(EventFilterHandle, null);
        }
        
        public void RemoveEventFilterAsync(uint EventFilterHandle, object userState) {
            if ((this.RemoveEventFilterOperationCompleted == null)) {
                this.RemoveEventFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveEventFilterOperationCompleted);
            }
            this.InvokeAsync("RemoveEventFilter", new object[] {
                        EventFilterHandle}, this.RemoveEventFilterOperationCompleted, userState);
        }
        
        private void OnRemoveEventFilterOperationCompleted(object arg) {
            if ((this.RemoveEventFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveEventFilterCompleted(this, new RemoveEventFilterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/GetEventLogStatus", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetEventLogStatus(out uint NumberOfFreeRecords, out uint NumberOfRecords, out uint Time, out bool IsFrozen) {
            object[] results = this.Invoke("GetEventLogStatus", new object[0]);
            NumberOfFreeRecords = ((uint)(results[1]));
            NumberOfRecords = ((uint)(results[2]));
            Time = ((uint)(results[3]));
            IsFrozen = ((bool)(results[4]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEventLogStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEventLogStatus", new object[0], callback, asyncState);
        }
        
        public uint EndGetEventLogStatus(System.IAsyncResult asyncResult, out uint NumberOfFreeRecords, out uint NumberOfRecords, out uint Time, out bool IsFrozen) {
            object[] results = this.EndInvoke(asyncResult);
            NumberOfFreeRecords = ((uint)(results[1]));
            NumberOfRecords = ((uint)(results[2]));
            Time = ((uint)(results[3]));
            IsFrozen = ((bool)(results[4]));
            return ((uint)(results[0]));
        }

        public void GetEventLogStatusAsync() {
            this.GetEventLogStatusAsync(null);
        }
        
        public void GetEventLogStatusAsync(object userState) {
            if ((this.GetEventLogStatusOperationCompleted == null)) {
                this.GetEventLogStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventLogStatusOperationCompleted);
            }
            this.InvokeAsync("GetEventLogStatus", new object[0], this.GetEventLogStatusOperationCompleted, userState);
        }
        
        private void OnGetEventLogStatusOperationCompleted(object arg) {
            if ((this.GetEventLogStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventLogStatusCompleted(this, new GetEventLogStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/ReadEventLogRecords", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint ReadEventLogRecords(uint StartIndex, out uint TotalRecordCount, out uint RecordsReturned, [System.Xml.Serialization.XmlArrayItemAttribute("EventLogRecord", IsNullable=false)] out EventLogRecordType[] EventRecords) {
            object[] results = this.Invoke("ReadEventLogRecords", new object[] {
                        StartIndex});
            TotalRecordCount = ((uint)(results[1]));
            RecordsReturned = ((uint)(results[2]));
            EventRecords = ((EventLogRecordType[])(results[3]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginReadEventLogRecords(uint StartIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadEventLogRecords", new object[] {
                        StartIndex}, callback, asyncState);
        }
        
        public uint EndReadEventLogRecords(System.IAsyncResult asyncResult, out uint TotalRecordCount, out uint RecordsReturned, out EventLogRecordType[] EventRecords) {
            object[] results = this.EndInvoke(asyncResult);
            TotalRecordCount = ((uint)(results[1]));
            RecordsReturned = ((uint)(results[2]));
            EventRecords = ((EventLogRecordType[])(results[3]));
            return ((uint)(results[0]));
        }

        public void ReadEventLogRecordsAsync(uint StartIndex) {
            this.ReadEventLogRecordsAsync(StartIndex, null);
        }
        
        public void ReadEventLogRecordsAsync(uint StartIndex, object userState) {
            if ((this.ReadEventLogRecordsOperationCompleted == null)) {
                this.ReadEventLogRecordsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadEventLogRecordsOperationCompleted);
            }
            this.InvokeAsync("ReadEventLogRecords", new object[] {
                        StartIndex}, this.ReadEventLogRecordsOperationCompleted, userState);
        }
        
        private void OnReadEventLogRecordsOperationCompleted(object arg) {
            if ((this.ReadEventLogRecordsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadEventLogRecordsCompleted(this, new ReadEventLogRecordsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/ClearEventLog", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint ClearEventLog() {
            object[] results = this.Invoke("ClearEventLog", new object[0]);
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginClearEventLog(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClearEventLog", new object[0], callback, asyncState);
        }
        
        public uint EndClearEventLog(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void ClearEventLogAsync() {
            this.ClearEventLogAsync(null);
        }
        
        public void ClearEventLogAsync(object userState) {
            if ((this.ClearEventLogOperationCompleted == null)) {
                this.ClearEventLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnClearEventLogOperationCompleted);
            }
            this.InvokeAsync("ClearEventLog", new object[0], this.ClearEventLogOperationCompleted, userState);
        }
        
        private void OnClearEventLogOperationCompleted(object arg) {
            if ((this.ClearEventLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ClearEventLogCompleted(this, new ClearEventLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2004/01/FreezeEventLog", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint FreezeEventLog(bool NewState) {
            object[] results = this.Invoke("FreezeEventLog", new object[] {
                        NewState});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginFreezeEventLog(bool NewState, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FreezeEventLog", new object[] {
                        NewState}, callback, asyncState);
        }
        
        public uint EndFreezeEventLog(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void FreezeEventLogAsync(bool NewState) {
            this.FreezeEventLogAsync(NewState, null);
        }
        
        public void FreezeEventLogAsync(bool NewState, object userState) {
            if ((this.FreezeEventLogOperationCompleted == null)) {
                this.FreezeEventLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFreezeEventLogOperationCompleted);
            }
            this.InvokeAsync("FreezeEventLog", new object[] {
                        NewState}, this.FreezeEventLogOperationCompleted, userState);
        }
        
        private void OnFreezeEventLogOperationCompleted(object arg) {
            if ((this.FreezeEventLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FreezeEventLogCompleted(this, new FreezeEventLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/ptai/2004/01/SetEventLogTimestampClock", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint SetEventLogTimestampClock(uint Time) {
            object[] results = this.Invoke("SetEventLogTimestampClock", new object[] {
                        Time});
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginSetEventLogTimestampClock(uint Time, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetEventLogTimestampClock", new object[] {
                        Time}, callback, asyncState);
        }
        
        public uint EndSetEventLogTimestampClock(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((uint)(results[0]));
        }

        public void SetEventLogTimestampClockAsync(uint Time) {
            this.SetEventLogTimestampClockAsync(Time, null);
        }
        
        public void SetEventLogTimestampClockAsync(uint Time, object userState) {
            if ((this.SetEventLogTimestampClockOperationCompleted == null)) {
                this.SetEventLogTimestampClockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetEventLogTimestampClockOperationCompleted);
            }
            this.InvokeAsync("SetEventLogTimestampClock", new object[] {
                        Time}, this.SetEventLogTimestampClockOperationCompleted, userState);
        }
        
        private void OnSetEventLogTimestampClockOperationCompleted(object arg) {
            if ((this.SetEventLogTimestampClockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetEventLogTimestampClockCompleted(this, new SetEventLogTimestampClockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/ptai/2004/01/GetEventLogTimestampClock", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetEventLogTimestampClock(out uint Time) {
            object[] results = this.Invoke("GetEventLogTimestampClock", new object[0]);
            Time = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEventLogTimestampClock(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEventLogTimestampClock", new object[0], callback, asyncState);
        }
        
        public uint EndGetEventLogTimestampClock(System.IAsyncResult asyncResult, out uint Time) {
            object[] results = this.EndInvoke(asyncResult);
            Time = ((uint)(results[1]));
            return ((uint)(results[0]));
        }

        public void GetEventLogTimestampClockAsync() {
            this.GetEventLogTimestampClockAsync(null);
        }
        
        public void GetEventLogTimestampClockAsync(object userState) {
            if ((this.GetEventLogTimestampClockOperationCompleted == null)) {
                this.GetEventLogTimestampClockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventLogTimestampClockOperationCompleted);
            }
            this.InvokeAsync("GetEventLogTimestampClock", new object[0], this.GetEventLogTimestampClockOperationCompleted, userState);
        }
        
        private void OnGetEventLogTimestampClockOperationCompleted(object arg) {
            if ((this.GetEventLogTimestampClockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventLogTimestampClockCompleted(this, new GetEventLogTimestampClockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/ptai/2004/01/EnumerateSensors", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint EnumerateSensors(uint StartIndex, out uint TotalCount, out uint HandleCount, [System.Xml.Serialization.XmlArrayItemAttribute("SensorHandle", IsNullable=false)] out uint[] Handles) {
            object[] results = this.Invoke("EnumerateSensors", new object[] {
                        StartIndex});
            TotalCount = ((uint)(results[1]));
            HandleCount = ((uint)(results[2]));
            Handles = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }

        public System.IAsyncResult BeginEnumerateSensors(uint StartIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateSensors", new object[] {
                        StartIndex}, callback, asyncState);
        }

        public uint EndEnumerateSensors(System.IAsyncResult asyncResult, out uint TotalCount, out uint HandleCount, out uint[] Handles) {
            object[] results = this.EndInvoke(asyncResult);
            TotalCount = ((uint)(results[1]));
            HandleCount = ((uint)(results[2]));
            Handles = ((uint[])(results[3]));
            return ((uint)(results[0]));
        }

        public void EnumerateSensorsAsync(uint StartIndex) {
            this.EnumerateSensorsAsync(StartIndex, null);
        }
        
        public void EnumerateSensorsAsync(uint StartIndex, object userState) {
            if ((this.EnumerateSensorsOperationCompleted == null)) {
                this.EnumerateSensorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnumerateSensorsOperationCompleted);
            }
            this.InvokeAsync("EnumerateSensors", new object[] {
                        StartIndex}, this.EnumerateSensorsOperationCompleted, userState);
        }
        
        private void OnEnumerateSensorsOperationCompleted(object arg) {
            if ((this.EnumerateSensorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnumerateSensorsCompleted(this, new EnumerateSensorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/ptai/2004/01/GetSensorAttributes", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetSensorAttributes(uint Handle, out SensorAttributesType Attributes) {
            object[] results = this.Invoke("GetSensorAttributes", new object[] {
                        Handle});
            Attributes = ((SensorAttributesType)(results[1]));
            return ((uint)(results[0]));
        }

        public System.IAsyncResult BeginGetSensorAttributes(uint Handle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSensorAttributes", new object[] {
                        Handle}, callback, asyncState);
        }

        public uint EndGetSensorAttributes(System.IAsyncResult asyncResult, out SensorAttributesType Attributes) {
            object[] results = this.EndInvoke(asyncResult);
            Attributes = ((SensorAttributesType)(results[1]));
            return ((uint)(results[0]));
        }

        public void GetSensorAttributesAsync(uint Handle) {
            this.GetSensorAttributesAsync(Handle, null);
        }

        public void GetSensorAttributesAsync(uint Handle, object userState) {
            if ((this.GetSensorAttributesOperationCompleted == null)) {
                this.GetSensorAttributesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSensorAttributesOperationCompleted);
            }
            this.InvokeAsync("GetSensorAttributes", new object[] {
                        Handle}, this.GetSensorAttributesOperationCompleted, userState);
        }

        private void OnGetSensorAttributesOperationCompleted(object arg) {
            if ((this.GetSensorAttributesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSensorAttributesCompleted(this, new GetSensorAttributesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2006/01/SubscribeForGeneralAler" +
            "t", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint SubscribeForGeneralAlert(AlertSubscriptionGeneralType SubscriptionInfo, out uint SubscriptionHandle) {
            object[] results = this.Invoke("SubscribeForGeneralAlert", new object[] {
                        SubscriptionInfo});
            SubscriptionHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginSubscribeForGeneralAlert(AlertSubscriptionGeneralType SubscriptionInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubscribeForGeneralAlert", new object[] {
                        SubscriptionInfo}, callback, asyncState);
        }
        
        public uint EndSubscribeForGeneralAlert(System.IAsyncResult asyncResult, out uint SubscriptionHandle) {
            object[] results = this.EndInvoke(asyncResult);
            SubscriptionHandle = ((uint)(results[1]));
            return ((uint)(results[0]));
        }

        public void SubscribeForGeneralAlertAsync(AlertSubscriptionGeneralType SubscriptionInfo) {
            this.SubscribeForGeneralAlertAsync(SubscriptionInfo, null);
        }
        
        public void SubscribeForGeneralAlertAsync(AlertSubscriptionGeneralType SubscriptionInfo, object userState) {
            if ((this.SubscribeForGeneralAlertOperationCompleted == null)) {
                this.SubscribeForGeneralAlertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubscribeForGeneralAlertOperationCompleted);
            }
            this.InvokeAsync("SubscribeForGeneralAlert", new object[] {
                        SubscriptionInfo}, this.SubscribeForGeneralAlertOperationCompleted, userState);
        }
        
        private void OnSubscribeForGeneralAlertOperationCompleted(object arg) {
            if ((this.SubscribeForGeneralAlertCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubscribeForGeneralAlertCompleted(this, new SubscribeForGeneralAlertCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2006/01/EnumerateGeneralAlertS" +
            "ubscriptions", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint EnumerateGeneralAlertSubscriptions(byte PolicyID, [System.Xml.Serialization.XmlIgnoreAttribute()] bool PolicyIDSpecified, [System.Xml.Serialization.XmlElementAttribute("SubscriptionHandle")] out uint[] SubscriptionHandle) {
            object[] results = this.Invoke("EnumerateGeneralAlertSubscriptions", new object[] {
                        PolicyID,
                        PolicyIDSpecified});
            SubscriptionHandle = ((uint[])(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateGeneralAlertSubscriptions(byte PolicyID, bool PolicyIDSpecified, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateGeneralAlertSubscriptions", new object[] {
                        PolicyID,
                        PolicyIDSpecified}, callback, asyncState);
        }
        
        public uint EndEnumerateGeneralAlertSubscriptions(System.IAsyncResult asyncResult, out uint[] SubscriptionHandle) {
            object[] results = this.EndInvoke(asyncResult);
            SubscriptionHandle = ((uint[])(results[1]));
            return ((uint)(results[0]));
        }

        public void EnumerateGeneralAlertSubscriptionsAsync(byte PolicyID, bool PolicyIDSpecified) {
            this.EnumerateGeneralAlertSubscriptionsAsync(PolicyID, PolicyIDSpecified, null);
        }
        
        public void EnumerateGeneralAlertSubscriptionsAsync(byte PolicyID, bool PolicyIDSpecified, object userState) {
            if ((this.EnumerateGeneralAlertSubscriptionsOperationCompleted == null)) {
                this.EnumerateGeneralAlertSubscriptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnumerateGeneralAlertSubscriptionsOperationCompleted);
            }
            this.InvokeAsync("EnumerateGeneralAlertSubscriptions", new object[] {
                        PolicyID,
                        PolicyIDSpecified}, this.EnumerateGeneralAlertSubscriptionsOperationCompleted, userState);
        }
        
        private void OnEnumerateGeneralAlertSubscriptionsOperationCompleted(object arg) {
            if ((this.EnumerateGeneralAlertSubscriptionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnumerateGeneralAlertSubscriptionsCompleted(this, new EnumerateGeneralAlertSubscriptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.intel.com/platform/client/EventManager/2006/01/GetGeneralAlertSubscr" +
            "iption", RequestNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", ResponseNamespace="http://schemas.intel.com/platform/client/EventManager/2004/01", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Status")]
        public uint GetGeneralAlertSubscription(uint SubscriptionHandle, out AlertSubscriptionGeneralType SubscriptionInfo) {
            object[] results = this.Invoke("GetGeneralAlertSubscription", new object[] {
                        SubscriptionHandle});
            SubscriptionInfo = ((AlertSubscriptionGeneralType)(results[1]));
            return ((uint)(results[0]));
        }
        
        public System.IAsyncResult BeginGetGeneralAlertSubscription(uint SubscriptionHandle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGeneralAlertSubscription", new object[] {
                        SubscriptionHandle}, callback, asyncState);
        }
        
        public uint EndGetGeneralAlertSubscription(System.IAsyncResult asyncResult, out AlertSubscriptionGeneralType SubscriptionInfo) {
            object[] results = this.EndInvoke(asyncResult);
            SubscriptionInfo = ((AlertSubscriptionGeneralType)(results[1]));
            return ((uint)(results[0]));
        }

        public void GetGeneralAlertSubscriptionAsync(uint SubscriptionHandle) {
            this.GetGeneralAlertSubscriptionAsync(SubscriptionHandle, null);
        }
        
        public void GetGeneralAlertSubscriptionAsync(uint SubscriptionHandle, object userState) {
            if ((this.GetGeneralAlertSubscriptionOperationCompleted == null)) {
                this.GetGeneralAlertSubscriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGeneralAlertSubscriptionOperationCompleted);
            }
            this.InvokeAsync("GetGeneralAlertSubscription", new object[] {
                        SubscriptionHandle}, this.GetGeneralAlertSubscriptionOperationCompleted, userState);
        }
        
        private void OnGetGeneralAlertSubscriptionOperationCompleted(object arg) {
            if ((this.GetGeneralAlertSubscriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGeneralAlertSubscriptionCompleted(this, new GetGeneralAlertSubscriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
