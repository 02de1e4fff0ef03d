/*
 * Reports one device's antivirus command state, last contact time and error as CommandData, marked
 * [Serializable] with no data-contract attributes.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Serializable()]
    [Obsolete("This class and its related enums are obsolete MW 12.0 and it is used for backward compatibility with older OMs.")]
    public class AntivirusCommandData : CommandData
    {
        public Guid DeviceGuid { get; set; }
        public AntivirusCommandStatus State { get; set; }
        public DateTime LastContact { get; set; }
        public AntivirusCommandError Error { get; set; }
    }
}
