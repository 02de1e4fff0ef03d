using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// The network scan changes that NetworkScanUpdateCommandData carries; nothing reads a member.
    /// </summary>
    [Serializable]
    public class NetworkScanChangeSet
    {
    }
}
