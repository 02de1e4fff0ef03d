using System;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// The web service could not be reached or did not complete the request.
    /// </summary>
    [Serializable]
    public class MwusCommunicationException : MwusExceptionBase
    {
        public MwusCommunicationException(string message)
            : base(message)
        {
        }

        public MwusCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MwusCommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
