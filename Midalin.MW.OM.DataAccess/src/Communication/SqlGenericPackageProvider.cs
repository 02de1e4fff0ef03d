/*
 * Stores and reads numbered packages per communication controller in CommunicationPackage. An
 * insert reserves the next sequence number by reading the controller row's MaxPackageID under an
 * exclusive lock, writing it back plus one, and inserting the package under that number, all in
 * one transaction. GetPackages reads a sequence range but first lets GetComPackageEndSeqID shorten
 * it so the summed DataLength stays within a byte budget. Range deletes, renumbering by an offset
 * and a full delete complete the set.
 */
using System;
using System.Transactions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using LANRITOR.DataAccess.Sql.Communication;

namespace Midalin.MW.OM.DataAccess.Communication
{
    public class SqlGenericPackageProvider : GenericDataProvider<PackageDTO>
    {
        public int InsertPackageAndUpdateTranssmissionController(PackageDTO package)
        {
            int maxPackageID;
            // ReadCommitted with Required joins an ambient transaction if one exists; the number
            // reservation and both writes below commit or roll back together.
            var transOptions = new TransactionOptions();
            transOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(
                TransactionScopeOption.Required, transOptions))
            {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@CommunicationControllerID", package.CommunicationControllerID));
            parameters.Add(new SqlParameter("@ReferenceID", package.ReferenceID));
            SqlParameter dataParam = new SqlParameter("@Data", package.Data);
            dataParam.SqlDbType = System.Data.SqlDbType.Image;
            parameters.Add(dataParam);
            // DataLength is stored beside Data so GetComPackageEndSeqID can sum package sizes in
            // SQL without reading the blobs; Data must not be null here.
            parameters.Add(new SqlParameter("@DataLength", package.Data.Length));
            // XLOCK with HOLDLOCK keeps an exclusive lock on this controller row until the
            // transaction ends, so a concurrent insert for the same controller waits and cannot
            // read the same MaxPackageID.
            string sql = @"    
            	SELECT  MaxPackageID + 1 
            	FROM    CommunicationController with (XLOCK,HOLDLOCK,rowlock)
            	WHERE   CommunicationControllerID = @CommunicationControllerID";

            maxPackageID = (int)ExecuteScalar(CommandType.Text, sql, parameters.ToArray());

            // A stored MaxPackageID of -1 or lower yields 0 or less and throws before anything is
            // written; a stored 4 gives 5 and passes.
            if (maxPackageID < 1)
            {
                string msg = "MaxPackageID should never be less than 1";
                throw new ArgumentOutOfRangeException("maxPackageID", maxPackageID, msg);
            }

            sql =
            @"
            	Update  CommunicationController
            	SET     MaxPackageID = @maxPackageID
            	WHERE   CommunicationControllerID = @CommunicationControllerID";

            // The update reuses the whole list, including @Data and @DataLength, which its SQL
            // does not reference.
            parameters.Add(new SqlParameter("@maxPackageID", maxPackageID));

            // The same SqlParameter instances were already attached to the SELECT command, and
            // ADO.NET does not allow one instance in two commands' collections, so the list goes
            // through SqlHelperGeneric.CopyParameters before each reuse.
            ExecuteNonQuery(CommandType.Text, sql, SqlHelperGeneric.CopyParameters(parameters).ToArray()
            );

            // The package takes the number just reserved as its SequenceID, so a controller's
            // sequence IDs rise by one per insert.
            sql =
            @"INSERT INTO CommunicationPackage (CommunicationControllerID, SequenceID, ReferenceID, Data
                            ,DataLength
                            )
            	VALUES		(@CommunicationControllerID, @maxPackageID, @ReferenceID, @Data
                            ,@DataLength
                            );";

                        ExecuteNonQuery(CommandType.Text, sql, SqlHelperGeneric.CopyParameters(parameters).ToArray());

