/*
 * Carries the consent outcome for one session as a serializable pair of the session Guid and its
 * ConsentResult.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.RemoteAccess.Common
{
    [DataContract]
    public class ConsentResponse
    {
        [DataMember] public Guid SessionGuid;
        [DataMember] public ConsentResult ConsentResult;

        /// <summary>
        /// The parameterless constructor lets a serializer or caller build an empty response and
        /// fill both fields later.
        /// </summary>
        public ConsentResponse() {}

        public ConsentResponse(Guid sessionGuid, ConsentResult consentResult)
        {
            SessionGuid = sessionGuid;
            ConsentResult = consentResult;
        }
    }
}
