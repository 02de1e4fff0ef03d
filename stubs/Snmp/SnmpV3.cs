// Stand-in for the vendor library NetToolWorks.Snmp, SNMPv3 part: the v3 managers that
// LANRITOR.NetworkTools.Snmp's SnmpManagerFactory creates. Written from RFC 3412 (message format),
// RFC 3414 (user-based security: engine discovery, time window, HMAC-MD5-96 / HMAC-SHA-96, CBC-DES)
// and RFC 3826 (CFB128-AES-128). Triple-DES and AES-192/256 privacy are not standardised by RFCs and
// are not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LANRITOR.Common.Snmp;

namespace NetToolWorks.Snmp.Management
{
    /// <summary>SNMPv3 user-based security manager; the agent's engine ID, boots and time are discovered per agent.</summary>
    internal class UserManager : IManager
    {
        private const byte Report = 0xA8;
        private const string NotInTimeWindows = "1.3.6.1.6.3.15.1.1.2.0";
        private static long nextSalt = new Random().Next();
        private readonly string userName, contextName;
        private readonly SnmpAuthenticationAlgorithm? auth;
        private readonly NetToolWorks.Snmp.SnmpPrivacyAlgorithm privacy;
        private readonly byte[] authKey, privKey;
        private readonly Dictionary<string, Engine> engines = new Dictionary<string, Engine>();

        private class Engine
        {
            public byte[] Id = new byte[0], AuthKey, PrivKey;
            public int Boots, Time;
            public DateTime At = DateTime.UtcNow;
            public int Now { get { return Time + (int)(DateTime.UtcNow - At).TotalSeconds; } }
        }

        private class Reply
        {
            public byte[] EngineId;
            public int Boots, Time;
            public byte PduType;
            public SnmpPdu Pdu;
        }

        public UserManager(string userName, string authPassword, SnmpAuthenticationAlgorithm? authAlgorithm, string privacyPassword, NetToolWorks.Snmp.SnmpPrivacyAlgorithm privacyAlgorithm, NetToolWorks.Snmp.SnmpContextInformation context)
        {
            if (privacyAlgorithm != NetToolWorks.Snmp.SnmpPrivacyAlgorithm.None && privacyAlgorithm != NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Des && privacyAlgorithm != NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Aes)
                throw new NotSupportedException("SNMPv3 privacy " + privacyAlgorithm + " is not in the NetToolWorks.Snmp stand-in (DES and AES-128 are)");
            this.userName = userName ?? string.Empty;
            contextName = context == null ? string.Empty : context.Name ?? string.Empty;
            auth = authAlgorithm;
            privacy = privacyAlgorithm;
            if (auth != null)
            {
                authKey = PasswordToKey(authPassword);
                if (privacy != NetToolWorks.Snmp.SnmpPrivacyAlgorithm.None)
                    privKey = PasswordToKey(privacyPassword);
            }
        }

        public SnmpVariableCollection Get(string ipAddress, int port, string oid, int timeout) { return Send(CommunityManager.GetRequest, ipAddress, port, new[] { oid }, timeout); }
        public SnmpVariableCollection Get(string ipAddress, int port, string[] oids, int timeout) { return Send(CommunityManager.GetRequest, ipAddress, port, oids, timeout); }
        public SnmpVariableCollection GetNext(string ipAddress, int port, string oid, int timeout) { return Send(CommunityManager.GetNextRequest, ipAddress, port, new[] { oid }, timeout); }
        public SnmpVariableCollection GetNext(string ipAddress, int port, string[] oids, int timeout) { return Send(CommunityManager.GetNextRequest, ipAddress, port, oids, timeout); }
        public void Dispose() { }

        private HashAlgorithm NewHash() { return auth == SnmpAuthenticationAlgorithm.SHA ? (HashAlgorithm)SHA1.Create() : MD5.Create(); }

        /// <summary>RFC 3414 A.2: the password repeated over one megabyte, hashed.</summary>
        private byte[] PasswordToKey(string password)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(password ?? string.Empty), buffer = new byte[1048576];
            for (int i = 0; i < buffer.Length && bytes.Length > 0; i++)
                buffer[i] = bytes[i % bytes.Length];
            using (HashAlgorithm hash = NewHash()) return hash.ComputeHash(buffer);
        }

