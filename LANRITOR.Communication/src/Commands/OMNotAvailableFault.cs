/*
 * Defines an empty data contract; an instance carries no data beyond its type.
 */
using System.Runtime.Serialization;


namespace LANRITOR.Communication.Commands
{
    [DataContract]
    public class OMNotAvailableFault
    {
        public OMNotAvailableFault() { }
    }
}
