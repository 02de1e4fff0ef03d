/*
 * Converts objects to bytes and back; one DeSerialize overload also takes the expected type.
 */
namespace LANRITOR.Communication.Core
{
    public interface ISerializer
    {
        byte[] Serialize(object obj);

        object DeSerialize(byte[] bytes);

        object DeSerialize(byte[] bytes, System.Type typeName);
    }
}
