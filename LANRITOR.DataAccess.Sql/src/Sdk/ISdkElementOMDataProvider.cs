/*
 * Extends ISdkElementDataProvider with type-definition writes: batch processing of
 * SdkElementTypeDTO lists, single inserts and removal per plugin.
 */
using System;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ISdkElementOMDataProvider : ISdkElementDataProvider
    {
        void ProcessSdkElementTypeDTOs(List<SdkElementTypeDTO> sdkElementTypeDTOs);
        /// <summary>
        /// Unlike the SC provider's inserts, these return void rather than a new int ID.
        /// </summary>
        void InsertSdkElementType(Guid pluginGuid, SdkElementType sdkElementType);
        void InsertSdkElementAttributeType(SdkElementAttributeType sdkElementAttributeType);
        void DeleteSdkElementDefinitionAndData(Guid pluginGuid);
    }
}