        /// <summary>RFC 3414 2.6: the key localized to the agent's engine: H(Ku | engineID | Ku).</summary>
        private byte[] Localize(byte[] key, byte[] engineId)
        {
            if (key == null) return null;
            using (HashAlgorithm hash = NewHash()) return hash.ComputeHash(key.Concat(engineId).Concat(key).ToArray());
        }

        private Engine Discover(string ipAddress, int port, int timeout)
        {
            string agent = ipAddress + ":" + port;
            lock (engines)
            {
                Engine engine;
                if (engines.TryGetValue(agent, out engine)) return engine;
                Engine unknown = new Engine();
                int messageId = Interlocked.Increment(ref CommunityManager.nextRequestId);
                byte[] scoped = CommunityManager.Tlv(0x30, Scoped(unknown, CommunityManager.Pdu(CommunityManager.GetRequest, messageId, new string[0])));
                Reply reply = CommunityManager.Exchange(Message(messageId, 4, string.Empty, unknown, 0, null, new byte[0], scoped), ipAddress, port, timeout, data => Parse(data, messageId, null));
                engine = new Engine { Id = reply.EngineId, Boots = reply.Boots, Time = reply.Time };
                engine.AuthKey = Localize(authKey, engine.Id);
                engine.PrivKey = Localize(privKey, engine.Id);
                engines[agent] = engine;
                return engine;
            }
        }

        private SnmpVariableCollection Send(byte pduType, string ipAddress, int port, string[] oids, int timeout)
        {
            Engine engine = Discover(ipAddress, port, timeout);
            for (int attempt = 0; ; attempt++)
            {
                int messageId = Interlocked.Increment(ref CommunityManager.nextRequestId);
                int time = engine.Now;
                byte[] data = CommunityManager.Tlv(0x30, Scoped(engine, CommunityManager.Pdu(pduType, messageId, oids)));
                byte[] salt = new byte[0];
                if (engine.PrivKey != null)
                {
                    long next = Interlocked.Increment(ref nextSalt);
                    salt = privacy == NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Des ? BigEndian(engine.Boots).Concat(BigEndian((int)next)).ToArray() : Enumerable.Reverse(BitConverter.GetBytes(next)).ToArray();
                    data = CommunityManager.Tlv(0x04, Crypt(true, data, engine, engine.Boots, time, salt));
                }
                byte flags = (byte)(4 | (engine.AuthKey != null ? 1 : 0) | (engine.PrivKey != null ? 2 : 0));
                Reply reply = CommunityManager.Exchange(Message(messageId, flags, userName, engine, time, engine.AuthKey, salt, data), ipAddress, port, timeout, d => Parse(d, messageId, engine));
                if (reply.PduType == Report)
                {
                    string report = reply.Pdu.Variables.Count > 0 ? reply.Pdu.Variables[0].ObjectIdentifier : string.Empty;
                    if (report == NotInTimeWindows && attempt == 0)
                    {
                        engine.Boots = reply.Boots;
                        engine.Time = reply.Time;
                        engine.At = DateTime.UtcNow;
                        continue;
                    }
                    throw new SnmpManagementException(string.Format("SNMPv3 report {0} from {1}:{2}", report, ipAddress, port), new SnmpMessage { PDU = reply.Pdu });
                }
                if (reply.Pdu.ErrorStatus != SnmpErrorStatus.NoError)
                    throw new SnmpManagementException(string.Format("SNMP error {0} at index {1}", reply.Pdu.ErrorStatus, reply.Pdu.ErrorIndex), new SnmpMessage { PDU = reply.Pdu });
                return reply.Pdu.Variables;
            }
        }

        private byte[] Scoped(Engine engine, byte[] pdu)
        {
            return CommunityManager.Tlv(0x04, engine.Id).Concat(CommunityManager.Tlv(0x04, Encoding.UTF8.GetBytes(contextName))).Concat(pdu).ToArray();
        }

