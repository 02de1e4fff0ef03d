/*
 * Turns raw SNMP octet-string values into display text. A six-byte physical address becomes
 * dash-separated hex. An 8- or 11-byte date-and-time value becomes a month/day/year time string,
 * and the 11-byte form also gets an hour:minute offset. Both static methods return an empty string
 * for null input or an unexpected length.
 */
using System;
using System.Linq;
using NetToolWorks.Snmp;
using NetToolWorks.Snmp.Mib;
using System.IO;
using NetToolWorks.Snmp.Management;
using LANRITOR.Common.Snmp;
using System.Timers;

namespace LANRITOR.NetworkTools.Snmp
{
    public class SnmpHelper
    {
        public static string DecodePhysAddressSnmpVar(byte[] macAddressBinary)
        {
            if (macAddressBinary == null || macAddressBinary.Length != 6)
            {
                return string.Empty;
            }
            // Each byte is printed as two upper-case hex digits, so
            // {0x00,0x1A,0x2B,0x3C,0x4D,0x5E} gives 00-1A-2B-3C-4D-5E.
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}",
                                string.Format("{0:X2}", macAddressBinary[0]),
                                string.Format("{0:X2}", macAddressBinary[1]),
                                string.Format("{0:X2}", macAddressBinary[2]),
                                string.Format("{0:X2}", macAddressBinary[3]),
                                string.Format("{0:X2}", macAddressBinary[4]),
                                string.Format("{0:X2}", macAddressBinary[5]));
        }

        public static string DecodeDateAndTimeSnmpVar(byte[] dateTimeBytes)
        {
            // Only length 8 (no offset) and length 11 (with offset) are decoded, so the reads
            // below never run out of bytes.
            if (dateTimeBytes == null || (dateTimeBytes.Length != 8 && dateTimeBytes.Length != 11))
            {
                return string.Empty;
            }
            string strDateTime = null;
            if (dateTimeBytes != null)
            {
                using (BinaryReader reader = new BinaryReader(new MemoryStream(dateTimeBytes)))
                {
                    // The year arrives high byte first, and reversing it before
                    // BitConverter.ToInt16 suits a little-endian host: bytes 0x01 0x02 become
                    // 0x0102 = 258.
                    byte[] year = reader.ReadBytes(2);
                    //Reverse the byte array
                    Array.Reverse(year);
                    int Year = BitConverter.ToInt16(year, 0);
                    int Month = Convert.ToInt32(reader.ReadByte());
                    int date = Convert.ToInt32(reader.ReadByte());
                    int hours = Convert.ToInt32(reader.ReadByte());
                    int minutes = Convert.ToInt32(reader.ReadByte());
                    int seconds = Convert.ToInt32(reader.ReadByte());
                    // The eighth byte is read and discarded, so its value never appears in the
                    // output.
                    reader.ReadByte();
                    if (dateTimeBytes.Length == 11)
                    {
                        byte gmtSign = reader.ReadByte(); //(+ or -) sign
                        int GMTHour = Convert.ToInt32(reader.ReadByte());
                        int GMTmins = Convert.ToInt32(reader.ReadByte());
                        // The offset hour is negated when the sign byte is 45, and d2 keeps the
                        // minus sign, so an hour of 5 and minutes of 30 print as a trailing
                        // -05:30.
                        strDateTime = string.Format("{0:d2}/{1:d2}/{2:d4} {3:d2}:{4:d2}:{5:d2} {6:d2}:{7:d2}",
                                          Month,
                                          date,
                                          Year,
                                          hours,
                                          minutes,
                                          seconds,
                                          gmtSign == 45 ? -GMTHour : GMTHour,
                                          GMTmins);
                    }
                    else
                    {
                        strDateTime = string.Format("{0:d2}/{1:d2}/{2:d4} {3:d2}:{4:d2}:{5:d2}",
                                           Month,
                                           date,
                                           Year,
                                           hours,
                                           minutes,
                                           seconds);
                    }

                }
            }
            return strDateTime;
        }
    }
}
