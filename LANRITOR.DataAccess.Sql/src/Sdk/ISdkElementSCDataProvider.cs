/*
 * Extends ISdkElementDataProvider with a per-device constraint check and resync, and with queries
 * scoped to a site, a device or a type that pass the user ID and an admin flag. It also adds type
 * synchronization per plugin and separate attribute insert and update. Its type and attribute-type
 * inserts return int IDs, and two members map such IDs to managed element type and attribute type
 * Guids.
 */
using System;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ISdkElementSCDataProvider : ISdkElementDataProvider
    {
        void CheckConstraints(int sdkElementTypeID, Guid deviceGuid);
        void ResynSdkElements(Guid deviceGuid, int sdkElementTypeID, List<SdkElementSpecification> sdkElements);
        List<SdkElementSpecification> GetSdkElementsBySiteAndType(Guid pluginGuid, Guid siteGuid, int sdkElementTypeID, int userID, bool isAdmin);
        List<SdkElementSpecification> GetSdkElementsByDeviceAndType(Guid pluginGuid, Guid deviceGuid, int sdkElementTypeID, int userID, bool isAdmin);
        List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, int sdkElementTypeID, int userID, bool isAdmin);
        /// <summary>
        /// Sits beside the inherited GetSdkElementsByType(Guid, string) overload. Here the Guid is
        /// a device Guid and the type is an int ID, while the inherited one takes a plugin Guid and
        /// a type name.
        /// </summary>
        List<SdkElementSpecification> GetSdkElementsByType(Guid deviceGuid, int sdkElementTypeID);
        List<SdkElementTypeDTO> GetSdkElementTypeDTOs(List<Guid> pluginGuids);
        void SynchronizeSdkElementTypes(Guid pluginGuid, List<SdkElementType> sdkElementTypes);
        void InsertSdkElementAttribute(SdkElementAttributeSpecification sdkElementAttribute);
        void UpdateSdkElementAttribute(SdkElementAttributeSpecification sdkElementAttribute);
        int InsertSdkElementType(Guid pluginGuid, SdkElementType sdkElementType);
        int InsertSdkElementAttributeType(SdkElementAttributeType sdkElementAttributeType);
        Guid GetManagedElementTypeGuid(int sdkElementTypeID);
        Guid GetManagedElementAttributeTypeGuid(int sdkElementTypeID, int sdkElementAttributeTypeID);
    }
}
