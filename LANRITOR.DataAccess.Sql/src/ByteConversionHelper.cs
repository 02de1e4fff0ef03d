using System;

namespace LANRITOR.DataAccess.Sql
{
    // This class contains helper methods that deal with byte conversion
    public static class ByteConversionHelper
    {

        // this will convert a long value to a 8 byte array
        // It is reversed to handle little-endian systems
        public static byte[] ConvertLongToByteArray(long x)
        {
            byte[] a = BitConverter.GetBytes(x);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(a, 0, a.Length);
            }
            return a;
        }

    }
}
