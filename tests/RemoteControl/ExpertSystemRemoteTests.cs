using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.ExpertSystem.ManagerNS;
using LANRITOR.RemoteAccess;
using Midalin.MW.OM.MWExpertSystem.Business.Controller;
using MWRemotingDBInterface;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>The service's remoting object "ExpertSystemRemote", fed by RemoteOMLogger and AuditSessionLogger.</summary>
    public class ExpertSystemRemoteTests : IDisposable
    {
        /// <summary>Runs in its own domain, so the remoting channels and singletons go with it.</summary>
        public class Host : MarshalByRefObject, IMWLogEntryListener
        {
            private readonly List<MWLogEntry> entries = new List<MWLogEntry>();

            public void Write(MWLogEntry entry) { entries.Add(entry); }

            public string Run(string mwConfig)
            {
                Configurator.MWExpertSystemConfigPathOverride = mwConfig;
                OMLogger.Instance.Listeners.Add(this);
                MWExpertSystemTestHost.Instance.OnStart();
                try
                {
                    var error = new MWLogEntry(MWErrorCode.E10006, "agent failed");
                    error.AddParameter("Description", "disk");
                    new RemoteOMLogger().Write(error);
                    IPAddress local = IPAddress.Parse("127.0.0.1");
                    bool audited = AuditSessionLogger.Instance.Write("joe", local, "host", 5900, local,
                        "client", "VNC", DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow, "closed");
                    MWLogEntry got = entries[0];
                    return got.ErrorCode + "|" + got.Details + "|" + got.GetParameters()[0].Value + "|" + audited;
                }
                finally
                {
                    MWExpertSystemTestHost.Instance.OnStop();
                }
            }

            public string AuditBeforeAndAfterStart(string mwConfig)
            {
                Configurator.MWExpertSystemConfigPathOverride = mwConfig;
                IPAddress local = IPAddress.Parse("127.0.0.1");
                Func<bool> audit = () => AuditSessionLogger.Instance.Write("joe", local, "host", 5900, local,
                    "client", "VNC", DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow, "closed");
                bool before = audit();
                MWExpertSystemTestHost.Instance.OnStart();
                try
                {
                    return before + "|" + audit();
                }
                finally
                {
                    MWExpertSystemTestHost.Instance.OnStop();
                }
            }
        }

        private readonly AppDomain domain = AppDomain.CreateDomain("ExpertSystemRemote", null, AppDomain.CurrentDomain.SetupInformation);
        private readonly string config = Path.GetTempFileName();

        [Fact]
        public void RemoteErrorAndAuditRecordReachTheService()
        {
            var host = HostOnAFreePort();
            Assert.Equal("E10006|agent failed|disk|True", host.Run(config));
        }

        [Fact]
        public void AnAuditRecordReachesTheServiceStartedAfterAFailedWrite()
        {
            var host = HostOnAFreePort();
            Assert.Equal("False|True", host.AuditBeforeAndAfterStart(config));
        }

        /// <summary>The remoting host in its own domain, with a config that puts the service on a free port.</summary>
        private Host HostOnAFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(config, "<configuration><MW><General><add key=\"RemotingPort\" value=\"" + port + "\" /></General></MW></configuration>");
            return (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
        }

        public void Dispose()
        {
            AppDomain.Unload(domain);
            File.Delete(config);
        }
    }
}
