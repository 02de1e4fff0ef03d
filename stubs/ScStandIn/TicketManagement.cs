// Stand-in for the SC's ticket service (TicketManagement.svc), part of the central-server stand-in:
// the ITicketService that the desktop's TicketProxy calls (027 src/PSAFramework/MWTicket.cs),
// over binary message encoding on http, at http://127.0.0.1:<port>/Messaging/TicketManagement.svc.
// It keeps each ticket under <dataDir>/Tickets/<id>.xml and answers with the new ticket's id.
// It is not the SC's service desk.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LANRITOR.PSAFramework;

namespace ScStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class TicketManagement : ITicketService
    {
        readonly string ticketsDir;
        readonly string baseUrl;

        TicketManagement(string baseUrl, string dataDir)
        {
            this.baseUrl = baseUrl;
            ticketsDir = Path.Combine(dataDir, "Tickets");
            Directory.CreateDirectory(ticketsDir);
        }

        public static ServiceHost Start(int port, string dataDir)
        {
            string baseUrl = "http://127.0.0.1:" + port + "/";
            ServiceHost host = new ServiceHost(new TicketManagement(baseUrl, dataDir));
            HttpTransportBindingElement transport = new HttpTransportBindingElement { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            host.AddServiceEndpoint(typeof(ITicketService), new CustomBinding(new BinaryMessageEncodingBindingElement(), transport),
                baseUrl + "Messaging/TicketManagement.svc");
            host.Open();
            return host;
        }

        public bool IsOnline()
        {
            return true;
        }

        // A ticket needs a site and a title; the id is one more than the tickets kept.
        public int CreateTicket(MWTicket ticket)
        {
            if (ticket == null || ticket.Site == null || ticket.Site.SiteGuid == Guid.Empty || string.IsNullOrEmpty(ticket.Title))
            {
                return -1;
            }
            int id = Directory.GetFiles(ticketsDir, "*.xml").Length + 1;
            using (FileStream file = File.Create(Path.Combine(ticketsDir, id + ".xml")))
            {
                new DataContractSerializer(typeof(MWTicket)).WriteObject(file, ticket);
            }
            Console.WriteLine("CreateTicket " + id + " " + ticket.Title);
            return id;
        }

        public string GetDeviceOverviewDeepLinkUrl(Guid customerGuid, Guid deviceGuid)
        {
            return baseUrl + "WebActions/DeepLink.aspx?TargetArea=DeviceOverview&GoToPage=true&DeviceGuid=" + deviceGuid;
        }
    }
}
