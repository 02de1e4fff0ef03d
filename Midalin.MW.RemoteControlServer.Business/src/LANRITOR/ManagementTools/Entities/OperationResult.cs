using System;
using System.Runtime.Serialization;
using LANRITOR.ManagementTools.Server.Common;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Outcome of a tool operation: success, the error if any, and an optional returned value.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TargetContext))]
    public class OperationResult : IErrorResult
    {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string ExeptionMessage { get; set; }

        [DataMember]
        public string EntireExeption { get; set; }

        [DataMember]
        public object ReturnValue { get; set; }

        public void SetError(string errorMessage)
        {
            SetError(errorMessage, null);
        }

        /// <summary>A Windows system error code (such as a service control error) as the error.</summary>
        public void SetError(int systemErrorCode, Exception ex)
        {
            SetError(systemErrorCode.ToString(), ex);
        }

        public void SetError(string errorMessage, Exception ex)
        {
            this.Succeeded = false;
            this.ErrorMessage = errorMessage;

            if (ex != null)
            {
                this.ExeptionMessage = ex.Message;
                this.EntireExeption = ex.ToString();
            }
        }
    }

    [DataContract]
    public class ProcessOperationResult : OperationResult
    {
    }
}
