using System;
using LANRITOR.Common;

namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    /// Attribute names used by antivirus alert rules.
    /// </summary>
    public class AvAlertRule
    {
        /// <summary>
        /// These strings are matched against attribute names, so changing one breaks rules that are
        /// already stored.
        /// </summary>
        public const string SuppressionDuration_AttributeName = "SuppressionDuration";
        public const string ThreatType_AttributeName          = "ThreatType";
        public const string NumberOfDayWihNoScan_AttributeName = "NumberOfDayWihNoScan";
    }    
}
