// Stand-in for the SC's ticket service (TicketManagement.svc), part of the central-server stand-in:
// the ITicketService that the desktop's TicketProxy calls (027 src/PSAFramework/MWTicket.cs gives the
// shapes), over binary message encoding on http, at http://127.0.0.1:<port>/Messaging/TicketManagement.svc.
// It keeps each ticket under <dataDir>/Tickets/<id>.xml and answers with the new ticket's id.
// It is not the SC's service desk.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ScStandIn
{
    [ServiceContract(Name = "ITicketService", Namespace = "http://tempuri.org/")]
    public interface ITicketService
    {
        [OperationContract]
        bool IsOnline();

        [OperationContract]
        int CreateTicket(MWTicket ticket);

        [OperationContract]
        string GetDeviceOverviewDeepLinkUrl(Guid customerGuid, Guid deviceGuid);
    }

    [DataContract(Namespace = TicketManagement.Contracts)]
    public class SiteInfo
    {
        [DataMember] public Guid SiteGuid { get; set; }
    }

    [DataContract(Namespace = TicketManagement.Contracts)]
    public class MWTicket
    {
        [DataMember] public SiteInfo Site { get; set; }
        [DataMember] public MWTicketCategory Category { get; set; }
        [DataMember] public MWTicketPriority Priority { get; set; }
        [DataMember] public int Severity { get; set; }
        [DataMember] public MWTicketStatus Status { get; set; }
        [DataMember] public int AssignedTo { get; set; }
        [DataMember] public bool EmailToAssignee { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Description { get; set; }
    }

    [DataContract(Namespace = TicketManagement.Contracts)]
    public enum MWTicketCategory : short { [EnumMember] ServiceRequests = 1 }

    [DataContract(Namespace = TicketManagement.Contracts)]
    public enum MWTicketStatus : short { [EnumMember] New = 1 }

    [DataContract(Namespace = TicketManagement.Contracts)]
    public enum MWTicketPriority : short { [EnumMember] Low = 1, [EnumMember] Medium = 2, [EnumMember] High = 3, [EnumMember] Critical = 4 }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class TicketManagement : ITicketService
    {
        public const string Contracts = "http://schemas.datacontract.org/2004/07/LANRITOR.PSAFramework";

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
