// SupportAssistantProxy and SaProfile belong to the Service Center client assembly
// (LANRITOR.Business.Administration.Common, part 039), which does not hold them; they are written
// here, in the namespace the tray names, from the tray's one call (DesktopForm.GoCheckWithSC).
namespace LANRITOR.Business.Administration.Common.SupportAssistant
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using LANRITOR.OM.Desktop;
    using LANRITOR.OM.Desktop.Wcf;

    /// <summary>A tray profile the Service Center hands to a Support Assistant: the packed TrayConfig files and their ids.</summary>
    [DataContract]
    public class SaProfile
    {
        [DataMember] public int? ProfileId { get; set; }
        [DataMember] public Guid? ProfileSyncGuid { get; set; }
        [DataMember] public byte[] Profile { get; set; }

        public override string ToString()
        {
            return string.Format("ProfileId({0}) ProfileSyncGuid({1}) bytes({2})", ProfileId, ProfileSyncGuid, Profile == null ? 0 : Profile.Length);
        }
    }

    [ServiceContract]
    public interface ISupportAssistantService
    {
        /// <summary>The device's profile when it differs from the one it holds; siteActive is false when the site is gone.</summary>
        [OperationContract]
        SaProfile DownloadProfile(Guid customerGuid, Guid deviceGuid, int profileId, Guid profileSyncGuid, out bool siteActive);
    }

    /// <summary>Asks the Service Center's SupportAssistant service, beside TicketManagement.svc, for the tray profile.</summary>
    public static class SupportAssistantProxy
    {
        public static SaProfile DownloadProfile(Guid customerGuid, Guid deviceGuid, int profileId, Guid profileSyncGuid, out bool success)
        {
            success = false;
            Uri scMessagingUrl = ConfigurationManager.Instance.ScMessagingUrl ?? SCLocatorUtil.GetScMessagingUrl(customerGuid);
            ChannelFactory<ISupportAssistantService> factory = new ChannelFactory<ISupportAssistantService>(
                TicketProxy.CreateNetHttpBinding(scMessagingUrl.Scheme == Uri.UriSchemeHttps),
                new EndpointAddress(scMessagingUrl.AbsoluteUri.TrimEnd('/') + "/SupportAssistant.svc"));
            try
            {
                SaProfile profile = factory.CreateChannel().DownloadProfile(customerGuid, deviceGuid, profileId, profileSyncGuid, out success);
                factory.Close();
                return profile;
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
    }
}
