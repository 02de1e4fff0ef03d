/*
 * Declares storage for managed elements, their attributes and their types. An element is fetched
 * by its own Guid, with or without its type Guid, and lists can be taken by type alone or by type
 * plus an object, device or site. Types are named by Guid or by schema and table name. Overloads
 * that add a userID and an isAdmin flag pass along who is asking. Other members insert, delete,
 * resync, checksum and constraint-check elements, and one member takes a batch of XML strings.
 */
namespace LANRITOR.DataAccess.Sql
{
    using LANRITOR.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public interface IManagedElementDataProvider
    {
        ManagedElementSpecification GetManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid);
        ManagedElementSpecification GetManagedElement(Guid managedElementGuid);

        List<ManagedElementSpecification> GetManagedElementsByType(Guid managedElementTypeGuid);
        List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName);
        List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName, int userID, bool isAdmin);

        List<ManagedElementSpecification> GetManagedElementsByTypeAndObject(Guid managedElementTypeGuid, Guid objectGuid);

        List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid);
        List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid, int userID, bool isAdmin);

        List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(Guid managedElementTypeGuid, Guid siteGuid);
        List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid);
        List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid, int userID, bool isAdmin);

        void InsertManagedElement(ManagedElementSpecification managedElement);
        /// <summary>
        /// As a params method it accepts separate arguments or one array, and a call with no
        /// arguments passes an empty array.
        /// </summary>
        void InsertManagedElements(params ManagedElementSpecification[] managedElements);
        void DeleteManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid);
        void DeleteManagedElement(Guid managedElementGuid);
        void DeleteAllManagedElementsByDevice(Guid deviceGuid);
        void DeleteAllOSXManagedElementsByDevice(Guid deviceGuid);

        /// <summary>
        /// Takes the object Guid first and the type Guid second, and so does
        /// CalculateChecksumByManagedElementTypeForObject, while GetManagedElementsByTypeAndObject
        /// puts the type first. Both are Guids, so swapped arguments still compile.
        /// </summary>
        void ResynManagedElements(Guid objectGuid, Guid managedElementTypeGuid, List<ManagedElementSpecification> managedElements);

        /// <summary>
        /// These four attribute members each take the element's type Guid, then its own Guid, then
        /// a list of attribute specifications.
        /// </summary>
        void DeleteManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes);
        void InsertOrUpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes);
        void InsertManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes);
        void UpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes);
        /// <summary>
        /// Takes the whole specification in place of separate Guids and an attribute list.
        /// </summary>
        void UpdateManagedElementAndAttributes(ManagedElementSpecification spec);

        /// <summary>
        /// The type members follow ICustomEventMetadataProvider's shape: lookup by Guid or by
        /// schema and table, inserts and updates, and deletes per table or per schema.
        /// </summary>
        ManagedElementType GetManagedElementType(Guid managedElementTypeGuid);
        List<ManagedElementType> GetManagedElementTypes(string schemaName);
        ManagedElementType GetManagedElementType(string schemaName, string tableName);
        void InsertManagedElementType(ManagedElementType managedElementType);
        void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType);
        void UpdateManagedElementType(ManagedElementType managedElementType);
        void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType);
        void DeleteManagedElementType(string schemaName, string tableName);
        void DeleteManagedElementTypes(string schemaName);
        void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid);

        byte[] CalculateChecksumByManagedElementTypeForObject(Guid objectGuid, Guid managedElementTypeGuid);

        void CheckConstraints(Guid managedElementTypeGuid, Guid deviceGuid);

        /// <summary>
        /// Takes six XML strings and returns a DataSet. Every argument is a string, so a call with
        /// the order wrong still compiles.
        /// </summary>
        DataSet ProcessManagedElementFromXml(string xmlDeleteMEAndDATA_byMETypeGuidAndDeviceGuid, string xmlDeleteMEAndDATA_byMEGuid, string xmlDeleteDATA_byMEGuidAndMEATypeGuidAndDateCreated, string xmlInsertME_withDATA, string xmlUpdateDATA, string xmlChecksumInput);
    }
}
