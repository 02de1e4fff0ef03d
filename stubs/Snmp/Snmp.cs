// Stand-in for the vendor library NetToolWorks.Snmp (not served by any registry): the members that
// LANRITOR.NetworkTools.Snmp calls. SNMP v1 and v2c Get and GetNext are sent over UDP for real
// (BER-encoded, one request, one reply); SNMPv3 is in SnmpV3.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NetToolWorks.Snmp.Management;

namespace NetToolWorks.Snmp
{
    public enum SnmpPrivacyAlgorithm { None, Des, TripleDes, Aes, Aes192, Aes256 }

    public enum SnmpErrorStatus
    {
        NoError = 0, TooBig = 1, NoSuchName = 2, BadValue = 3, ReadOnly = 4, GenErr = 5
    }

    public class SnmpContextInformation
    {
        public string Name { get; set; }
    }

    public class SnmpVariable
    {
        public string ObjectIdentifier { get; set; }
        /// <summary>int, long, uint, ulong, string (OIDs and IP addresses), byte[] (OCTET STRING), or null.</summary>
        public object Value { get; set; }
    }

    public class SnmpVariableCollection : IEnumerable<SnmpVariable>
    {
        private readonly List<SnmpVariable> items = new List<SnmpVariable>();
        public int Count { get { return items.Count; } }
        public SnmpVariable this[int index] { get { return items[index]; } }
        public void Add(SnmpVariable variable) { items.Add(variable); }
        public IEnumerator<SnmpVariable> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class SnmpPdu
    {
        public int RequestId { get; set; }
        public SnmpErrorStatus ErrorStatus { get; set; }
        public int ErrorIndex { get; set; }
        public SnmpVariableCollection Variables { get; set; }
    }

    public class SnmpMessage
    {
        public SnmpPdu PDU { get; set; }
    }
}

namespace NetToolWorks.Snmp.Mib
{
    public class MibNode
    {
        public string Name { get; set; }
        public List<MibNode> Children { get; } = new List<MibNode>();
    }
}

namespace NetToolWorks.Snmp.Management
{
    /// <summary>
    /// SnmpMessage is the agent's error reply, or null when no reply came.
    /// </summary>
    public class SnmpManagementException : Exception
    {
        public SnmpMessage SnmpMessage { get; private set; }

        public SnmpManagementException(string message, SnmpMessage snmpMessage, Exception inner = null)
            : base(message, inner)
        {
            SnmpMessage = snmpMessage;
        }
    }

    public interface IManager : IDisposable
    {
        SnmpVariableCollection Get(string ipAddress, int port, string oid, int timeout);
        SnmpVariableCollection Get(string ipAddress, int port, string[] oids, int timeout);
        SnmpVariableCollection GetNext(string ipAddress, int port, string oid, int timeout);
        SnmpVariableCollection GetNext(string ipAddress, int port, string[] oids, int timeout);
    }

    public class ManagerFactory
    {
        public IManager GetVersion1Manager(string community) { return new CommunityManager(0, community); }
        public IManager GetVersion2CManager(string community) { return new CommunityManager(1, community); }

        public IManager GetVersion3Manager(string userName) { return new UserManager(userName, null, null, null, SnmpPrivacyAlgorithm.None, null); }
        public IManager GetVersion3Manager(string userName, string authPassword, LANRITOR.Common.Snmp.SnmpAuthenticationAlgorithm authAlgorithm) { return new UserManager(userName, authPassword, authAlgorithm, null, SnmpPrivacyAlgorithm.None, null); }
        public IManager GetVersion3Manager(string userName, string authPassword, LANRITOR.Common.Snmp.SnmpAuthenticationAlgorithm authAlgorithm, SnmpContextInformation context) { return new UserManager(userName, authPassword, authAlgorithm, null, SnmpPrivacyAlgorithm.None, context); }
        public IManager GetVersion3Manager(string userName, string authPassword, LANRITOR.Common.Snmp.SnmpAuthenticationAlgorithm authAlgorithm, string privacyPassword, SnmpPrivacyAlgorithm privacyAlgorithm) { return new UserManager(userName, authPassword, authAlgorithm, privacyPassword, privacyAlgorithm, null); }
        public IManager GetVersion3Manager(string userName, string authPassword, LANRITOR.Common.Snmp.SnmpAuthenticationAlgorithm authAlgorithm, string privacyPassword, SnmpPrivacyAlgorithm privacyAlgorithm, SnmpContextInformation context) { return new UserManager(userName, authPassword, authAlgorithm, privacyPassword, privacyAlgorithm, context); }
    }

