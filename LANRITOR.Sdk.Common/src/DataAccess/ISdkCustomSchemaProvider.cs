using System;
using System.Linq;
using LANRITOR.Common;

namespace LANRITOR.Sdk.Common.DataAccess
{
    /// <summary>
    /// Provides access to custom SDK schemas.
    /// </summary>
    public interface ISdkCustomSchemaProvider
    {
        /// <summary>
        /// Determines if the specified schema exists.
        /// </summary>
        /// <param name="schema">The schema to check.</param>
        /// <returns>True if the schema exists; otherwise, false.</returns>
        bool SchemaExists(string schema);

        /// <summary>
        /// Creates the specified schema.
        /// </summary>
        /// <param name="schema">The schema to create.</param>
        void CreateSchema(string schema);

        /// <summary>
        /// Drops the schema tied to the given plugin. dropAllObjects says whether the objects
        /// inside the schema are dropped as well.
        /// </summary>
        void DropSchema(Guid pluginGuid, string schema, bool dropAllObjects);

        /// <summary>
        /// Determines if the specified table exists in the specified schema.
        /// </summary>
        /// <param name="schema">The schema to check.</param>
        /// <param name="table">The table to check.</param>
        /// <returns>True if the table exists in the schema; otherwise, false.</returns>
        bool TableExists(string schema, string table);

        /// <summary>
        /// Drops the specified table in the specified schema.
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table to drop.</param>
        void DropTable(string schema, string table);

        /// <summary>
        /// Creates the specified custom event type table in the specified schema.
        /// The table is created with a non-unique clustered index on the StartDateTime column named Idx_StartDateTime.
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table to create.</param>
        void CreateEventsTable(string schema, string table);

        /// <summary>
        ///  Creates the specified managed element type table in the specified schema.
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table to create.</param>
        void CreateObjectTable(string schema, string table);

        /// <summary>
        /// Notifies caller if a table is empty
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table to check.</param>
        /// <returns>True if the table is empty.</returns>
        bool TableIsEmpty(string schema, string table);

        /// <summary>
        /// Determines if the specified column exists in the specified table has the specified name.
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table in which the column exists.</param>
        /// <param name="column">The column name to check.</param>
        /// <returns>True if the specified column exists in the specified table and schema.</returns>
        bool ColumnExists(string schema, string table, string column);

        /// <summary>
        /// Adds the specified column to the specified table in the specified schema.
        /// The column may be Nullable or Not Nullable, pass a value to indicate which.
        /// </summary>
        /// <param name="schema">The schema in which the table exists.</param>
        /// <param name="table">The table to which to add the column.</param>
        /// <param name="column">The name of the column to add.</param>
        /// <param name="type">The data type of the column to add.</param>
        /// <param name="isNullable">Pass <b>true</b> if column may contain <c>NULL</c>; otherwise, pass <b>false</b>.</param>
        void AddColumn(string schema, string table, string column, DataTypeEnum type, bool isNullable);

        /// <summary>
        /// Drops the specified column from the specified table in the specified schema.
        /// </summary>
        /// <param name="schema">The scehma in which the table exists.</param>
        /// <param name="table">The table in which the column exists.</param>
        /// <param name="column">The column to drop.</param>
        void DropColumn(string schema, string table, string column);

        /// <summary>
        /// Drops a view with a specified name from the specified schema.
        /// </summary>
        /// <param name="schema">The schema in which the view exists.</param>
        /// <param name="view">The name of the view to drop.</param>
        void DropView(string schema, string view);

        /// <summary>
        /// Drops a stored procedure with a specified name from in the specified schema.
        /// </summary>
        /// <param name="schema">The schema in which the stored procedure exists.</param>
        /// <param name="procedure">The name of the store procedure to drop.</param>
        void DropStoredProcedure(string schema, string procedure);

        /// <summary>
        /// Drops a function with a specified name from the specified schema.
        /// </summary>
        /// <param name="schema">The schema in which the function exists.</param>
        /// <param name="function">The name of the function to drop.</param>
        void DropFunction(string schema, string function);
    }
}
