using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Objects;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using LANRITOR.Common;
using LANRITOR.PluginManagement.Facade;
using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
using CommandData = LANRITOR.PluginManagement.Facade.CommandData;
using RegisterCommandsAttribute = LANRITOR.PluginManagement.Facade.RegisterCommandsAttribute;
using Device = LANRITOR.PluginManagement.Facade.Device;

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PluginMonitor
{
    /// <summary>
    /// The older plug-in host: the assemblies directly in the Plugins folder hold facade plug-ins
    /// (IMonitoringPlugin, ICommunicationPlugin), loaded into the service; a plug-in marked
    /// [RegisterCommands(true)] registers the plug-in commands of its assembly, which are run by name.
    /// </summary>
    public class PlugInManager_Legacy : ModuleManager<PlugInManager_Legacy>
    {
        private readonly Dictionary<string, object> plugins = new Dictionary<string, object>();
        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();

        /// <summary>
        /// Loads the plug-ins of the folder that are not running yet.
        /// </summary>
        public void CheckPluginPorcessesForReboot()
        {
            if (!Directory.Exists(PluginManager.PluginsFolder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(PluginManager.PluginsFolder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                catch (Exception ex)
                {
                    logger.Error("Plug-in assembly " + file + " could not be loaded", ex);
                    continue;
                }
                foreach (Type type in types.Where(t => t.IsClass && !t.IsAbstract
                    && (typeof(IMonitoringPlugin).IsAssignableFrom(t) || typeof(ICommunicationPlugin).IsAssignableFrom(t))))
                {
                    lock (plugins)
                    {
                        if (!plugins.ContainsKey(type.FullName))
                        {
                            Load(type, types);
                        }
                    }
                }
            }
        }

        private void Load(Type type, Type[] assemblyTypes)
        {
            try
            {
                object plugin = Activator.CreateInstance(type);
                if (plugin is IMonitoringPlugin)
                {
                    ((IMonitoringPlugin)plugin).Load();
                }
                else
                {
                    ((ICommunicationPlugin)plugin).Load();
                }
                plugins[type.FullName] = plugin;
                RegisterCommandsAttribute register = (RegisterCommandsAttribute)Attribute.GetCustomAttribute(type, typeof(RegisterCommandsAttribute));
                if (register != null && register.Value)
                {
                    lock (commands)
                    {
                        foreach (Type command in assemblyTypes.Where(t => !t.IsAbstract && typeof(PluginCommand).IsAssignableFrom(t)))
                        {
                            commands[command.FullName] = command;
                        }
                    }
                }
                logger.Info("Plug-in " + type.FullName + " loaded");
            }
            catch (Exception ex)
            {
                logger.Error("Plug-in " + type.FullName + " could not be loaded", ex);
            }
        }

        /// <summary>
        /// Loads the plug-ins again, with the assemblies the folder holds now.
        /// </summary>
        public void Refresh()
        {
            lock (plugins)
            {
                plugins.Clear();
                lock (commands)
                {
                    commands.Clear();
                }
            }
            CheckPluginPorcessesForReboot();
        }

        public Type FindCommand(string commandName)
        {
            lock (commands)
            {
                Type command;
                return commands.TryGetValue(commandName, out command) ? command : null;
            }
        }

        /// <summary>
        /// Runs a registered command; the command data, when given, goes to its constructor.
        /// </summary>
        public void RunCommand(string commandName, CommandData commandData)
        {
            Type type = FindCommand(commandName);
            if (type == null)
            {
                throw new ArgumentException("No plug-in registered the command " + commandName, "commandName");
            }
            PluginCommand command = (PluginCommand)(commandData == null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, commandData));
            logger.Info("Running plug-in command " + commandName);
            command.Run();
        }
    }

    /// <summary>
    /// The service's side of the facade for its plug-ins (named in the FacadeSettings section of the
    /// service's config): logging into the service log and the MWLogger, and the engine's devices.
    /// What belongs to the Service Center (users, sites, templates, scripts, tasks, the database
    /// and data transfers) is not supported in the OM.
    /// </summary>
    public class LegacyApplicationContext : IApplicationContext
    {
        private static ILog Log(Type type)
        {
            return LogManager.GetLogger(type);
        }

        public void LogError(Type type, string error) { Log(type).Error(error); }
        public void LogError(Type type, Exception ex) { Log(type).Error(ex.Message, ex); }
        public void LogErrorFormat(Type type, string message, params object[] arguments) { Log(type).ErrorFormat(message, arguments); }
        public void LogWarning(Type type, string warning) { Log(type).Warn(warning); }
        public void LogWarningFormat(Type type, string warning, params object[] arguments) { Log(type).WarnFormat(warning, arguments); }
        public void LogInfo(Type type, string info) { Log(type).Info(info); }
        public void LogInfoFormat(Type type, string info, params object[] arguments) { Log(type).InfoFormat(info, arguments); }
        public bool LogIsDebugEnabled(Type type) { return Log(type).IsDebugEnabled; }
        public void LogDebug(Type type, string debug) { Log(type).Debug(debug); }
        public void LogDebugFormat(Type type, string message, params object[] arguments) { Log(type).DebugFormat(message, arguments); }

        public void LogErrorCode(ErrorCode code, Exception ex, params LogEntryParameter[] parameters)
        {
            MWLogger.Write((MWErrorCode)(int)code, ex, "", parameters.Select(p => new MWLogEntryParameter(p.ID, p.Value)).ToArray());
        }

        public bool IsDeviceUp(Guid deviceGuid)
        {
            LANRITOR.ExpertSystem.Factories.Device device = HostMonitoringContext.FindDevice(deviceGuid);
            return device != null && device.IsUp;
        }

        public Device GetDevice(Guid deviceGuid)
        {
            LANRITOR.ExpertSystem.Factories.Device device = HostMonitoringContext.FindDevice(deviceGuid);
            return device == null ? null : new Device { DeviceGuid = device.DeviceGuid, DeviceID = device.DeviceID };
        }

        public List<Guid> GetDevicesByPluginVersion(int varID, Guid pluginVersionGuid, Guid customerGuid) { throw new FacadeOMNotSupportedMethodException(); }
        public List<int> GetTemplateIDsByPluginVersionGuid(int varID, Guid pluginVersionGuid) { throw new FacadeOMNotSupportedMethodException(); }
        public void CheckServiceModuleSupport(Guid pluginVersionGuid, Guid deviceGuid, Version minimumMWVersion) { throw new FacadeOMNotSupportedMethodException(); }
        public Site GetSite(Guid siteGuid) { throw new FacadeOMNotSupportedMethodException(); }
        public Site GetSite(int siteID) { throw new FacadeOMNotSupportedMethodException(); }
        public int GetNumberOfOpenAlertLogsByCustomerAndTemplates(Guid customerGuid, params int[] templateIDs) { throw new FacadeOMNotSupportedMethodException(); }
        public void RegisterEntityFrameworkMetadataConnectionString(string modelName, string dbProvider, string connectionString) { throw new FacadeOMNotSupportedMethodException(); }
        public T GetEntityObjectContext<T>(string modelName) where T : ObjectContext { throw new FacadeOMNotSupportedMethodException(); }
        public string GetConnectionString() { throw new FacadeOMNotSupportedMethodException(); }
        public string GetDbProvider() { throw new FacadeOMNotSupportedMethodException(); }
        public object ExecuteScalarSql(string sql, params DbParameter[] dbParameters) { throw new FacadeOMNotSupportedMethodException(); }
        public IDataReader ExecuteReaderSql(string sql, params DbParameter[] dbParameters) { throw new FacadeOMNotSupportedMethodException(); }
        public void ExecuteNonQuerySql(string sql, params DbParameter[] dbParameters) { throw new FacadeOMNotSupportedMethodException(); }
        public DataSet ExecuteDataSetSql(string sql, params DbParameter[] dbParameters) { throw new FacadeOMNotSupportedMethodException(); }
        public byte[] GetMD5Hash(IDataReader dataReader) { throw new FacadeOMNotSupportedMethodException(); }
        public List<ScriptParameter> GetScriptParameters(int varID, Guid scriptGuid) { throw new FacadeOMNotSupportedMethodException(); }
        public bool CreateRunNowTask(int varID, string taskName, string taskCreatorName, Guid deviceGuid, Guid scriptGuid, Dictionary<ScriptParameter, string> parameterInputs) { throw new FacadeOMNotSupportedMethodException(); }
        public User GetCurrentUser() { throw new FacadeOMNotSupportedMethodException(); }
        public UserPreference GetUserPreference(string preferenceName) { throw new FacadeOMNotSupportedMethodException(); }
        public void SaveUserPreference(string preferenceName, string value) { throw new FacadeOMNotSupportedMethodException(); }
        public bool CheckHasAccessToRemoting() { throw new FacadeOMNotSupportedMethodException(); }
        public bool CheckHasAccessToReporting() { throw new FacadeOMNotSupportedMethodException(); }
        public bool CheckHasAccessAutomatedTasks() { throw new FacadeOMNotSupportedMethodException(); }
        public bool CheckHasAccessToAlerting() { throw new FacadeOMNotSupportedMethodException(); }
        public void SendDataToSC(CommandData data) { throw new FacadeOMNotSupportedMethodException(); }
        public void SendDataToOM(Guid omGuid, CommandData data) { throw new FacadeOMNotSupportedMethodException(); }
        public string GetHelpLink(string key) { throw new FacadeOMNotSupportedMethodException(); }
    }
}
