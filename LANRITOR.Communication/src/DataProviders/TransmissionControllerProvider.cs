/*
 * Reads and writes CommunicationController rows as TransmissionControllerDTO through the
 * CommunicationDataProvider base class. The base class gets its connection from whichever of the
 * four constructors is used: none, a connection, a transaction or a connection string.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql.Communication;
using System.Data;

namespace LANRITOR.Communication.DataProviders
{
    public class TransmissionControllerProvider : CommunicationDataProvider<TransmissionControllerDTO>
    {
		public TransmissionControllerProvider() { }

		public TransmissionControllerProvider(SqlConnection connection) : base(connection) { }

		public TransmissionControllerProvider(SqlTransaction transaction) : base(transaction) { }

		public TransmissionControllerProvider(string connectionString) : base(connectionString) { }

        /// <summary>
        /// SELECT * returns the whole row; CreateObject picks out the six columns it needs.
        /// </summary>
        public LANRITOR.DataAccess.Sql.Communication.TransmissionControllerDTO GetTransmissionController(int communicationControllerID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));

            string commandText = @"
                SELECT      *
                FROM        CommunicationController
                WHERE       CommunicationControllerID = @communicationControllerID;
            ";

            return this.ReadOne(CommandType.Text, commandText, parameters.ToArray());
        }

		/// <summary>
		/// XLOCK with HOLDLOCK takes an exclusive row lock that is kept until the surrounding
		/// transaction ends. Other exclusive readers of the same row wait until it commits or rolls
		/// back. Without a transaction, the lock ends with the statement.
		/// </summary>
		public LANRITOR.DataAccess.Sql.Communication.TransmissionControllerDTO GetTransmissionControllerWithExclusiveLock(int communicationControllerID)
		{
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));

			string commandText = @"
                SELECT      *
                FROM        CommunicationController with (XLOCK,HOLDLOCK,rowlock)
                WHERE       CommunicationControllerID = @communicationControllerID;
            ";

			return this.ReadOne(CommandType.Text, commandText, parameters.ToArray());
		}


        public void InsertOrUpdate(TransmissionControllerDTO dto, bool ignoreMaxPackageID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(new SqlParameter("@CommunicationControllerID", dto.CommunicationControllerID));

            if (!ignoreMaxPackageID)
                parameters.Add(new SqlParameter("@MaxPackageID", dto.MaxPackageID));

            parameters.Add(new SqlParameter("@AckProcessedID", dto.AckProcessedID));
            parameters.Add(new SqlParameter("@AckReceivedID", dto.AckReceivedID));
            parameters.Add(new SqlParameter("@ProcessedID", dto.ProcessedID));
            parameters.Add(new SqlParameter("@ReceivedID", dto.ReceivedID));

			string commandText = "MW_InsertOrUpdateCommunicationController";

            this.ExecuteNonQuery(CommandType.StoredProcedure, commandText, parameters.ToArray());
        }

        /// <summary>
        /// Removes the rows of every controller, not just one.
        /// </summary>
        public void DeleteAll()
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            string commandText = @"DELETE FROM CommunicationController";

            this.ExecuteNonQuery(CommandType.Text, commandText, parameters.ToArray());
        }

        /// <summary>
        /// Each column is cast straight to int, so a NULL value in any of them throws
        /// InvalidCastException.
        /// </summary>
        protected override TransmissionControllerDTO CreateObject(SqlDataReader dataReader)
        {
            return new TransmissionControllerDTO()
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
