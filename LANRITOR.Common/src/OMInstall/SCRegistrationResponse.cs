/*
 * Data contract for a registration reply with a success flag, error messages and an optional
 * hosted flag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace LANRITOR.Common.OMInstall
{
    [DataContract]
    [Serializable]
    public class SCRegistrationResponse
    {
        /// <summary>
        /// Objects built in code start as a failed, non-hosted reply with an empty, non-null
        /// message array. DataContractSerializer does not run constructors, so deserialized objects
        /// do not get these defaults.
        /// </summary>
        public SCRegistrationResponse()
        {
            Success = false;
            IsHosted = false;
            ErrorMessages = new string[0];
        }

        [DataMember(Name = "Success")]
        public bool Success;
        [DataMember(Name = "ErrorMessages")]
        public string[] ErrorMessages;
        [DataMember(Name = "IsHosted", IsRequired = false)]
        public bool IsHosted;

    }
}
