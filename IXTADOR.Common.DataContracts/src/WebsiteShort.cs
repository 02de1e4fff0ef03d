using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Only centaining information that is really required by web client
    /// </summary>
    [DataContract]
    public class WebsiteShort
    {
        /// <summary>
        /// Carries only the id and name of a website.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
