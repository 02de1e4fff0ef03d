/*
 * Declares the SDK element operations shared by both derived providers. An element type is named
 * by plugin Guid plus type name, or by the int ID that GetSdkElementTypeID returns for that pair.
 * Elements are listed per type with or without a device, inserted singly or in batch, and deleted.
 */
using System;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ISdkElementDataProvider
    {
        /// <summary>
        /// Takes the int type ID, so callers holding only a plugin Guid and type name resolve it
        /// through GetSdkElementTypeID first.
        /// </summary>
        byte[] CalculateChecksumBySdkElementTypeForDevice(Guid deviceGuid, int sdkElementTypeID);
        int GetSdkElementTypeID(Guid pluginGuid, string sdkElementTypeName);
        List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, Guid deviceGuid, string sdkElementTypeName);
        List<SdkElementSpecification> GetSdkElementsByType(Guid pluginGuid, string sdkElementTypeName);
        List<SdkElementType> GetSdkElementTypeDefinitions(Guid pluginGuid);
        SdkElementType GetSdkElementTypeDefinition(int sdkElementTypeID);
        SdkElementType GetSdkElementTypeDefinition(Guid pluginGuid, string sdkElementTypeName);
        void DeleteSdkElement(Guid sdkElementGuid);
        void DeleteSdkElementAttribute(SdkElementAttributeSpecification sdkElementAttribute);
        void InsertSdkElement(SdkElementSpecification sdkElement);
        void InsertSdkElements(params SdkElementSpecification[] sdkElements);
        void InsertOrUpdateSdkElementAttribute(SdkElementAttributeSpecification sdkElementAttribute);
    }
}
