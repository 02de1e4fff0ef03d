using System.Collections.Generic;
using System.Data;
using LANRITOR.Common;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    /// <summary>
    /// The network scan's stored settings: the ranges to scan and to leave out (NetworkScanConfig,
    /// one row per entry with the install's NetworkScanConfig fields ScanType "Range", "Single" or
    /// "Subnet", IPAddress1, IPAddress2 and Exclude), and the site credentials the scans sign in
    /// with (Authentication rows of ApplicationType "Site").
    /// </summary>
    public class NetworkScanConfigDbProvider
    {
        public DataTable GetNetworkScanConfig()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT * FROM [NetworkScanConfig]")).Tables[0];
        }

        /// <summary>
        /// The scan settings replace every stored entry, exclusions included.
        /// </summary>
        public void SaveNetworkScanConfig(DataTable scanSettings)
        {
            SqlHelperGeneric.ExecuteQueryListInTransaction(SqlHelperGeneric.QList_ReplaceTable("NetworkScanConfig", scanSettings, true));
        }

        /// <summary>
        /// The exclusion rules replace the stored exclusions; each row is stored with Exclude set.
        /// </summary>
        public void SaveExclusionRules(DataTable exclusionRules)
        {
            DataTable rows = exclusionRules.Copy();
            if (!rows.Columns.Contains("Exclude"))
                rows.Columns.Add("Exclude", typeof(bool));
            foreach (DataRow row in rows.Rows)
                row["Exclude"] = true;
            ParameterizedQueryList queryList = SqlHelperGeneric.QList_ReplaceTable("NetworkScanConfig", rows, false);
            queryList.Insert(0, new ParameterizedQuery("DELETE FROM [NetworkScanConfig] WHERE [Exclude] = @Exclude", SqlHelperGeneric.CreateDbParameter("@Exclude", SqlDbType.Bit, true)));
            SqlHelperGeneric.ExecuteQueryListInTransaction(queryList);
        }

        /// <summary>
        /// The site's credentials for one protocol ("SNMP": the community in UserName; "SSH"); the
        /// password stays encrypted as stored.
        /// </summary>
        public List<AuthenticationCredentials> GetSiteCredentials(string protocol)
        {
            List<AuthenticationCredentials> retval = new List<AuthenticationCredentials>();
            DataSet ds = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                "SELECT * FROM [Authentication] WHERE [ApplicationType] = @ApplicationType AND [Protocol] = @Protocol",
                new[] { SqlHelperGeneric.CreateDbParameterNVarchar("@ApplicationType", 50, "Site"), SqlHelperGeneric.CreateDbParameterNVarchar("@Protocol", 20, protocol) }));
            foreach (DataRow row in ds.Tables[0].Rows)
                retval.Add(new AuthenticationCredentials(row));
            return retval;
        }
    }
}
