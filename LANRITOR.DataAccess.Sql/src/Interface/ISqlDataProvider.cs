/*
 * Declares SqlClient command execution from a CommandType, SQL text and params SqlParameter
 * values. It returns a reader, an int, a scalar object or a DataSet, and also provides SqlBulkCopy
 * factories with default or given options.
 */
namespace LANRITOR.DataAccess.Sql.Interface
{
    using System.Data;
    using System.Data.SqlClient;

    public interface ISqlDataProvider
    {
        SqlDataReader ExecuteReader(CommandType type, string sqlStr, params SqlParameter[] dataParameters);
        int ExecuteNonQuery(CommandType type, string sqlStr, params SqlParameter[] dataParameters);
        object ExecuteScalar(CommandType type, string sqlStr, params SqlParameter[] dataParameters);
        DataSet ExecuteDataset(CommandType type, string sqlStr, params SqlParameter[] dataParameters);

        SqlBulkCopy CreateSqlBulkCopy();
        SqlBulkCopy CreateSqlBulkCopy(SqlBulkCopyOptions options);

        /// <summary>
        /// This ExecuteReader overload takes a Query object, an isSC flag and a sortColumn in place
        /// of raw SQL text.
        /// </summary>
        SqlDataReader ExecuteReader(Query query, bool isSC, string sortColumn, params SqlParameter[] dataParameters);
    }
}
