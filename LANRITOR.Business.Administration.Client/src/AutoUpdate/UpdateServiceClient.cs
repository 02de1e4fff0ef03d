/*
 * Proxy for the update service, covering component and upgrade package lookups plus component
 * create, add, update and delete; each method is a one-line call on the base proxy's Channel with
 * its arguments unchanged. Nothing is checked or caught here, so validation and faults come from
 * the service.
 */
using System.Collections.Generic;

using LANRITOR.AutoUpdate;
using LANRITOR.AutoUpdate.Components;
using LANRITOR.AutoUpdate.Platform;

namespace LANRITOR.Business.Administration.Client.AutoUpdate
{
    public class UpdateServiceClient : WcfServiceProxy<IUpdateService>, IUpdateService
    {      
        public override string ServiceName
        {
            get
            {
                return "Update.svc";
            }
        }

        public UpdateServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        public List<ComponentMetadata> GetComponentMetadata(ComponentCheckInData checkInData)
        {
            return Channel.GetComponentMetadata(checkInData);
        }

        /// <summary>
        /// A component is addressed by GUID and version together; the same pair identifies what
        /// DeleteComponent removes.
        /// </summary>
        public Component GetComponent(System.Guid componentGuid, System.Version version)
        {
            return Channel.GetComponent(componentGuid, version);
        }

        public List<Component> GetComponents(List<ComponentMetadata> metadata)
        {
            return Channel.GetComponents(metadata);
        }

        /// <summary>
        /// overrideInFileVersion is passed through as given; how it affects the stored version is
        /// decided by the service.
        /// </summary>
        public void CreateComponent(Component component, bool overrideInFileVersion)
        {
            Channel.CreateComponent(component, overrideInFileVersion);
        }

        public void DeleteComponent(System.Guid componentGuid, System.Version version)
        {
            Channel.DeleteComponent(componentGuid, version);
        }

        public void AddComponent(Component component)
        {
            Channel.AddComponent(component);
        }

        /// <summary>
        /// Takes ComponentMetadata rather than a full Component, unlike AddComponent and
        /// CreateComponent.
        /// </summary>
        public void UpdateComponent(ComponentMetadata component)
        {
            Channel.UpdateComponent(component);
        }

        public List<UpgradePackageMetadata> GetUpgradePackageMetadata(UpgradeCheckInData checkInData)
        {
            return Channel.GetUpgradePackageMetadata(checkInData);
        }

        public UpgradePackage GetUpgradePackage(string name)
        {
            return Channel.GetUpgradePackage(name);
        }

        /// <summary>
        /// Reads the same UpgradeCheckInData type as GetUpgradePackageMetadata.
        /// </summary>
        public System.Version GetOldestSupportedOMVersion(UpgradeCheckInData checkInData)
        {
            return Channel.GetOldestSupportedOMVersion(checkInData);
        }
    }
}
