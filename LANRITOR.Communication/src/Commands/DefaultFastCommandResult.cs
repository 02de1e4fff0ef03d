/*
 * Defines a general-purpose result for a fast command. It copies the command's identifiers and can
 * also carry an exception.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class DefaultFastCommandResult : FastCommandResult
    {
        public Exception Exception { get; set; }

        /// <summary>
        /// Copies CommandGuid, OMGuid and OriginatorAddress from the given command through the base
        /// constructor.
        /// </summary>
        public DefaultFastCommandResult(FastCommand fastCommand) : base(fastCommand)
        {
        }

        public DefaultFastCommandResult()
        {
        }
    }
}
