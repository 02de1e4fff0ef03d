/*
 * Fast command reply carrying a free-text status string; it stays null until a sender sets it.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class PingCommandResult : FastCommandResult
    {
        private string status;
        [DataMember]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