    /// <summary>SNMP v1 (version 0) and v2c (version 1) manager: community-string messages over UDP.</summary>
    internal class CommunityManager : IManager
    {
        internal const byte GetRequest = 0xA0, GetNextRequest = 0xA1, Response = 0xA2;
        internal static int nextRequestId = new Random().Next(1, 0x7FFF);
        private readonly int version;
        private readonly string community;

        public CommunityManager(int version, string community)
        {
            this.version = version;
            this.community = community ?? string.Empty;
        }

        public SnmpVariableCollection Get(string ipAddress, int port, string oid, int timeout) { return Send(GetRequest, ipAddress, port, new[] { oid }, timeout); }
        public SnmpVariableCollection Get(string ipAddress, int port, string[] oids, int timeout) { return Send(GetRequest, ipAddress, port, oids, timeout); }
        public SnmpVariableCollection GetNext(string ipAddress, int port, string oid, int timeout) { return Send(GetNextRequest, ipAddress, port, new[] { oid }, timeout); }
        public SnmpVariableCollection GetNext(string ipAddress, int port, string[] oids, int timeout) { return Send(GetNextRequest, ipAddress, port, oids, timeout); }
        public void Dispose() { }

        private SnmpVariableCollection Send(byte pduType, string ipAddress, int port, string[] oids, int timeout)
        {
            int requestId = System.Threading.Interlocked.Increment(ref nextRequestId);
            byte[] message = Tlv(0x30, Tlv(0x02, EncodeInt(version)).Concat(Tlv(0x04, Encoding.ASCII.GetBytes(community))).Concat(Pdu(pduType, requestId, oids)).ToArray());

            SnmpPdu response = Exchange(message, ipAddress, port, timeout, reply =>
            {
                SnmpPdu pdu = ParseResponse(reply);
                return pdu != null && pdu.RequestId == requestId ? pdu : null;
            });
            if (response.ErrorStatus != SnmpErrorStatus.NoError)
                throw new SnmpManagementException(string.Format("SNMP error {0} at index {1}", response.ErrorStatus, response.ErrorIndex), new SnmpMessage { PDU = response });
            return response.Variables;
        }

        internal static byte[] Pdu(byte pduType, int requestId, string[] oids)
        {
            byte[] varBinds = Tlv(0x30, oids.SelectMany(o => Tlv(0x30, Tlv(0x06, EncodeOid(o)).Concat(new byte[] { 0x05, 0x00 }).ToArray())).ToArray());
            return Tlv(pduType, Tlv(0x02, EncodeInt(requestId)).Concat(Tlv(0x02, EncodeInt(0))).Concat(Tlv(0x02, EncodeInt(0))).Concat(varBinds).ToArray());
        }

        /// <summary>Sends the message and returns the first reply that parse accepts (not null).</summary>
        internal static T Exchange<T>(byte[] message, string ipAddress, int port, int timeout, Func<byte[], T> parse) where T : class
        {
            using (UdpClient client = new UdpClient(IPAddress.Parse(ipAddress).AddressFamily))
            {
                client.Client.ReceiveTimeout = timeout;
                IPEndPoint agent = new IPEndPoint(IPAddress.Parse(ipAddress), port);
                client.Send(message, message.Length, agent);
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout);
                while (true)
                {
                    byte[] reply;
                    try
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        reply = client.Receive(ref from);
                    }
                    catch (SocketException ex)
                    {
                        throw new SnmpManagementException(string.Format("No SNMP response from {0}:{1}", ipAddress, port), null, ex);
                    }
                    T response = parse(reply);
                    if (response == null)
                    {
                        if (DateTime.UtcNow > deadline)
                            throw new SnmpManagementException(string.Format("No SNMP response from {0}:{1}", ipAddress, port), null);
                        continue;
                    }
                    return response;
                }
            }
        }

