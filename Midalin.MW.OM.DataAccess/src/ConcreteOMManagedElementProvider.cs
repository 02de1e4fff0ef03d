/*
 * Adapts a managed-element provider to this database. The base class's reader, non-query and
 * scalar hooks are rerouted through SqlHelperGeneric, wrapping the SQL text and parameters in a
 * ParameterizedQuery. Every element-type and attribute-type operation is handed to a new
 * SqlCeManagedElementDataProvider created for that one call, so no provider state carries between
 * calls. Element insert, update and resync pass false as the first argument to the base overloads.
 * The three permission-filtered element lookups throw instead of querying.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;

namespace Midalin.MW.OM.DataAccess
{
    public class ConcreteOMManagedElementProvider : ConcreteManagedElementProvider
    {
        #region Database access overrides

        /// <summary>
        /// The commandType argument is ignored; only the SQL text and parameters reach
        /// SqlHelperGeneric, and the caller owns and must dispose the returned reader.
        /// </summary>
        protected override IDataReader ExecuteDataReader(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sql, sqlParameters));
        }
        protected override int ExecuteNonQuery(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            // The -1 sits in the same argument position that GenericDataProvider fills with a
            // timeout in seconds; commandType is ignored here too.
            return SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, sqlParameters), -1);
        }

        /// <summary>
        /// Returns whatever SqlHelperGeneric yields for the first cell, with no DBNull or null
        /// conversion, so callers must check both.
        /// </summary>
        protected override object ExecuteScalar(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            return SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(sql, sqlParameters));
        }
        #endregion

        #region Types and type attributes
        /// <summary>
        /// Each of these type methods builds its own SqlCeManagedElementDataProvider and forwards
        /// the arguments unchanged, so behaviour on a missing guid or name is whatever that
        /// provider does.
        /// </summary>
        public override ManagedElementType GetManagedElementType(Guid managedElementTypeGuid)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            return sqlCeManagedElementDataProvider.GetManagedElementType(managedElementTypeGuid);
        }

        public override System.Collections.Generic.List<ManagedElementType> GetManagedElementTypes(string schemaName)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            return sqlCeManagedElementDataProvider.GetManagedElementTypes(schemaName);
        }

        /// <summary>
        /// Looks up one type by its schema and table pair, where the overload above uses the type
        /// guid.
        /// </summary>
        public override ManagedElementType GetManagedElementType(string schemaName, string tableName)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            return sqlCeManagedElementDataProvider.GetManagedElementType(schemaName, tableName);
        }

        /// <summary>
        /// Attribute-type insert, update and delete are forwarded the same way, one new provider
        /// per call.
        /// </summary>
        public override void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.InsertManagedElementAttributeType(managedElementAttributeType);
        }

        public override void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.UpdateManagedElementAttributeType(managedElementAttributeType);
        }

        public override void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.DeleteManagedElementAttributeType(managedElementAttributeTypeGuid);
        }
        #endregion

        #region Managed element types

        public override void InsertManagedElementType(ManagedElementType managedElementType)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.InsertManagedElementType(managedElementType);
        }

        public override void UpdateManagedElementType(ManagedElementType managedElementType)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.UpdateManagedElementType(managedElementType);
        }

        /// <summary>
        /// Removes one type named by schema and table, while DeleteManagedElementTypes below takes
        /// only the schema and forwards that.
        /// </summary>
        public override void DeleteManagedElementType(string schemaName, string tableName)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.DeleteManagedElementType(schemaName, tableName);
        }

        public override void DeleteManagedElementTypes(string schemaName)
        {
            SqlCeManagedElementDataProvider sqlCeManagedElementDataProvider = new SqlCeManagedElementDataProvider();
            sqlCeManagedElementDataProvider.DeleteManagedElementTypes(schemaName);
        }
        #endregion

        #region Managed Elements and Attributes

        /// <summary>
        /// OM does not have the concept of users and has no role separation
        /// </summary>

        public override System.Collections.Generic.List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName, int userID, bool isAdmin)
        {
            // Callers must not use the user-filtered lookups on this provider, because all three
            // of them throw NotImplementedException without touching the database.
            throw new NotImplementedException("The OM does not have user permissions.");
        }

        public override System.Collections.Generic.List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid, int userID, bool isAdmin)
        {
            throw new NotImplementedException("The OM does not have user permissions.");
        }

        public override System.Collections.Generic.List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid, int userID, bool isAdmin)
        {
            throw new NotImplementedException("The OM does not have user permissions.");
        }

        /// <summary>
        /// Forwards to the base overload that takes a leading bool, always passing false; the
        /// plural, resync and update overrides below do the same.
        /// </summary>
        public override void InsertManagedElement(ManagedElementSpecification managedElement)
        {
            base.InsertManagedElement(false, managedElement);
        }

        public override void InsertManagedElements(params ManagedElementSpecification[] managedElements)
        {
            base.InsertManagedElements(false, managedElements);
        }

        public override void ResynManagedElements(Guid objectGuid, Guid managedElementTypeGuid, System.Collections.Generic.List<ManagedElementSpecification> managedElements)
        {
            base.ResynManagedElements(false, objectGuid, managedElementTypeGuid, managedElements);
        }

        public override void UpdateManagedElementAndAttributes(ManagedElementSpecification spec)
        {
            base.UpdateManagedElementAndAttributes(false, spec);
        }

        //accomodates physical SQLCE tables which do not have UserTable prefix.
        public override string GetFullyQualifiedTableName(ManagedElementType managedElementType)
        {
            // Only null counts as no schema: SchemaName null with TableName "Items" gives
            // "[Items]", SchemaName "Net" gives "[Net-Items]", and an empty schema gives
            // "[-Items]".
            if (managedElementType.SchemaName == null)
                return "[" + managedElementType.TableName + "]";
            else
                return "[" + managedElementType.SchemaName + "-" + managedElementType.TableName + "]";
        }

        #endregion
    }
}
