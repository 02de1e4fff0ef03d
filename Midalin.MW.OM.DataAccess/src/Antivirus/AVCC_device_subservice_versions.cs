/*
 * Entity Framework entity class holding one row, keyed by SubserviceItemGuid, that links a
 * DeviceGuid and a subservice_id to a version split into major, minor, micro, build and
 * incremental parts. The row also carries a version_date string, an out_of_date flag, creation and
 * modification times and an OMRowVersion byte array. New rows come from the static factory, which
 * fills only the columns that cannot be null; the other version parts stay null until assigned.
 * Every setter runs partial hook, change report, store, change report, partial hook, so an
 * ObjectContext tracking the object records each edit. ToString renders the row as two lines of
 * text.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_device_subservice_versions")]
        [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
        public partial class AVCC_device_subservice_versions : global::System.Data.Objects.DataClasses.EntityObject
        {
            /// <summary>
            /// Builds a two-line text form of the row with a StringBuilder: identity and creation
            /// time on the first line, the version fields on a tab-indented second line. For
            /// example, subservice_id 7 with major 4, minor 2 and every other version field unset
            /// gives a first line ending in subservice_id(7) DateCreated(...) and a second line of
            /// major(4) minor(2) micro() build() incremental() version_date() out_of_date(). The
            /// empty parentheses appear because string.Format prints a null argument, including an
            /// empty Nullable, as nothing. OMRowVersion and DateModified are not included.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // AppendLine ends the first part with Environment.NewLine. The device value is
                // read from the _DeviceGuid field rather than the property, which returns that
                // same field. The format string has two spaces before subservice_id.
                sb.AppendLine(string.Format("SubserviceItemGuid({0}) DeviceGuid({1})  subservice_id({2}) DateCreated({3})",
                   this.SubserviceItemGuid, this._DeviceGuid, subservice_id, this.DateCreated));
                // Append rather than AppendLine, so the returned text has no trailing newline; the
                // leading tab indents the version line under the first.
                sb.Append(string.Format("\tmajor({0}) minor({1}) micro({2}) build({3}) incremental({4}) version_date({5}) out_of_date({6})",
                major, minor, micro, build, incremental, version_date, out_of_date));
                return sb.ToString();
            }
            #region Factory Method
        
            /// <summary>
            /// Create a new AVCC_device_subservice_versions object.
            /// </summary>
            /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
            /// <param name="oMRowVersion">Initial value of the OMRowVersion property.</param>
            /// <param name="dateCreated">Initial value of the DateCreated property.</param>
            /// <param name="dateModified">Initial value of the DateModified property.</param>
            /// <param name="subserviceItemGuid">Initial value of the SubserviceItemGuid property.</param>
            /// <param name="subservice_id">Initial value of the subservice_id property.</param>
            /// <param name="major">Initial value of the major property.</param>
            public static AVCC_device_subservice_versions CreateAVCC_device_subservice_versions(global::System.Guid deviceGuid, global::System.Byte[] oMRowVersion, global::System.DateTime dateCreated, global::System.DateTime dateModified, global::System.Guid subserviceItemGuid, global::System.Int32 subservice_id, global::System.Int32 major)
            {
                // Creates a detached object and fills the seven non-nullable columns through their
                // public setters, so the partial Changing and Changed hooks run for each one just
                // as they do for later edits. minor, micro, build, incremental, version_date and
                // out_of_date keep their default of null until the caller sets them. The object is
                // not added to any context here.
                AVCC_device_subservice_versions aVCC_device_subservice_versions = new AVCC_device_subservice_versions();
                aVCC_device_subservice_versions.DeviceGuid = deviceGuid;
                aVCC_device_subservice_versions.OMRowVersion = oMRowVersion;
                aVCC_device_subservice_versions.DateCreated = dateCreated;
                aVCC_device_subservice_versions.DateModified = dateModified;
                aVCC_device_subservice_versions.SubserviceItemGuid = subserviceItemGuid;
                aVCC_device_subservice_versions.subservice_id = subservice_id;
                aVCC_device_subservice_versions.major = major;
                return aVCC_device_subservice_versions;
            }
            #endregion
            #region Primitive Properties
        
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
                    // Setter order used by every property in this class, with the key setter
                    // adding an equality guard. OnDeviceGuidChanging sees the new value first, and
                    // ReportPropertyChanging lets the change tracker read the old value. The field
                    // is then assigned, ReportPropertyChanged marks the property modified, and
                    // OnDeviceGuidChanged runs last. Assigning before ReportPropertyChanging would
                    // mean the tracker reads the new value where it expects the original.
                    OnDeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    // SetValidValue for a Guid returns the value it is given; a value type cannot
                    // be null, so there is nothing to reject.
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DeviceGuid");
                    OnDeviceGuidChanged();
                }
            }
            /// <summary>
            /// Backing field for DeviceGuid; ToString reads it directly, bypassing the getter.
            /// </summary>
            private global::System.Guid _DeviceGuid;
            /// <summary>
            /// Partial hooks that another part of this partial class may implement to validate or
            /// react to a change. When no part implements them, C# removes the calls, and their
            /// arguments are not evaluated.
            /// </summary>
            partial void OnDeviceGuidChanging(global::System.Guid value);
            partial void OnDeviceGuidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Byte[] OMRowVersion
            {
                get
                {
                    // Byte-array columns are read through StructuralObject.GetValidValue, the
                    // framework accessor for binary properties, instead of returning the field
                    // directly.
                    return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_OMRowVersion);
                }
                set
                {
                    OnOMRowVersionChanging(value);
                    ReportPropertyChanging("OMRowVersion");
                    _OMRowVersion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("OMRowVersion");
                    OnOMRowVersionChanged();
                }
            }
            private global::System.Byte[] _OMRowVersion;
            partial void OnOMRowVersionChanging(global::System.Byte[] value);
            partial void OnOMRowVersionChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.DateTime DateCreated
            {
                get
                {
                    return _DateCreated;
                }
                set
                {
                    // DateCreated and DateModified are plain stored values. Nothing in this class
                    // sets DateModified when another property changes, so code that edits a row
                    // must update it itself if it is meant to reflect edits.
                    OnDateCreatedChanging(value);
                    ReportPropertyChanging("DateCreated");
                    _DateCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DateCreated");
                    OnDateCreatedChanged();
                }
            }
            private global::System.DateTime _DateCreated;
            partial void OnDateCreatedChanging(global::System.DateTime value);
            partial void OnDateCreatedChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.DateTime DateModified
            {
                get
                {
                    return _DateModified;
                }
                set
                {
                    OnDateModifiedChanging(value);
                    ReportPropertyChanging("DateModified");
                    _DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DateModified");
                    OnDateModifiedChanged();
                }
            }
            private global::System.DateTime _DateModified;
            partial void OnDateModifiedChanging(global::System.DateTime value);
            partial void OnDateModifiedChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Guid SubserviceItemGuid
            {
                get
                {
                    return _SubserviceItemGuid;
                }
                set
                {
                    // SubserviceItemGuid is the entity key (EntityKeyProperty=true). Unlike the
                    // other setters, this one returns without hooks or change reports when the new
                    // Guid equals the current one. The change tracker does not accept a key change
                    // on an attached entity, so only a real change reaches ReportPropertyChanging,
                    // and reassigning the same key stays harmless.
                    if (_SubserviceItemGuid != value)
                    {
                        OnSubserviceItemGuidChanging(value);
                        ReportPropertyChanging("SubserviceItemGuid");
                        _SubserviceItemGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                        ReportPropertyChanged("SubserviceItemGuid");
                        OnSubserviceItemGuidChanged();
                    }
                }
            }
            private global::System.Guid _SubserviceItemGuid;
            partial void OnSubserviceItemGuidChanging(global::System.Guid value);
            partial void OnSubserviceItemGuidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 subservice_id
            {
                get
                {
                    return _subservice_id;
                }
                set
                {
                    // subservice_id is an ordinary integer column, not a key and not backed by a
                    // navigation property here, so setting it neither loads nor checks any related
                    // row.
                    Onsubservice_idChanging(value);
                    ReportPropertyChanging("subservice_id");
                    _subservice_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("subservice_id");
                    Onsubservice_idChanged();
                }
            }
            private global::System.Int32 _subservice_id;
            partial void Onsubservice_idChanging(global::System.Int32 value);
            partial void Onsubservice_idChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 major
            {
                get
                {
                    return _major;
                }
                set
                {
                    // major is the only version part that cannot be null, which is why the factory
                    // requires it; minor through incremental are Nullable<int>.
                    OnmajorChanging(value);
                    ReportPropertyChanging("major");
                    _major = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("major");
                    OnmajorChanged();
                }
            }
            private global::System.Int32 _major;
            partial void OnmajorChanging(global::System.Int32 value);
            partial void OnmajorChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> minor
            {
                get
                {
                    return _minor;
                }
                set
                {
                    // For Nullable<int>, the framework helper passes the value through, so null is
                    // stored as an empty Nullable and reads back with HasValue false.
                    OnminorChanging(value);
                    ReportPropertyChanging("minor");
                    _minor = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("minor");
                    OnminorChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _minor;
            partial void OnminorChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnminorChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> micro
            {
                get
                {
                    return _micro;
                }
                set
                {
                    // micro, build and incremental follow the same pattern as minor. Each can be
                    // null on its own, so a version with major 5 and only build set can be
                    // represented.
                    OnmicroChanging(value);
                    ReportPropertyChanging("micro");
                    _micro = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("micro");
                    OnmicroChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _micro;
            partial void OnmicroChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnmicroChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> build
            {
                get
                {
                    return _build;
                }
                set
                {
                    OnbuildChanging(value);
                    ReportPropertyChanging("build");
                    _build = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("build");
                    OnbuildChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _build;
            partial void OnbuildChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnbuildChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> incremental
            {
                get
                {
                    return _incremental;
                }
                set
                {
                    OnincrementalChanging(value);
                    ReportPropertyChanging("incremental");
                    _incremental = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("incremental");
                    OnincrementalChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _incremental;
            partial void OnincrementalChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnincrementalChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String version_date
            {
                get
                {
                    return _version_date;
                }
                set
                {
                    // version_date is kept as nullable text (the true flag). This class never
                    // parses it as a date, so its format is whatever the writer supplied.
                    Onversion_dateChanging(value);
                    ReportPropertyChanging("version_date");
                    _version_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("version_date");
                    Onversion_dateChanged();
                }
            }
            private global::System.String _version_date;
            partial void Onversion_dateChanging(global::System.String value);
            partial void Onversion_dateChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Boolean> out_of_date
            {
                get
                {
                    return _out_of_date;
                }
                set
                {
                    // out_of_date is a Nullable<bool>, so readers must handle three states: true,
                    // false, and null when no value was stored.
                    Onout_of_dateChanging(value);
                    ReportPropertyChanging("out_of_date");
                    _out_of_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("out_of_date");
                    Onout_of_dateChanged();
                }
            }
            private global::System.Nullable<global::System.Boolean> _out_of_date;
            partial void Onout_of_dateChanging(global::System.Nullable<global::System.Boolean> value);
            partial void Onout_of_dateChanged();

            #endregion
        }

    #endregion
}

#pragma warning restore 1591
