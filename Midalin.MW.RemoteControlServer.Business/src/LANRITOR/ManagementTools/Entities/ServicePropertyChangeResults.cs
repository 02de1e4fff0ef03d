/*
 * Carries back the outcome of applying a ServicePropertyChanges request. It keeps separate success
 * flags and error text for three steps: the startup-type change, the grant of the
 * log-on-as-a-service right, and the log-on account change. Every field is exposed as a DataMember
 * property, so the whole object travels as a data contract. The combined Succeeded property is
 * computed from the startup-type and log-on flags rather than stored in a field of its own.
 * SetError fills the general error fields and clears both of those flags through Succeeded.
 */
using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    [DataContract]
    public class ServicePropertyChangeResults : IErrorResult
    {
        /// <summary>
        /// These two flags record whether each change was asked for at all; they are kept apart
        /// from the success flags below and are not consulted by Succeeded.
        /// </summary>
        bool startupTypeChangeRequested;
        bool logOnAsChangeRequested;
        // Startup Type
        bool startupTypeSucceeded;
        string startupTypeErrorMessage;
        string startupTypeExceptionMessage;
        string startupTypeEntireException;
        // Logon As
        bool logOnAsValidAccount;
        /// <summary>
        /// The log-on-as-a-service grant has its own success flag and three message fields,
        /// separate from the flags and messages of the log-on account change itself.
        /// </summary>
        bool newLogOnAsAServiceRightGranted;
        bool logOnAsAServiceGrantedSucceeded;
        string logOnAsAServiceGrantedErrorMessage;
        string logOnAsAServiceGrantedExceptionMessage;
        string logOnAsAServiceGrantedEntireException;

        bool logOnAsSucceeded;
        string logOnAsErrorMessage;
        string logOnAsExceptionMessage;
        string logOnAsEntireException;

        [DataMember]
        public bool StartupTypeChangeRequested
        {
            get { return startupTypeChangeRequested; }
            set { startupTypeChangeRequested = value; }
        }

        [DataMember]
        public bool LogOnAsChangeRequested
        {
            get { return logOnAsChangeRequested; }
            set { logOnAsChangeRequested = value; }
        }

        [DataMember]
        public bool StartupTypeSucceeded
        {
            get { return startupTypeSucceeded; }
            set { startupTypeSucceeded = value; }
        }

        [DataMember]
        public string StartupTypeErrorMessage
        {
            get { return startupTypeErrorMessage; }
            set { startupTypeErrorMessage = value; }
        }

        [DataMember]
        public string StartupTypeExceptionMessage
        {
            get { return startupTypeExceptionMessage; }
            set { startupTypeExceptionMessage = value; }
        }

        [DataMember]
        public string StartupTypeEntireException
        {
            get { return startupTypeEntireException; }
            set { startupTypeEntireException = value; }
        }

        [DataMember]
        public bool LogOnAsValidAccount
        {
            get { return logOnAsValidAccount; }
            set { logOnAsValidAccount = value; }
        }

        [DataMember]
        public bool NewLogOnAsAServiceRightGranted
        {
            get { return newLogOnAsAServiceRightGranted; }
            set { newLogOnAsAServiceRightGranted = value; }
        }

        [DataMember]
        public bool LogOnAsAServiceGrantedSucceeded
        {
            get { return logOnAsAServiceGrantedSucceeded; }
            set { logOnAsAServiceGrantedSucceeded = value; }
        }

        [DataMember]
        public string LogOnAsAServiceGrantedErrorMessage
        {
            get { return logOnAsAServiceGrantedErrorMessage; }
            set { logOnAsAServiceGrantedErrorMessage = value; }
        }

        [DataMember]
        public string LogOnAsAServiceGrantedExceptionMessage
        {
            get { return logOnAsAServiceGrantedExceptionMessage; }
            set { logOnAsAServiceGrantedExceptionMessage = value; }

        }

        [DataMember]
        public string LogOnAsAServiceGrantedEntireException
        {
            get { return logOnAsAServiceGrantedEntireException; }
            set { logOnAsAServiceGrantedEntireException = value; }
        }

        [DataMember]
        public bool LogOnAsSucceeded
        {
            get { return logOnAsSucceeded; }
            set { logOnAsSucceeded = value; }
        }

        [DataMember]
        public string LogOnAsErrorMessage
        {
            get { return logOnAsErrorMessage; }
            set { logOnAsErrorMessage = value; }
        }

        [DataMember]
        public string LogOnAsExceptionMessage
        {
            get { return logOnAsExceptionMessage; }
            set { logOnAsExceptionMessage = value; }
        }

        [DataMember]
        public string LogOnAsEntireException
        {
            get { return logOnAsEntireException; }
            set { logOnAsEntireException = value; }
        }

        [DataMember]
        public bool Succeeded
        {
            // True only when both the startup-type and log-on steps succeeded. For example,
            // startup true and log-on false reads as false. The grant flag and the two request
            // flags play no part here.
            get { return startupTypeSucceeded && logOnAsSucceeded; }
            // Writing Succeeded writes the same value into both step flags, so assigning true
            // marks both steps successful and assigning false marks both as failed.
            set { startupTypeSucceeded = value; logOnAsSucceeded = value; }
        }

        /// <summary>
        /// General error fields, filled by SetError; the step-specific message fields above are set
        /// separately through their own properties.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string ExeptionMessage { get; set; }

        [DataMember]
        public string EntireExeption { get; set; }

        /// <summary>
        /// Records an error without an exception, so ExeptionMessage and EntireExeption keep
        /// whatever values they already had.
        /// </summary>
        public void SetError(string errorMessage)
        {
            SetError(errorMessage, null);
        }

        public void SetError(string errorMessage, System.Exception ex)
        {
            // Goes through the Succeeded setter, so startupTypeSucceeded and logOnAsSucceeded both
            // become false and Succeeded reads false afterwards.
            this.Succeeded = false;
            this.ErrorMessage = errorMessage;

            // The exception fields are only overwritten when an exception is supplied.
            if (ex != null)
            {
                // Message holds only the exception's text, while ToString adds the exception type,
                // any inner exceptions and the stack trace.
                this.ExeptionMessage = ex.Message;
                this.EntireExeption = ex.ToString();
            }
        }
    }
}
