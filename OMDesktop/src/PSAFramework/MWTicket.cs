namespace LANRITOR.PSAFramework
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // The Service Center's ticket service (TicketManagement.svc) as TicketProxy calls it.
    [ServiceContract]
    public interface ITicketService
    {
        [OperationContract]
        bool IsOnline();

        [OperationContract]
        int CreateTicket(MWTicket ticket);

        [OperationContract]
        string GetDeviceOverviewDeepLinkUrl(Guid customerGuid, Guid deviceGuid);
    }

    [DataContract]
    public class SiteInfo
    {
        [DataMember]
        public Guid SiteGuid { get; set; }
    }

    [DataContract]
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

    public enum MWTicketType
    {
        Full,
        UserInput,
        NoInput,
    }

    public enum MWTicketLinesInBody
    {
        Single,
        Multi,
    }

    [DataContract]
    public enum MWTicketCategory : short
    {
        [EnumMember] ServiceRequests = 1,
    }

    [DataContract]
    public enum MWTicketStatus : short
    {
        [EnumMember] New = 1,
    }

    [DataContract]
    public enum MWTicketPriority : short
    {
        [EnumMember] Low = 1,
        [EnumMember] Medium = 2,
        [EnumMember] High = 3,
        [EnumMember] Critical = 4,
    }
}
