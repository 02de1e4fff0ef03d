/*
 * Maps an update-cache store through the Entity Framework ObjectContext API:
 * MWCacheUpdateDataEntities connects to the "MWCacheUpdateDataEntities" entity container and
 * exposes three entity sets, each created once per context and then reused. New entities are built
 * with the static Create methods, which fill the required properties. They are then registered
 * with the matching AddTo method, so SaveChanges on the context inserts them. Each property setter
 * wraps its assignment in ReportPropertyChanging and ReportPropertyChanged, so the change tracker
 * records the modification and sends it to the store on save.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Midalin.MW.OM.DataAccess.UpdateServices.UpdateCache
{
    public class MWCacheUpdateDataEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Looks up the connection string named MWCacheUpdateDataEntities in the application
        /// configuration file; the second argument is the default container that qualifies the
        /// entity set names used below.
        /// </summary>
        public MWCacheUpdateDataEntities()
            : base("name=MWCacheUpdateDataEntities", "MWCacheUpdateDataEntities")
        {
        }
    
        /// <summary>
        /// Takes either a full entity connection string or a "name=" reference, for callers that
        /// decide connection details at run time.
        /// </summary>
        public MWCacheUpdateDataEntities(string connectionString)
            : base(connectionString, "MWCacheUpdateDataEntities")
        {
        }
    
        /// <summary>
        /// Reuses an already built EntityConnection instead of opening one from configuration.
        /// </summary>
        public MWCacheUpdateDataEntities(EntityConnection connection)
            : base(connection, "MWCacheUpdateDataEntities")
        {
        }


        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// Cached per context instance; it stays null until the property is first read.
        /// </summary>
        private ObjectSet<MwusConfiguration> _MwusConfigurations;
        public ObjectSet<MwusConfiguration> MwusConfigurations
        {
            get
            {
                // With lazy creation, every later read returns the same ObjectSet, so queries and
                // additions through it work on one tracked set.
                if ((_MwusConfigurations == null))
                {
                    // The string must match an entity set name in the model's container, otherwise
                    // creating the set throws.
                    _MwusConfigurations = CreateObjectSet<MwusConfiguration>("MwusConfigurations");
                }
                return _MwusConfigurations;
            }
        }

        private ObjectSet<MwusFile> _MwusFiles;
        public ObjectSet<MwusFile> MwusFiles
        {
            get
            {
                if ((_MwusFiles == null))
                {
                    _MwusFiles = CreateObjectSet<MwusFile>("MwusFiles");
                }
                return _MwusFiles;
            }
        }

        private ObjectSet<MwusDevice> _MwusDevices;
        public ObjectSet<MwusDevice> MwusDevices
        {
            get
            {
                if ((_MwusDevices == null))
                {
                    _MwusDevices = CreateObjectSet<MwusDevice>("MwusDevices");
                }
                return _MwusDevices;
            }
        }

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// AddObject puts the entity in the Added state; nothing reaches the store until
        /// SaveChanges, and the set name must stay identical to the one passed to CreateObjectSet.
        /// </summary>
        public void AddToMwusConfigurations(MwusConfiguration mwusConfiguration)
        {
            base.AddObject("MwusConfigurations", mwusConfiguration);
        }

        public void AddToMwusFiles(MwusFile mwusFile)
        {
            base.AddObject("MwusFiles", mwusFile);
        }
    
        public void AddToMwusDevices(MwusDevice mwusDevice)
        {
            base.AddObject("MwusDevices", mwusDevice);
        }

    
        #endregion

    }
    #region Entities

    /// <summary>
    /// Key/value row: Key is the entity key and must not be null, while Value may be null.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MWUpdateCacheDataModel", Name="MwusConfiguration")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class MwusConfiguration : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Only Key is set, because it is the only non-nullable property; Value stays null until
        /// assigned.
        /// </summary>
        public static MwusConfiguration CreateMwusConfiguration(global::System.String key)
        {
            MwusConfiguration mwusConfiguration = new MwusConfiguration();
            mwusConfiguration.Key = key;
            return mwusConfiguration;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Key
        {
            get
            {
                return _Key;
            }
            set
            {
                // The equality check skips change notification when the current key is assigned
                // again, so reassigning an identical key raises no tracking events.
                if (_Key != value)
                {
                    ReportPropertyChanging("Key");
                    // Passing false for nullability makes SetValidValue throw a
                    // ConstraintException on a null key instead of storing it.
                    _Key = StructuralObject.SetValidValue(value, false, "Key");
                    ReportPropertyChanged("Key");
                }
            }
        }
        private global::System.String _Key;
        
        [EdmScalarPropertyAttribute(IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // There is no equality check here, so assigning the current value still raises
                // both change notifications.
                ReportPropertyChanging("Value");
                // Passing true allows null, matching IsNullable=true on the attribute.
                _Value = StructuralObject.SetValidValue(value, true, "Value");
                ReportPropertyChanged("Value");
            }
        }
        private global::System.String _Value;

        #endregion

    }
    
    /// <summary>
    /// Device row keyed by DeviceGuid, with a required target group, a required flag and three
    /// optional columns.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MWUpdateCacheDataModel", Name="MwusDevice")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class MwusDevice : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// The parameters cover the three non-nullable properties; SusClientId, LastChangeTime and
        /// ProtocolVersion start as null.
        /// </summary>
        public static MwusDevice CreateMwusDevice(global::System.Guid deviceGuid, global::System.Guid targetGroupGuid, global::System.Boolean requiresFileLocationUpdate)
        {
            MwusDevice mwusDevice = new MwusDevice();
            mwusDevice.DeviceGuid = deviceGuid;
            mwusDevice.TargetGroupGuid = targetGroupGuid;
            mwusDevice.RequiresFileLocationUpdate = requiresFileLocationUpdate;
            return mwusDevice;
        }

        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                // Same equal-value guard as the configuration Key, so assigning the existing key
                // raises no change events.
                if (_DeviceGuid != value)
                {
                    ReportPropertyChanging("DeviceGuid");
                    // Guid is a value type, so this overload takes no nullability argument.
                    _DeviceGuid = StructuralObject.SetValidValue(value, "DeviceGuid");
                    ReportPropertyChanged("DeviceGuid");
                }
            }
        }
        private global::System.Guid _DeviceGuid;
        
        [EdmScalarPropertyAttribute(IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid TargetGroupGuid
        {
            get
            {
                return _TargetGroupGuid;
            }
            set
            {
                // Every assignment is reported as a change, even when the value is unchanged.
                ReportPropertyChanging("TargetGroupGuid");
                _TargetGroupGuid = StructuralObject.SetValidValue(value, "TargetGroupGuid");
                ReportPropertyChanged("TargetGroupGuid");
            }
        }
        private global::System.Guid _TargetGroupGuid;
        
        [EdmScalarPropertyAttribute(IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> SusClientId
        {
            get
            {
                return _SusClientId;
            }
            set
            {
                ReportPropertyChanging("SusClientId");
                // The nullable overload accepts null, which clears the value.
                _SusClientId = StructuralObject.SetValidValue(value, "SusClientId");
                ReportPropertyChanged("SusClientId");
            }
        }
        private Nullable<global::System.Guid> _SusClientId;
        
        [EdmScalarPropertyAttribute(IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastChangeTime
        {
            get
            {
                return _LastChangeTime;
            }
            set
            {
                ReportPropertyChanging("LastChangeTime");
                // Stored as given; the setter does no conversion or range check.
                _LastChangeTime = StructuralObject.SetValidValue(value, "LastChangeTime");
                ReportPropertyChanged("LastChangeTime");
            }
        }
        private Nullable<global::System.DateTime> _LastChangeTime;
        
        [EdmScalarPropertyAttribute(IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ProtocolVersion
        {
            get
            {
                return _ProtocolVersion;
            }
            set
            {
                ReportPropertyChanging("ProtocolVersion");
                // Passing true allows a null protocol version.
                _ProtocolVersion = StructuralObject.SetValidValue(value, true, "ProtocolVersion");
                ReportPropertyChanged("ProtocolVersion");
            }
        }
        private global::System.String _ProtocolVersion;
        
        [EdmScalarPropertyAttribute(IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean RequiresFileLocationUpdate
        {
            get
            {
                return _RequiresFileLocationUpdate;
            }
            set
            {
                ReportPropertyChanging("RequiresFileLocationUpdate");
                // Defaults to false until the factory method or a caller sets it, because the
                // field is a plain bool.
                _RequiresFileLocationUpdate = StructuralObject.SetValidValue(value, "RequiresFileLocationUpdate");
                ReportPropertyChanged("RequiresFileLocationUpdate");
            }
        }
        private global::System.Boolean _RequiresFileLocationUpdate;

        #endregion

    }

    #endregion

    
}
