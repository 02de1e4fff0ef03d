using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a past command on the monitored device.
    /// </summary>
    public class Command
    {
        private Guid commandGuid;
        private DeviceIdentifier deviceIdent;
        private string commandName;
        private string userName;
        private DateTime dateInitiated;
        private DateTime? dateReturned;
        private bool? succeeded;
        private string localizedResultMessage;

        /// <summary>
        /// Unique identifier for this command.
        /// </summary>
        public Guid CommandGuid
        {
            get
            {
                return this.commandGuid;
            }
        }

        /// <summary>
        /// Identifier for the device where the command was executed.
        /// </summary>
        public DeviceIdentifier DeviceIdent
        {
            get
            {
                return this.deviceIdent;
            }
        }

        /// <summary>
        /// Descriptive name for this command.
        /// </summary>
        public string CommandName
        {
            get
            {
                return this.commandName;
            }
        }

        /// <summary>
        /// The user who executed the command.
        /// </summary>
        public string UserName
        {
            get
            {
                return this.userName;
            }
        }

        /// <summary>
        /// Time the command was executed.
        /// </summary>
        public DateTime DateInitiated
        {
            get
            {
                return this.dateInitiated;
            }
        }

        /// <summary>
        /// Time the command returned.
        /// </summary>
        public DateTime? DateReturned
        {
            get
            {
                return this.dateReturned;
            }
        }

        /// <summary>
        /// True, if the command succeeded, or null if it has not yet returned.
        /// </summary>
        public bool? Succeeded
        {
            get
            {
                return this.succeeded;
            }
        }

        /// <summary>
        /// The localized message returned by the execution host.
        /// </summary>
        public string LocalizedResultMessage
        {
            get
            {
                return this.localizedResultMessage;
            }
        }

        internal Command(Guid commandGuid, DeviceIdentifier deviceIdent, string commandName, string userName, DateTime dateInitiated, DateTime? dateReturned, bool? succeeded, string localizedResultMessage)
        {
            this.commandGuid = commandGuid;
            this.deviceIdent = deviceIdent;
            this.commandName = commandName;
            this.userName = userName;
            this.dateInitiated = dateInitiated;
            this.dateReturned = dateReturned;
            this.succeeded = succeeded;
            this.localizedResultMessage = localizedResultMessage;
        }
    }
}