            // Complete the transaction.  
            scope.Complete();
            }
            // An exception before scope.Complete leaves the scope uncompleted, so disposing it
            // rolls back both the counter update and the insert.
            return maxPackageID;
        }


        /// <summary>
        /// Thrown by GetComPackageEndSeqID when a range's start lies after its end; the message
        /// carries the range, a previous end ID, the controller and the byte budget, and the second
        /// constructor adds a byte count and wraps an inner instance.
        /// </summary>
        public class PackageEndSequenceIDBeforeStartSequenceID : ApplicationException
        {
            public PackageEndSequenceIDBeforeStartSequenceID(int startSequenceID, int endSequenceID, int prevEndSequenceID, int communicationControllerID, int maxBytes)
                : base(string.Format("[startSequenceID_{0} > endSequenceID_{1} prevEndSequenceID={2} communicationControllerID={3} maxBytes={4}]", startSequenceID, endSequenceID, prevEndSequenceID, communicationControllerID, maxBytes))
            {
            }
            public PackageEndSequenceIDBeforeStartSequenceID(int startSequenceID, int endSequenceID, int prevEndSequenceID, int communicationControllerID, int maxBytes, Int64 bytes, PackageEndSequenceIDBeforeStartSequenceID innerException)
                : base(string.Format("[startSequenceID_{0} > endSequenceID_{1} prevEndSequenceID={2} communicationControllerID={3} maxBytes={4} bytes={5}]", startSequenceID, endSequenceID, prevEndSequenceID, communicationControllerID, maxBytes, bytes), innerException)
            {
            }
        }

        /// <summary>
        /// Finds the last sequence ID from startSequenceID up to endSequenceID whose packages,
        /// summed from the start, fit in maxBytes; returns 0 when there is nothing to read, which
        /// GetPackages treats as an empty result.
        /// </summary>
        private int GetComPackageEndSeqID(int communicationControllerID, int startSequenceID, int endSequenceID, int maxBytes)
        {
            // A one-package range is returned without a size check, so a single package larger
            // than maxBytes is still delivered.
            if (startSequenceID == endSequenceID)
            {
                return endSequenceID;
            }

            if (startSequenceID > endSequenceID)
            {
                throw new PackageEndSequenceIDBeforeStartSequenceID(startSequenceID, endSequenceID, -1, communicationControllerID, maxBytes);
            }

            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@startSequenceID", startSequenceID));
            parameters.Add(new SqlParameter("@endSequence", endSequenceID));
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            string sql = @" SELECT  SUM(DataLength) 
                        FROM CommunicationPackage            
                    WHERE   SequenceID >= @startSequenceID 
                        AND SequenceID <= @endSequence 
                        AND CommunicationControllerID = @communicationControllerID";

            object result = ExecuteScalar(CommandType.Text, sql, parameters.ToArray());
            // SUM over no matching rows gives NULL, mapped to 0 so the caller returns no packages.
            if (result == null || result == DBNull.Value)
            {
                return 0;
            }

            // If the whole range fits, no per-row read is needed.
            if (Convert.ToInt64(result) <= maxBytes)
            {
                return endSequenceID;
            }

            List<long> resultDataLengths = new List<long>();

            List<DbParameter> parameters2 = new List<DbParameter>();
            parameters2.Add(new SqlParameter("@startSequenceID", startSequenceID));
            parameters2.Add(new SqlParameter("@endSequence", endSequenceID));
            parameters2.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            string sql2 = @" SELECT  DataLength
                    FROM CommunicationPackage            
            	WHERE   SequenceID >= @startSequenceID 
                    AND SequenceID <= @endSequence 
                    AND CommunicationControllerID = @communicationControllerID
                    ORDER BY SequenceID ASC";

            using (IDataReader reader = ExecuteReader(CommandType.Text, sql2, parameters2.ToArray()))
            {
                // Running totals are stored, not single sizes: lengths 100, 200, 300 give [100,
                // 300, 600], ascending because lengths are non-negative, which BinarySearch
                // requires.
                long datalengths = 0;
                while (reader.Read())
                {
                    datalengths = datalengths + (long)reader["DataLength"];
                    resultDataLengths.Add(datalengths);
                }
            }

            // Rows can be deleted between the two queries; none left means nothing to return.
            if (resultDataLengths.Count == 0)
            {
                return 0;
            }

            // A hit at index i means packages start through start+i total exactly maxBytes. Adding
            // the row index to startSequenceID relies on the range's sequence IDs being
            // consecutive from startSequenceID.
            int index = resultDataLengths.BinarySearch(maxBytes);
            if (index >= 0)
            {
                return startSequenceID + index;
            }

            // The first package alone exceeds maxBytes: ~index is 0, so startSequenceID is
            // returned and that package is still sent, e.g. totals [500, ...] with maxBytes 300.
            if (resultDataLengths[0] >= maxBytes)
            {
                return startSequenceID + ~index;
            }

            // ~index is the position of the first total above maxBytes, so the one before it is
            // the last that fits: totals [100, 300, 600] with maxBytes 400 give ~index 2 and
            // startSequenceID + 1.
            return startSequenceID + (~index - 1);

        }

        /// <summary>
        /// Reads one controller's packages in sequence order from startSequenceID to the end ID
        /// that GetComPackageEndSeqID allows within maxBytes, so the result may stop before
        /// endSequenceID.
        /// </summary>
        public List<PackageDTO> GetPackages(int communicationControllerID, int startSequenceID, int endSequenceID, int maxBytes)
        {
            int calculatedEndSequence = GetComPackageEndSeqID(communicationControllerID, startSequenceID, endSequenceID, maxBytes);
            if (calculatedEndSequence == 0)
            {
                return new List<PackageDTO>();
            }
            string sql = @"
                SELECT	
                       [CommunicationControllerID]
                      ,[SequenceID]
                      ,[ReferenceID]
                      ,[Data]
            	FROM	CommunicationPackage
            	WHERE	SequenceID >= @startSequenceID 
                    AND SequenceID <= @calculatedEndSequence 
                    AND CommunicationControllerID = @communicationControllerID
                ORDER 
                      BY CommunicationControllerID ASC
                       , SequenceID ASC";

            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@startSequenceID", startSequenceID));
            parameters.Add(new SqlParameter("@calculatedEndSequence", calculatedEndSequence));
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            return ReadMany(CommandType.Text, sql, parameters.ToArray());
        }

        /// <summary>
        /// Both range ends are inclusive.
        /// </summary>
        public void DeletePackagesInRange(int communicationControllerID, int startSequenceID, int endSequenceID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            parameters.Add(new SqlParameter("@startSequenceID", startSequenceID));
            parameters.Add(new SqlParameter("@endSequenceID", endSequenceID));

            string sql =
            @"
				DELETE FROM 
                CommunicationPackage 
                WHERE   SequenceID >= @startSequenceID AND SequenceID <= @endSequenceID 
                        AND CommunicationControllerID = @communicationControllerID";

            ExecuteNonQuery(CommandType.Text, sql, parameters.ToArray());
        }

        /// <summary>
        /// Subtracts offset from every package sequence ID of the controller, e.g. offset 100 turns
        /// 101..103 into 1..3; CommunicationController.MaxPackageID is not changed here.
        /// </summary>
        public void UpdateAllSequenceNumbers(int communicationControllerID, int offset)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            parameters.Add(new SqlParameter("@offset", offset));

            string sql =
            @"
				Update  CommunicationPackage 
                SET     SequenceID = SequenceID - @offset
                WHERE   CommunicationControllerID = @communicationControllerID";

            ExecuteNonQuery(CommandType.Text, sql, parameters.ToArray());
        }

        /// <summary>
        /// Clears the packages of every controller, not just one.
        /// </summary>
        public void DeleteAll()
        {
            string sql = "DELETE FROM CommunicationPackage";
            ExecuteNonQuery(CommandType.Text, sql);
        }

        /// <summary>
        /// Maps the four columns GetPackages selects; DataLength is not read, and every column must
        /// be non-null.
        /// </summary>
        protected override PackageDTO CreateObject(IDataReader dataReader)
        {
            return new PackageDTO
            {
                CommunicationControllerID = (int)dataReader["CommunicationControllerID"],
                Data = (byte[])dataReader["Data"],
                ReferenceID = (Guid)dataReader["ReferenceID"],
                SequenceID = (int)dataReader["SequenceID"],
            };
        }
    }
}
