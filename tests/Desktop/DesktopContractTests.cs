using System;
using System.ServiceModel;
using LANRITOR.OM.Desktop;
using Client = LANRITOR.OM.DesktopReporter.OMDesktopService;
using Xunit;

namespace LANRITOR.Tests.Desktop
{
    /// <summary>041's generated client against 027's service contract over net.tcp on loopback.</summary>
    public class DesktopContractTests : IDisposable
    {
        // Mono's WCF client leaves an ambient transaction on the calling thread.
        public void Dispose() { System.Transactions.Transaction.Current = null; }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        class Desktop : IOMDesktopService
        {
            public string Address;
            public OMLSTATUS Status;
            public AllowDenyResult GetUserConsent(UserConsentCredentials ucc) { Address = ucc.Address; return AllowDenyResult.Timeout; }
            public bool IsOnline() { return true; }
            public void OmStatus(OMLSTATUS status) { Status = status; }
            public WUANotifierResult_SelectedPatches RequestPermission(WUANotificationInfo info)
            {
                return new WUANotifierResult_SelectedPatches { wuaNotifierResult = info.infoType == WUAInfoType.Install ? WUANotifierResult.Postpone : WUANotifierResult.Ok };
            }
            public void SubmitProgress(WUAProgressInfo info) { }
            public WUANotifierResult NotifyRebootRequired() { return WUANotifierResult.Postpone; }
            public WUANotifierResult NotifyRebootRequiredWithInfo(RebootInfo info) { return WUANotifierResult.Ok; }
            public void CancelPatchNotifications() { Status = OMLSTATUS.OML_UNKNOWN; }
        }

        [Fact]
        public void ClientCallsEveryOperation_AndReadsTheAnswers()
        {
            var desktop = new Desktop();
            string address = "net.tcp://127.0.0.1:46117/OMDesktopService";
            var host = new ServiceHost(desktop);
            host.AddServiceEndpoint(typeof(IOMDesktopService), new NetTcpBinding(), address);
            host.Open();
            try
            {
                var client = new Client.OMDesktopServiceClient(new NetTcpBinding(), new EndpointAddress(address));
                Assert.True(client.IsOnline());
                Assert.Equal(Client.AllowDenyResult.Timeout, client.GetUserConsent(new Client.UserConsentCredentials { Address = "10.0.0.9" }));
                Assert.Equal("10.0.0.9", desktop.Address);
                Assert.Equal(Client.WUANotifierResult.Postpone,
                    client.RequestPermission(new Client.WUANotificationInfo { infoType = Client.WUAInfoType.Install }).wuaNotifierResult);
                Assert.Equal(Client.WUANotifierResult.Postpone, client.NotifyRebootRequired());
                Assert.Equal(Client.WUANotifierResult.Ok, client.NotifyRebootRequiredWithInfo(new Client.RebootInfo()));
                client.OmStatus(Client.OMLSTATUS.OML_SC_CONNECTED);
                client.CancelPatchNotifications();
                Assert.Equal(OMLSTATUS.OML_UNKNOWN, desktop.Status);
                client.Abort();
            }
            finally
            {
                host.Abort();
            }
        }

        /// <summary>
        /// WCF answers calls on pooled threads, so a second consent request can come on a thread the first one named:
        /// it is answered too (here NOTSUPPORTED, as no desktop form runs in this process).
        /// </summary>
        [Fact]
        public void ConsentIsAnsweredAgainOnTheSameThread()
        {
            var service = new OMDesktopService();
            AllowDenyResult second = AllowDenyResult.Yes;
            Exception fault = null;
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    service.GetUserConsent(new UserConsentCredentials());
                    second = service.GetUserConsent(new UserConsentCredentials());
                }
                catch (Exception e) { fault = e; }
            });
            thread.Start();
            thread.Join();
            Assert.Null(fault);
            Assert.Equal(AllowDenyResult.NOTSUPPORTED, second);
        }
    }
}
