/*
 * Payload for a command carrying a single Enabled flag. The only constructor requires it, so there
 * is no parameterless constructor.
 */
using LANRITOR.Communication.Commands;
using System;

namespace Midalin.MW.SCInterface.RmmAgent.SecurityAssessment
{
    [Serializable()]
    public class EnableOpenPortCommandData : CommandData
    {
        public bool Enabled { get; set; }

        public EnableOpenPortCommandData(bool bEnabled)
        {
            Enabled = bEnabled;
        }
    }
}
