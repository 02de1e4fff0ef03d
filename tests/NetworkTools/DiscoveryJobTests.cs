using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITOR.NetworkTools.MW;
using Xunit;

namespace LANRITOR.Tests.NetworkTools
{
    public class DiscoveryJobTests
    {
        [Fact]
        public void OwnDiscovery_ServerAsksAgentOnUdp6996_AndGetsItsGuid()
        {
            MwDiscoveryServer server = MwDiscoveryServer.Instance;
            Guid deviceGuid = Guid.NewGuid();
            bool established = false;
            Thread agent = new Thread(() => established = MwDiscoveryClient.Instance.EstablishConnection(
                new DeviceIdentityPacket { DeviceGuid = deviceGuid, IPAddresses = new List<string> { "127.0.0.1" } }, "127.0.0.1"));
            agent.Start();

            Guid? answered = null;
            for (int i = 0; i < 40 && answered == null; i++)
            {
                Thread.Sleep(100);
                answered = server.GetDeviceGuid("127.0.0.1");
            }
            agent.Join();

            Assert.Equal(deviceGuid, answered);
            Assert.True(established);
            Assert.Null(server.GetDeviceGuid("127.0.0.2"));
        }

        [Fact]
        public void IpRange_AcrossTheMiddleOfTheAddressSpace_ListsEveryAddress()
        {
            Assert.Equal(new[] { "127.255.255.254", "127.255.255.255", "128.0.0.0", "128.0.0.1" },
                LANRITOR.NetworkTools.Icmp.NetworkTools.GetIPAddressListFromRange("127.255.255.254", "128.0.0.1").Cast<string>());
        }
    }
}

