using System;

namespace LANRITOR.Business.Administration.Common.Commands
{
    /// <summary>
    /// A text-based command the site has already taken, sent back when it asks for more.
    /// </summary>
    [Serializable]
    public class OMCommand
    {
    }
}
