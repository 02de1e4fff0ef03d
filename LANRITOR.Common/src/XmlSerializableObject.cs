using System.Runtime.Serialization;

namespace LANRITOR.Common
{
    /// <summary>
    /// Base of the data contracts that are passed on as XML.
    /// </summary>
    [DataContract]
    public abstract class XmlSerializableObject<T> where T : XmlSerializableObject<T>
    {
    }
}
