/*
 * Contract for the host services a plugin can call: device and site lookups, open alert log
 * counts, logging, database access, script tasks, the current user and their preferences, access
 * checks, and sending CommandData to SC or to an OM. ApplicationContext builds one implementation
 * from configuration, and every Logger forwards its calls to the logging methods here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Objects;

namespace LANRITOR.PluginManagement.Facade
{
    public interface IApplicationContext
    {
        List<Guid> GetDevicesByPluginVersion(int varID, Guid pluginVersionGuid,Guid customerGuid);
        List<int> GetTemplateIDsByPluginVersionGuid(int varID, Guid pluginVersionGuid);
        void CheckServiceModuleSupport(Guid pluginVersionGuid, Guid deviceGuid, Version minimumMWVersion);
        bool IsDeviceUp(Guid deviceGuid);
        Device GetDevice(Guid deviceGuid);
        Site GetSite(Guid siteGuid);
        Site GetSite(int siteID);
        /// <summary>
        /// templateIDs is a params array, so callers may pass any number of template IDs, including
        /// none.
        /// </summary>
        int GetNumberOfOpenAlertLogsByCustomerAndTemplates(Guid customerGuid, params int[] templateIDs);

        /// <summary>
        /// Each logging method takes the type to log under; Logger passes its own LoggerType.
        /// </summary>
        void LogError(Type type,string error);
        void LogError(Type type,Exception ex);
        void LogErrorFormat(Type type,string message, params object[] arguments);
        void LogWarning(Type type,string warning);
        void LogWarningFormat(Type type,string warning, params object[] arguments);
        void LogInfo(Type type,string info);
        void LogInfoFormat(Type type,string info, params object[] arguments);
        bool LogIsDebugEnabled(Type type);
        void LogDebug(Type type,string debug);
        void LogDebugFormat(Type type,string message, params object[] arguments);
        /// <summary>
        /// Parameters pair a string ID with an object value for the logged entry.
        /// </summary>
        void LogErrorCode(ErrorCode code, Exception ex, params LogEntryParameter[] parameters);

        void RegisterEntityFrameworkMetadataConnectionString(string modelName, string dbProvider, string connectionString);
        T GetEntityObjectContext<T>(string modelName) where T : ObjectContext;
        String GetConnectionString();
        String GetDbProvider();
        /// <summary>
        /// The Execute methods take raw SQL plus any number of DbParameter values.
        /// </summary>
        object ExecuteScalarSql(string sql, params DbParameter[] dbParameters);
        IDataReader ExecuteReaderSql(string sql, params DbParameter[] dbParameters);
        void ExecuteNonQuerySql(string sql, params DbParameter[] dbParameters);
        DataSet ExecuteDataSetSql(string sql, params DbParameter[] dbParameters);
        byte[] GetMD5Hash(IDataReader dataReader);

        List<ScriptParameter> GetScriptParameters(int varID, Guid scriptGuid);
        /// <summary>
        /// parameterInputs maps script parameters, such as those from GetScriptParameters, to their
        /// input strings.
        /// </summary>
        bool CreateRunNowTask(int varID, string taskName, string taskCreatorName, Guid deviceGuid, Guid scriptGuid, Dictionary<ScriptParameter, string> parameterInputs);

        User GetCurrentUser();
        UserPreference GetUserPreference(String preferenceName);
        void SaveUserPreference(String preferenceName, String value);

        Boolean CheckHasAccessToRemoting();
        Boolean CheckHasAccessToReporting();
        Boolean CheckHasAccessAutomatedTasks();
        Boolean CheckHasAccessToAlerting();

        void SendDataToSC(CommandData data);
        /// <summary>
        /// Unlike SendDataToSC, this call names its target OM by Guid.
        /// </summary>
        void SendDataToOM(Guid omGuid, CommandData data);

        string GetHelpLink(string key);
    }
}
