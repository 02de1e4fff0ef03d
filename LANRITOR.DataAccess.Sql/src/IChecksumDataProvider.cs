/*
 * Declares two GetMD5Hash overloads: data reader to byte array, and string to string.
 */
using System.Data;
using System.Data.SqlClient;

namespace LANRITOR.DataAccess.Sql
{
    public interface IChecksumDataProvider
    {
        byte[] GetMD5Hash(IDataReader dataReader);
        string GetMD5Hash(string input);
    }
}
