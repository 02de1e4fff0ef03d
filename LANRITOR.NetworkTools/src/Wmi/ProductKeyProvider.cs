using System.Text;
using Microsoft.Win32;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Reads the Windows product key of a host through a WMI provider: the DigitalProductId
    /// value holds it encoded in base 24 over the 15 bytes from offset 52.
    /// </summary>
    public class ProductKeyProvider
    {
        private const string CurrentVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string Digits = "BCDFGHJKMPQRTVWXY2346789";

        public ProductKey GetProductKeys(IWmiProvider provider, WmiSession session)
        {
            byte[] id = provider.GetBinaryRegistryValue(session, RegistryHive.LocalMachine, CurrentVersionKey + @"\DigitalProductId", true);
            return new ProductKey { WindowsProductKey = id == null ? null : Decode(id) };
        }

        internal static string Decode(byte[] digitalProductId)
        {
            const int offset = 52;
            if (digitalProductId.Length < offset + 15)
                return null;
            byte[] key = new byte[15];
            System.Array.Copy(digitalProductId, offset, key, 0, 15);
            // Windows 8 and later flag their keys in bit 3 of the last byte and place an 'N'.
            bool containsN = ((key[14] >> 3) & 1) == 1;
            key[14] = (byte)(key[14] & 0xF7);

            char[] chars = new char[25];
            int last = 0;
            for (int i = 24; i >= 0; i--)
            {
                int current = 0;
                for (int j = 14; j >= 0; j--)
                {
                    current = current * 256 + key[j];
                    key[j] = (byte)(current / 24);
                    current %= 24;
                }
                chars[i] = Digits[current];
                last = current;
            }
            string result = new string(chars);
            if (containsN)
                result = result.Substring(1, last) + "N" + result.Substring(last + 1);
            StringBuilder grouped = new StringBuilder();
            for (int i = 0; i < 25; i += 5)
                grouped.Append(i == 0 ? "" : "-").Append(result.Substring(i, 5));
            return grouped.ToString();
        }
    }
}
