/*
 * Serializable command payload that adds a network scan change set to the members inherited from
 * CommandData.
 */
using System;
using LANRITOR.Common;

namespace LANRITOR.Communication.Commands
{
    [Serializable()]
    public class NetworkScanUpdateCommandData : CommandData
    {
        public NetworkScanUpdateCommandData()
            : base()
        {
        }

        public NetworkScanChangeSet NetworkScanChangeSet { get; set; }
    }
}
