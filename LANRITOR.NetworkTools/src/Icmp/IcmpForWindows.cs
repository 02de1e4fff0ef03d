/*
 * Builds outgoing ICMP echo requests and parses received IPv4 datagrams that carry ICMP. Parsing
 * assumes a 20-byte IP header, so type, code and checksum sit at offsets 20 to 23 and the rest
 * goes into Message. For outgoing packets, GetIcmpPacket fills Message with the identifier,
 * sequence number and payload. GetChecksum then sums the GetBytes image before the checksum is
 * stored.
 */
using System;
using System.Text;
using System.Net.Sockets;
using LANRITOR.Common;



namespace LANRITOR.NetworkTools.Icmp
{
    public class IcmpForWindows
    {
        public const short IdentifierForWindows = 0x100;
        public const short LegacyIdentifierForMW = 0x0001;
        public const short LegacySequenceNumberForMW = 0x0001;
        public Int16 Identifier;
        public Int16 SequenceNumber;
        public byte Type;
        public byte Code;
        public UInt16 Checksum;
        public Int32 MessageSize;
        /// <summary>
        /// Holds everything after the 4-byte ICMP header; MessageSize says how much of it is valid.
        /// </summary>
        public byte[] Message = new byte[1024];


        public IcmpForWindows()
        {
            
        }

        public IcmpForWindows(Byte[] data, int size)
        {
            Type = data[20];
            Code = data[21];
            Checksum = BitConverter.ToUInt16(data, 22);
            // Clamped to the range 0 to 1024, so neither a short datagram nor an oversize one can
            // overrun data or Message.
            MessageSize = Math.Max(0, Math.Min(Math.Min(size, data.Length) - 24, Message.Length));
            Buffer.BlockCopy(data, 24, Message, 0, MessageSize);

            // Identifier and sequence are read in host byte order, the same order GetIcmpPacket
            // writes them in.
            Identifier = BitConverter.ToInt16(Message, 0);
            SequenceNumber = BitConverter.ToInt16(Message, 2);

        }

        public Byte[] GetBytes()
        {
            // The layout is type, code and checksum, then MessageSize bytes of Message from offset
            // 4. The trailing bytes stay zero.
            Byte[] data = new Byte[MessageSize + 9];
            Buffer.BlockCopy(BitConverter.GetBytes((Int16)(Type)), 0, data, 0, 1);
            Buffer.BlockCopy(BitConverter.GetBytes((Int16)(Code)), 0, data, 1, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(Checksum), 0, data, 2, 2);
            Buffer.BlockCopy(Message, 0, data, 4, MessageSize);

            return data;
        }

        /// <summary>
        /// Computes the Internet checksum. It sums 16-bit words over MessageSize + 8 bytes, where
        /// the extra bytes are zero and add nothing. It then folds the carries back into the low 16
        /// bits twice and complements the result. Checksum must be 0 when this runs.
        /// </summary>
        public UInt16 GetChecksum()
        {
            UInt32 chcksm = 0;
            Byte[] data = GetBytes();
            int packetsize = MessageSize + 8;
            int index = 0;

            while (index < packetsize)
            {
                chcksm += Convert.ToUInt32(BitConverter.ToUInt16(data, index));
                index += 2;
            }
            chcksm = (chcksm >> 16) + (chcksm & 0xffff);
            chcksm += (chcksm >> 16);
            return (UInt16)(~chcksm);
        }


        public static byte[] GetIcmpPacket(Int16 identifier, Int16 sequenceNumber, out int packetSize)
        {
            IcmpForWindows packet = new IcmpForWindows();
            packet.Type = 0x08; 
            packet.Code = 0x00;
            packet.Checksum = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(identifier), 0, packet.Message, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(sequenceNumber), 0, packet.Message, 2, 2);
   
            byte[] icmpData = new byte[1024];

            icmpData = System.Text.Encoding.ASCII.GetBytes("test packet");

            Buffer.BlockCopy(icmpData, 0, packet.Message, 4, icmpData.Length);

            // For example, "test packet" is 11 bytes, so MessageSize is 15 and packetSize is 19
            // with the 4-byte header. GetBytes returns 24 bytes, of which senders send only
            // packetSize.
            packet.MessageSize = icmpData.Length + 4;  //Messagesize is just the length of the data, this one contains the previous 4 (identifier and sequence number, 4 more bytes)
            packetSize = packet.MessageSize + 4;

            UInt16 chcksum = packet.GetChecksum();
            packet.Checksum = chcksum;

            return packet.GetBytes();
        }

        
    }
}
