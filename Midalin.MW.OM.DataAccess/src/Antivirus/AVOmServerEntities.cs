/*
 * Defines Entity Framework object-layer entities for four tables: queued device commands, agents,
 * policies and per-device alert event settings. Each class derives from EntityObject, and every
 * scalar setter runs a partial Changing hook, tells the change tracker before and after storing
 * the value, then runs a Changed hook, so edits made while the object is attached to a context are
 * recorded for saving. Commands and agents link to each other through one shared relationship,
 * while agents and policies each point at AVCC_devices records. The static Create methods fill in
 * only the non-nullable columns, and each ToString override renders the columns as text for logs.
 */
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AV_Action")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class AV_Action : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new AV_Action object.
        /// </summary>
        /// <param name="actionID">Initial value of the ActionID property.</param>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        /// <param name="command">Initial value of the Command property.</param>
        /// <param name="cmdCreated">Initial value of the CmdCreated property.</param>
        /// <param name="retries">Initial value of the Retries property.</param>
        public static AV_Action CreateAV_Action(int actionID, int deviceID, int status, string command, global::System.DateTime cmdCreated, int retries)
        {
            // The new command belongs to no context yet; the setters below still run their hooks
            // and reports, but the row takes part in a save only after a caller adds or attaches
            // it.
            AV_Action av_Action = new AV_Action();
            // The key goes through its guarded setter: a new object's _ActionID is 0, so
            // CreateAV_Action(0, ...) skips the hooks and notifications entirely, while any other
            // number runs them once.
            av_Action.ActionID = actionID;
            av_Action.DeviceID = deviceID;
            av_Action.Status = status;
            // Command goes through the non-nullable string check in its setter, so a null command
            // makes the factory throw after ActionID, DeviceID and Status are already assigned.
            av_Action.Command = command;
            av_Action.CmdCreated = cmdCreated;
            // CmdParameters, CmdStarted, CmdCompleted, ResultCode and ResultMessage are not set
            // here, so a freshly created command has them all null.
            av_Action.Retries = retries;
            return av_Action;
        }

        #endregion

        #region Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ActionID
        {
            get
            {
                return _ActionID;
            }
            set
            {
                // Only key setters compare before acting. Assigning the current value skips the
                // hooks and both reports, so re-setting the same key on an attached entity is not
                // treated as a key change; assigning a different key to an entity attached to a
                // context is refused by the tracker when ReportPropertyChanging runs.
                if (_ActionID != value)
                {
                    // The Changing hook sees the proposed value while the field still holds the
                    // old one, so an implementation can throw to veto the change before the
                    // tracker hears of it; with no implementation in any part of the partial class
                    // the call does nothing.
                    OnActionIDChanging(value);
                    // Reporting before the store lets the tracker capture the value that is about
                    // to be overwritten; moving this after the assignment would give it the new
                    // value instead.
                    ReportPropertyChanging("ActionID");
                    _ActionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // The store sits between the two reports, so PropertyChanging listeners read
                    // the old value and PropertyChanged listeners read the new one; this call is
                    // also what marks the property changed for an attached context.
                    ReportPropertyChanged("ActionID");
                    // The Changed hook runs last, after the field and the tracker agree, so an
                    // implementation reads the value just stored.
                    OnActionIDChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the key; it holds 0 until assigned, which is why the factory's key
        /// assignment can be skipped by the guard.
        /// </summary>
        private int _ActionID;
        /// <summary>
        /// Hook declarations only; another part of this partial class may implement them to
        /// validate or react to key changes.
        /// </summary>
        partial void OnActionIDChanging(int value);
        partial void OnActionIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceID
        {
            get
            {
                return _DeviceID;
            }
            set
            {
                // Non-key setters have no equality check: every assignment, even of the number
                // already stored, runs both hooks and both change reports.
                OnDeviceIDChanging(value);
                ReportPropertyChanging("DeviceID");
                _DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceID");
                OnDeviceIDChanged();
            }
        }
        /// <summary>
        /// Device number stored as an ordinary column of the command row; it is read and written
        /// separately from the AV_CloudCareAgent navigation property.
        /// </summary>
        private int _DeviceID;
        partial void OnDeviceIDChanging(int value);
        partial void OnDeviceIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                // Status is a plain int with no range check in this setter; negative or unusual
                // numbers are stored as given.
                OnStatusChanging(value);
                ReportPropertyChanging("Status");
                _Status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
                OnStatusChanged();
            }
        }
        private int _Status;
        partial void OnStatusChanging(int value);
        partial void OnStatusChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Command
        {
            get
            {
                return _Command;
            }
            set
            {
                // The hook and ReportPropertyChanging run before the string is checked, so they
                // see a null value even when the check below then refuses it.
                OnCommandChanging(value);
                ReportPropertyChanging("Command");
                // Passing false declares the string required, matching IsNullable=false on the
                // attribute; null is rejected here and the field keeps its old value, while an
                // empty string is accepted.
                _Command = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Command");
                OnCommandChanged();
            }
        }
        private string _Command;
        partial void OnCommandChanging(string value);
        partial void OnCommandChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CmdParameters
        {
            get
            {
                return _CmdParameters;
            }
            set
            {
                OnCmdParametersChanging(value);
                ReportPropertyChanging("CmdParameters");
                // Passing true allows null, matching IsNullable=true, so parameters can be cleared
                // by assigning null.
                _CmdParameters = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CmdParameters");
                OnCmdParametersChanged();
            }
        }
        private string _CmdParameters;
        partial void OnCmdParametersChanging(string value);
        partial void OnCmdParametersChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime CmdCreated
        {
            get
            {
                return _CmdCreated;
            }
            set
            {
                OnCmdCreatedChanging(value);
                ReportPropertyChanging("CmdCreated");
                // DateTime cannot be null, so a command built with new rather than the factory
                // holds DateTime.MinValue here until assigned.
                _CmdCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CmdCreated");
                OnCmdCreatedChanged();
            }
        }
        private global::System.DateTime _CmdCreated;
        partial void OnCmdCreatedChanging(global::System.DateTime value);
        partial void OnCmdCreatedChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> CmdStarted
        {
            get
            {
                return _CmdStarted;
            }
            set
            {
                OnCmdStartedChanging(value);
                ReportPropertyChanging("CmdStarted");
                // Nullable timestamp that stays null until a value is assigned; the nullable
                // overload of SetValidValue accepts null.
                _CmdStarted = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CmdStarted");
                OnCmdStartedChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _CmdStarted;
        partial void OnCmdStartedChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnCmdStartedChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> CmdCompleted
        {
            get
            {
                return _CmdCompleted;
            }
            set
            {
                OnCmdCompletedChanging(value);
                ReportPropertyChanging("CmdCompleted");
                // Like CmdStarted, this is null until assigned and ToString prints null as empty
                // parentheses, e.g. CmdCompleted().
                _CmdCompleted = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CmdCompleted");
                OnCmdCompletedChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _CmdCompleted;
        partial void OnCmdCompletedChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnCmdCompletedChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> ResultCode
        {
            get
            {
                return _ResultCode;
            }
            set
            {
                OnResultCodeChanging(value);
                ReportPropertyChanging("ResultCode");
                // Nullable<int> lets the result be absent; an absent code prints as resultCode()
                // in ToString, while a code of 0 prints as resultCode(0).
                _ResultCode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ResultCode");
                OnResultCodeChanged();
            }
        }
        private global::System.Nullable<int> _ResultCode;
        partial void OnResultCodeChanging(global::System.Nullable<int> value);
        partial void OnResultCodeChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ResultMessage
        {
            get
            {
                return _ResultMessage;
            }
            set
            {
                OnResultMessageChanging(value);
                ReportPropertyChanging("ResultMessage");
                // Optional text, stored with the nullable check so null passes through; no length
                // limit is applied in this setter.
                _ResultMessage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ResultMessage");
                OnResultMessageChanged();
            }
        }
        private string _ResultMessage;
        partial void OnResultMessageChanging(string value);
        partial void OnResultMessageChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Retries
        {
            get
            {
                return _Retries;
            }
            set
            {
                OnRetriesChanging(value);
                ReportPropertyChanging("Retries");
                // Required counter set by the factory; the setter applies no bound, so any int,
                // including a negative one, is stored.
                _Retries = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Retries");
                OnRetriesChanged();
            }
        }
        private int _Retries;
        partial void OnRetriesChanging(int value);
        partial void OnRetriesChanged();

        #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AV_Action_AV_CloudCareAgent_FK", "AV_CloudCareAgent")]
        public AV_CloudCareAgent AV_CloudCareAgent
        {
            get
            {
                // Reads the AV_CloudCareAgent end of relationship AV_Action_AV_CloudCareAgent_FK
                // from this entity's relationship manager and returns its Value, which is null
                // when no agent is related or none is loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_CloudCareAgent").Value;
            }
            // Writing Value changes the relationship itself: null removes the link to the current
            // agent, and an agent links this command and also shows it in that agent's AV_Action
            // collection, because both properties read the same relationship.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_CloudCareAgent").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<AV_CloudCareAgent> AV_CloudCareAgentReference
        {
            get
            {
                // Returns the EntityReference itself rather than its Value, so callers can call
                // Load, check IsLoaded or read EntityKey without going through the related agent
                // object.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_CloudCareAgent");
            }
            set
            {
                // Null is ignored, so the link cannot be cleared through this property; a non-null
                // reference, such as one rebuilt during deserialization, is installed with
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_CloudCareAgent", value);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // Builds three lines: ids and counters, then command and result, then the three
            // timestamps.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // With ActionID 7, DeviceID 12, Status 1 and Retries 0 this line reads ActionID(7)
            // DeviceID(12) Status(1) Retries(0), followed by a line break from AppendLine.
            sb.AppendLine(string.Format("ActionID({0}) DeviceID({1}) Status({2}) Retries({3})", ActionID, DeviceID, Status, Retries));
            // Strings are inserted as they are, and string.Format renders null ones and null
            // ResultCode as nothing, so a new command shows CmdParameters() resultCode()
            // ResultMessage().
            sb.AppendLine(string.Format("Command({0}) CmdParameters({1}) resultCode({2}) ResultMessage({3})", Command, CmdParameters, ResultCode, ResultMessage));
            // Append rather than AppendLine, so the returned text has no trailing line break; null
            // timestamps print as CmdStarted() and CmdCompleted().
            sb.Append(string.Format("CmdCreated({0}) CmdStarted({1}) CmdCompleted({2})", CmdCreated, CmdStarted, CmdCompleted));
            return sb.ToString();
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AV_CloudCareAgent")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class AV_CloudCareAgent : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new AV_CloudCareAgent object.
        /// </summary>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="version">Initial value of the Version property.</param>
        /// <param name="state">Initial value of the State property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        public static AV_CloudCareAgent CreateAV_CloudCareAgent(int deviceID, global::System.Guid deviceGuid, string version, int state, int status)
        {
            // The agent starts with LastContact null and no related commands or device record;
            // only the five non-nullable columns are filled.
            AV_CloudCareAgent av_CloudCareAgent = new AV_CloudCareAgent();
            av_CloudCareAgent.DeviceID = deviceID;
            av_CloudCareAgent.DeviceGuid = deviceGuid;
            // Version passes through the required-string check, so a null version makes the
            // factory throw after DeviceID and DeviceGuid are already set.
            av_CloudCareAgent.Version = version;
            av_CloudCareAgent.State = state;
            av_CloudCareAgent.Status = status;
            return av_CloudCareAgent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceID
        {
            get
            {
                return _DeviceID;
            }
            set
            {
                // Same guard as the command key: an unchanged DeviceID skips the hooks and
                // reports, and a different key on an attached agent is refused by the tracker.
                if (_DeviceID != value)
                {
                    OnDeviceIDChanging(value);
                    ReportPropertyChanging("DeviceID");
                    _DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DeviceID");
                    OnDeviceIDChanged();
                }
            }
        }
        /// <summary>
        /// Here DeviceID is the entity key, whereas AV_Action carries a DeviceID column of its own
        /// alongside its agent reference.
        /// </summary>
        private int _DeviceID;
        partial void OnDeviceIDChanging(int value);
        partial void OnDeviceIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                // DeviceGuid is not part of the key, so it can be changed on an attached agent
                // like any other column, and every write is reported.
                OnDeviceGuidChanging(value);
                ReportPropertyChanging("DeviceGuid");
                _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceGuid");
                OnDeviceGuidChanged();
            }
        }
        private global::System.Guid _DeviceGuid;
        partial void OnDeviceGuidChanging(global::System.Guid value);
        partial void OnDeviceGuidChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                OnVersionChanging(value);
                ReportPropertyChanging("Version");
                // Required string: false in SetValidValue rejects null, and an empty string is
                // accepted.
                _Version = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Version");
                OnVersionChanged();
            }
        }
        private string _Version;
        partial void OnVersionChanging(string value);
        partial void OnVersionChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int State
        {
            get
            {
                return _State;
            }
            set
            {
                OnStateChanging(value);
                ReportPropertyChanging("State");
                // State and Status are separate ints with their own hooks; neither setter looks at
                // the other, so any combination of the two can be stored.
                _State = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("State");
                OnStateChanged();
            }
        }
        private int _State;
        partial void OnStateChanging(int value);
        partial void OnStateChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                OnStatusChanging(value);
                ReportPropertyChanging("Status");
                _Status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
                OnStatusChanged();
            }
        }
        private int _Status;
        partial void OnStatusChanging(int value);
        partial void OnStatusChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> LastContact
        {
            get
            {
                return _LastContact;
            }
            set
            {
                OnLastContactChanging(value);
                ReportPropertyChanging("LastContact");
                // Nullable time; an agent whose LastContact was never set keeps null here and
                // prints LastContact() in ToString.
                _LastContact = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastContact");
                OnLastContactChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _LastContact;
        partial void OnLastContactChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnLastContactChanged();

        #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AV_Action_AV_CloudCareAgent_FK", "AV_Action")]
        public global::System.Data.Objects.DataClasses.EntityCollection<AV_Action> AV_Action
        {
            get
            {
                // Collection end of the same relationship that AV_Action.AV_CloudCareAgent reads,
                // so adding a command here and pointing that command's reference at this agent
                // describe the same link.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AV_Action>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_Action");
            }
            set
            {
                // Null is ignored; a non-null collection is handed to InitializeRelatedCollection,
                // which sets up the relationship from a collection built during deserialization.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AV_Action>("Midalin.MW.OM.DataAccess.Antivirus.AV_Action_AV_CloudCareAgent_FK", "AV_Action", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AV_CloudCareAgent_FK", "AVCC_devices")]
        public AVCC_devices AVCC_devices
        {
            get
            {
                // Reads the AVCC_devices end of relationship AVCC_devices_AV_CloudCareAgent_FK;
                // the result is null when no device record is related or loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AVCC_devices").Value;
            }
            // Assigning a record links it to this agent and assigning null removes the link, both
            // recorded in this agent's relationship manager.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AVCC_devices").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<AVCC_devices> AVCC_devicesReference
        {
            get
            {
                // Exposes the EntityReference object so callers can Load it or read its EntityKey
                // without resolving Value.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AVCC_devices");
            }
            set
            {
                // As with the command's agent reference, null leaves the existing reference
                // untouched and only a non-null value is installed.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AVCC_devices", value);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // One line; with DeviceID 3, State 1, Status 2 and no LastContact it reads DeviceID(3)
            // Guid(...) LastContact() State(1), Status(2), the Guid in its default hyphenated
            // form, and Version is not included.
            return string.Format("DeviceID({0}) Guid({1}) LastContact({2}) State({3}), Status({4})", DeviceID, DeviceGuid, LastContact, State, Status);
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AV_Policy")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class AV_Policy : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new AV_Policy object.
        /// </summary>
        /// <param name="policyID">Initial value of the PolicyID property.</param>
        /// <param name="installedComponents">Initial value of the InstalledComponents property.</param>
        /// <param name="configuration">Initial value of the Configuration property.</param>
        /// <param name="policyVersionGuid">Initial value of the PolicyVersionGuid property.</param>
        public static AV_Policy CreateAV_Policy(int policyID, long installedComponents, string configuration, global::System.Guid policyVersionGuid)
        {
            // Every scalar column of a policy is non-nullable, so all four must be supplied and
            // the policy starts with no related device records.
            AV_Policy av_Policy = new AV_Policy();
            av_Policy.PolicyID = policyID;
            // InstalledComponents is a 64-bit long, unlike the int columns elsewhere in these
            // entities; its value is not examined here.
            av_Policy.InstalledComponents = installedComponents;
            av_Policy.Configuration = configuration;
            av_Policy.PolicyVersionGuid = policyVersionGuid;
            return av_Policy;
        }

        #endregion

        #region Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PolicyID
        {
            get
            {
                return _PolicyID;
            }
            set
            {
                // Key guard: an unchanged PolicyID skips the hooks and reports, and a different
                // key on an attached policy is refused by the tracker.
                if (_PolicyID != value)
                {
                    OnPolicyIDChanging(value);
                    ReportPropertyChanging("PolicyID");
                    _PolicyID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("PolicyID");
                    OnPolicyIDChanged();
                }
            }
        }
        private int _PolicyID;
        partial void OnPolicyIDChanging(int value);
        partial void OnPolicyIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long InstalledComponents
        {
            get
            {
                return _InstalledComponents;
            }
            set
            {
                OnInstalledComponentsChanging(value);
                ReportPropertyChanging("InstalledComponents");
                // The long is stored exactly as given; the setter does not interpret or validate
                // it.
                _InstalledComponents = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InstalledComponents");
                OnInstalledComponentsChanged();
            }
        }
        private long _InstalledComponents;
        partial void OnInstalledComponentsChanging(long value);
        partial void OnInstalledComponentsChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Configuration
        {
            get
            {
                return _Configuration;
            }
            set
            {
                OnConfigurationChanging(value);
                ReportPropertyChanging("Configuration");
                // Required string: null is rejected by SetValidValue with false, and no length
                // limit is applied in this setter.
                _Configuration = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Configuration");
                OnConfigurationChanged();
            }
        }
        private string _Configuration;
        partial void OnConfigurationChanging(string value);
        partial void OnConfigurationChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PolicyVersionGuid
        {
            get
            {
                return _PolicyVersionGuid;
            }
            set
            {
                OnPolicyVersionGuidChanging(value);
                ReportPropertyChanging("PolicyVersionGuid");
                // PolicyVersionGuid is not part of the key, so it can be replaced on an existing
                // policy, and each write is reported as a change.
                _PolicyVersionGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PolicyVersionGuid");
                OnPolicyVersionGuidChanged();
            }
        }
        private global::System.Guid _PolicyVersionGuid;
        partial void OnPolicyVersionGuidChanging(global::System.Guid value);
        partial void OnPolicyVersionGuidChanged();

        #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AV_Policy_FK", "AVCC_devices")]
        public global::System.Data.Objects.DataClasses.EntityCollection<AVCC_devices> AVCC_devices
        {
            get
            {
                // Collection of AVCC_devices over relationship AVCC_devices_AV_Policy_FK; it is
                // held by the relationship manager, not by a field of this class.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AVCC_devices");
            }
            set
            {
                // Null is ignored, and a non-null collection is installed with
                // InitializeRelatedCollection, as for the agent's command collection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AVCC_devices", value);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // Omits InstalledComponents and embeds the whole Configuration text; PolicyID 4 with
            // Configuration abc gives PolicyID(4) Configuration(abc) PolicyGuid(...) with a
            // trailing space from the format string.
            return string.Format("PolicyID({0}) Configuration({1}) PolicyGuid({2}) ", PolicyID, Configuration, PolicyVersionGuid);
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_alert_event_types")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class AVCC_alert_event_types : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new AVCC_alert_event_types object.
        /// </summary>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="event_type_id">Initial value of the event_type_id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="enabled">Initial value of the enabled property.</param>
        /// <param name="suppression_duration">Initial value of the suppression_duration property.</param>
        /// <param name="threshold">Initial value of the threshold property.</param>
        /// <param name="threshold_unit_id">Initial value of the threshold_unit_id property.</param>
        /// <param name="time_window">Initial value of the time_window property.</param>
        public static AVCC_alert_event_types CreateAVCC_alert_event_types(global::System.Guid deviceGuid, int event_type_id, string name, bool enabled, int suppression_duration, int threshold, int threshold_unit_id, int time_window)
        {
            // Fills both key parts and the six required columns; details is optional and stays
            // null on a new object.
            AVCC_alert_event_types aVCC_alert_event_types = new AVCC_alert_event_types();
            aVCC_alert_event_types.DeviceGuid = deviceGuid;
            // DeviceGuid and event_type_id together form the entity key, so two rows for one
            // device must differ in event_type_id.
            aVCC_alert_event_types.event_type_id = event_type_id;
            aVCC_alert_event_types.name = name;
            aVCC_alert_event_types.enabled = enabled;
            aVCC_alert_event_types.suppression_duration = suppression_duration;
            aVCC_alert_event_types.threshold = threshold;
            aVCC_alert_event_types.threshold_unit_id = threshold_unit_id;
            aVCC_alert_event_types.time_window = time_window;
            return aVCC_alert_event_types;
        }

        #endregion

        #region Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                // Each key part has its own equality guard; changing either part on an attached
                // row is still a key change that the tracker refuses.
                if (_DeviceGuid != value)
                {
                    OnDeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DeviceGuid");
                    OnDeviceGuidChanged();
                }
            }
        }
        private global::System.Guid _DeviceGuid;
        partial void OnDeviceGuidChanging(global::System.Guid value);
        partial void OnDeviceGuidChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int event_type_id
        {
            get
            {
                return _event_type_id;
            }
            set
            {
                // Same guard as DeviceGuid: an unchanged event_type_id does nothing, and a new one
                // on an attached row is refused by the tracker.
                if (_event_type_id != value)
                {
                    OnEvent_type_idChanging(value);
                    ReportPropertyChanging("event_type_id");
                    _event_type_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("event_type_id");
                    OnEvent_type_idChanged();
                }
            }
        }
        private int _event_type_id;
        partial void OnEvent_type_idChanging(int value);
        partial void OnEvent_type_idChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("name");
                // Required string: null is rejected here and the field keeps its old value, while
                // an empty string is accepted.
                _name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
                OnNameChanged();
            }
        }
        private string _name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                OnEnabledChanging(value);
                ReportPropertyChanging("enabled");
                // Setting enabled to the value it already holds still runs both hooks and both
                // change reports, as with every non-key column.
                _enabled = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("enabled");
                OnEnabledChanged();
            }
        }
        private bool _enabled;
        partial void OnEnabledChanging(bool value);
        partial void OnEnabledChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int suppression_duration
        {
            get
            {
                return _suppression_duration;
            }
            set
            {
                OnSuppression_durationChanging(value);
                ReportPropertyChanging("suppression_duration");
                // Plain int stored without a range check; zero or negative values are kept as
                // given.
                _suppression_duration = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("suppression_duration");
                OnSuppression_durationChanged();
            }
        }
        private int _suppression_duration;
        partial void OnSuppression_durationChanging(int value);
        partial void OnSuppression_durationChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int threshold
        {
            get
            {
                return _threshold;
            }
            set
            {
                OnThresholdChanging(value);
                ReportPropertyChanging("threshold");
                // threshold, threshold_unit_id and time_window are independent ints; no setter
                // checks one against another.
                _threshold = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("threshold");
                OnThresholdChanged();
            }
        }
        private int _threshold;
        partial void OnThresholdChanging(int value);
        partial void OnThresholdChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int threshold_unit_id
        {
            get
            {
                return _threshold_unit_id;
            }
            set
            {
                OnThreshold_unit_idChanging(value);
                ReportPropertyChanging("threshold_unit_id");
                _threshold_unit_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("threshold_unit_id");
                OnThreshold_unit_idChanged();
            }
        }
        private int _threshold_unit_id;
        partial void OnThreshold_unit_idChanging(int value);
        partial void OnThreshold_unit_idChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int time_window
        {
            get
            {
                return _time_window;
            }
            set
            {
                OnTime_windowChanging(value);
                ReportPropertyChanging("time_window");
                // Stored as given, like the other numeric settings; the hooks are the only place a
                // check could be added.
                _time_window = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("time_window");
                OnTime_windowChanged();
            }
        }
        private int _time_window;
        partial void OnTime_windowChanging(int value);
        partial void OnTime_windowChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string details
        {
            get
            {
                return _details;
            }
            set
            {
                OnDetailsChanging(value);
                ReportPropertyChanging("details");
                // Optional string: passing true lets null through, so details can be cleared by
                // assigning null.
                _details = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("details");
                OnDetailsChanged();
            }
        }
        private string _details;
        partial void OnDetailsChanging(string value);
        partial void OnDetailsChanged();

        #endregion

        public override string ToString()
        {
            // Builds two lines: the key and flags first, then the numeric settings and details
            // indented by four spaces.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // For event_type_id 2, name Scan and enabled true this reads DeviceGuid(...)
            // event_type_id(2) name(Scan) enabled(True), since a bool formats as True or False.
            sb.AppendLine(string.Format("DeviceGuid({0}) event_type_id({1}) name({2}) enabled({3})", DeviceGuid, event_type_id, name, enabled));
            // Append rather than AppendLine, so there is no trailing line break; two spaces
            // precede details, which prints as details() when null.
            sb.Append(string.Format("    suppression_duration({0}) threshold({1}) threshold_unit_id({2}) time_window({3})  details({4})", suppression_duration, threshold, threshold_unit_id, time_window, details));
            return sb.ToString();
        }
    }

    #endregion
}
