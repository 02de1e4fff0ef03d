/*
 * Defines the automated-task records that command data carries, along with serializable DTO
 * mirrors and conversions in both directions. An AutomatedTask holds a script or a multi-node
 * package, its parameters as a Parameter-keyed dictionary, and its schedule and device GUIDs.
 * AutomatedTaskDTO flattens those dictionaries into lists of ParameterDTO and wraps the package in
 * AutomatedTaskPackageDTO, whose nodes become PackageNodeDTO. The DTO constructors copy from the
 * domain objects, and the static Convert methods rebuild the domain objects by turning each list
 * back into a dictionary. Command-data classes group tasks into batches or an active-task list,
 * and their DTO forms convert each task one at a time. Many references, such as device lists,
 * scripts, actions and notifications, are shared between an object and its DTO rather than copied.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITOR.Common;
using LANRITOR.Communication.Commands;
using CommandData = LANRITOR.Communication.Commands.CommandData;
using Midalin.MW.SCInterface.RmmAgent.Monitoring;
using Midalin.MW.SCInterface.RmmAgent.Scheduling; 

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    /// <summary>
    /// Note: [Serializable] working around a bug in MW.
    /// </summary>
    [Serializable]
    public class ParameterDTO
	{
		/// <summary>
		/// The key of one flattened parameter entry; the Convert methods use it as a dictionary key
		/// again, so it must be unique within one list.
		/// </summary>
		public Parameter Parameter { get; set; }

		/// <summary>
		/// Value paired with Parameter; it may be null, because dictionary values can be null.
		/// </summary>
		public string ParameterValue { get; set; }

		/// <summary>
		/// The flattening loops create an empty instance first and then set both properties.
		/// </summary>
		public ParameterDTO()
		{ }
    }

    [Serializable]
    public class AutomatedTaskDTO
	{
		/// <summary>
		/// Starts with empty device and parameter lists, so a DTO built this way converts back
		/// without a null ParameterList.
		/// </summary>
		public AutomatedTaskDTO()
		{
            Devices = new List<Guid>(); 
            ParameterList = new List<ParameterDTO>();
        }

        /// <summary>
        /// Constructor which allows conversion from instances of 'AutomatedTasks' to instances of 'AutomatedTaskDTOs'.
        /// </summary>
        public AutomatedTaskDTO(AutomatedTask automatedTask)
        {
            // Scalar values and references are copied one to one; the Script and Schedule objects
            // are shared with the task, not cloned.
            this.AutomatedTaskID = automatedTask.AutomatedTaskID;
            this.AutomatedTaskIDFromSC = automatedTask.AutomatedTaskIDFromSC;
            this.OldSynchronizationGuid = automatedTask.OldSynchronizationGuid;
            this.SynchronizationGuid = automatedTask.SynchronizationGuid;
            this.Script = automatedTask.Script;
            this.DeviceUnreachableRetryPeriod = automatedTask.DeviceUnreachableRetryPeriod;
            this.ExecutionTimeout = automatedTask.ExecutionTimeout;
            this.Schedule = automatedTask.Schedule;
            // The device list is assigned, not copied, so the DTO and the task share the same
            // list.
            this.Devices = automatedTask.Devices;
            this.Enabled = automatedTask.Enabled;
            this.DeviceToRunScript = automatedTask.DeviceToRunScript;
            this.WakeOnLAN = automatedTask.WakeOnLAN;
			this.EnablePowerShell = automatedTask.EnablePowerShell;
            // Dictionary entries are flattened into a list of key/value pairs so the parameters
            // can be transferred as a plain list.
            ParameterList = new List<ParameterDTO>();

            // A null ParameterInputs gives an empty ParameterList rather than null, so Convert can
            // loop over it without a check.
            if (automatedTask.ParameterInputs != null)
            {
                // Each dictionary entry becomes one ParameterDTO, in the dictionary's enumeration
                // order; for example, a task with two parameter inputs gives a ParameterList of
                // two items.
                foreach (KeyValuePair<Parameter, String> par in automatedTask.ParameterInputs)
                {
                    ParameterDTO paramDTO = new ParameterDTO();
                    paramDTO.Parameter = par.Key;
                    paramDTO.ParameterValue = par.Value;
                    this.ParameterList.Add(paramDTO);
                }
            }

            // Without this check, a script-only task would pass null into the package DTO
            // constructor, which reads package fields straight away.
            if (automatedTask.TaskPackage != null)
            {
                this.TaskPackage = new AutomatedTaskPackageDTO(automatedTask.TaskPackage);
            }
        }

        /// <summary>
        /// Convert DTO back to an instance of the AutomatedTask.
        /// </summary>
		public static AutomatedTask Convert(AutomatedTaskDTO dto)
		{
			// Parameter is the dictionary key, so two entries in ParameterList with the same
			// Parameter make Add throw; a null ParameterList throws here too, unlike the null
			// checks used for packages.
			Dictionary<Parameter, String> paramList = new Dictionary<Parameter,string>();

            // Rebuilds the dictionary from the flattened list; for example, entries A=1 and B=2
            // give a dictionary holding A->1 and B->2.
            foreach (ParameterDTO param in dto.ParameterList)
			{
				paramList.Add(param.Parameter, param.ParameterValue);
			}

			// Returns null when the DTO carries no package, so a script-only task comes back with
			// TaskPackage null.
			AutomatedTaskPackage taskPackage =  AutomatedTaskPackageDTO.Convert(dto.TaskPackage);

            // ScheduleAndDevices is not carried by the DTO, so the rebuilt task always has it
            // null.
            return new AutomatedTask(dto.AutomatedTaskID, dto.AutomatedTaskIDFromSC, dto.OldSynchronizationGuid,
                dto.SynchronizationGuid, dto.Script, dto.DeviceUnreachableRetryPeriod, paramList,
                dto.ExecutionTimeout, dto.Schedule, dto.Devices, dto.Enabled, dto.DeviceToRunScript,
                dto.WakeOnLAN, dto.EnablePowerShell, taskPackage);
        }

        /// <summary>
        /// Flattened form of AutomatedTask.ParameterInputs, with one entry per dictionary pair.
        /// </summary>
        public List<ParameterDTO> ParameterList { get; set; }

        public int AutomatedTaskID { get; set; }

        public int AutomatedTaskIDFromSC { get; set; }

        public Guid OldSynchronizationGuid { get; set; }

        public Guid SynchronizationGuid { get; set; }

        public Script Script { get; set; }

        /// <summary>
        /// Null means no retry period was set; the value is passed through unchanged in both
        /// directions.
        /// </summary>
        public TimeSpan? DeviceUnreachableRetryPeriod { get; set; }

        public TimeSpan? ExecutionTimeout { get; set; }

        public Schedule Schedule { get; set; }
        
        /// <summary>
        /// When built from a task, this is the same list object as the task's Devices, so a change
        /// made through one shows in the other.
        /// </summary>
        public List<Guid> Devices { get; set; }

        public bool Enabled { get; set; }

        public Guid? DeviceToRunScript { get; set; }
        
        public bool WakeOnLAN { get; set; }

		/// <summary>
		/// Three-state value: true, false or null, carried through unchanged.
		/// </summary>
		public Boolean? EnablePowerShell { get; set; }

        /// <summary>
        /// Null for tasks without a package; Convert then gives a task whose TaskPackage is null.
        /// </summary>
        public AutomatedTaskPackageDTO TaskPackage { get; set; }
    }

    [Serializable]
    public class AutomatedTaskPackageDTO
    {
        /// <summary>
        /// Constructor which allows conversion from instances of 'AutomatedTaskPackage' to instances of 'AutomatedTaskPackageDTO'.
        /// </summary>
        public AutomatedTaskPackageDTO(AutomatedTaskPackage package)
        {
            // Identity, revision, name and target OS are copied as they are.
            this.AutomatedTaskPackageGuid = package.AutomatedTaskPackageGuid;
            this.AutomatedTaskPackageRevisionGuid = package.AutomatedTaskPackageRevisionGuid;
            this.PackageName = package.PackageName;
            this.PackageTargetOS = package.PackageTargetOS;
            // A fresh list, so adding or removing nodes on the DTO does not change the source
            // package's node list.
            this.Nodes = new List<PackageNodeDTO>();

            // Nodes keep the order of the source list. Each node's parameter dictionary is
            // flattened the same way as the task parameters.
            foreach (AutomatedTaskPackage.PackageNode node in package.Nodes)
            {
                // A new list is built for each node, so a node with null ScriptParameters gets an
                // empty list rather than null.
                List<ParameterDTO> scriptParameterList = new List<ParameterDTO>();

                if (node.ScriptParameters != null)
                {
                    foreach (KeyValuePair<Parameter, String> param in node.ScriptParameters)
                    {
                        ParameterDTO paramDTO = new ParameterDTO();
                        paramDTO.Parameter = param.Key;
                        paramDTO.ParameterValue = param.Value;

                        scriptParameterList.Add(paramDTO);
                    }
                }

                // The script, actions, run order and notifications are handed over by reference;
                // only the parameter container changes shape.
                this.Nodes.Add(new PackageNodeDTO(node.AutomatedTaskNodeGuid, node.Script, scriptParameterList,
                    node.Actions, node.RunOrder, node.Notifications));
            }
        }

        /// <summary>
        /// Convert DTO back to an instance of the AutomatedTaskPackage.
        /// </summary>
        public static AutomatedTaskPackage Convert(AutomatedTaskPackageDTO packageDTO)
        {
            // A missing package converts to null so that script-only tasks pass through.
            if (packageDTO == null)
            {
                return null;
            }

            List<PackageNodeDTO> dtoNodes = packageDTO.Nodes;
            List<AutomatedTaskPackage.PackageNode> nodes = new List<AutomatedTaskPackage.PackageNode>();

            // A null Nodes list gives a package with an empty node list, not a null one.
            if (packageDTO.Nodes != null)
            {
                // Nodes are rebuilt in list order; RunOrder is copied across but is not used for
                // sorting.
                foreach (PackageNodeDTO node in dtoNodes)
                {
                    // A new dictionary for each node, so the parameters of one node never mix with
                    // another's.
                    Dictionary<Parameter, String> scriptParamList = new Dictionary<Parameter, String>();
                    if (node.ScriptParameters != null)
                    {
                        foreach (ParameterDTO param in node.ScriptParameters)
                        {
                            // Duplicate Parameter keys inside one node throw here, the same as for
                            // task parameters.
                            scriptParamList.Add(param.Parameter, param.ParameterValue);
                        }
                    }

                    // The rebuilt node recomputes ScriptID from Script in its own constructor, so
                    // a ScriptID that was set only on the DTO is not carried over.
                    nodes.Add(new AutomatedTaskPackage.PackageNode(node.AutomatedTaskNodeGuid, node.Script, scriptParamList,
                        node.Actions, node.RunOrder, node.Notifications));
                }
            }

            // Identity fields are taken directly from the DTO; nodes is never null at this point.
            return new AutomatedTaskPackage(packageDTO.AutomatedTaskPackageGuid, packageDTO.AutomatedTaskPackageRevisionGuid,
                packageDTO.PackageName, packageDTO.PackageTargetOS, nodes);
        }

        /// <summary>
        /// All setters are private, so these values are set only by the constructor.
        /// </summary>
        public Guid AutomatedTaskPackageGuid { get; private set; }

        public Guid AutomatedTaskPackageRevisionGuid { get; private set; }

        public String PackageName { get; private set; }

        public AutomationPackageTargetOSType PackageTargetOS { get; private set; }

        /// <summary>
        /// Filled by the constructor with one PackageNodeDTO per source node.
        /// </summary>
        public List<PackageNodeDTO> Nodes { get; private set; }

        /// <summary>
        /// Text for logs; a null Nodes list is logged as a count of zero.
        /// </summary>
        public override string ToString()
        {
            int nodesCount = 0;
            if (Nodes != null)
            {
                nodesCount = Nodes.Count;
            }
            

            // Uses the same format as AutomatedTaskPackage.ToString, so a package and its DTO log
            // alike; for example, a package named Backup with three nodes ends in "Name: Backup -
            // NodeCount: 3".
            return String.Format("PackageGuid: {0} - Name: {1} - NodeCount: {2}",
                AutomatedTaskPackageGuid, PackageName, nodesCount);
        }

        /// <summary>
        /// Node form in which the parameter dictionary is replaced by a list of ParameterDTO.
        /// </summary>
        [Serializable]
        public class PackageNodeDTO
        {
            /// <summary>
            /// The lists are kept as given, not copied. ScriptID stays 0 when no script is given.
            /// </summary>
            public PackageNodeDTO(Guid automatedTaskNodeGuid, Script script, List<ParameterDTO> scriptParameters,
                List<AutomationPackageAction> packageActions, int? runOrder, List<PackageNodeNotification> notifications)
            {
                this.AutomatedTaskNodeGuid = automatedTaskNodeGuid;
                this.Script = script;
                this.ScriptParameters = scriptParameters;
                this.Actions = packageActions;
                this.RunOrder = runOrder;

                // This copy is needed for backwards compatibility.
                if (script != null)
                {
                    this.ScriptID = script.ScriptIDFromSC;
                }

                this.Notifications = notifications;
            }

            /// <summary>
            /// Set only by the constructor; Convert copies it into the rebuilt PackageNode.
            /// </summary>
            public Guid AutomatedTaskNodeGuid { get; private set; }

            public Script Script { get; set; }

            /// <summary>
            /// When built by the package DTO constructor this is never null, but it can be set to
            /// null later, so Convert still checks it.
            /// </summary>
            public List<ParameterDTO> ScriptParameters { get; set; }

            public List<AutomationPackageAction> Actions { get; set; }

            public List<PackageNodeNotification> Notifications { get; set; }

            /// <summary>
            /// Nullable; a null value is passed through to PackageNode unchanged.
            /// </summary>
            public Int32? RunOrder { get; set; }

            /// <summary>
            /// This property is used for backwards compatible RmmAgent code.
            /// </summary>
            public int ScriptID { get; set; }

            /// <summary>
            /// Null lists count as zero, so partly filled nodes can still be logged; for example, 2
            /// parameters, no actions and null notifications give "ScriptParameters: 2 - Actions: 0
            /// - Notifications: 0".
            /// </summary>
            public override string ToString()
            {
                int scriptParameterCount = 0;
                if (ScriptParameters != null)
                {
                    scriptParameterCount = ScriptParameters.Count;
                }

                int actionsCount = 0;
                if (Actions != null)
                {
                    actionsCount = Actions.Count;
                }

                int notificationsCount = 0;
                if (Notifications != null)
                {
                    notificationsCount = Notifications.Count;
                }
                

                return String.Format("NodeGuid: {0} - ScriptID: {1} - ScriptParameters: {2} - Actions: {3} - Notifications: {4}",
                    AutomatedTaskNodeGuid, ScriptID, scriptParameterCount, actionsCount, notificationsCount);
            }
        }
    }
	
	/// <summary>
	/// Domain form of a task: parameters keyed by Parameter, plus the ScheduleAndDevices list,
	/// which AutomatedTaskDTO does not carry.
	/// </summary>
	[Serializable]
	public class AutomatedTask
	{
		/// <summary>
		/// Key used in ParameterInputs for an input that has no named parameter.
		/// </summary>
		public const String ParameterInputsCommandLineKey = "No Parameter Key";
		
		/// <summary>
		/// Starts with empty ParameterInputs and Devices; the full constructor instead stores
		/// whatever it is given, null included.
		/// </summary>
		public AutomatedTask()
		{
			this.ParameterInputs = new Dictionary<Parameter,string>();
            this.Devices = new List<Guid>(); 
        }

        /// <summary>
        /// Pairs one schedule with the devices it applies to.
        /// </summary>
        [Serializable]
        public class ScheduleDeviceInfo
        {
            /// <summary>
            /// Starts with an empty device list so that DeviceGuids is never null.
            /// </summary>
            public ScheduleDeviceInfo(Schedule scheduleInfo) : this(scheduleInfo, new List<Guid>()) { }

            /// <summary>
            /// The list passed in is stored, not copied, so the caller's list and DeviceGuids are
            /// the same object.
            /// </summary>
            public ScheduleDeviceInfo(Schedule scheduleInfo, List<Guid> deviceGuids)
            {
                // Both values are required so that ToString can read them without null checks.
                if (scheduleInfo == null) { throw new ArgumentNullException("scheduleInfo"); }
                if (deviceGuids == null) { throw new ArgumentNullException("deviceGuids"); }

                this.ScheduleInfo = scheduleInfo;
                this.DeviceGuids = deviceGuids;
            }

            public Schedule ScheduleInfo { get; set; }

            /// <summary>
            /// Private setter: the list reference is fixed after construction, though its contents
            /// can still change.
            /// </summary>
            public List<Guid> DeviceGuids { get; private set; }

            public override string ToString()
            {
                // Logs only the device count, not the GUIDs; for example, two devices give
                // "DeviceGuids.Count: 2".
                return String.Format("[ScheduleInfo: {0}; DeviceGuids.Count: {1}]", ScheduleInfo.ToString(), DeviceGuids.Count);
            }
        }

        /// <summary>
        /// The task package and the list of schedules with their devices are optional; when they
        /// are left out, those properties are null.
        /// </summary>
        public AutomatedTask(
            int automatedTaskID, 
            int automatedTaskIDFromSC, 
            Guid oldSynchronizationGuid, 
            Guid synchronizationGuid, 
            Script script,
            TimeSpan? deviceUnreachableRetryPeriod,
            Dictionary<Parameter, String> parameterInputs,
            TimeSpan? executionTimeout,
            Schedule schedule,
            List<Guid> deviceGuids,
            Boolean enabled,
            Guid? deviceGuidToRunScript,
            Boolean wakeOnLAN,
            Boolean? enablePowerShell,
            AutomatedTaskPackage automatedTaskPackage = null,
            List<ScheduleDeviceInfo> scheduleAndDevices = null)
        {
            // Each argument is assigned as given; nothing replaces a null list or dictionary with
            // an empty one.
            this.AutomatedTaskID = automatedTaskID;
            this.AutomatedTaskIDFromSC = automatedTaskIDFromSC;
            this.OldSynchronizationGuid = oldSynchronizationGuid; 
            this.SynchronizationGuid = synchronizationGuid;                       
            this.Script = script;
            this.DeviceUnreachableRetryPeriod = deviceUnreachableRetryPeriod;
            this.ParameterInputs = parameterInputs;
            this.ExecutionTimeout = executionTimeout;
            this.Schedule = schedule;
            this.Devices = deviceGuids; 
            this.Enabled = enabled;
            this.DeviceToRunScript = deviceGuidToRunScript;
            this.WakeOnLAN = wakeOnLAN;
			this.EnablePowerShell = enablePowerShell;
            this.TaskPackage = automatedTaskPackage;
            this.ScheduleAndDevices = scheduleAndDevices; 
        }
		
		public int AutomatedTaskID { get;  set; }

		public int AutomatedTaskIDFromSC { get;  set; }

		public Guid OldSynchronizationGuid { get; set; }
		
		public Guid SynchronizationGuid { get; set; }
        
        public Script Script { get; set; }     
        
        public TimeSpan? DeviceUnreachableRetryPeriod { get; set; }
        
        /// <summary>
        /// Keyed by Parameter, so each parameter appears at most once; AutomatedTaskDTO flattens
        /// this into ParameterList.
        /// </summary>
        public Dictionary<Parameter, String> ParameterInputs { get; set; }

        public TimeSpan? ExecutionTimeout { get; set; }

        /// <summary>
        /// When set, ToString logs this single schedule and ignores ScheduleAndDevices.
        /// </summary>
        public Schedule Schedule { get; set; }
        
        /// <summary>
        /// Device GUIDs that go with Schedule; this can be null when set through the full
        /// constructor.
        /// </summary>
        public List<Guid> Devices { get; set; }

        /// <summary>
        /// All schedules plus their devices. 
        /// </summary>
        public List<ScheduleDeviceInfo> ScheduleAndDevices { get; set; }

        /// <summary>
        /// Still copied to and from AutomatedTaskDTO, so the value survives a round trip.
        /// </summary>
        [Obsolete("Obsolete in MW 9.0 - however this must remain for backwards compatibility reasons")]
        public Boolean Enabled { get; set; }
        
        public Guid? DeviceToRunScript { get; set; }
        
        public Boolean WakeOnLAN { get; set; }

		public Boolean? EnablePowerShell { get; set; }

        /// <summary>
        /// ToString uses this in place of Script when Script is null.
        /// </summary>
        public AutomatedTaskPackage TaskPackage { get; set; }

        public override string ToString()
        {
            // Collects one line per schedule, each ending in a newline.
            StringBuilder scheduleDevices = new StringBuilder();

            // A single Schedule takes precedence; ScheduleAndDevices is logged only when Schedule
            // is null.
            if (Schedule != null)
            {
                // For a OnceSchedule flagged RunImmediately, the stored RunTime is logged; any
                // other schedule logs GetNextRunTimeAfter from the current UTC time. Devices are
                // joined with commas, so two devices give "guid1,guid2", and a null list gives
                // "null".
                scheduleDevices.Append(String.Format("ScheduleID:{0}, ScheduledRunTime:{1}, Devices:{2}.\n",
                    Schedule.ScheduleID,
                    (Schedule is OnceSchedule && ((OnceSchedule)Schedule).RunImmediately) ?
                    ((OnceSchedule)Schedule).RunTime :
                    Schedule.GetNextRunTimeAfter(DateTime.UtcNow, true),
                    Devices != null ? String.Join(",", Devices.Select(n => n.ToString()).ToArray<String>()) : "null"));
            }
            else if (ScheduleAndDevices != null)
            { 
                // Each entry logs its own schedule and devices; here an empty device list is also
                // written as "null", while in the single-schedule branch an empty Devices list
                // gives an empty string.
                foreach(var sd in ScheduleAndDevices) {
                    scheduleDevices.Append(String.Format("ScheduleID:{0}, ScheduledRunTime:{1}, Devices:{2}.\n",
                        sd.ScheduleInfo.ScheduleID,
                        sd.ScheduleInfo.GetNextRunTimeAfter(DateTime.UtcNow, true),
                        sd.DeviceGuids != null && sd.DeviceGuids.Count > 0 ? String.Join(",", sd.DeviceGuids.Select(n => n.ToString()).ToArray<String>()) : "null"));
                }
            }

            // Final text order: header, then IDs, then schedules, then run target and retry
            // period, then script or package details.
            var builder2 = new StringBuilder();

            builder2.Append("AutomatedTask:");
            builder2.AppendLine();
            builder2.AppendFormat("    : AutomatedTaskID({0}) AutomatedTaskIDFromSC({1}) OldSynchronizationGuid({2}) SynchronizationGuid({3})",
                this.AutomatedTaskID, this.AutomatedTaskIDFromSC, this.OldSynchronizationGuid, this.SynchronizationGuid);
            builder2.AppendLine();
            builder2.AppendFormat("    Schedule And Devices: {0}.", scheduleDevices.ToString());
            builder2.AppendFormat("    : DeviceToRunScript({0}) DeviceUnreachableRetryPeriod({1})", this.DeviceToRunScript, this.DeviceUnreachableRetryPeriod);
            builder2.AppendLine();
            // A task with no script is described by its package name; when there is no package
            // either, this shows as "Package()".
            builder2.AppendFormat("    : {0} ParameterInputs({1}) EnablePowerShell({2}) ExecutionTimeout({3})  WakeOnLAN({4})",
                this.Script != null ? String.Format("ScriptID({0})", this.Script?.ScriptID) : "Package(" + this.TaskPackage?.PackageName + ")",
                this.ParameterInputs?.Count, this.EnablePowerShell, this.ExecutionTimeout, this.WakeOnLAN);
            builder2.AppendLine();

            return builder2.ToString();
        }
    }

    /// <summary>
    /// Note: [Serializable] working around a bug in MW.
    /// </summary>
    [Serializable]
    public class AutomatedTasksCommandData : CommandData
	{
		/// <summary>
		/// Copied unchanged by AutomatedTasksCommandDataDTO.Convert.
		/// </summary>
		public Boolean DeleteExistingAutomatedTasks { get; set; }

		public AutomatedTask[] NewAutomatedTasks { get; set; }

		public AutomatedTask[] ModifiedAutomatedTasks { get; set; }

		public AutomatedTask[] DeletedAutomatedTasks { get; set; }

        /// <summary>
        /// The DTO form has no matching group, so tasks here are not carried by
        /// AutomatedTasksCommandDataDTO.Convert.
        /// </summary>
        public AutomatedTask[] CancelledAutomatedTasks { get; set; }

		/// <summary>
		/// All groups start as null; ToString and the DTO conversion treat null the same as an
		/// empty array.
		/// </summary>
		public AutomatedTasksCommandData()
		{
			this.NewAutomatedTasks = null;
			this.ModifiedAutomatedTasks = null;
			this.DeletedAutomatedTasks = null;
            this.CancelledAutomatedTasks = null;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			
			builder.Append("AutomatedTasksCommandData:");
			// Groups are written in the order cancelled, deleted, modified, new. Empty or null
			// groups are left out of the text completely.
			if (this.CancelledAutomatedTasks != null && this.CancelledAutomatedTasks.Length > 0)
			{
				builder.AppendLine();
				builder.Append("CancelledAutomatedTasks:");
				foreach (AutomatedTask currentValue in this.CancelledAutomatedTasks)
				{
					builder.AppendLine();
					// Only the first line of each task's multi-line text gets this four-space
					// indent; the task's own lines carry their own indentation.
					builder.AppendFormat("    {0}", currentValue.ToString());
				}
			}
			if (this.DeletedAutomatedTasks != null && this.DeletedAutomatedTasks.Length > 0)
			{
				builder.AppendLine();
				builder.Append("DeletedAutomatedTasks:");
				foreach (AutomatedTask currentValue in this.DeletedAutomatedTasks)
				{
					builder.AppendLine();
					builder.AppendFormat("    {0}", currentValue.ToString());
				}
			}
			if (this.ModifiedAutomatedTasks != null && this.ModifiedAutomatedTasks.Length > 0)
			{
				builder.AppendLine();
				builder.Append("ModifiedAutomatedTasks:");
				foreach (AutomatedTask currentValue in this.ModifiedAutomatedTasks)
				{
					builder.AppendLine();
					builder.AppendFormat("    {0}", currentValue.ToString());
				}
			}
			if (this.NewAutomatedTasks != null && this.NewAutomatedTasks.Length > 0)
			{
				builder.AppendLine();
				builder.Append("NewAutomatedTasks:");
				foreach (AutomatedTask currentValue in this.NewAutomatedTasks)
				{
					builder.AppendLine();
					builder.AppendFormat("    {0}", currentValue.ToString());
				}
			}
			
			return builder.ToString();
		}
	}

    [Serializable]
    public class AutomatedTasksCommandDataDTO : CommandData
    {
        /// <summary>
        /// Mirrors AutomatedTasksCommandData, with each AutomatedTask replaced by its DTO.
        /// </summary>
        public Boolean DeleteExistingAutomatedTasks { get; set; }

        public AutomatedTaskDTO[] NewAutomatedTasks { get; set; }

        public AutomatedTaskDTO[] ModifiedAutomatedTasks { get; set; }

        public AutomatedTaskDTO[] DeletedAutomatedTasks { get; set; }

        /// <summary>
        /// Leaves all arrays null; Convert fills only the groups that contain tasks.
        /// </summary>
        public AutomatedTasksCommandDataDTO()
        { }

        /// <summary>
        /// Convert an instance of the AutomatedTasksCommandData, to an instance of the AutomatedTasksCommandDataDTO.
        /// </summary>
        public static AutomatedTasksCommandDataDTO Convert(AutomatedTasksCommandData cmdData)
        {
            // A group that is null or empty stays null on the DTO; for example, one new task and
            // an empty modified array give NewAutomatedTasks of length 1 and
            // ModifiedAutomatedTasks null.
            AutomatedTasksCommandDataDTO cmdDataDTO = new AutomatedTasksCommandDataDTO();
            cmdDataDTO.DeleteExistingAutomatedTasks = cmdData.DeleteExistingAutomatedTasks;

            if ((cmdData.NewAutomatedTasks != null) && (cmdData.NewAutomatedTasks.Length > 0))
            {
                // ToList before ToArray builds an extra list but gives the same array.
                cmdDataDTO.NewAutomatedTasks = cmdData.NewAutomatedTasks.Select(c => new AutomatedTaskDTO(c)).ToList().ToArray();
            }

            if ((cmdData.ModifiedAutomatedTasks != null) && (cmdData.ModifiedAutomatedTasks.Length > 0))
            {
                cmdDataDTO.ModifiedAutomatedTasks = cmdData.ModifiedAutomatedTasks.Select(c => new AutomatedTaskDTO(c)).ToList().ToArray();
            }

            if ((cmdData.DeletedAutomatedTasks != null) && (cmdData.DeletedAutomatedTasks.Length > 0))
            {
                cmdDataDTO.DeletedAutomatedTasks = cmdData.DeletedAutomatedTasks.Select(c => new AutomatedTaskDTO(c)).ToList().ToArray();
            }

            return cmdDataDTO;
        }
    }

    [Serializable]
    public class AutomatedTasksIntegrityCheckCommandDataDTO : CommandData
    {
        public AutomatedTaskDTO[] ActiveAutomatedTasks { get; set; }

        public AutomatedTasksIntegrityCheckCommandDataDTO()
        { }

        /// <summary>
        /// Each active task is turned into its DTO, keeping the array order.
        /// </summary>
        public static AutomatedTasksIntegrityCheckCommandDataDTO Convert(AutomatedTasksIntegrityCheckCommandData cmdData)
        {
            AutomatedTasksIntegrityCheckCommandDataDTO cmdDataDTO = new AutomatedTasksIntegrityCheckCommandDataDTO();

            // Here an empty array is converted to an empty array, while a null one stays null.
            if (cmdData.ActiveAutomatedTasks != null)
            {
                cmdDataDTO.ActiveAutomatedTasks = cmdData.ActiveAutomatedTasks.Select(c => new AutomatedTaskDTO(c)).ToArray();
            }

            return cmdDataDTO;
        }
    }

    [Serializable]
    public class AutomatedTasksIntegrityCheckCommandData : CommandData
    {
        /// <summary>
        /// Domain form of the active-task list; AutomatedTasksIntegrityCheckCommandDataDTO.Convert
        /// maps it one to one.
        /// </summary>
        public AutomatedTask[] ActiveAutomatedTasks { get; set; }

        public AutomatedTasksIntegrityCheckCommandData()
        { }
    }

    [Serializable]
    public class AutomatedTaskPackage
    {
        /// <summary>
        /// Stores the node list as given; a null list stays null, and ToString reports it as zero
        /// nodes.
        /// </summary>
        public AutomatedTaskPackage(Guid automatedTaskPackageGuid, Guid automatedTaskPackageRevisionGuid, String packageName,
            AutomationPackageTargetOSType targetOS, List<PackageNode> nodes)
        {
            this.AutomatedTaskPackageGuid = automatedTaskPackageGuid;
            this.AutomatedTaskPackageRevisionGuid = automatedTaskPackageRevisionGuid;
            this.PackageName = packageName;
            this.PackageTargetOS = targetOS;
            this.Nodes = nodes;
        }

        /// <summary>
        /// Private setters: these values are fixed by the constructor.
        /// </summary>
        public Guid AutomatedTaskPackageGuid { get; private set; }

        public Guid AutomatedTaskPackageRevisionGuid { get; private set; }

        public String PackageName { get; private set; }

        public AutomationPackageTargetOSType PackageTargetOS { get; private set; }

        public List<PackageNode> Nodes { get; private set; }

        public override string ToString()
        {
            int nodesCount = 0;
            if (Nodes != null)
            {
                nodesCount = Nodes.Count;
            }
            
            return String.Format("PackageGuid: {0} - Name: {1} - NodeCount: {2}",
                AutomatedTaskPackageGuid, PackageName, nodesCount);
        }

        [Serializable]
        public class PackageNode
        {
            /// <summary>
            /// ScriptID is copied from ScriptIDFromSC for receivers that read only ScriptID; it
            /// stays 0 when script is null.
            /// </summary>
            public PackageNode(Guid automatedTaskNodeGuid, Script script, Dictionary<Parameter, String> scriptParameters,
                List<AutomationPackageAction> packageActions, int? runOrder, List<PackageNodeNotification> notifications)
            {
                this.AutomatedTaskNodeGuid = automatedTaskNodeGuid;
                this.Script = script;
                this.ScriptParameters = scriptParameters;                
                this.Actions = packageActions;
                this.RunOrder = runOrder;
                
                // This copy is needed for backwards compatibility.
                if (script != null)
                {
                    this.ScriptID = script.ScriptIDFromSC;
                }

                this.Notifications = notifications;
            }

            public Guid AutomatedTaskNodeGuid { get; private set; }

            public Script Script { get; set; }

            /// <summary>
            /// Turned into a list of ParameterDTO by AutomatedTaskPackageDTO and back into a
            /// dictionary by its Convert.
            /// </summary>
            public Dictionary<Parameter, String> ScriptParameters { get; set; }

            public List<AutomationPackageAction> Actions { get; set; }

            public List<PackageNodeNotification> Notifications { get; set; }

            /// <summary>
            /// Nullable, unlike AutomationPackageAction.RunOrder.
            /// </summary>
            public Int32? RunOrder { get; set; }

            /// <summary>
            /// This property is used for backwards compatible RmmAgent code.
            /// </summary>
            public int ScriptID { get; set; }

            /// <summary>
            /// Same format as PackageNodeDTO.ToString, with the parameter count taken from the
            /// dictionary.
            /// </summary>
            public override string ToString()
            {
                int scriptParameterCount = 0;
                if (ScriptParameters != null)
                {
                    scriptParameterCount = ScriptParameters.Count;
                }

                int actionsCount = 0;
                if (Actions != null)
                {
                    actionsCount = Actions.Count;
                }

                int notificationsCount = 0;
                if (Notifications != null)
                {
                    notificationsCount = Notifications.Count;
                }
                
                return String.Format("NodeGuid: {0} - ScriptID: {1} - ScriptParameters: {2} - Actions: {3} - Notifications: {4}",
                    AutomatedTaskNodeGuid, ScriptID, scriptParameterCount, actionsCount, notificationsCount);
            }
        }
    }

    [Serializable]
    public class AutomationPackageAction
    {
        /// <summary>
        /// NextAutomationPackageNodeGuidToRun is null when the action does not move on to another
        /// node.
        /// </summary>
        public AutomationPackageAction(Guid automatedTaskPackageActionGuid, Guid automatedTaskPackageNodeGuid,
            AutomationPackageNodeCondition condition, AutomationPackageActionType actionType, Guid? nextAutomationPackageNodeGuidToRun, 
            String conditionValue,
            int runOrder)
        {
            // All values are fixed once set here, since every setter is private.
            this.AutomatedTaskPackageActionGuid = automatedTaskPackageActionGuid;
            this.AutomatedTaskPackageNodeGuid = automatedTaskPackageNodeGuid;
            this.Condition = condition;
            this.ActionType = actionType;
            this.NextAutomationPackageNodeGuidToRun = nextAutomationPackageNodeGuidToRun;
            this.ConditionValue = conditionValue;
            this.RunOrder = runOrder;
        }

        public Guid AutomatedTaskPackageActionGuid { get; private set; }

        public Guid AutomatedTaskPackageNodeGuid { get; private set; }

        public AutomationPackageNodeCondition Condition { get; private set; }

        public AutomationPackageActionType ActionType { get; private set; }

        public Guid? NextAutomationPackageNodeGuidToRun { get; private set; }

        public String ConditionValue { get; private set; }

        /// <summary>
        /// A plain int, so every action has a run order, while a node's run order may be null.
        /// </summary>
        public int RunOrder { get; private set; }

        /// <summary>
        /// RunOrder and NextAutomationPackageNodeGuidToRun are left out of the log text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("ActionType: {0} - ActionGuid: {1} - PackageNodeGuid: {2} - Condition: {3} - ConditionValue: {4}",
                ActionType.ToString(), AutomatedTaskPackageActionGuid, AutomatedTaskPackageNodeGuid, 
                Condition, ConditionValue);
        }
    }

    [Serializable]
    public class PackageNodeNotification
    {
        /// <summary>
        /// One message tied to a node, together with the condition and condition value it is paired
        /// with.
        /// </summary>
        public PackageNodeNotification(Guid notificationGuid, AutomationPackageNodeCondition condition, String conditionValue, String message)
        {          
            // NotificationGuid is fixed here; the condition, condition value and message can still
            // be changed afterwards.
            this.NotificationGuid = notificationGuid;
            this.Condition = condition;
            this.ConditionValue = conditionValue;
            this.Message = message;
        }

        public Guid NotificationGuid { get; private set; }

        public AutomationPackageNodeCondition Condition { get; set; }

        public String ConditionValue { get; set; }

        public String Message { get; set; }
    }
}
