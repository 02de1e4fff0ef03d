/*
 * Declares no members of its own, so it carries only what it inherits from CommandData.
 */
using System;

namespace LANRITOR.Communication.Commands
{    
    [Serializable]
    public class OMConvertedCommandData : CommandData
    {
    }
}
