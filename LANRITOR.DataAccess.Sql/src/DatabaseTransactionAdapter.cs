using System;
using System.Data;

/// <summary>
/// Generic transactional adapter for database connection. We turn an existing database
/// connection into a transaction enabled connection.
/// </summary>
public class DatabaseTransactionAdapter : AdapterBase
{
    /// <summary>
    /// The adapter takes ownership of this connection and disposes it at the end of the
    /// transaction.
    /// </summary>
    private IDbConnection connection;
    private IDbTransaction transaction;

    /// <summary>
    /// Creates a new DatabaseTransactionAdapter.
    /// </summary>
    /// <param name="connection">The database connection to enable transactional operation on.</param>
    public DatabaseTransactionAdapter(IDbConnection connection)
    {
        this.connection = connection;
    }

    /// <summary>
    /// Enables updating db via transaction using the begintransaction command
    /// </summary>
    public IDbTransaction Transaction
    {
        // Null before the adapter is enlisted and again after commit or rollback.
        get { return transaction; }
    }

    protected override void Connect()
    {
        // The connection must already be open, because BeginTransaction is called on it directly.
        transaction = connection.BeginTransaction();
    }

    protected override void DoRollback()
    {
        transaction.Rollback();
    }

    protected override bool DoCommit()
    {
        try
        {
            transaction.Commit();
            return true;
        }
        catch (Exception)
        {
            // The commit exception is swallowed here; the base class turns false into an abort.
            return false;
        }
    }

    /// <summary>
    /// Both fields are set to null so a second call does nothing.
    /// </summary>
    protected override void Dispose()
    {
        if (transaction != null)
        {
            transaction.Dispose();
            transaction = null;
        }
        if (connection != null)
        {
            connection.Dispose();
            connection = null;
        }
    }
}
