/*
 * Lists SQL Server instances found by SMO enumeration, sorted by server name, either as
 * server\instance strings or as distinct server names. GetNetworkServers can drop entries whose
 * machine part matches this computer's name; GetLocalServers asks SMO for local instances only and
 * always keeps instance names.
 */
using Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Data;

namespace Midalin.MW.Install.Business
{
	public class SqlManagementProvider
	{
		public static List<string> GetNetworkServers(bool remoteOnly, bool serverNameOnly)
		{
            List<string> lstNetworkServers = GetServers(false, serverNameOnly);

            string localhostServerName = System.Environment.MachineName.ToLower();

            if (remoteOnly)
            {
                List<string> retList = new List<string>();

                foreach (string server in lstNetworkServers)
                {
                    // The machine part is the text before the first backslash, compared after
                    // lower-casing. On host BUILD01, "build01\SQLEXPRESS" is dropped and "DB02" is
                    // kept.
                    if (! localhostServerName.Equals(server.Split('\\')[0].ToLower()))
                    {
                        retList.Add(server);
                    }
                }
                return retList;
            }
            else
            {
                return lstNetworkServers;
            }

		}

		public static List<string> GetLocalServers()
		{
			return GetServers(true, false);
		}

		private static List<string> GetServers(bool localOnly, bool serverNameOnly)
		{
			DataTable dt = SmoApplication.EnumAvailableSqlServers(localOnly);
			DataView dv = dt.DefaultView;
			List<string> lstNames = new List<string>(dt.Rows.Count);

			//ensure servers are in alphabetical order
			dv.Sort = "[Server] ASC";

			foreach (DataRowView drv in dv)
			{
				string instanceName = (string)drv["Server"];

                // Instance is DBNull for a default instance, which is then listed by server name
                // alone.
                if ((!serverNameOnly) && (drv["Instance"] != System.DBNull.Value))
				{
					instanceName += @"\" + (string)drv["Instance"];
				}

                if (!serverNameOnly)
                {
                    lstNames.Add(instanceName);
                }
                else
                {
                    // With serverNameOnly no instance is appended, so a machine with several
                    // instances would repeat; this check keeps one entry per server.
                    if (!lstNames.Contains(instanceName))
                    {
                        lstNames.Add(instanceName);
                    }
                }
			}
			return lstNames;
		}
    }
}
