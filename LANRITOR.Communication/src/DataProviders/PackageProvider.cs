/*
 * Reads and writes CommunicationPackage rows as PackageDTO objects. Each method builds a
 * SqlParameter list and hands it to an inherited execute helper. Inserts and range reads call
 * stored procedures, while deletes and sequence renumbering run inline SQL. Every method except
 * DeleteAll is limited to one CommunicationControllerID, and the constructors only pass their
 * argument on to the base class.
 */
using System;
using System.Collections.Generic;
using LANRITOR.DataAccess;
using LANRITOR.DataAccess.Sql.Communication;
using System.Data.SqlClient;

namespace LANRITOR.Communication.DataProviders
{
    /// <summary>
    /// Communication service data provider class for CommunicationPackage table.
    /// </summary>
    public class PackageProvider : CommunicationDataProvider<PackageDTO>
    {
        public PackageProvider() : base(){}
        public PackageProvider(SqlConnection connection):base(connection){}
        public PackageProvider(SqlTransaction transaction) : base(transaction){}
        public PackageProvider(string connectionString):base(connectionString){}

        /// <summary>
        /// Sends the package's controller ID, reference ID and data to the stored procedure and
        /// converts its scalar result to int; a null result becomes 0 through Convert.ToInt32.
        /// </summary>
        public int InsertPackageAndUpdateTranssmissionController(PackageDTO package)
        {
            List<SqlParameter> prms = new List<SqlParameter>();
            prms.Add(new SqlParameter("@CommunicationControllerID", package.CommunicationControllerID));
            prms.Add(new SqlParameter("@ReferenceID", package.ReferenceID));
            prms.Add(new SqlParameter("@Data", package.Data));

            string spName = "Mw_InsertPackageAndUpdateTranssmissionController";
            return Convert.ToInt32(this.ExecuteScalar(System.Data.CommandType.StoredProcedure, spName, prms.ToArray()));
        }

        /// <summary>
        /// Only forwards the controller ID, sequence bounds and byte limit; how rows are chosen and
        /// limited is decided inside the OM_GetPackages procedure.
        /// </summary>
        public List<PackageDTO> GetPackages(int communicationControllerID, int startSequenceID, int endSequenceID, int maxBytes)
        {
            List<SqlParameter> prms = new List<SqlParameter>();
            prms.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            prms.Add(new SqlParameter("@startSequenceID", startSequenceID));
            prms.Add(new SqlParameter("@endSequenceID", endSequenceID));
            prms.Add(new SqlParameter("@maxBytes", maxBytes));

            string spName = "OM_GetPackages";
            return this.ReadMany(System.Data.CommandType.StoredProcedure, spName, prms.ToArray());
        }

        public void DeletePackagesInRange(int communicationControllerID, int startSequenceID, int endSequenceID)
        {
            List<SqlParameter> prms = new List<SqlParameter>();
            prms.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            prms.Add(new SqlParameter("@startSequenceID", startSequenceID));
            prms.Add(new SqlParameter("@endSequenceID", endSequenceID));


            // Both bounds are inclusive: start 5 and end 9 remove sequence IDs 5 through 9 for
            // this controller only, and a start above the end removes nothing.
            string sql = @"
				DELETE FROM 
                CommunicationPackage 
                WHERE   SequenceID >= @startSequenceID AND SequenceID <= @endSequenceID 
                        AND CommunicationControllerID = @communicationControllerID";
            this.ExecuteNonQuery(System.Data.CommandType.Text, sql, prms.ToArray());
        }

        public void UpdateAllSequenceNumbers(int communicationControllerID, int offset)
        {
            List<SqlParameter> prms = new List<SqlParameter>();
            prms.Add(new SqlParameter("@communicationControllerID", communicationControllerID));
            prms.Add(new SqlParameter("@offset", offset));

            // Subtracts the offset from every sequence ID of the controller: with offset 100, ID
            // 150 becomes 50, and a negative offset raises IDs instead.
            string sql = @"
				Update  CommunicationPackage 
                SET     SequenceID = SequenceID - @offset
                WHERE   CommunicationControllerID = @communicationControllerID";
            this.ExecuteNonQuery(System.Data.CommandType.Text, sql, prms.ToArray());
        }

        public void DeleteAll()
        {
            List<SqlParameter> prms = new List<SqlParameter>();
            
 
			// There is no WHERE clause, so rows of every controller are removed; the parameter
			// list stays empty.
			string sql = "DELETE FROM CommunicationPackage";
			this.ExecuteNonQuery(System.Data.CommandType.Text, sql, prms.ToArray());
        }

        #region Object builder
        /// <summary>
        ///  Builds a PackageDTO by reading a single CommunicationPackage record from the database.
        /// </summary>
        /// <param name="dataReader">DataReader object for a database read.</param>
        protected override PackageDTO CreateObject(SqlDataReader dataReader)
        {
            // The direct casts throw InvalidCastException if any of the four columns holds NULL,
            // since the reader returns DBNull for it.
            return new PackageDTO
            {
                CommunicationControllerID = (int)dataReader["CommunicationControllerID"],
                Data = (byte[])dataReader["Data"],
                ReferenceID = (Guid)dataReader["ReferenceID"],
                SequenceID = (int)dataReader["SequenceID"]
            };
        }

        #endregion
    }
}
