using System;
using System.Data;
using System.Data.SqlClient;


using Microsoft.ApplicationBlocks.Data;

using System.Collections.Generic;
using LANRITOR.Common;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Runs the managed element operations against SQL Server, sending all raw command execution
    /// through one SqlDataProvider and type and schema work through a new
    /// SqlServerManagedElementDataProvider per call.
    /// </summary>
    public class ConcreteSCManagedElementProvider : ConcreteManagedElementProvider
    {

        /// <summary>
        /// Created once per instance in the constructor and used by all three execute overrides, so
        /// they all share its connection handling.
        /// </summary>
        private SqlDataProvider sqlDataProvider;

        public ConcreteSCManagedElementProvider()
        {
            this.sqlDataProvider = new SqlDataProvider();
        }

        #region Overides

        /// <summary>
        /// The base class sends its reads through here, so any change to the provider affects every
        /// query the base class issues.
        /// </summary>
        protected override IDataReader ExecuteDataReader(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            return sqlDataProvider.ExecuteReader(commandType, sql, sqlParameters);
        }

        protected override int ExecuteNonQuery(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            return sqlDataProvider.ExecuteNonQuery(commandType, sql, sqlParameters);
        }

        protected override object ExecuteScalar(CommandType commandType, string sql, params SqlParameter[] sqlParameters)
        {
            return sqlDataProvider.ExecuteScalar(commandType, sql, sqlParameters);
        }

        #region ManagedElement data provider functions

		#region SchemaExtension support

		/// <summary>
		/// Retrieves a managed element type
		/// </summary>
		/// <param name="managedElementTypeGuid">The unique managed element type ID</param>
		/// <returns>ManagedElementType, or null if not found</returns>
		public override ManagedElementType GetManagedElementType
			(Guid managedElementTypeGuid)
		{

			SqlServerManagedElementDataProvider dataProvider =
			new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementType(managedElementTypeGuid);
		}

		/// <summary>
		/// Gets all of the managed element types in a particular schema
		/// </summary>
		/// <param name="schemaName">The name of the schema</param>
		/// <returns>Collection of ManagedElementType (includes modeled managed elements) </returns>
		public override List<ManagedElementType> GetManagedElementTypes(string schemaName)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementTypes(schemaName);
		}

		/// <summary>
		/// Gets a particular managed element type
		/// </summary>
		/// <param name="schemaName">The name of the schema</param>
		/// <param name="tableName">The table that corresponds to the schema extension item class</param>
		/// <returns>ManagedElementType, or null if that extension item class doesn't exist</returns>
		public override ManagedElementType GetManagedElementType(string schemaName, string tableName)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementType(schemaName, tableName);
		}

		/// <summary>
		/// Inserts a new managed element attribute 
		/// </summary>
		/// <param name="managedElementAttributeType"></param>
		public override void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
		{
			// A type that arrives with an empty Guid gets a new one before the insert, and the
			// caller's object keeps that Guid afterwards, so it can go on to use the stored key.
			if (managedElementAttributeType.ManagedElementAttributeTypeGuid.Equals(Guid.Empty))
			{
				managedElementAttributeType.ManagedElementAttributeTypeGuid = System.Guid.NewGuid();
			}


			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.InsertManagedElementAttributeType(managedElementAttributeType);

		}

		/// <summary>
		/// Updates an existing managed element attribute
		/// </summary>
		/// <param name="managedElementAttributeType"></param>
		public override void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.UpdateManagedElementAttributeType(managedElementAttributeType);
		}


		/// <summary>
		/// Deletes a managed element attribute type
		/// </summary>
		/// <param name="managedElementAttributeTypeGuid"></param>
		public override void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.DeleteManagedElementAttributeType(managedElementAttributeTypeGuid);
		}


		/// <summary>
		/// Inserts a new managed element type 
		/// </summary>
		/// <param name="managedElementType"></param>
		public override void InsertManagedElementType(ManagedElementType managedElementType)
		{

			// Same rule as for attribute types: an empty Guid is replaced in place with a new one
			// before the insert.
			if (managedElementType.ManagedElementTypeGuid.Equals(Guid.Empty))
			{
				managedElementType.ManagedElementTypeGuid = System.Guid.NewGuid();
			}

			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.InsertManagedElementType(managedElementType);

		}

		/// <summary>
		/// Updates an existing managed element type
		/// </summary>
		/// <param name="managedElementType"></param>
		public override void UpdateManagedElementType(ManagedElementType managedElementType)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.UpdateManagedElementType(managedElementType);
		}

		/// <summary>
		/// Deletes a managed element type 
		/// </summary>
		/// <param name="schemaName"></param>
		/// <param name="tableName"></param>
		public override void DeleteManagedElementType(string schemaName, string tableName)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.DeleteManagedElementType(schemaName,tableName);
		}

		/// <summary>
		/// Removes every managed element type under the schema, not just one table's type.
		/// </summary>
		public override void DeleteManagedElementTypes(string schemaName)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			dataProvider.DeleteManagedElementTypes(schemaName);
		}

		/// <summary>
		/// Gets managed elements filtered by type, with permission check
		/// </summary>
		/// <param name="schemaName">Schema under which the type resides</param>
		/// <param name="tableName">The tablename which uniquely describes the managed element</param>
		/// <param name="userID">The requesting user</param>
		/// <param name="isAdmin">If the user is an admin, pass true, or false otherwise</param>
		/// <returns>List of elements.  Can be an unfilled out list if no results were found.</returns>
		public override List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName, int userID, bool isAdmin)
		{
			// The permission check uses userID and isAdmin together; an empty result can be
			// returned instead of null.
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementsByType(schemaName, tableName, userID, isAdmin);
		}


		/// <summary>
		/// Gets managed elements filtered by type and device, with permission check
		/// </summary>
		/// <param name="schemaName">Schema under which the type resides</param>
		/// <param name="tableName">The tablename which uniquely describes the managed element</param>
		/// <param name="deviceGuid">The resource identifier</param>
		/// <param name="userID">The requesting user</param>
		/// <param name="isAdmin">If the user is an admin, pass true, or false otherwise</param>
		/// <returns>List of elements.  Can be an unfilled out list if no results were found.</returns>
		public override List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid, int userID, bool isAdmin)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementsByTypeAndDevice(schemaName, tableName, deviceGuid, userID, isAdmin);
		}

		/// <summary>
		/// Gets managed elements filtered by type and site, with permission check
		/// </summary>
		/// <param name="schemaName">Schema under which the type resides</param>
		/// <param name="tableName">The tablename which uniquely describes the managed element</param>
		/// <param name="siteGuid">The resource identifier</param>
		/// <param name="userID">The requesting user</param>
		/// <param name="isAdmin">If the user is an admin, pass true, or false otherwise</param>
		/// <returns>List of elements.  Can be an unfilled out list if no results were found.</returns>
		public override List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid, int userID, bool isAdmin)
		{
			SqlServerManagedElementDataProvider dataProvider =
				new SqlServerManagedElementDataProvider();

			return dataProvider.GetManagedElementsByTypeAndSite(schemaName, tableName, siteGuid, userID, isAdmin);
		}


		/// <summary>
		/// Inserts a managed element with related attributes and values
		/// </summary>
		/// <param name="managedElement"></param>
		public override void InsertManagedElement(ManagedElementSpecification managedElement)
		{

            // The true flag is passed the same way by all four insert and update overrides here,
            // so they behave alike.
            base.InsertManagedElement(true, managedElement);

		}

        /// <summary>
        /// Inserts a bunch of pre-filled managed elements into the database
        /// </summary>
        /// <param name="managedElements"></param>
        public override void InsertManagedElements(params ManagedElementSpecification[] managedElements)
        {
            base.InsertManagedElements(true, managedElements);
        }

		/// <summary>
		/// This Ex-Op deletes everything associated with the 'objectGuid'
		/// passed in.  Then it bulk-inserts the passed-in Managed Element Specs
		/// </summary>
		/// <param name="objectGuid"></param>
		/// <param name="managedElementTypeGuid"></param>
		/// <param name="managedElements"></param>
		public override void ResynManagedElements(Guid objectGuid, Guid managedElementTypeGuid, List<ManagedElementSpecification> managedElements)
		{
            // Deletes everything tied to objectGuid first and then inserts the given list, so an
            // empty list leaves nothing for that object.
            base.ResynManagedElements(true, objectGuid, managedElementTypeGuid, managedElements);
		}

		/// <summary>
		/// Updates an existing managed element, with modified extension item and attributes
		/// </summary>
		/// <param name="spec"></param>
		public override void UpdateManagedElementAndAttributes(ManagedElementSpecification spec)
		{
            base.UpdateManagedElementAndAttributes(true, spec);
        }
		#endregion

		/// <summary>
		/// Gets a fully-qualified table name
		/// </summary>
		/// <param name="managedElementType"></param>
		/// <returns></returns>
		public override string GetFullyQualifiedTableName(ManagedElementType managedElementType)
		{
			// A null schema is written back onto the passed type as "dbo", so the caller's object
			// is changed, not only the returned name.
			if (managedElementType.SchemaName == null)
			{
				managedElementType.SchemaName = "dbo";
			}

			// Example: schema "dbo" and table "Widget" give "[dbo].[Widget]". The names are
			// bracketed without escaping, so they must not contain a closing bracket.
			return String.Format("[{0}].[{1}]",
				managedElementType.SchemaName,
				managedElementType.TableName);
		}
		#endregion

        #endregion
    }
}
