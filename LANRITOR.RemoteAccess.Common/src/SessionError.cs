/*
 * Records one error for a session: the message, the session it belongs to and when it was created.
 * ToString returns only the message.
 */
using System;

namespace LANRITOR.RemoteAccess.Common
{
    [Serializable]
    public class SessionError
    {
        private Guid sessionGuid;
        private string errorMessage;
        private DateTime timeStamp;

        #region Public Properties
        public Guid SessionGuid
        {
            get { return this.sessionGuid; }
            set { this.sessionGuid = value; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public DateTime TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }
        #endregion

        public SessionError(Guid sessionGuid, string errorMessage)
        {
            this.sessionGuid = sessionGuid;
            this.errorMessage = errorMessage;
            // The timestamp is taken once, at construction, in local time (DateTime.Now), unlike
            // the UTC end time that Session.Close records.
            this.timeStamp = DateTime.Now;
        }

        public override string ToString()
        {
            // The session Guid and timestamp are left out, so log text built from ToString carries
            // only the message.
            return this.ErrorMessage;
        }
    }
}
