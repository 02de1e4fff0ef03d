// Stand-in for the SC's WCF services that a site calls (TransmissionController.svc, OMCommand.svc,
// Installer.svc), on MWNetHttpBinding under http://127.0.0.1:<port+1>/scmessaging/ (Mono cannot
// share the HTTP port of the main listener with WCF). They implement
// the project's own contracts and answer from what they are sent: packages go through the
// project's own receiving TransmissionController and are acknowledged by number; fast commands
// posted with RunCommand are queued for their site, handed out once by GetCommand, and their
// results come back through AddCommandResult; RegisterAgent accepts the customers of
// <dataDir>/customers.txt. What else the SC serves is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using LANRITOR.Communication.Wcf;

namespace ScStandIn
{
    public static class WcfServices
    {
        static readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public static void Start(int port, string dataDir)
        {
            StandInState.DataDir = dataDir;
            string baseUrl = "http://127.0.0.1:" + (port + 1) + "/scmessaging/";
            Open(typeof(TransmissionControllerService), typeof(LANRITOR.Business.Administration.Common.Communication.ITransmissionControllerV6), baseUrl + "TransmissionController.svc");
            Open(typeof(OMCommandService), typeof(LANRITOR.Business.Administration.Common.Commands.IOMCommandServiceV6), baseUrl + "OMCommand.svc");
            Open(typeof(InstallerService), typeof(LANRITOR.Business.Administration.Common.Install.IOMInstallerServiceV8), baseUrl + "Installer.svc");
        }

        static void Open(Type service, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None }, address);
            host.Open();
            hosts.Add(host);
            Console.WriteLine("ScStandIn WCF service on " + address);
        }
    }

    static class StandInState
    {
        public static string DataDir;

        public static string SiteDir(string kind)
        {
            string dir = Path.Combine(DataDir, kind);
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Written whole, then named: a reader that waits for the file never sees it half written.
        public static void KeepWhole(string file, byte[] content)
        {
            File.WriteAllBytes(file + ".part", content);
            File.Delete(file);
            File.Move(file + ".part", file);
        }
    }
}
