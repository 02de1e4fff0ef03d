namespace DotNetWSManClient.FirmwareUpdate
{    
    using System;
using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
        
    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetFirmwareUpdateStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {        
        private object[] results;

        internal GetFirmwareUpdateStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public uint Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((uint)(this.results[0]));
            }
        }
        
        public FirmwareUpdateStateType FirmwareUpdateState
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((FirmwareUpdateStateType)(this.results[1]));
            }
        }
    }
}
