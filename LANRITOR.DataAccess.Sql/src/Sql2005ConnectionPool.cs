/*
 * Hands out one SqlConnection per ambient System.Transactions transaction, so commands inside the
 * same transaction share a single connection. Connections are kept in a lock-guarded dictionary
 * keyed by transaction. The first request in a transaction creates the connection, registers it
 * and subscribes to the transaction's completion event; the completion handler then removes,
 * closes and disposes it. Outside a transaction no connection is supplied, and no SqlTransaction
 * objects are created.
 */
using System;
using log4net;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Transactions;

using LANRITOR.Common;
namespace LANRITOR.DataAccess.Sql
{
    public class Sql2005ConnectionPool : ConnectionPool
    {

        private Dictionary<Transaction, SqlConnection> m_connectionTable;

        public Sql2005ConnectionPool()
        {

            m_connectionTable = new Dictionary<Transaction, SqlConnection>();

        }
        public override SqlConnection GetConnection(string connectionString)
        {
            // Without an ambient transaction there is no key for the table, so null is returned.
            if (Transaction.Current == null)
            {
                return null;
            }

            SqlConnection connection;

            lock (m_connectionTable)
            {
                if (!m_connectionTable.TryGetValue(Transaction.Current, out connection))
                {

                    // A transaction that is no longer active cannot take a new enlisted
                    // connection, so creation is refused.
                    if (Transaction.Current.TransactionInformation.Status != TransactionStatus.Active)
                    {
                        throw new ApplicationException("The ambient transaction is '" + Transaction.Current.TransactionInformation.Status.ToString() + "' and cannot be used to create a new connection");
                    }
                    SqlConnectionStringBuilder sqlProps = new SqlConnectionStringBuilder(connectionString);
                    sqlProps.Enlist = true;
                    sqlProps.TransactionBinding = "Explicit Unbind";

                    connection = new SqlConnection(sqlProps.ConnectionString);
                    m_connectionTable.Add(Transaction.Current, connection);
                    // The handler is subscribed only when the connection is created, so each
                    // transaction gets one cleanup.
                    Transaction.Current.TransactionCompleted += new TransactionCompletedEventHandler(Current_TransactionCompleted);
                }
            }

            // This check runs outside the lock; a cached connection found closed is reopened
            // rather than replaced.
            if (connection.State == System.Data.ConnectionState.Closed)
            {
                connection.Open();
            }

            return connection;
        }

        void Current_TransactionCompleted(object sender, TransactionEventArgs e)
        {

            try
            {


                // The completing transaction's entry is removed under the same lock that
                // GetConnection uses.
                if (e.Transaction != null)
                {
                    lock (m_connectionTable)
                    {
                        SqlConnection connection;
                        if (m_connectionTable.TryGetValue(e.Transaction, out connection))
                        {
                            m_connectionTable.Remove(e.Transaction);
                            connection.Close();
                            connection.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Cleanup errors are logged and not rethrown, because this runs from the
                // transaction's completion event.
                MWLogger.Write(MWErrorCode.DBOpCustom, ex);
            }

        }

        /// <summary>
        /// Transactions come from the ambient scope, so no SqlTransaction is produced here.
        /// </summary>
        public override SqlTransaction GetTransaction(string connectionString) { return null; }


        public override bool ManagesTransactions
        {
            get
            {
                return false;
            }
        }
    }
}
