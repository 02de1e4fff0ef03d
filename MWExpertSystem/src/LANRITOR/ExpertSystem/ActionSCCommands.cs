using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using log4net;
using Midalin.MW.OM.DataAccess;

namespace LANRITOR.ExpertSystem.ActionManagers
{
    /// <summary>
    /// Fetches the commands queued for this site at the Service Center, hands each to the
    /// command processors interested in its name and posts its result back.
    /// </summary>
    public class ActionSCCommands
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionSCCommands instance = new ActionSCCommands();

        private readonly List<ICommandProcessor> processors = new List<ICommandProcessor>();

        public static ActionSCCommands Instance()
        {
            return instance;
        }

        public List<ICommandProcessor> Processors
        {
            get { return processors; }
        }

        public void RunGetCommandsFromSC()
        {
            logger.Info("ActionSCCommands: get commands from the Service Center requested");
            Guid siteGuid = DataBaseUtil.GetSiteGUID();
            IOMCommandServiceV6 service = AdminProxy.CurrentAdminProxy.GetOMCommandService();
            FastCommand command;
            while ((command = service.GetCommand(siteGuid)) != null)
            {
                Process(command, service);
            }
        }

        /// <summary>
        /// A service module command that the fast-command poller of remote control took from the
        /// Service Center.
        /// </summary>
        public void OnServiceModuleCommandReceived(object sender, ServiceModuleCommand command)
        {
            Process(command, AdminProxy.CurrentAdminProxy.GetOMCommandService());
        }

        private void Process(FastCommand command, IOMCommandServiceV6 service)
        {
            DefaultFastCommandResult result = new DefaultFastCommandResult(command);
            try
            {
                ServiceModuleCommand moduleCommand = command as ServiceModuleCommand;
                string commandName = moduleCommand != null ? moduleCommand.Command : command.GetType().Name;
                DataSet ds = new DataSet(commandName);
                DataTable args = ds.Tables.Add("Args");
                args.Columns.Add("Name", typeof(string));
                args.Columns.Add("Value", typeof(string));
                if (moduleCommand != null && moduleCommand.Args != null)
                {
                    foreach (KeyValuePair<string, string> arg in moduleCommand.Args)
                        args.Rows.Add(arg.Key, arg.Value);
                }
                foreach (ICommandProcessor processor in processors)
                {
                    if (processor.IsInterestedIn(commandName))
                        processor.ProcessCommand(commandName, ds);
                }
            }
            catch (Exception ex)
            {
                logger.Error("ActionSCCommands: command " + command.CommandGuid + " failed", ex);
                result.Exception = ex;
            }
            service.AddCommandResult(result);
        }
    }
}
