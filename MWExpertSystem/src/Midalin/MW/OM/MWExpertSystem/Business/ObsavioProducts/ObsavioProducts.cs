using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Communication.Commands;
using LANRITOR.ExpertSystem.ActionManagers;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.Deployment
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Avanan deployment");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.DeploymentStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Avanan deployment status report");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.Deployment
{
    public static class Entry
    {
        public static void Main()
        {
            IBUDeploymentManager.Instance().Start();
            if (!ActionSCCommands.Instance().Processors.Contains(IBUDeploymentManager.Instance()))
                ActionSCCommands.Instance().Processors.Add(IBUDeploymentManager.Instance());
        }
    }

    /// <summary>
    /// Keeps the backup-agent deployments the Service Center asks for (DeployFenvofenBackUpAgent),
    /// one row a device in IBUDeployment. The project holds no code that installs the agent,
    /// so a deployment stays Pending.
    /// </summary>
    public class IBUDeploymentManager : ModuleManager<IBUDeploymentManager>, ICommandProcessor
    {
        public void TriggerIBUAgentDeploymentNow()
        {
            Requested("IBU agent deployment");
        }

        public bool IsInterestedIn(string commandName)
        {
            return commandName == TextBasedOMCommands.DeployFenvofenBackUpAgent;
        }

        public void ProcessCommand(string commandName, DataSet ds)
        {
            var args = ds.Tables["Args"].Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r => (string)r["Value"]);
            Guid device = new Guid(args["DeviceGuid"]);
            string countryCode;
            args.TryGetValue("CountryCode", out countryCode);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM [IBUDeployment] WHERE [DeviceGuid] = @deviceGuid", new SqlParameter("@deviceGuid", device)));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [IBUDeployment] ([DeviceGuid], [CountryCode], [Status]) VALUES (@deviceGuid, @countryCode, 'Pending')",
                new SqlParameter("@deviceGuid", device), new SqlParameter("@countryCode", (object)countryCode ?? DBNull.Value)));
            logger.Info("IBU agent deployment for " + device + " stored");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.DeploymentStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            IBUDeploymentStatusReportManager.Instance().Start();
        }
    }

    public class IBUDeploymentStatusReportManager : ModuleManager<IBUDeploymentStatusReportManager>
    {
        public void TriggerIBUDeploymentStatusReportNow()
        {
            Requested("IBU deployment status report");
            DataTable deployments = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT * FROM [IBUDeployment]")).Tables[0];
            if (deployments.Rows.Count > 0)
                Communication.ServiceCenter.Instance.SendData(new IBUDeploymentStatusCommandData(deployments));
        }
    }
}
