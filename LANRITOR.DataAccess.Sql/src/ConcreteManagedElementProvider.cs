/*
 * Reads and writes managed elements for SQL Server, where each managed element type has a table of
 * its own. Every operation first resolves a ManagedElementType through the abstract lookups and
 * takes from it the table name, the key column, whether rows belong to a site (CustomerGuid) or a
 * device (DeviceGuid), and the attribute columns. From these it builds SQL text and runs it
 * through three abstract execute methods, so a subclass decides how connections and transactions
 * are handled. Reads map each row back into a ManagedElementSpecification. Writes keep
 * OMRowVersion on the specification in step with the row, either by writing the caller's value or
 * by reading back the stored one.
 */
using log4net;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Transactions;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Subclasses supply the execute primitives, the type lookups, the table naming and the public
    /// entry points declared abstract here; the protected overloads that take insertOMRowVersion
    /// hold the shared insert and update logic.
    /// </summary>
    public abstract class ConcreteManagedElementProvider : IManagedElementDataProvider
    {
        /// <summary>
        /// The logger is keyed to ConcreteManagedElementProvider, because the static initializer
        /// runs in this class's type constructor.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Execute Methods

        /// <summary>
        /// Every query in this class goes through these three methods, passing named SqlParameters
        /// for values only; table and column names are already spliced into the SQL text.
        /// </summary>
        protected abstract IDataReader ExecuteDataReader(CommandType commandType, string sql, params SqlParameter[] sqlParameters);
        protected abstract int ExecuteNonQuery(CommandType commandType, string sql, params SqlParameter[] sqlParameters);
        protected abstract object ExecuteScalar(CommandType commandType, string sql, params SqlParameter[] sqlParameters);

        #endregion

        #region GetManagedElementType Methods

        /// <summary>
        /// The returned type is the source of the table, key column, site-or-device flag and
        /// attribute list used by every statement built below.
        /// </summary>
        public abstract ManagedElementType GetManagedElementType(Guid managedElementTypeGuid);
        public abstract ManagedElementType GetManagedElementType(string schemaName, string tableName);
        public abstract List<ManagedElementType> GetManagedElementTypes(string schemaName);
        #endregion

        #region GetManagedElementsByType Methods

        public abstract List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName, int userID, bool isAdmin);
        public abstract List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid, int userID, bool isAdmin);
        public abstract List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid, int userID, bool isAdmin);


        #endregion

        #region Insert/Update/Delete ManagedElementType Methods

        public abstract void InsertManagedElementType(ManagedElementType managedElementType);
        public abstract void UpdateManagedElementType(ManagedElementType managedElementType);
        public abstract void DeleteManagedElementType(string schemaName, string tableName);
        public abstract void DeleteManagedElementTypes(string schemaName);
        #endregion

        #region Insert/Update/Delete ManagedElementAttributeType

        public abstract void InsertManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType);
        public abstract void UpdateManagedElementAttributeType(ManagedElementAttributeType managedElementAttributeType);
        public abstract void DeleteManagedElementAttributeType(Guid managedElementAttributeTypeGuid);
        #endregion

        #region Insert/Update/Delete ManagedElements

        public abstract void InsertManagedElement(ManagedElementSpecification managedElement);
        public abstract void InsertManagedElements(params ManagedElementSpecification[] managedElements);
        public abstract void ResynManagedElements(Guid objectGuid, Guid managedElementTypeGuid, List<ManagedElementSpecification> managedElements);
        public abstract void UpdateManagedElementAndAttributes(ManagedElementSpecification spec);
        #endregion

        #region Helper Methods

        /// <summary>
        /// The result is concatenated straight into SQL text, so it must already be a valid, quoted
        /// table reference.
        /// </summary>
        public abstract string GetFullyQualifiedTableName(ManagedElementType managedElementType);

        /// <summary>
        /// Turns unsigned integers into the next wider signed type, because SQL Server has no
        /// unsigned integer columns. For example, (uint)4000000000 becomes 4000000000L, and
        /// (ushort)65535 becomes 65535 as an int.
        /// </summary>
        protected virtual object GetValueForAttributeValue(object value)
        {
            // There are types that are not rightly supported by SQL Server, so this method
            // correctly maps those correctly, so the we do not miss any data
            if (value == null)
            {
                // A null attribute value stays null here; a DBNull value falls through to the
                // default branch unchanged.
                return null;
            }

            object result = null;

            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.UInt32:
                    result = Convert.ToInt64(value);
                    break;
                case TypeCode.UInt16:
                    result = Convert.ToInt32(value);
                    break;
                // A UInt64 above Int64.MaxValue makes Convert.ToInt64 throw OverflowException,
                // which reaches the caller.
                case TypeCode.UInt64:
                    result = Convert.ToInt64(value);
                    break;
                default:
                    result = value;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets the row versions of one object's rows for one type and passes them to
        /// ChecksumDataProvider.GetMD5Hash, giving a byte array that changes when any of those rows
        /// is written.
        /// </summary>
        public virtual byte[] CalculateChecksumByManagedElementTypeForObject(Guid objectGuid, Guid managedElementTypeGuid)
        {
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            string sql = string.Empty;
            // The filter column is CustomerGuid for site types and DeviceGuid otherwise. ORDER BY
            // hands the reader the same sequence for the same set of rows, so the result depends
            // on which versions exist, not on the order the server happens to return them.
            sql = string.Format("SELECT [OMRowVersion] FROM " + GetFullyQualifiedTableName(met) + " WHERE {0} = {1} ORDER BY OMRowVersion", (met.IsForSite ? "CustomerGuid" : "DeviceGuid"), (met.IsForSite ? "@CustomerGuid" : "@DeviceGuid"));

            SqlParameter sp = met.IsForSite ? new SqlParameter("@CustomerGuid", objectGuid) : new SqlParameter("@DeviceGuid", objectGuid);

            // The reader is disposed once the hash is computed, even if hashing throws.
            using (IDataReader dr = ExecuteDataReader(CommandType.Text, sql, sp))
            {

                ChecksumDataProvider calculator = new ChecksumDataProvider();
                return calculator.GetMD5Hash(dr);
            }

        }

        public virtual void DeleteManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid)
        {
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            string sql = string.Empty;

            // Deletes by the type's key column, always passing managedElementGuid, even when that
            // column is DeviceGuid or CustomerGuid; no match deletes nothing and raises no error.
            sql = "DELETE FROM " + GetFullyQualifiedTableName(met) + " WHERE " + met.ManagedElementGuidColumnName + " = @ManagedElementGuid";
            ExecuteNonQuery(CommandType.Text, sql, new SqlParameter("@ManagedElementGuid", managedElementGuid));
        }

        /// <summary>
        /// Get a ManagedElement specification from DB using its unique identifier "ManagedElemetnGuid"
        /// </summary>
        /// <param name="managedElementTypeGuid">Guid of the ManagedElementType</param>
        /// <param name="managedElementGuid">Guid of the ManagedElement</param>
        /// <returns></returns>
        /// 
        public virtual ManagedElementSpecification GetManagedElement(Guid managedElementTypeGuid, Guid managedElementGuid)
        {
            // Stays null if no row has the key, so callers must handle a null result.
            ManagedElementSpecification meSpec = null;
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            string sql = "SELECT * FROM " + GetFullyQualifiedTableName(met) + " WHERE " + met.ManagedElementGuidColumnName + " = @ManagedElementGuid";


            using (IDataReader dreader = ExecuteDataReader(CommandType.Text, sql, new SqlParameter("@ManagedElementGuid", managedElementGuid)))
            {
                // Only the first matching row is read; any further rows are ignored.
                if (dreader.Read())
                {
                    meSpec = CreateManagedElementSpecification(met, dreader);
                }
            }
            return meSpec;
        }


        protected virtual void InsertManagedElement(bool insertOMRowVersion, ManagedElementSpecification managedElement)
        {
            // Wraps the single element in an array so that it takes the same path, and the same
            // transaction scope, as a batch.
            InsertManagedElements(insertOMRowVersion, new ManagedElementSpecification[] { managedElement });
        }

        ///<summary>
        ///This method inserts a ManagedElement and it's attributes into a table in the DataAccess database
        ///</summary>
        protected virtual void InsertManagedElements(bool insertOMRowVersion, params ManagedElementSpecification[] managedElements)
        {
            // An empty batch returns before the type lookup and before any transaction scope is
            // opened.
            if (managedElements.Length == 0)
            {
                return;
            }

            // The whole batch goes into the table of the first element's type, and every element's
            // attributes are matched against this one type's attribute guids.
            ManagedElementType met = GetManagedElementType(managedElements[0].ManagedElementTypeGuid);
            // create a dictionary of attrbute types names to attribute types guids
            List<ManagedElementAttributeType> at = met.GetManagedElementAttributeTypes();
            // Keys are attribute type guids and values are column names; if the type listed the
            // same guid twice, Add would throw ArgumentException before any SQL runs.
            Dictionary<Guid, string> attrNameToGuidMapping = new Dictionary<Guid, string>();

            foreach (ManagedElementAttributeType atype in at)
            {
                attrNameToGuidMapping.Add(atype.ManagedElementAttributeTypeGuid, atype.AttributeName);
            }

            var options = new TransactionOptions { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };
            // Required joins an ambient transaction if one exists and otherwise starts one, so
            // every insert and row-version read commits or rolls back together. If an exception
            // leaves the block before Complete, disposing the scope rolls the work back. Joining
            // an ambient transaction with a different isolation level makes the constructor throw
            // ArgumentException.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, options))
            {
                foreach (ManagedElementSpecification managedElement in managedElements)
                {
                    // need to build the query up first
                    string sql = "INSERT INTO " + GetFullyQualifiedTableName(met) + "( ";

                    var sqlBuilder = new StringBuilder(sql);

                    List<SqlParameter> parameters;


                    // Attributes whose type guid is not on the element type are skipped. Each
                    // column gets a trailing comma, so the fixed columns that follow always have a
                    // separator. This loop and the value loop below must visit attributes in the
                    // same order and apply the same filter, because INSERT matches columns to
                    // values by position.
                    foreach (ManagedElementAttributeSpecification attrib in managedElement.GetAttributes())
                    {
                        if (attrNameToGuidMapping.ContainsKey(attrib.ManagedElementAttributeTypeGuid))
                        {
                            sqlBuilder.Append("[" + attrNameToGuidMapping[attrib.ManagedElementAttributeTypeGuid] + "],");
                        }
                    }

                    if (insertOMRowVersion)
                    {
                        // Fixed columns follow in this order: OMRowVersion (optional),
                        // DateCreated, DateModified, the key column when it differs, then the
                        // object column.
                        sqlBuilder.Append("[OMRowVersion], ");
                    }
                    sqlBuilder.Append("[DateCreated], ");
                    sqlBuilder.Append("[DateModified], ");

                    if (met.IsForSite)
                    {
                        // When the key column is CustomerGuid itself it is written only once, as
                        // the object column; for example, a site type keyed on CustomerGuid
                        // produces "[DateCreated], [DateModified], [CustomerGuid]".
                        if (met.ManagedElementGuidColumnName != "CustomerGuid")
                        {
                            sqlBuilder.Append("[" + met.ManagedElementGuidColumnName + "], ");
                        }
                        sqlBuilder.Append("[CustomerGuid] ");
                    }
                    else
                    {
                        if (met.ManagedElementGuidColumnName != "DeviceGuid")
                        {
                            sqlBuilder.Append("[" + met.ManagedElementGuidColumnName + "], ");
                        }
                        sqlBuilder.Append("[DeviceGuid] ");
                    }

                    // Everything after this builds the values list in exactly the column order
                    // above.
                    sqlBuilder.Append(")  Values (");

                    parameters = new List<SqlParameter>();
                    // need to build the query up first
                    foreach (ManagedElementAttributeSpecification attrib in managedElement.GetAttributes())
                    {
                        if (attrNameToGuidMapping.ContainsKey(attrib.ManagedElementAttributeTypeGuid))
                        {
                            sqlBuilder.Append("@" + attrNameToGuidMapping[attrib.ManagedElementAttributeTypeGuid] + ",");
                            // Each parameter is named after its column with an @ prefix, and its
                            // value passes through GetValueForAttributeValue so unsigned numbers
                            // fit SQL Server types.
                            parameters.Add(new SqlParameter("@" + attrNameToGuidMapping[attrib.ManagedElementAttributeTypeGuid], GetValueForAttributeValue(attrib.Value)));
                        }
                    }

                    if (insertOMRowVersion)
                    {
                        // Appended only when the column list got OMRowVersion, keeping both lists
                        // the same length.
                        sqlBuilder.Append("@OMRowVersion, ");
                    }

                    sqlBuilder.Append("@DateCreated, ");
                    sqlBuilder.Append("@DateModified, ");
                    if (met.IsForSite)
                    {
                        if (met.ManagedElementGuidColumnName != "CustomerGuid")
                        {
                            sqlBuilder.Append("@ManagedElementGuid, ");
                        }
                        sqlBuilder.Append("@CustomerGuid ");
                    }
                    else
                    {
                        if (met.ManagedElementGuidColumnName != "DeviceGuid")
                        {
                            // Mirrors the column branch: the key parameter appears only when the
                            // key column was added.
                            sqlBuilder.Append("@ManagedElementGuid, ");
                        }
                        sqlBuilder.Append("@DeviceGuid ");
                    }

                    sqlBuilder.Append(")");
                    if (insertOMRowVersion)
                    {
                        // A null RowVersion is written as a single zero byte, so a value is always
                        // bound to the column.
                        parameters.Add(new SqlParameter("@OMRowVersion", managedElement.RowVersion ?? new byte[1]));
                    }
                    if (met.IsForSite)
                    {
                        // The object guid goes into whichever of CustomerGuid or DeviceGuid the
                        // type uses.
                        parameters.Add(new SqlParameter("@CustomerGuid", managedElement.ObjectGuid));
                    }
                    else
                    {
                        parameters.Add(new SqlParameter("@DeviceGuid", managedElement.ObjectGuid));
                    }
                    // Both timestamps take DateDiscovered, so a fresh row shows creation and
                    // modification at the same moment.
                    parameters.Add(new SqlParameter("@DateCreated", managedElement.DateDiscovered));
                    parameters.Add(new SqlParameter("@DateModified", managedElement.DateDiscovered));

                    // if the managedElement guid column name is DeviceGuid we need to pass in the
                    // DeviceGuid, since it is the key of that table.
                    parameters.Add(new SqlParameter("@ManagedElementGuid", (met.ManagedElementGuidColumnName == "DeviceGuid" ? managedElement.ObjectGuid : managedElement.ManagedElementGuid)));

                    // One INSERT runs per element; a failure here throws out of the scope and
                    // undoes the earlier rows of the batch.
                    ExecuteNonQuery(CommandType.Text, sqlBuilder.ToString(), parameters.ToArray());

                    // Without a supplied row version, the value the database stored is read back
                    // so the caller's specification matches the row.
                    if (!insertOMRowVersion)
                    {
                        // Fetch the RowVersion that was just inserted into the database
                        sql = "SELECT OMRowVersion FROM " + GetFullyQualifiedTableName(met) + " WHERE " + met.ManagedElementGuidColumnName + " = @ManagedElementGuid";
                        parameters = new List<SqlParameter>();
                        // The lookup key is the object guid when the key column is DeviceGuid or
                        // CustomerGuid, and the element guid otherwise; for example, a
                        // device-keyed type finds the row by managedElement.ObjectGuid.
                        parameters.Add(new SqlParameter("@ManagedElementGuid", (met.ManagedElementGuidColumnName == "DeviceGuid" || met.ManagedElementGuidColumnName == "CustomerGuid" ? managedElement.ObjectGuid : managedElement.ManagedElementGuid)));
                        // A null scalar leaves RowVersion null after the cast, while any other
                        // non-byte-array result throws InvalidCastException.
                        var resultObject = ExecuteScalar(CommandType.Text, sql, parameters.ToArray());
                        // Set the rowversion on the element
                        managedElement.RowVersion = (byte[])resultObject;
                    }
                }
                // Marks the scope complete; when it joined an outer transaction, the commit still
                // waits for that outer scope.
                scope.Complete();
            }
        }

        #region Attribute Methods
        /// <summary>
        /// Delete all attributes of a given managed element, and insert ignore if already exist
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <param name="managedElementGuid"></param>
        /// <param name="managedElementAttributes"></param>
        public virtual void InsertOrUpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
        }

        /// <summary>
        /// Insert a list of attribute specs to given ME
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <param name="managedElementGuid"></param>
        /// <param name="managedElementAttributes"></param>
        public virtual void InsertManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
        }

        /// <summary>
        /// Update a list of attributes to given ME
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <param name="managedElementGuid"></param>
        /// <param name="managedElementAttributes"></param>
        public virtual void UpdateManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
        }

        /// <summary>
        /// Delete a list of attributes from a given ME
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <param name="managedElementGuid"></param>
        /// <param name="managedElementAttributes"></param>
        public virtual void DeleteManagedElementAttributes(Guid managedElementTypeGuid, Guid managedElementGuid, List<ManagedElementAttributeSpecification> managedElementAttributes)
        {
        }
        #endregion

        /// <summary>
        /// This method updates a ManagedElement and it's attributes into a table in the DataAccess database
        /// The column names for the attributes are pulled from the database
        /// </summary>
        /// <param name="managedElementSpecification"></param>
        protected virtual void UpdateManagedElementAndAttributes(bool insertOMRowVersion, ManagedElementSpecification spec)
        {
            // Only elements marked as changed are written; Unchanged returns without touching the
            // database.
            if (spec.ChangeType == ChangeType.Unchanged)
            {
                return;
            }

            if (spec.ChangeType == ChangeType.New)
            {
                // New and Deleted elements must go through the insert and delete methods, so they
                // are rejected here with ApplicationException.
                throw new ApplicationException("You cannot update a new Managed Element. You must insert it");
            }

            if (spec.ChangeType == ChangeType.Deleted)
            {
                throw new ApplicationException("You cannot update a Deleted Managed Element. You must delete it");
            }

            ManagedElementType met = GetManagedElementType(spec.ManagedElementTypeGuid);
            List<ManagedElementAttributeType> at = met.GetManagedElementAttributeTypes();
            // The statement is assembled as "Update table SET" + optional row version + attribute
            // assignments + WHERE key.
            String sql = "Update " + GetFullyQualifiedTableName(met) + " SET ";

            if (insertOMRowVersion)
            {
                // Placed first so the attribute assignments can follow after a comma.
                sql += " OMRowVersion = @OMRowVersion";
            }
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            List<String> setAttributes = new List<String>();
            // Each attribute is matched by type guid with a linear search over the type's
            // attributes; an attribute whose type is not found is left out of the statement.
            foreach (ManagedElementAttributeSpecification attribute in spec.GetAttributes())
            {
                // match up by attribute id to get the attribute name
                var columnName = (from attrType in at
                                  where attrType.ManagedElementAttributeTypeGuid == attribute.ManagedElementAttributeTypeGuid
                                  select attrType.AttributeName).FirstOrDefault();
                if (columnName != null)
                {
                    // only deleted attributes are cleared; unchanged values that are missing from the return are kept
                    if (attribute.ChangeType == ChangeType.Deleted)
                    {
                        // A deleted attribute is written as NULL. This also sets the caller's
                        // attribute object to DBNull.Value, which stays visible after the call.
                        attribute.Value = DBNull.Value;
                    }
                    // Only attributes present on the specification are assigned, so columns for
                    // absent attributes keep their stored values.
                    setAttributes.Add(" [" + columnName + "] = @" + columnName);
                    sqlParams.Add(new SqlParameter("@" + columnName, GetValueForAttributeValue(attribute.Value)));
                }
            }
            // The comma is needed only when both parts exist. For example, a row version plus
            // attributes A and B gives "SET  OMRowVersion = @OMRowVersion,  [A] = @A,[B] = @B
            // WHERE [Key] = @managedElementGuid;".
            if (insertOMRowVersion && setAttributes.Count > 0)
            {
                sql += ", ";
            }

            sql = sql + ' ' + String.Join(",", setAttributes.ToArray());

            sql = sql + " WHERE " + "[" + met.ManagedElementGuidColumnName + "] = @managedElementGuid; ";

            // if the managedElement guid column name is DeviceGuid we need to pass in the
            // DeviceGuid, since it is the key of that table.
            sqlParams.Add(new SqlParameter("@managedElementGuid", (met.ManagedElementGuidColumnName == "DeviceGuid" || met.ManagedElementGuidColumnName == "CustomerGuid" ? spec.ObjectGuid : spec.ManagedElementGuid)));

            if (insertOMRowVersion)
            {
                // A null RowVersion is written as one zero byte, as on insert.
                sqlParams.Add(new SqlParameter("@OMRowVersion", spec.RowVersion ?? new byte[1]));
            }

            // No transaction scope is opened here, so atomicity with the read-back below depends
            // on the caller's ambient transaction.
            ExecuteNonQuery(CommandType.Text, sql, sqlParams.ToArray());

            // Reads back the row version the database now holds, so the caller's next update
            // carries the current value.
            if (!insertOMRowVersion)
            {
                // Fetch the RowVersion that was just written into the database
                sql = " SELECT OMRowVersion FROM " + GetFullyQualifiedTableName(met) + " WHERE [" + met.ManagedElementGuidColumnName + "] = @managedElementGuid";
                sqlParams = new List<SqlParameter>();
                sqlParams.Add(new SqlParameter("@managedElementGuid", (met.ManagedElementGuidColumnName == "DeviceGuid" || met.ManagedElementGuidColumnName == "CustomerGuid" ? spec.ObjectGuid : spec.ManagedElementGuid)));

                object executeObject = ExecuteScalar(CommandType.Text, sql, sqlParams.ToArray());

                // A null scalar means no row matched the key, so the method throws
                // ApplicationException instead of leaving RowVersion null.
                if (executeObject == null)
                {
                    throw new ApplicationException("Query is messed up. Could not retrieve Row Version column");
                }
                spec.RowVersion = (byte[])executeObject;
            }
        }



        /// <summary>
        /// Once we receive a resync command for an object and ManagedElementType, erase the ManagedElements for that object and ManagedElementType
        /// and insert the newly listed ManagedElements.
        /// </summary>
        /// <param name="objectGuid"> The Guid of a Site or Device.</param>
        /// <param name="managedElementTypeGuid">The Guid of the ManagedElementType</param>
        /// <param name="managedElements">List of ManagedElements corresponding to the new state of the ManagedElements for the object and ManagedElementType.</param>
        public virtual void ResynManagedElements(bool insertOMRowVersion, Guid objectGuid, Guid managedElementTypeGuid, List<ManagedElementSpecification> managedElements)
        {
            // The type is resolved before the scope opens and is used only to pick the table and
            // object column for the delete.
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            var options = new TransactionOptions { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };
            // The delete and the reinsert share one transaction; InsertManagedElements joins it
            // with its own Required scope, so its Complete does not commit, and nothing is
            // committed unless this scope completes too.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, options))
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                if (met.IsForSite)
                {
                    sqlParams.Add(new SqlParameter("@CustomerGuid", objectGuid));
                }
                else
                {
                    sqlParams.Add(new SqlParameter("@DeviceGuid", objectGuid));
                }

                // Removes every row of this object in the type's table, for example all rows with
                // DeviceGuid = objectGuid for a device type.
                string sql = string.Format("DELETE FROM " + GetFullyQualifiedTableName(met) + " WHERE {0}={1}", (met.IsForSite ? "CustomerGuid" : "DeviceGuid"), (met.IsForSite ? "@CustomerGuid" : "@DeviceGuid"));
                ExecuteNonQuery(CommandType.Text, sql, sqlParams.ToArray());

                // An empty list leaves the object with no rows of this type. The inserts target
                // the table of the first element's own type.
                InsertManagedElements(insertOMRowVersion, managedElements.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// gets all managed elements of a particular Type by Type guid
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByType(Guid managedElementTypeGuid)
        {
            // Resolves the type by guid and then reads every row of its table, with no object
            // filter.
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);

            return GetManagedElementsByType(met);
        }

        /// <summary>
        /// gets all managed elements of a particular Type by schema and table name
        /// </summary>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByType(string schemaName, string tableName)
        {
            // Same as the guid overload, resolving the type by schema and table name instead.
            ManagedElementType met = GetManagedElementType(schemaName, tableName);

            return GetManagedElementsByType(met);
        }

        /// <summary>
        /// gets all managed elements of a particular Type by Type guid and Customer or Device guid
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByTypeAndObject(Guid managedElementTypeGuid, Guid objectGuid)
        {
            // The object guid is matched against CustomerGuid or DeviceGuid depending on the type.
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            return GetManagedElementsByTypeAndObject(met, objectGuid);
        }

        /// <summary>
        /// gets all managed elements of a particular Type by schema and table name and Device guid
        /// </summary>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByTypeAndDevice(string schemaName, string tableName, Guid deviceGuid)
        {
            // Although the parameter is a device guid, a site type makes the filter use
            // CustomerGuid, because the shared helper picks the column from the type.
            ManagedElementType met = GetManagedElementType(schemaName, tableName);
            return GetManagedElementsByTypeAndObject(met, deviceGuid);
        }

        /// <summary>
        /// gets all managed elements of a particular Type by Type guid and Site guid
        /// </summary>
        /// <param name="managedElementTypeGuid"></param>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(Guid managedElementTypeGuid, Guid siteGuid)
        {
            // Resolves by guid and filters through the approved-site join below.
            ManagedElementType met = GetManagedElementType(managedElementTypeGuid);
            return GetManagedElementsByTypeAndSite(met, siteGuid);
        }

        /// <summary>
        /// gets all managed elements of a particular Type by schema and table name and Site guid
        /// </summary>
        /// <returns></returns>
        public virtual List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(string schemaName, string tableName, Guid siteGuid)
        {
            ManagedElementType met = GetManagedElementType(schemaName, tableName);
            // Resolves by schema and table name and uses the same approved-site join.
            return GetManagedElementsByTypeAndSite(met, siteGuid);
        }

        private List<ManagedElementSpecification> GetManagedElementsByType(ManagedElementType met)
        {
            List<ManagedElementSpecification> meSpecs = new List<ManagedElementSpecification>();

            // No WHERE clause, so the result holds every row of the type's table and can be large.
            string sql = "SELECT * FROM " + GetFullyQualifiedTableName(met);
            using (IDataReader dreader = ExecuteDataReader(CommandType.Text, sql))
            {

                while (dreader.Read())
                {
                    meSpecs.Add(CreateManagedElementSpecification(met, dreader));
                }
            }
            return meSpecs;
        }

        private List<ManagedElementSpecification> GetManagedElementsByTypeAndObject(ManagedElementType met, Guid objectGuid)
        {
            List<ManagedElementSpecification> meSpecs = new List<ManagedElementSpecification>();
            // The same flag drives both the parameter name and the column name, so the two always
            // match.
            string objectParamKey = met.IsForSite ? "@CustomerGuid" : "@DeviceGuid";
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter(objectParamKey, objectGuid));

            string sql = string.Format("SELECT * FROM " + GetFullyQualifiedTableName(met) + " WHERE {0} = {1}", (met.IsForSite ? "CustomerGuid" : "DeviceGuid"), objectParamKey);
            using (IDataReader dreader = ExecuteDataReader(CommandType.Text, sql, sqlParams.ToArray()))
            {

                while (dreader.Read())
                {
                    meSpecs.Add(CreateManagedElementSpecification(met, dreader));
                }
            }
            return meSpecs;
        }

        private List<ManagedElementSpecification> GetManagedElementsByTypeAndSite(ManagedElementType met, Guid siteGuid)
        {
            List<ManagedElementSpecification> meSpecs = new List<ManagedElementSpecification>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@CustomerGuid", siteGuid));

            // The inner join keeps only rows whose CustomerGuid is listed in dbo.ApprovedSite_All,
            // so an unapproved site returns an empty list. The table must have a CustomerGuid
            // column whatever the type's site flag is. SELECT * also returns the join table's
            // columns, but only the type's columns are read by name.
            string sql = "SELECT * FROM " + GetFullyQualifiedTableName(met) + " INNER JOIN dbo.ApprovedSite_All ON dbo.ApprovedSite_All.GUID = " + GetFullyQualifiedTableName(met) + ".CustomerGuid WHERE dbo.ApprovedSite_All.GUID = @CustomerGuid";
            using (IDataReader dreader = ExecuteDataReader(CommandType.Text, sql, sqlParams.ToArray()))
            {

                while (dreader.Read())
                {
                    meSpecs.Add(CreateManagedElementSpecification(met, dreader));
                }
            }
            return meSpecs;
        }

        /// <summary>
        /// Builds one specification from the reader's current row, so callers must have called Read
        /// first.
        /// </summary>
        private ManagedElementSpecification CreateManagedElementSpecification(ManagedElementType met, IDataReader dataReader)
        {
            ManagedElementSpecification meSpec = new ManagedElementSpecification();
            // DateCreated, the object column, OMRowVersion, the key column and DateModified are
            // read outside the try below; a missing column or a DBNull in any of them throws out
            // of this method.
            meSpec.DateDiscovered = (System.DateTime)dataReader["DateCreated"];

            if (met.IsForSite)
            {
                meSpec.ObjectGuid = (System.Guid)dataReader["CustomerGuid"];
            }
            else
            {
                meSpec.ObjectGuid = (System.Guid)dataReader["DeviceGuid"];
            }
            // The row version is copied so the specification can later be written back with it.
            meSpec.RowVersion = (byte[])dataReader["OMRowVersion"];
            meSpec.ManagedElementGuid = (System.Guid)dataReader[met.ManagedElementGuidColumnName];
            meSpec.ManagedElementTypeGuid = met.ManagedElementTypeGuid;
            meSpec.ManagedElementType = met.TypeName;


            DateTime dateModified = (System.DateTime)dataReader["DateModified"];
            // Every attribute type of the element type is tried against the row, and each value
            // found becomes one attribute on the specification.
            foreach (ManagedElementAttributeType at in met.GetManagedElementAttributeTypes())
            {
                try
                {
                    // Reading a column the row lacks throws IndexOutOfRangeException, which the
                    // catch below turns into a skipped attribute.
                    var tempAttrCol = dataReader[at.AttributeName];

                    // A NULL column produces no attribute at all rather than one with a null
                    // value.
                    if (tempAttrCol == null || tempAttrCol == DBNull.Value)
                    {
                        continue;
                    }

                    // All attributes of a row share the row's DateCreated and DateModified, since
                    // the table holds only one pair per element.
                    var attrSpec = new ManagedElementAttributeSpecification()
                    {
                        AttributeName = at.AttributeName,
                        DateCreated = meSpec.DateDiscovered,
                        DateModified = dateModified,
                        ManagedElementGuid = meSpec.ManagedElementGuid
                    };



                    if (at.IsArray)
                    {
                        // Array attributes are stored as text, so their value is converted to a
                        // string.
                        attrSpec.Value = Convert.ChangeType(tempAttrCol, typeof(string));
                    }
                    else
                    {
                        // DataType holds a .NET type name, and "System.Float" in any letter case
                        // is mapped to "System.Single" because .NET has no System.Float type; for
                        // example, "system.float" yields a float value. An unknown name makes
                        // Type.GetType return null, and the ArgumentNullException from ChangeType,
                        // like any conversion or overflow error, is not caught.
                        attrSpec.Value = Convert.ChangeType(tempAttrCol, Type.GetType(string.Compare(at.DataType, "System.Float", true) == 0 ? "System.Single" : at.DataType));
                    }


                    attrSpec.ManagedElementAttributeTypeGuid = at.ManagedElementAttributeTypeGuid;

                    // The attribute is added only after its value converted, so a failed
                    // conversion adds nothing.
                    meSpec.AddAttribute(attrSpec);
                }
                catch (IndexOutOfRangeException)
                {
                    // Could not find Column for attribute so just skip the attribute
                }
            }
            return meSpec;
        }

        #region Element lookups without the element type
        // Each type keeps its elements in a table of its own, so an element cannot be found
        // from its guid or device alone, and the XML load is a SQL Server procedure.

        public virtual ManagedElementSpecification GetManagedElement(Guid managedElementGuid)
        {
            // Calling this base version always throws, since no table can be chosen without the
            // type.
            throw new NotSupportedException("The managed element type is needed to find its table.");
        }

        public virtual void DeleteManagedElement(Guid managedElementGuid)
        {
            throw new NotSupportedException("The managed element type is needed to find its table.");
        }

        public virtual void DeleteAllManagedElementsByDevice(Guid deviceGuid)
        {
            throw new NotSupportedException("The managed element type is needed to find its table.");
        }

        public virtual void DeleteAllOSXManagedElementsByDevice(Guid deviceGuid)
        {
            throw new NotSupportedException("The managed element type is needed to find its table.");
        }

        public virtual DataSet ProcessManagedElementFromXml(string xmlDeleteMEAndDATA_byMETypeGuidAndDeviceGuid, string xmlDeleteMEAndDATA_byMEGuid, string xmlDeleteDATA_byMEGuidAndMEATypeGuidAndDateCreated, string xmlInsertME_withDATA, string xmlUpdateDATA, string xmlChecksumInput)
        {
            // Calling this base version always throws NotSupportedException, whatever XML is
            // passed.
            throw new NotSupportedException("The XML load runs on the SQL Server managed element provider.");
        }
        #endregion

        #region Methods needed for checksum validations

        /// <summary>
        /// Method that checks if there is a constraint for the managed element type/device combination
        /// </summary>
        public virtual void CheckConstraints(Guid managedElementTypeGuid, Guid deviceGuid)
        {
        }
        #endregion
        #endregion
    }
}