        private static SnmpPdu ParseResponse(byte[] data)
        {
            try
            {
                BerReader message = new BerReader(data).Enter(0x30);
                message.Read(0x02); // version
                message.Read(0x04); // community
                return ParsePdu(message.Enter(Response));
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        internal static SnmpPdu ParsePdu(BerReader pdu)
        {
            SnmpPdu result = new SnmpPdu();
            result.RequestId = (int)DecodeInt(pdu.Read(0x02));
            result.ErrorStatus = (SnmpErrorStatus)DecodeInt(pdu.Read(0x02));
            result.ErrorIndex = (int)DecodeInt(pdu.Read(0x02));
            result.Variables = new SnmpVariableCollection();
            BerReader list = pdu.Enter(0x30);
            while (!list.AtEnd)
            {
                BerReader varBind = list.Enter(0x30);
                string oid = DecodeOid(varBind.Read(0x06));
                byte tag;
                byte[] value = varBind.Read(out tag);
                result.Variables.Add(new SnmpVariable { ObjectIdentifier = oid, Value = DecodeValue(tag, value) });
            }
            return result;
        }

        private static object DecodeValue(byte tag, byte[] value)
        {
            switch (tag)
            {
                case 0x02: return (int)DecodeInt(value);
                case 0x04: return value;
                case 0x06: return DecodeOid(value);
                case 0x40: return new IPAddress(value).ToString();
                case 0x41: case 0x42: case 0x43: return (uint)DecodeInt(value);
                case 0x46: return (ulong)DecodeInt(value);
                default: return null; // NULL, noSuchObject, noSuchInstance, endOfMibView
            }
        }

        internal static byte[] Tlv(byte tag, byte[] content)
        {
            List<byte> result = new List<byte> { tag };
            if (content.Length < 0x80)
                result.Add((byte)content.Length);
            else
            {
                byte[] length = Enumerable.Reverse(BitConverter.GetBytes(content.Length)).SkipWhile(b => b == 0).ToArray();
                result.Add((byte)(0x80 | length.Length));
                result.AddRange(length);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        internal static byte[] EncodeInt(int value)
        {
            List<byte> bytes = Enumerable.Reverse(BitConverter.GetBytes(value)).ToList();
            while (bytes.Count > 1 && ((bytes[0] == 0 && bytes[1] < 0x80) || (bytes[0] == 0xFF && bytes[1] >= 0x80)))
                bytes.RemoveAt(0);
            return bytes.ToArray();
        }

        internal static long DecodeInt(byte[] value)
        {
            long result = value.Length > 0 && value[0] >= 0x80 ? -1 : 0;
            foreach (byte b in value)
                result = (result << 8) | b;
            return result;
        }

        internal static byte[] EncodeOid(string oid)
        {
            uint[] parts = oid.Trim('.').Split('.').Select(uint.Parse).ToArray();
            List<byte> result = new List<byte> { (byte)(parts[0] * 40 + (parts.Length > 1 ? parts[1] : 0)) };
            foreach (uint part in parts.Skip(2))
            {
                List<byte> sub = new List<byte> { (byte)(part & 0x7F) };
                for (uint rest = part >> 7; rest != 0; rest >>= 7)
                    sub.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                result.AddRange(sub);
            }
            return result.ToArray();
        }

        internal static string DecodeOid(byte[] value)
        {
            if (value.Length == 0)
                return string.Empty;
            List<ulong> parts = new List<ulong> { (ulong)Math.Min(value[0] / 40, 2), (ulong)(value[0] - Math.Min(value[0] / 40, 2) * 40) };
            ulong current = 0;
            for (int i = 1; i < value.Length; i++)
            {
                current = (current << 7) | (ulong)(value[i] & 0x7F);
                if ((value[i] & 0x80) == 0)
                {
                    parts.Add(current);
                    current = 0;
                }
            }
            return string.Join(".", parts);
        }

        internal class BerReader
        {
            private readonly byte[] data;
            private int position;
            private readonly int end;

            public BerReader(byte[] data) : this(data, 0, data.Length) { }
            private BerReader(byte[] data, int start, int end) { this.data = data; position = start; this.end = end; }

            public byte Tag { get { return data[position]; } }

            public bool AtEnd { get { return position >= end; } }

            public BerReader Enter(byte expectedTag)
            {
                int start, length;
                Header(expectedTag, out start, out length);
                position = start + length;
                return new BerReader(data, start, start + length);
            }

            public byte[] Read(byte expectedTag)
            {
                int start, length;
                Header(expectedTag, out start, out length);
                position = start + length;
                byte[] result = new byte[length];
                Array.Copy(data, start, result, 0, length);
                return result;
            }

            public byte[] Read(out byte tag)
            {
                if (AtEnd) throw new InvalidDataException();
                tag = data[position];
                return Read(tag);
            }

            private void Header(byte expectedTag, out int start, out int length)
            {
                if (position + 2 > end || data[position] != expectedTag)
                    throw new InvalidDataException("Unexpected BER tag");
                int i = position + 1;
                length = data[i++];
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7F;
                    length = 0;
                    while (count-- > 0) length = (length << 8) | data[i++];
                }
                start = i;
                if (start + length > end)
                    throw new InvalidDataException("BER length past the end");
            }
        }
    }
}
