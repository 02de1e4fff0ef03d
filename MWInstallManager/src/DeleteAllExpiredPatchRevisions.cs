using System.Data;
using System.Data.SqlClient;
using LANRITOR.Setup;

namespace MWInstallManager
{
    /// <summary>
    /// After an Onsite Manager upgrade: deletes the expired revisions of every patch through the
    /// MWData stored procedure DeleteExpiredPatchRevisions (a null update means all updates).
    /// </summary>
    public static class DeleteAllExpiredPatchRevisions
    {
        public static void Start(string connectionString)
        {
            SetupLog.Info("Deleting the expired patch revisions.");
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand("DeleteExpiredPatchRevisions", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandTimeout = 0;
                command.Parameters.Add("@updateGuid", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
                connection.Open();
                int rows = command.ExecuteNonQuery();
                SetupLog.Info("Deleted the expired patch revisions: " + rows + " rows.");
            }
        }
    }
}
