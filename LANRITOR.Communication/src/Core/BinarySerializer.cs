using System;
using LANRITOR.Common.CompressionLibrary;

namespace LANRITOR.Communication.Core
{
    /// <summary>
    /// Serializes submissions and package data with the binary formatter of CompressionHelper, so
    /// both ends read the other's objects by their own types.
    /// </summary>
    public class BinarySerializer : ISerializer
    {
        public byte[] Serialize(object obj)
        {
            return CompressionHelper.Serialize(obj);
        }

        public object DeSerialize(byte[] bytes)
        {
            return CompressionHelper.Deserialize(bytes);
        }

        public object DeSerialize(byte[] bytes, Type typeName)
        {
            return CompressionHelper.Deserialize(bytes);
        }
    }
}
