/*
 * Reads and writes the CommunicationController row of each controller ID, holding MaxPackageID,
 * the sequence counter that package inserts advance, and the AckProcessedID, AckReceivedID,
 * ProcessedID and ReceivedID counters. Rows are read either plainly or under an exclusive row
 * lock. InsertOrUpdate writes them as an upsert: an UPDATE first, then an INSERT when no row
 * matched, both in one transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Transactions;

using LANRITOR.DataAccess.Sql.Communication;

namespace Midalin.MW.OM.DataAccess.Communication
{
    public class SqlGenericTransmissionControllerProvider : GenericDataProvider<TransmissionControllerDTO>
    {
        public TransmissionControllerDTO GetTransmissionController(int communicationControllerID)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            string sql = @"
                SELECT      *
                FROM        CommunicationController
                WHERE       CommunicationControllerID = @communicationControllerID;
            ";
            return ReadOne(CommandType.Text, sql, parameters.ToArray());
        }

        /// <summary>
        /// XLOCK with HOLDLOCK keeps the row exclusively locked until the surrounding transaction
        /// ends, so inside a caller's TransactionScope this blocks other lockers and package
        /// inserts for this controller until that scope finishes.
        /// </summary>
        public TransmissionControllerDTO GetTransmissionControllerWithExclusiveLock(int communicationControllerID)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            string sql = @"
                SELECT      *
                FROM        CommunicationController with (XLOCK,HOLDLOCK,rowlock)
                WHERE       CommunicationControllerID = @communicationControllerID;
            ";
            return ReadOne(CommandType.Text, sql, parameters.ToArray());
        }

        /// <summary>
        /// With ignoreMaxPackageID true, the stored MaxPackageID is left as it is, so the counter
        /// advanced by package inserts is not replaced by the DTO's value; the other four counters
        /// are always written.
        /// </summary>
        public void InsertOrUpdate(TransmissionControllerDTO dto, bool ignoreMaxPackageID)
        {
            var transOptions = new TransactionOptions();
            transOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(
                TransactionScopeOption.Required, transOptions))
            {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@CommunicationControllerID", dto.CommunicationControllerID));
            // @MaxPackageID is added only when the chosen UPDATE references it.
            if (!ignoreMaxPackageID)
            {
                parameters.Add(new SqlParameter("@MaxPackageID", dto.MaxPackageID));
            }
            parameters.Add(new SqlParameter("@AckProcessedID", dto.AckProcessedID));
            parameters.Add(new SqlParameter("@AckReceivedID", dto.AckReceivedID));
            parameters.Add(new SqlParameter("@ProcessedID", dto.ProcessedID));
            parameters.Add(new SqlParameter("@ReceivedID", dto.ReceivedID));

            string sql;
            if (ignoreMaxPackageID)
            {
                sql =
                    @"
                    UPDATE  [CommunicationController] 
                    SET     AckProcessedID = @AckProcessedID, AckReceivedID = @AckReceivedID,
                            ProcessedID = @ProcessedID, ReceivedID = @ReceivedID
                    WHERE	[CommunicationControllerID] = @CommunicationControllerID";
            }
            else
            {
                sql =
                    @"
                    UPDATE  [CommunicationController] 
                    SET     MaxPackageID = @MaxPackageID, AckProcessedID = @AckProcessedID, AckReceivedID = @AckReceivedID,
                            ProcessedID = @ProcessedID, ReceivedID = @ReceivedID
                    WHERE	[CommunicationControllerID] = @CommunicationControllerID";
            }


            // Zero affected rows means no row exists for this ID yet, so one is inserted.
            if (ExecuteNonQuery(CommandType.Text, sql, parameters.ToArray()) == 0)
            {

                // A new row always starts MaxPackageID at 0, whatever the DTO or flag holds, so
                // the first package inserted afterwards gets sequence ID 1.
                sql =
                    @" 	
                	INSERT INTO [CommunicationController]
                    (CommunicationControllerID, MaxPackageID, AckProcessedID, AckReceivedID, ProcessedID, ReceivedID)
                    VALUES (@CommunicationControllerID, 0, @AckProcessedID, @AckReceivedID, @ProcessedID, @ReceivedID)";

                // The list goes through CopyParameters because its instances are already attached
                // to the UPDATE command.
                ExecuteNonQuery(CommandType.Text, sql, SqlHelperGeneric.CopyParameters(parameters).ToArray());
            }
            // Complete the transaction.  
            scope.Complete();
            }
        }

        public void DeleteAll()
        {
            string sql = "DELETE FROM CommunicationController";
            ExecuteNonQuery(CommandType.Text, sql);
        }

        /// <summary>
        /// All six columns must be non-null ints; a DBNull throws InvalidCastException.
        /// </summary>
        protected override TransmissionControllerDTO CreateObject(IDataReader dataReader)
        {
            return new TransmissionControllerDTO
            {
                CommunicationControllerID = (int)dataReader["CommunicationControllerID"],
                AckProcessedID = (int)dataReader["AckProcessedID"],
                AckReceivedID = (int)dataReader["AckReceivedID"],
                MaxPackageID = (int)dataReader["MaxPackageID"],
                ProcessedID = (int)dataReader["ProcessedID"],
                ReceivedID = (int)dataReader["ReceivedID"],
            };
        }
    }
}
