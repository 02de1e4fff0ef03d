using System;
using System.Runtime.Serialization;

namespace Midalin.Mwus.Client.Exceptions
{
    /// <summary>
    /// Base of every exception the MWUS client throws.
    /// </summary>
    [Serializable]
    public abstract class MwusExceptionBase : Exception
    {
        protected MwusExceptionBase(string message)
            : base(message)
        {
        }

        protected MwusExceptionBase(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MwusExceptionBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
