using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LANRITOR.Common.Snmp;
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.Dns;
using LANRITOR.NetworkTools.Icmp;
using LANRITOR.NetworkTools.Snmp;
using LANRITOR.NetworkTools.WakeOnLan;
using NetToolWorks.Snmp;
using NetToolWorks.Snmp.Management;
using Xunit;

namespace LANRITOR.Tests.NetworkTools
{
    /// <summary>
    /// 015's provider jobs against peers on this machine. SNMP needs snmpd on 127.0.0.1:161 with
    /// tests/NetworkTools/snmpd.conf and its v3 users (.ci/run starts it).
    /// </summary>
    public class ProviderJobTests
    {
        static ProviderJobTests()
        {
            ProtocolProviderFactoryRepository.CurrentRepository.AddFactory(typeof(IDnsProvider), new DefaultDnsProtocolProviderFactory());
        }

        [Fact]
        public void Dns_ReverseLookupThroughRepository_NamesLoopback()
        {
            IDnsProvider dns = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IDnsProvider>();

            Assert.Equal("localhost", dns.GetHostByAddress("127.0.0.1").HostName);
        }

        [Fact]
        public void Ping_ResolvesThroughDnsProvider_AndReportsLoopbackUp()
        {
            Assert.Equal("up", new MwPing().PingHost("localhost", 3000));
        }

        [Fact]
        public void WakeOnLan_SendsMagicPacketTwice()
        {
            byte[] mac = { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
            WakeOnLanProvider.BroadcastAddress = IPAddress.Loopback;
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 13)))
            {
                listener.Client.ReceiveTimeout = 3000;
                new WakeOnLanProviderFactory().CreateProvider().WakeOnLan(mac, new List<string> { "127.0.0.1" });

                for (int i = 0; i < 2; i++)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] packet = listener.Receive(ref from);
                    Assert.Equal(102, packet.Length);
                    Assert.All(packet.Take(6), b => Assert.Equal(0xFF, b));
                    Assert.Equal(Enumerable.Repeat(mac, 16).SelectMany(m => m), packet.Skip(6));
                }
            }
        }

        static SnmpManager Snmp(string version)
        {
            return SnmpManagerFactory.Instance().CreateSNMPManager(version == "1" ? MwSnmpVersion.SnmpVersion1 : MwSnmpVersion.SnmpVersion2c,
                new SNMPAuthenticationOptions12c { Community = "public" });
        }

        [Fact]
        public void Snmp_GetAndWalk_ReadSystemGroupFromSnmpd()
        {
            using (SnmpManager manager = Snmp("2c"))
            {
                SnmpVariableCollection location = manager.Get("127.0.0.1", "1.3.6.1.2.1.1.6.0");
                Assert.Equal("test-rack", Encoding.ASCII.GetString((byte[])location[0].Value));

                SnmpVariableCollection system = manager.GetTableOIDs("127.0.0.1", new[] { "1.3.6.1.2.1.1" })["1.3.6.1.2.1.1"];
                Assert.True(system.Count > 6);
                Assert.All(system, v => Assert.StartsWith("1.3.6.1.2.1.1.", v.ObjectIdentifier));
                Assert.Contains(system, v => v.ObjectIdentifier == "1.3.6.1.2.1.1.6.0");
                Assert.Equal(system.Count, system.Select(v => v.ObjectIdentifier).Distinct().Count());
            }
        }

        [Theory]
        [InlineData("lanritorsha", SnmpAuthenticationAlgorithm.SHA, LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.AES128)]
        [InlineData("lanritormd5", SnmpAuthenticationAlgorithm.MD5, LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.DES)]
        public void SnmpV3_GetAndWalk_WithAuthenticationAndPrivacy(string user, SnmpAuthenticationAlgorithm auth, LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm privacy)
        {
            using (SnmpManager manager = SnmpManagerFactory.Instance().CreateSNMPManager(MwSnmpVersion.SnmpVersion3, new SNMPAuthenticationOptions3 { Username = user,
                Authentication = true, AuthenticationPassword = "Lanr1tor-auth", AuthenticationAlgorithm = auth, Privacy = true, PrivacyPassword = "Lanr1tor-priv", PrivacyAlgorithm = privacy }))
            {
                Assert.Equal("test-rack", Encoding.ASCII.GetString((byte[])manager.Get("127.0.0.1", "1.3.6.1.2.1.1.6.0")[0].Value));
                Assert.Contains(manager.GetTableOIDs("127.0.0.1", new[] { "1.3.6.1.2.1.1" })["1.3.6.1.2.1.1"], v => v.ObjectIdentifier == "1.3.6.1.2.1.1.6.0");
            }
        }

        [Fact]
        public void Snmp_WalkOfInterfacesGroup_StopsBeforeHostResourcesGroup()
        {
            using (SnmpManager manager = Snmp("2c"))
            {
                Assert.False(manager.GetTableOIDs("127.0.0.1", new[] { "1.3.6.1.2.1.2" }).ContainsKey("1.3.6.1.2.1.2"));
            }
        }

        [Fact]
        public void Snmp_WalkPastTheView_V1NoSuchName_BecomesNoSuchSnmpObject()
        {
            using (SnmpManager manager = Snmp("1"))
            {
                NoSuchSnmpObjectException ex = Assert.Throws<NoSuchSnmpObjectException>(() => manager.GetTableOIDs("127.0.0.1", new[] { "1.3.6.1.2.1.25.1.99" }));
                Assert.Equal("1.3.6.1.2.1.25.1.99", ex.Oid);
            }
        }
    }
}
