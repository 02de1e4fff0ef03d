/*
 * Data contract carrying a single integer interval setting, with no validation.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class PrintServicesSettings
    {
        [DataMember]
        public int FastMonitorMinInterval { get; set; }
    }
}