        /// <summary>RFC 3412 6: version 3, header data, the USM security parameters, the scoped PDU; signed with HMAC-96 when authenticated.</summary>
        private byte[] Message(int messageId, byte flags, string user, Engine engine, int time, byte[] key, byte[] salt, byte[] data)
        {
            Func<byte[], byte[]> build = authParameters => CommunityManager.Tlv(0x30, CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(3))
                .Concat(CommunityManager.Tlv(0x30, CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(messageId)).Concat(CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(65507)))
                    .Concat(CommunityManager.Tlv(0x04, new[] { flags })).Concat(CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(3))).ToArray()))
                .Concat(CommunityManager.Tlv(0x04, CommunityManager.Tlv(0x30, CommunityManager.Tlv(0x04, engine.Id).Concat(CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(engine.Boots)))
                    .Concat(CommunityManager.Tlv(0x02, CommunityManager.EncodeInt(time))).Concat(CommunityManager.Tlv(0x04, Encoding.UTF8.GetBytes(user)))
                    .Concat(CommunityManager.Tlv(0x04, authParameters)).Concat(CommunityManager.Tlv(0x04, salt)).ToArray())))
                .Concat(data).ToArray());
            if (key == null)
                return build(new byte[0]);
            using (HMAC hmac = auth == SnmpAuthenticationAlgorithm.SHA ? (HMAC)new HMACSHA1(key) : new HMACMD5(key))
                return build(hmac.ComputeHash(build(new byte[12])).Take(12).ToArray());
        }

        private Reply Parse(byte[] data, int messageId, Engine engine)
        {
            try
            {
                var message = new CommunityManager.BerReader(data).Enter(0x30);
                if (CommunityManager.DecodeInt(message.Read(0x02)) != 3 || CommunityManager.DecodeInt(message.Enter(0x30).Read(0x02)) != messageId)
                    return null;
                var usm = new CommunityManager.BerReader(message.Read(0x04)).Enter(0x30);
                Reply reply = new Reply { EngineId = usm.Read(0x04), Boots = (int)CommunityManager.DecodeInt(usm.Read(0x02)), Time = (int)CommunityManager.DecodeInt(usm.Read(0x02)) };
                usm.Read(0x04); // user name
                usm.Read(0x04); // authentication parameters
                byte[] salt = usm.Read(0x04);
                var scoped = message.Tag == 0x04 && engine != null && engine.PrivKey != null
                    ? new CommunityManager.BerReader(Crypt(false, message.Read(0x04), engine, reply.Boots, reply.Time, salt)).Enter(0x30)
                    : message.Enter(0x30);
                scoped.Read(0x04); // context engine ID
                scoped.Read(0x04); // context name
                reply.PduType = scoped.Tag;
                reply.Pdu = CommunityManager.ParsePdu(scoped.Enter(reply.PduType));
                return reply;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        /// <summary>RFC 3414 8.1.1 CBC-DES (key and pre-IV from the localized key, IV = pre-IV xor salt) or RFC 3826 CFB128-AES-128 (IV = boots | time | salt).</summary>
        private byte[] Crypt(bool encrypt, byte[] input, Engine engine, int boots, int time, byte[] salt)
        {
            if (privacy == NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Des)
            {
                using (DES des = DES.Create())
                {
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.None;
                    des.Key = engine.PrivKey.Take(8).ToArray();
                    des.IV = engine.PrivKey.Skip(8).Take(8).Select((b, i) => (byte)(b ^ salt[i])).ToArray();
                    byte[] padded = input.Concat(new byte[(8 - input.Length % 8) % 8]).ToArray();
                    using (ICryptoTransform transform = encrypt ? des.CreateEncryptor() : des.CreateDecryptor())
                        return transform.TransformFinalBlock(padded, 0, padded.Length);
                }
            }
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = engine.PrivKey.Take(16).ToArray();
                byte[] output = new byte[input.Length], feedback = BigEndian(boots).Concat(BigEndian(time)).Concat(salt).ToArray(), stream = new byte[16];
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    for (int i = 0; i < input.Length; i += 16)
                    {
                        encryptor.TransformBlock(feedback, 0, 16, stream, 0);
                        int count = Math.Min(16, input.Length - i);
                        for (int j = 0; j < count; j++)
                            output[i + j] = (byte)(input[i + j] ^ stream[j]);
                        if (count == 16)
                            feedback = (encrypt ? output : input).Skip(i).Take(16).ToArray();
                    }
                }
                return output;
            }
        }

        private static byte[] BigEndian(int value) { return Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray(); }
    }
}
