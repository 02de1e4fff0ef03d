/*
 * Declares one method that turns any object value into a byte array.
 */
using System.Data.SqlClient;

namespace LANRITOR.DataAccess.Sql
{
	public interface IByteProvider
	{
		byte[] GetBytes(object value);
	}
}
