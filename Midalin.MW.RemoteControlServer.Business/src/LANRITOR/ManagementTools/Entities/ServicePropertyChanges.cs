/*
 * Describes the service configuration changes a caller asks for: a new startup type, a new log-on
 * identity and the interact-with-desktop option. The startup type and the log-on identity are each
 * paired with a boolean Changed flag. Every field is exposed as a DataMember property, so
 * instances are serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// This class can be composed with data values provided by .NET's
    /// <see cref="System.ServiceProcess.ServiceController"/> class.
    /// </summary>
    [DataContract]
    public class ServicePropertyChanges
    {
        /// <summary>
        /// The Changed flags and interactWithDesktop start false, while startupType keeps the
        /// default value of its enum until it is assigned.
        /// </summary>
        bool startupTypeChanged = false;
        ServiceStartupType startupType;
        bool logOnAsChanged = false;
        /// <summary>
        /// The local-system flag and the username/password pair together describe the new log-on
        /// identity. The password is a DataMember like the other fields, so it is part of the
        /// serialized message.
        /// </summary>
        bool logOnAsLocalSystemAccount;
        string logOnAsUsername;
        string logOnAsPassword;
        bool interactWithDesktop = false;

        [DataMember]
        public bool StartupTypeChanged
        {
            get { return startupTypeChanged; }
            set { startupTypeChanged = value; }
        }

        [DataMember]
        public ServiceStartupType StartupType
        {
            get { return startupType; }
            set { startupType = value; }
        }

        [DataMember]
        public bool LogOnAsChanged
        {
            get { return logOnAsChanged; }
            set { logOnAsChanged = value; }
        }

        [DataMember]
        public bool LogOnAsLocalSystemAccount
        {
            get { return logOnAsLocalSystemAccount; }
            set { logOnAsLocalSystemAccount = value; }
        }

        [DataMember]
        public string LogOnAsUsername
        {
            get { return logOnAsUsername; }
            set { logOnAsUsername = value; }
        }

        [DataMember]
        public string LogOnAsPassword
        {
            get { return logOnAsPassword; }
            set { logOnAsPassword = value; }
        }

        [DataMember]
        public bool InteractWithDesktop
        {
            get { return interactWithDesktop; }
            set { interactWithDesktop = value; }
        }
    }
}
