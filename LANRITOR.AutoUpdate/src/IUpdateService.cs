/*
 * Declares the WCF contract for component and upgrade-package updates: a caller sends check-in
 * data to list the available metadata, then fetches components by GUID and version or packages by
 * name.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using LANRITOR.AutoUpdate.Components;
using LANRITOR.AutoUpdate.Platform;

namespace LANRITOR.AutoUpdate
{
    [ServiceContract()]
    public interface IUpdateService
    {
        // Components
        [OperationContract()]
        List<ComponentMetadata> GetComponentMetadata(ComponentCheckInData checkInData);

        [OperationContract]
        Component GetComponent(Guid componentGuid, Version version);

        /// <summary>
        /// Takes metadata items, such as those returned by GetComponentMetadata, to fetch several
        /// components in one call.
        /// </summary>
        [OperationContract]
        List<Component> GetComponents(List<ComponentMetadata> metadata);

        [OperationContract]
        void CreateComponent(Component component, bool overrideInFileVersion);

        [OperationContract]
        void DeleteComponent(Guid componentGuid, Version version);

        [OperationContract]
        void AddComponent(Component component);

        [OperationContract]
        void UpdateComponent(ComponentMetadata component);

        // Upgrade Package
        [OperationContract]
        List<UpgradePackageMetadata> GetUpgradePackageMetadata(UpgradeCheckInData checkInData);

        [OperationContract]
        UpgradePackage GetUpgradePackage(string name);

        /// <summary>
        /// Takes the same upgrade check-in data as GetUpgradePackageMetadata.
        /// </summary>
        [OperationContract]
        Version GetOldestSupportedOMVersion(UpgradeCheckInData checkInData);
    }
}
