/*
 * Maps one row that pairs a device (DeviceGuid) with a service (service_id) as an Entity Framework
 * EntityObject, so an ObjectContext can track, load and save it. Every property setter runs the
 * same sequence: a partial Changing hook, ReportPropertyChanging, the store through
 * StructuralObject.SetValidValue, ReportPropertyChanged, then a partial Changed hook. That
 * sequence is how the owning context learns of each edit. DeviceGuid and service_id both carry
 * EntityKeyProperty=true, so together they form a composite entity key, and only their setters
 * skip an unchanged value. The factory fills the non-nullable columns, and ToString prints a
 * three-line summary of the key and the option flags.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName = "Midalin.MW.OM.DataAccess.Antivirus", Name = "AVCC_device_services")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class AVCC_device_services : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new AVCC_device_services object.
        /// </summary>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="oMRowVersion">Initial value of the OMRowVersion property.</param>
        /// <param name="dateCreated">Initial value of the DateCreated property.</param>
        /// <param name="dateModified">Initial value of the DateModified property.</param>
        /// <param name="syncGuid">Initial value of the SyncGuid property.</param>
        /// <param name="service_id">Initial value of the service_id property.</param>
        public static AVCC_device_services CreateAVCC_device_services(global::System.Guid deviceGuid, global::System.Byte[] oMRowVersion, global::System.DateTime dateCreated, global::System.DateTime dateModified, global::System.Guid syncGuid, global::System.Int32 service_id)
        {
            // Starts from a new instance that no context tracks yet; every nullable column
            // (upgrade_action_id, enabled, the include_ flags, remove_competitive_products,
            // device_service_status_id, install_beta) stays null until a caller sets it.
            AVCC_device_services aVCC_device_services = new AVCC_device_services();
            // Each assignment goes through the public setter rather than the backing field, so it
            // raises the same change notifications and partial hooks as any later edit.
            aVCC_device_services.DeviceGuid = deviceGuid;
            // The row-version bytes are a required factory argument because the column is declared
            // non-nullable.
            aVCC_device_services.OMRowVersion = oMRowVersion;
            aVCC_device_services.DateCreated = dateCreated;
            aVCC_device_services.DateModified = dateModified;
            aVCC_device_services.SyncGuid = syncGuid;
            // This is the second half of the composite key, so a caller needs both DeviceGuid and
            // service_id to identify one row.
            aVCC_device_services.service_id = service_id;
            return aVCC_device_services;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            // Returns the backing field directly; Guid is a value type, so the caller gets its own
            // value.
            get
            {
                return _DeviceGuid;
            }
            set
            {
                // Only the two key setters compare before writing. Assigning the value already
                // held raises no notifications and runs no hooks, while the non-key setters below
                // report a change even for an identical value.
                if (_DeviceGuid != value)
                {
                    // The Changing hook runs before the context is told, so a partial
                    // implementation still sees the old key in _DeviceGuid and the new one in
                    // value.
                    OnDeviceGuidChanging(value);
                    // ReportPropertyChanging and ReportPropertyChanged must bracket the field
                    // write and use the same property name. The context uses this pair to capture
                    // the original value and mark the property modified.
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DeviceGuid");
                    // The Changed hook runs last, after the field holds the new value and the
                    // context has been notified.
                    OnDeviceGuidChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the first half of the composite key; it is read by the getter and by
        /// ToString.
        /// </summary>
        private global::System.Guid _DeviceGuid;
        /// <summary>
        /// Partial hooks: if no other part of this partial class implements them, the calls in the
        /// setter do nothing.
        /// </summary>
        partial void OnDeviceGuidChanging(global::System.Guid value);
        partial void OnDeviceGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] OMRowVersion
        {
            get
            {
                // Unlike the other getters, which return their fields directly, this one routes
                // the stored array through StructuralObject.GetValidValue before handing it out.
                return StructuralObject.GetValidValue(_OMRowVersion);
            }
            set
            {
                // No equality check is made, so every assignment is reported as a change, even one
                // that passes the same array again.
                OnOMRowVersionChanging(value);
                ReportPropertyChanging("OMRowVersion");
                // The second argument to SetValidValue is the nullability flag, and true is passed
                // here.
                _OMRowVersion = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("OMRowVersion");
                OnOMRowVersionChanged();
            }
        }
        /// <summary>
        /// Holds the row-version bytes that the factory requires.
        /// </summary>
        private global::System.Byte[] _OMRowVersion;
        partial void OnOMRowVersionChanging(global::System.Byte[] value);
        partial void OnOMRowVersionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateCreated
        {
            get
            {
                return _DateCreated;
            }
            set
            {
                // Like every non-key setter, this reports a change on each assignment, so writing
                // back the same timestamp still marks the property modified in the context.
                OnDateCreatedChanging(value);
                ReportPropertyChanging("DateCreated");
                _DateCreated = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateCreated");
                OnDateCreatedChanged();
            }
        }
        /// <summary>
        /// Not printed by ToString, so it appears only through the property itself.
        /// </summary>
        private global::System.DateTime _DateCreated;
        partial void OnDateCreatedChanging(global::System.DateTime value);
        partial void OnDateCreatedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                // Same unconditional sequence as DateCreated. If DateModified is set before
                // DateCreated or after it, the context records both; the order of the two calls
                // does not matter to this class.
                OnDateModifiedChanging(value);
                ReportPropertyChanging("DateModified");
                _DateModified = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateModified");
                OnDateModifiedChanged();
            }
        }
        /// <summary>
        /// Like DateCreated, this field never appears in ToString output.
        /// </summary>
        private global::System.DateTime _DateModified;
        partial void OnDateModifiedChanging(global::System.DateTime value);
        partial void OnDateModifiedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SyncGuid
        {
            get
            {
                return _SyncGuid;
            }
            set
            {
                // SyncGuid is not part of the key, so unlike DeviceGuid it has no equality guard
                // and every write is reported.
                OnSyncGuidChanging(value);
                ReportPropertyChanging("SyncGuid");
                _SyncGuid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SyncGuid");
                OnSyncGuidChanged();
            }
        }
        /// <summary>
        /// Required by the factory, but not printed by ToString.
        /// </summary>
        private global::System.Guid _SyncGuid;
        partial void OnSyncGuidChanging(global::System.Guid value);
        partial void OnSyncGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 service_id
        {
            get
            {
                return _service_id;
            }
            set
            {
                // Same guard as DeviceGuid: writing the current id runs no Changing or Changed
                // hook, which keeps a no-op key assignment from reaching the context.
                if (_service_id != value)
                {
                    Onservice_idChanging(value);
                    ReportPropertyChanging("service_id");
                    _service_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("service_id");
                    Onservice_idChanged();
                }
            }
        }
        /// <summary>
        /// Second half of the composite key.
        /// </summary>
        private global::System.Int32 _service_id;
        partial void Onservice_idChanging(global::System.Int32 value);
        partial void Onservice_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> upgrade_action_id
        {
            get
            {
                return _upgrade_action_id;
            }
            set
            {
                // A nullable int, so null is stored as "no value"; because the factory never sets
                // it, a new object starts with null here.
                Onupgrade_action_idChanging(value);
                ReportPropertyChanging("upgrade_action_id");
                _upgrade_action_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("upgrade_action_id");
                Onupgrade_action_idChanged();
            }
        }
        /// <summary>
        /// ToString prints this on its first line next to the key, for example upgrade_action_id()
        /// when null and upgrade_action_id(4) when set to 4.
        /// </summary>
        private Nullable<global::System.Int32> _upgrade_action_id;
        partial void Onupgrade_action_idChanging(Nullable<global::System.Int32> value);
        partial void Onupgrade_action_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // A three-state flag: null, true and false are all stored, and ToString shows null
                // as an empty pair of parentheses, as in enabled().
                OnenabledChanging(value);
                ReportPropertyChanging("enabled");
                _enabled = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("enabled");
                OnenabledChanged();
            }
        }
        private Nullable<global::System.Boolean> _enabled;
        partial void OnenabledChanging(Nullable<global::System.Boolean> value);
        partial void OnenabledChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> include_firewall
        {
            get
            {
                return _include_firewall;
            }
            set
            {
                // Same unconditional setter pattern as enabled; assigning null clears the flag
                // rather than setting it false.
                Oninclude_firewallChanging(value);
                ReportPropertyChanging("include_firewall");
                _include_firewall = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("include_firewall");
                Oninclude_firewallChanged();
            }
        }
        private Nullable<global::System.Boolean> _include_firewall;
        partial void Oninclude_firewallChanging(Nullable<global::System.Boolean> value);
        partial void Oninclude_firewallChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> include_mail_protection
        {
            get
            {
                return _include_mail_protection;
            }
            set
            {
                // Stored independently of include_mail_addin; neither setter reads or changes the
                // other.
                Oninclude_mail_protectionChanging(value);
                ReportPropertyChanging("include_mail_protection");
                _include_mail_protection = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("include_mail_protection");
                Oninclude_mail_protectionChanged();
            }
        }
        private Nullable<global::System.Boolean> _include_mail_protection;
        partial void Oninclude_mail_protectionChanging(Nullable<global::System.Boolean> value);
        partial void Oninclude_mail_protectionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> include_mail_addin
        {
            get
            {
                return _include_mail_addin;
            }
            set
            {
                // Set separately from include_mail_protection; the class enforces no relation
                // between the two flags.
                Oninclude_mail_addinChanging(value);
                ReportPropertyChanging("include_mail_addin");
                _include_mail_addin = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("include_mail_addin");
                Oninclude_mail_addinChanged();
            }
        }
        private Nullable<global::System.Boolean> _include_mail_addin;
        partial void Oninclude_mail_addinChanging(Nullable<global::System.Boolean> value);
        partial void Oninclude_mail_addinChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> include_id_protection
        {
            get
            {
                return _include_id_protection;
            }
            set
            {
                // Printed on the third line of ToString together with the other remaining flags.
                Oninclude_id_protectionChanging(value);
                ReportPropertyChanging("include_id_protection");
                _include_id_protection = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("include_id_protection");
                Oninclude_id_protectionChanged();
            }
        }
        private Nullable<global::System.Boolean> _include_id_protection;
        partial void Oninclude_id_protectionChanging(Nullable<global::System.Boolean> value);
        partial void Oninclude_id_protectionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> include_web_protection
        {
            get
            {
                return _include_web_protection;
            }
            set
            {
                // A nullable bool with the same setter pattern; null stays distinct from false
                // through to the context.
                Oninclude_web_protectionChanging(value);
                ReportPropertyChanging("include_web_protection");
                _include_web_protection = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("include_web_protection");
                Oninclude_web_protectionChanged();
            }
        }
        private Nullable<global::System.Boolean> _include_web_protection;
        partial void Oninclude_web_protectionChanging(Nullable<global::System.Boolean> value);
        partial void Oninclude_web_protectionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> remove_competitive_products
        {
            get
            {
                return _remove_competitive_products;
            }
            set
            {
                // Stored and reported like the include_ flags; this class does nothing else with
                // the value.
                Onremove_competitive_productsChanging(value);
                ReportPropertyChanging("remove_competitive_products");
                _remove_competitive_products = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("remove_competitive_products");
                Onremove_competitive_productsChanged();
            }
        }
        private Nullable<global::System.Boolean> _remove_competitive_products;
        partial void Onremove_competitive_productsChanging(Nullable<global::System.Boolean> value);
        partial void Onremove_competitive_productsChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> device_service_status_id
        {
            get
            {
                return _device_service_status_id;
            }
            set
            {
                // A nullable int id rather than a flag; ToString prints it as a number, or as
                // empty parentheses when null.
                Ondevice_service_status_idChanging(value);
                ReportPropertyChanging("device_service_status_id");
                _device_service_status_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("device_service_status_id");
                Ondevice_service_status_idChanged();
            }
        }
        private Nullable<global::System.Int32> _device_service_status_id;
        partial void Ondevice_service_status_idChanging(Nullable<global::System.Int32> value);
        partial void Ondevice_service_status_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> install_beta
        {
            get
            {
                return _install_beta;
            }
            set
            {
                // Last property of the class; ToString prints it at the end of the third line.
                Oninstall_betaChanging(value);
                ReportPropertyChanging("install_beta");
                _install_beta = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("install_beta");
                Oninstall_betaChanged();
            }
        }
        private Nullable<global::System.Boolean> _install_beta;
        partial void Oninstall_betaChanging(Nullable<global::System.Boolean> value);
        partial void Oninstall_betaChanged();

        #endregion
    
        /// <summary>
        /// toString method for this entity.
        /// </summary>
        public override System.String ToString()
        {
            // Builds three lines: the first two end with AppendLine, and the last uses Append, so
            // the result has no trailing line break.
            var sb = new System.Text.StringBuilder();
            // The key and upgrade_action_id come first. With service_id 7 and upgrade_action_id
            // null, the tail of the line reads "service_id(7) upgrade_action_id()", because
            // string.Format renders a null argument as empty text.
            sb.AppendLine(string.Format("DeviceGuid({0}) service_id({1}) upgrade_action_id({2})", DeviceGuid, service_id, upgrade_action_id));
            // Continuation lines start with eight spaces so they read as part of the same entry in
            // a log.
            sb.AppendLine(string.Format("        enabled({0}) include_firewall({1}) include_mail_protection({2}) include_mail_addin({3})", enabled, include_firewall, include_mail_protection, include_mail_addin));
            // install_beta is the last value shown. OMRowVersion, DateCreated, DateModified and
            // SyncGuid are never printed.
            sb.Append(string.Format("        include_id_protection({0}) include_web_protection({1}) remove_competitive_products({2}) device_service_status_id({3}) install_beta({4})", include_id_protection, include_web_protection, remove_competitive_products, device_service_status_id, install_beta));
            return sb.ToString();
        }
    }
}
