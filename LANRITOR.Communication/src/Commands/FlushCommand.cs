using System;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Command that does nothing.
    /// </summary>
    [Serializable]
    public class FlushCommand : FastCommand
    {
        /// <summary>
        /// Expects no result, since hasResult is false.
        /// </summary>
        public FlushCommand(Guid omGuid) : base(omGuid, false)
        { }
    }
}
