/*
 * Declares the client contract for an external antivirus service, covering account registration,
 * agent install URLs, settings, devices, task templates and the per-device virus chest. Most
 * operations come as a synchronous method paired with a Task-returning one that takes the same
 * arguments. The parameter names show how identifiers are chained: an account id scopes settings,
 * devices, task templates and the virus chest, while setting ids, task template ids and device ids
 * or agent UUIDs each select one object within that account. Some members have no async pair, such
 * as the origin-typed registration, the services-list install URL, the overrides list, the status
 * queries and the default task request.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider
{
    public interface ISyberaProvider
    {
        /// <summary>
        /// The partner identifier is an int here, but a string in the overload that also takes an
        /// account origin type.
        /// </summary>
        SyberaAccountSetting RegisterAccount(int partnerId);
        SyberaAccountSetting RegisterAccount(string partnerId, SyberaAccountOriginType origin);
        Task<SyberaAccountSetting> RegisterAccountAsync(int partnerId);
        /// <summary>
        /// The optional arguments default to no server flag, a full install and "EMBEDDED"; the
        /// Task-returning form below has no config_param parameter.
        /// </summary>
        SyberaInstall GetInstallUrl(string syberaAccountId, string settingsId, bool? isServer = null, bool full = true, string config_param = "EMBEDDED");
        Task<SyberaInstall> GetInstallUrlAsync(string syberaAccountId, string settingsId, bool? isServer = null, bool full = true);
        /// <summary>
        /// This overload takes a prebuilt request object that carries its own Url, Data and HTTP
        /// method instead of separate arguments.
        /// </summary>
        SyberaInstall GetInstallUrl(ISyberaRequest request);
        /// <summary>
        /// This is the only install URL overload that takes an explicit list of services.
        /// </summary>
        SyberaInstall GetInstallUrl(string syberaAccountId, List<string> services, string settingsId, bool? isServer = null, bool full = true, string config_param = "EMBEDDED");
        Task<SyberaInstall> GetInstallUrlAsync(ISyberaRequest request);
        SyberaSetting GetSetting(string syberaSettingId);
        Task<SyberaSetting> GetSettingAsync(string syberaSettingId);
        /// <summary>
        /// The one-argument overload takes no SyberaSetting to create from; the Task-returning form
        /// exists only for the two-argument overload.
        /// </summary>
        SyberaAccountSetting CreateSettings(string syberaAccountId);
        SyberaAccountSetting CreateSettings(string syberaAccountId, SyberaSetting setting);
        Task<SyberaAccountSetting> CreateSettingsAsync(string syberaAccountId, SyberaSetting setting);
        /// <summary>
        /// The items passed are settings model items, the same type GetSettingOverrides returns,
        /// rather than a whole SyberaSetting.
        /// </summary>
        bool UpdateSetting(string syberaSettingId, IEnumerable<SyberaAccountSettingModelItem> setting);
        Task<bool> UpdateSettingAsync(string syberaSettingId, IEnumerable<SyberaAccountSettingModelItem> setting);
        bool DeleteSetting(string syberaSettingId);
        Task<bool> DeleteSettingAsync(string syberaSettingId);
        /// <summary>
        /// Despite the name, this returns SyberaAccountSetting objects rather than bare id strings.
        /// </summary>
        IEnumerable<SyberaAccountSetting> GetSettingIdsForSyberaAccountId(string syberaAccountId);
        Task<IEnumerable<SyberaAccountSetting>> GetSettingIdsForSyberaAccountIdAsync(string syberaAccountId);
        /// <summary>
        /// This takes no arguments and returns the same item type that UpdateSetting accepts.
        /// </summary>
        List<SyberaAccountSettingModelItem> GetSettingOverrides();
        SyberaAccountDevices GetAllDevices(string syberaAccountId);
        Task<SyberaAccountDevices> GetAllDevicesAsync(string syberaAccountId);
        /// <summary>
        /// Assign and unassign calls return a string, while the device delete and status calls
        /// return bool.
        /// </summary>
        string AssignDeviceSetting(string syberaSettingId, SyberaSettingAssignDevice deviceData);
        Task<string> AssignDeviceSettingAsync(string syberaSettingId, SyberaSettingAssignDevice deviceData);
        /// <summary>
        /// Device delete and enable or disable calls identify the device by account id plus agent
        /// UUID, not by a device id.
        /// </summary>
        bool DeleteDevice(string syberaAccountId, string agentUuid);
        Task<bool> DeleteDeviceAsync(string syberaAccountId, string agentUuid);
        bool UpdateDeviceStatus(string syberaAccountId, string agentUuid, bool enabled);
        Task<bool> UpdateDeviceStatusAsync(string syberaAccountId, string agentUuid, bool enabled);
        string UnAssignDeviceSetting(string syberaSettingId, SyberaSettingAssignDevice deviceData);
        Task<string> UnAssignDeviceSettingAsync(string syberaSettingId, SyberaSettingAssignDevice deviceData);
        IEnumerable<SyberaAccountTaskTemplate> GetAllTaskTemplates(string syberaAccountId);
        Task<IEnumerable<SyberaAccountTaskTemplate>> GetAllTaskTemplatesAsync(string syberaAccountId);
        SyberaTaskTemplate GetTaskTemplate(string taskTemplateId);
        Task<SyberaTaskTemplate> GetTaskTemplateAsync(string taskTemplateId);
        string CreateTaskTemplate(string syberaAccountId, SyberaTaskTemplateRequest taskTemplate);
        Task<string> CreateTaskTemplateAsync(string syberaAccountId, SyberaTaskTemplateRequest taskTemplate);
        /// <summary>
        /// Obsolete with error set to true turns any call to this member into a compile error, so
        /// neither the synchronous nor the Task-returning form can be used.
        /// </summary>
        [System.Obsolete("Not supported yet by SYBERA", true)]
        string UpdateTaskTemplate(SyberaTaskTemplate syberaTaskTemplate);
        [System.Obsolete("Not supported yet by SYBERA", true)]
        Task<string> UpdateTaskTemplateAsync(SyberaTaskTemplate syberaTaskTemplate);
        bool DeleteTaskTemplate(string taskTemplateId);
        Task<bool> DeleteTaskTemplateAsync(string taskTemplateId);
        /// <summary>
        /// Both filters are required here, while the mega-data calls below take nullable type and
        /// OS values.
        /// </summary>
        SyberaTaskTemplateDefault GetTaskTemplateDefaults(SyberaTaskType type, SyberaOsType os);
        Task<SyberaTaskTemplateDefault> GetTaskTemplateDefaultsAsync(SyberaTaskType type, SyberaOsType os);
        SyberaTaskTemplateMegaData GetTaskTemplateMegaData(SyberaTaskType? type, SyberaOsType? os);
        Task<SyberaTaskTemplateMegaData> GetTaskTemplateMegaDataAsync(SyberaTaskType? type, SyberaOsType? os);
        SyberaTaskTemplateType GetTaskTemplateTypes();
        Task<SyberaTaskTemplateType> GetTaskTemplateTypesAsync();
        /// <summary>
        /// Device task queries take only a device id, with no account id.
        /// </summary>
        SyberaDeviceTask GetAllDeviceTasks(string deviceId);
        Task<SyberaDeviceTask> GetAllDeviceTasksAsync(string deviceId);
        SyberaTaskDevice GetDevicesForAssignedToTask(string taskTemplateId);
        Task<SyberaTaskDevice> GetDevicesForAssignedToTaskAsync(string taskTemplateId);
        string GetDeviceTaskDetails(string taskTemplateId, string deviceId);
        Task<string> GetDeviceTaskDetailsAsync(string taskTemplateId, string deviceId);
        string AssignTaskToDevice(string taskTemplateId, SyberaTaskAssignDevice deviceData);
        Task<string> AssignTaskToDeviceAsync(string taskTemplateId, SyberaTaskAssignDevice deviceData);
        string UnAssignTaskToDevice(string taskTemplateId, SyberaTaskAssignDevice deviceData);
        Task<string> UnAssignTaskToDeviceAsync(string taskTemplateId, SyberaTaskAssignDevice deviceData);
        /// <summary>
        /// The defaults request the first page of ten items.
        /// </summary>
        SyberaVirusChest GetVirusChest(string syberaAccountId, string deviceId, int limit = 10, int page = 1);
        /// <summary>
        /// Both status queries take an account id and a device id and have no Task-returning forms.
        /// </summary>
        SyberaStatus GetSyberaStatus(string accountId, string deviceId);
        SyberaShieldsStatus GetSyberaShieldsStatus(string accountId, string deviceId);
        /// <summary>
        /// The parameter is named accountId here but syberaAccountId in the synchronous form; both
        /// take the same account identifier.
        /// </summary>
        Task<SyberaVirusChest> GetVirusChestAsync(string accountId, string deviceId, int limit = 10, int page = 1);
        bool DeleteVirusChestAll(string syberaAccountId, string deviceId);
        Task<bool> DeleteVirusChestAllAsync(string syberaAccountId, string deviceId);
        bool DeleteVirusChestItems(string syberaAccountId, string deviceId, List<string> itemIds);
        /// <summary>
        /// The Task-returning item calls are named DeleteVirusChestAsyncItems and
        /// RestoreVirusChestAsyncItems, with Async in the middle of the name.
        /// </summary>
        Task<bool> DeleteVirusChestAsyncItems(string syberaAccountId, string deviceId, List<string> itemIds);
        bool RestoreVirusChestAll(string syberaAccountId, string deviceId);
        Task<bool> RestoreVirusChestAllAsync(string syberaAccountId, string deviceId);
        bool RestoreVirusChestItems(string syberaAccountId, string deviceId, List<string> itemIds);
        Task<bool> RestoreVirusChestAsyncItems(string syberaAccountId, string deviceId, List<string> itemIds);
        /// <summary>
        /// The returned request type is the same one CreateTaskTemplate accepts.
        /// </summary>
        SyberaTaskTemplateRequest GetDefaultTaskRequestSettings(SyberaTaskType taskType);
    }
}
