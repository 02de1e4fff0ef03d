/*
 * Holds a user's email validation state: a validity flag, a validation Guid and the time the
 * validation link was created, all of them nullable.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class UserEmailInfo
    {
        [DataMember]
        public int UserID { get; set; } //this is also the PK for this table
        [DataMember]
        public Nullable<Boolean> IsEmailValid { get; set; }
        [DataMember]
        public Nullable<Guid> EmailValidationGuid { get; set; }
        [DataMember]
        public Nullable<DateTime> EmailValidationLinkCreationDate { get; set; }
    }
}
