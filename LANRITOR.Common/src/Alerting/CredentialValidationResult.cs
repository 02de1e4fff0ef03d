/*
 * Carries the outcome of checking one credential as an immutable data-contract object that also
 * derives from XmlSerializableObject. Every value is set once by the constructor, because all
 * setters are private. ToString turns the result into alert text, choosing a device or a site
 * template by whether DeviceID is set.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using LANRITOR.Common.Properties;

namespace LANRITOR.Common.Alerting
{
    [DataContract]
    public class CredentialValidationResult : XmlSerializableObject<CredentialValidationResult>
    {
        public const string HEALED_BY_DEVICE_OVERRIDE = "healed_by_device_override";

        [DataMember]
        public Guid CredentialGuid
        {
            get;
            private set;
        }
        [DataMember]
        public string Message
        {
            get;
            private set;
        }
        [DataMember]
        public string Type
        {
            get;
            private set;
        }
        [DataMember]
        public string Identifier
        {
            get;
            private set;
        }
        [DataMember]
        public bool IsValid
        {
            get;
            private set;
        }
        /// <summary>
        /// A null DeviceID marks the result as concerning a site rather than a device, and ToString
        /// relies on that to pick its template.
        /// </summary>
        [DataMember]
        public int? DeviceID
        {
            get;
            private set;
        }

        public CredentialValidationResult(Guid credentialGuid, string type, string message, string id, bool isValid, int? deviceID)
        {
            this.CredentialGuid = credentialGuid;
            this.Type           = type;
            this.Message        = message;
            this.Identifier     = id;
            this.IsValid        = isValid;
            this.DeviceID       = deviceID;
        }

        public override string ToString()
        {
            StringBuilder message = new StringBuilder();

            // The chosen resource template gets Identifier as its first format argument and the
            // localized Valid or Invalid word as its second, so DeviceID = 5 with IsValid false
            // yields the device template filled with the identifier and the Invalid text.
            message.AppendFormat(this.DeviceID != null ? Resources.InvalidCredentialAlert_Device : Resources.InvalidCredentialAlert_Site, this.Identifier, this.IsValid ? Resources.Valid : Resources.Invalid);
            return message.ToString();
        }
    }
}
