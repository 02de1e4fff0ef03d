/*
 * Returns an open reader over the NetworkService row matching one id; the class has only a private
 * constructor and a static method.
 */
using System.Data;
using System.Data.SqlClient;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.DataAccess
{
	public class NetworkServiceUtil : Util
	{
		private NetworkServiceUtil()
		{
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it; an unknown id yields a reader
		/// with no rows.
		/// </summary>
		public static IDataReader GetNetworkService(int nNwkServiceID)
		{
			SqlParameter spNwkServiceID = new SqlParameter("@NwkServiceID", nNwkServiceID);
            return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(
                                                @"
                SELECT * FROM NetworkService WHERE NetworkServiceID = @NwkServiceID", spNwkServiceID));
		}
	}
}
