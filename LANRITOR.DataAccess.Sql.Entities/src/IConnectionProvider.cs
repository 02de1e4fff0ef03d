using System.Data.Common;

namespace LANRITOR.DataAccess.Sql.Entities
{
    /// <summary>
    /// Provides database connections for repositories
    /// </summary>
    public interface IConnectionProvider
    {
        /// <summary>
        /// Gets a new database connection with the specified connection string
        /// </summary>
        /// <param name="connectionString">The connection string to use</param>
        /// <returns>A new DbConnection instance</returns>
        DbConnection GetNewConnection(string connectionString);

        /// <summary>
        /// Gets a transaction-aware connection
        /// </summary>
        /// <param name="connectionString">The connection string to use</param>
        /// <returns>A DbConnection instance</returns>
        DbConnection GetTransactionConnection(string connectionString);
    }
}
