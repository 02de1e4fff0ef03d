using System.Data;
using Midalin.MW.OM.DataAccess;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// The Onsite Manager's settings as they are posted to the Service Center after registration.
    /// </summary>
    public static class OMConfigurationUtil
    {
        /// <summary>
        /// The MWConfig table of the site's database and, in table ServiceAccount, the account the
        /// services run under (UserName, Password).
        /// </summary>
        public static DataSet GetOMSettings(string user, string pwd)
        {
            DataSet settings = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT [Key], [Value] FROM MWConfig"));
            settings.DataSetName = "OMSettings";
            settings.Tables[0].TableName = "MWConfig";
            DataTable account = settings.Tables.Add("ServiceAccount");
            account.Columns.Add("UserName");
            account.Columns.Add("Password");
            account.Rows.Add(user, pwd);
            return settings;
        }
    }
}
