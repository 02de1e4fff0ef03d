/*
 * Defines the Entity Framework entity classes for the WuaDataModel conceptual model: a revision, a
 * link from a revision to a superseded update, a target group, and a link from a revision to a
 * category. Each scalar property keeps its value in a private field. Writes go through
 * ReportPropertyChanging, SetValidValue and ReportPropertyChanged, so an ObjectContext tracking
 * the entity sees every change. Navigation properties have no fields of their own; they read and
 * initialise related ends through the RelationshipManager by association and role name, so a
 * revision and its link entities see one relationship from both sides. Each static Create method
 * fills the non-nullable properties, and the attributes make instances serializable by
 * DataContractSerializer with shared references preserved. Missing-XML-comment warning 1591 is
 * switched off for the whole file and restored at the end.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusRevision")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusRevision : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new MwusRevision object.
        /// </summary>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        /// <param name="updateGuid">Initial value of the UpdateGuid property.</param>
        /// <param name="revisionNumber">Initial value of the RevisionNumber property.</param>
        /// <param name="updateType">Initial value of the UpdateType property.</param>
        /// <param name="isLeaf">Initial value of the IsLeaf property.</param>
        /// <param name="isLeafChange">Initial value of the IsLeafChange property.</param>
        /// <param name="hidden">Initial value of the Hidden property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="publicationState">Initial value of the PublicationState property.</param>
        /// <param name="isRoot">Initial value of the IsRoot property.</param>
        /// <param name="isLatestRevisionNumber">Initial value of the IsLatestRevisionNumber property.</param>
        /// <param name="timeCreated">Initial value of the TimeCreated property.</param>
        public static MwusRevision CreateMwusRevision(int revisionID, global::System.Guid updateGuid, int revisionNumber, byte updateType, bool isLeaf, global::System.DateTime isLeafChange, bool hidden, string name, string publicationState, bool isRoot, bool isLatestRevisionNumber, global::System.DateTime timeCreated)
        {
            // Builds the object with the parameterless constructor and then assigns each value
            // through its public setter, so the same validation and notifications run as for later
            // edits. LastChangeAnchor is the only nullable scalar and is not a parameter, so it
            // stays null. If name or publicationState is null, that assignment throws after the
            // earlier properties are already set, and no object is returned.
            MwusRevision mwusRevision = new MwusRevision();
            // On a fresh instance the key field starts at 0, so passing 0 takes the no-change path
            // in the key setter and raises no notifications; any other value is reported and
            // stored.
            mwusRevision.RevisionID = revisionID;
            mwusRevision.UpdateGuid = updateGuid;
            mwusRevision.RevisionNumber = revisionNumber;
            mwusRevision.UpdateType = updateType;
            mwusRevision.IsLeaf = isLeaf;
            mwusRevision.IsLeafChange = isLeafChange;
            mwusRevision.Hidden = hidden;
            // Name and PublicationState are declared non-nullable below, so a null argument here
            // throws a ConstraintException from SetValidValue; an empty string passes.
            mwusRevision.Name = name;
            mwusRevision.PublicationState = publicationState;
            mwusRevision.IsRoot = isRoot;
            mwusRevision.IsLatestRevisionNumber = isLatestRevisionNumber;
            mwusRevision.TimeCreated = timeCreated;
            // The returned entity is not attached to any context. Its changes are tracked and
            // saved only after it is added to an ObjectContext, for example with AddObject.
            return mwusRevision;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RevisionID
        {
            // Reads the backing field directly; reading never touches the change tracker or loads
            // anything.
            get
            {
                return _RevisionID;
            }
            set
            {
                // The key setter compares before reporting. Assigning the current key, which
                // happens during materialisation and deserialisation, leaves the tracker
                // untouched. Assigning a different key to an entity already tracked by a context
                // makes ReportPropertyChanging throw, because Entity Framework does not allow key
                // changes on tracked entities.
                if (_RevisionID != value)
                {
                    this.ReportPropertyChanging("RevisionID");
                    // For an int, SetValidValue returns the value unchanged; the call keeps every
                    // setter on the same validate-then-store pattern.
                    _RevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionID");
                    // Must follow ReportPropertyChanging with the same property name. Together the
                    // pair records the change in the ObjectStateManager and raises
                    // PropertyChanging and PropertyChanged for bound listeners.
                    this.ReportPropertyChanged("RevisionID");
                }
            }
        }
        /// <summary>
        /// Assign through RevisionID, not this field. A direct write skips the change
        /// notifications, so a tracking context would not see the change and SaveChanges would not
        /// send it.
        /// </summary>
        private int _RevisionID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid UpdateGuid
        {
            get
            {
                return _UpdateGuid;
            }
            set
            {
                // Unlike the key setter, this setter has no equality check, so even assigning the
                // current value raises both the changing and the changed notifications.
                this.ReportPropertyChanging("UpdateGuid");
                // Guid is a value type, so no null can reach this point; the value is stored as
                // given.
                _UpdateGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateGuid");
                this.ReportPropertyChanged("UpdateGuid");
            }
        }
        private global::System.Guid _UpdateGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RevisionNumber
        {
            get
            {
                return _RevisionNumber;
            }
            set
            {
                // RevisionNumber is not part of the entity key. It can be changed freely on a
                // tracked entity, unlike RevisionID.
                this.ReportPropertyChanging("RevisionNumber");
                _RevisionNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionNumber");
                this.ReportPropertyChanged("RevisionNumber");
            }
        }
        private int _RevisionNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte UpdateType
        {
            get
            {
                return _UpdateType;
            }
            set
            {
                // The byte type limits this value to 0 through 255; a wider code cannot be stored
                // without a cast at the caller.
                this.ReportPropertyChanging("UpdateType");
                _UpdateType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateType");
                this.ReportPropertyChanged("UpdateType");
            }
        }
        private byte _UpdateType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLeaf
        {
            get
            {
                return _IsLeaf;
            }
            set
            {
                this.ReportPropertyChanging("IsLeaf");
                // Stored exactly as given. No other property is adjusted when this flag changes.
                _IsLeaf = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLeaf");
                this.ReportPropertyChanged("IsLeaf");
            }
        }
        private bool _IsLeaf;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime IsLeafChange
        {
            get
            {
                return _IsLeafChange;
            }
            set
            {
                // Despite its name, this property holds a DateTime, not a flag. It is required by
                // the factory, and it stays at DateTime's default value if an instance is built
                // any other way and never assigned.
                this.ReportPropertyChanging("IsLeafChange");
                _IsLeafChange = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLeafChange");
                this.ReportPropertyChanged("IsLeafChange");
            }
        }
        private global::System.DateTime _IsLeafChange;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LastChangeAnchor
        {
            get
            {
                return _LastChangeAnchor;
            }
            set
            {
                this.ReportPropertyChanging("LastChangeAnchor");
                // The true argument marks the property as nullable, so null is accepted and
                // stored. It is the only scalar property of MwusRevision that the factory does not
                // require.
                _LastChangeAnchor = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "LastChangeAnchor");
                this.ReportPropertyChanged("LastChangeAnchor");
            }
        }
        private string _LastChangeAnchor;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Hidden
        {
            get
            {
                return _Hidden;
            }
            set
            {
                this.ReportPropertyChanging("Hidden");
                // Stored as given, with the same unconditional change notifications as the other
                // non-key scalars.
                _Hidden = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Hidden");
                this.ReportPropertyChanged("Hidden");
            }
        }
        private bool _Hidden;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // The false argument makes SetValidValue reject null with a ConstraintException
                // before the field changes. No length or content check happens here, so an empty
                // string is stored.
                _Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Name");
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PublicationState
        {
            get
            {
                return _PublicationState;
            }
            set
            {
                this.ReportPropertyChanging("PublicationState");
                // Same non-null rule as Name. Any text is accepted, because nothing in this class
                // restricts the value to a fixed set.
                _PublicationState = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "PublicationState");
                this.ReportPropertyChanged("PublicationState");
            }
        }
        private string _PublicationState;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRoot
        {
            get
            {
                return _IsRoot;
            }
            set
            {
                this.ReportPropertyChanging("IsRoot");
                // Stored exactly as given; no related entity is consulted or updated when it
                // changes.
                _IsRoot = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsRoot");
                this.ReportPropertyChanged("IsRoot");
            }
        }
        private bool _IsRoot;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLatestRevisionNumber
        {
            get
            {
                return _IsLatestRevisionNumber;
            }
            set
            {
                this.ReportPropertyChanging("IsLatestRevisionNumber");
                // Kept as a plain stored flag. Setting it here does not change the flag on any
                // other MwusRevision instance.
                _IsLatestRevisionNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLatestRevisionNumber");
                this.ReportPropertyChanged("IsLatestRevisionNumber");
            }
        }
        private bool _IsLatestRevisionNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime TimeCreated
        {
            get
            {
                return _TimeCreated;
            }
            set
            {
                this.ReportPropertyChanging("TimeCreated");
                // The creation time is whatever the caller supplies; nothing in this class fills
                // it in automatically when an entity is created or saved.
                _TimeCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TimeCreated");
                this.ReportPropertyChanged("TimeCreated");
            }
        }
        private global::System.DateTime _TimeCreated;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusBundle> MwusBundle
        {
            get
            {
                // Returns the EntityCollection held by this entity's RelationshipManager, and the
                // same instance on every call. It contains only related bundles already loaded
                // into the context, added by code, or brought in by lazy loading where the context
                // enables it; otherwise call Load on it.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusBundle>("WuaDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle");
            }
            set
            {
                // The setter exists so a deserialiser can hand over a collection. Null is ignored
                // and the current collection is kept. A non-null value goes to
                // InitializeRelatedCollection, which Entity Framework accepts only while the
                // collection is not yet bound to another owner.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusBundle>("WuaDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusRevision_MwusBundle_BundledRevisionID", "MwusBundle")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusBundle> MwusBundle1
        {
            get
            {
                // A second, separate association to MwusBundle. The role name is the same as in
                // MwusBundle above, so only the relationship name string tells the two apart;
                // exchanging the strings would silently swap which bundles each property returns.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusBundle>("WuaDataModel.FK_MwusRevision_MwusBundle_BundledRevisionID", "MwusBundle");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusBundle>("WuaDataModel.FK_MwusRevision_MwusBundle_BundledRevisionID", "MwusBundle", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusDeployment_MwusRevision", "MwusDeployment")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusDeployment> MwusDeployment
        {
            get
            {
                // Deployments related to this revision. MwusTargetGroup.MwusDeployment uses a
                // different association, so one deployment can be linked to a revision and to a
                // target group independently.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusDeployment>("WuaDataModel.FK_MwusDeployment_MwusRevision", "MwusDeployment");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusDeployment>("WuaDataModel.FK_MwusDeployment_MwusRevision", "MwusDeployment", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusFileForRevision> MwusFileForRevision
        {
            get
            {
                // Files related to this revision through their own association. Like the other
                // collections, it stays empty until the related entities are loaded or added.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusFileForRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusFileForRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusPrerequisite> MwusPrerequisite
        {
            get
            {
                // The relationship and role strings must match the names declared in the
                // WuaDataModel conceptual model. A mismatch is detected only at run time, when the
                // RelationshipManager is asked for this end.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusPrerequisite>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusPrerequisite>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusMetadata_MwusRevision", "MwusMetadata")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusMetadata> MwusMetadata
        {
            get
            {
                // Metadata rows related to this revision. The setter rule is the same as above:
                // null is ignored, and only deserialisation needs to assign a collection.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusMetadata>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusMetadata");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusMetadata>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusMetadata", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink1")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusUpdateCategoryLink1> MwusUpdateCategoryLink
        {
            get
            {
                // The property is named MwusUpdateCategoryLink, but its element type and role are
                // MwusUpdateCategoryLink1. Its other end is MwusUpdateCategoryLink1.MwusRevision
                // under the same relationship name, so adding a link here sets that link's
                // MwusRevision, and setting the link's MwusRevision adds it here.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusUpdateCategoryLink1>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink1");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusUpdateCategoryLink1>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink1", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "MwusRevisionLanguage", "MwusLanguage")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusLanguage> MwusLanguage
        {
            get
            {
                // This end uses the relationship name MwusRevisionLanguage rather than an FK_
                // name. As with the others, the exact string is what binds the property to its
                // association.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusLanguage>("WuaDataModel.MwusRevisionLanguage", "MwusLanguage");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusLanguage>("WuaDataModel.MwusRevisionLanguage", "MwusLanguage", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusRevisionSupersedesUpdate> MwusRevisionSupersedesUpdate
        {
            get
            {
                // The collection end of FK_MwusSupersedesUpdate_MwusRevision. Its single-valued
                // end is MwusRevisionSupersedesUpdate.MwusRevision, so edits on either side appear
                // on the other once both entities are in the same context.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusRevisionSupersedesUpdate>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusRevisionSupersedesUpdate>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusRevisionSupersedesUpdate")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusRevisionSupersedesUpdate : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new MwusRevisionSupersedesUpdate object.
        /// </summary>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        /// <param name="supersededUpdateGuid">Initial value of the SupersededUpdateGuid property.</param>
        public static MwusRevisionSupersedesUpdate CreateMwusRevisionSupersedesUpdate(int revisionID, global::System.Guid supersededUpdateGuid)
        {
            // Both arguments form the composite key. No other scalar exists on this type, so the
            // factory fills every primitive property.
            MwusRevisionSupersedesUpdate mwusRevisionSupersedesUpdate = new MwusRevisionSupersedesUpdate();
            // RevisionID together with SupersededUpdateGuid identifies the row. Several rows may
            // share one revision as long as their guids differ, for example revision 5 with two
            // different superseded guids.
            mwusRevisionSupersedesUpdate.RevisionID = revisionID;
            mwusRevisionSupersedesUpdate.SupersededUpdateGuid = supersededUpdateGuid;
            return mwusRevisionSupersedesUpdate;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RevisionID
        {
            get
            {
                return _RevisionID;
            }
            set
            {
                // Same key rule as in MwusRevision. Reassigning the current value does nothing,
                // and changing it on a tracked entity throws from ReportPropertyChanging.
                if (_RevisionID != value)
                {
                    this.ReportPropertyChanging("RevisionID");
                    _RevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionID");
                    this.ReportPropertyChanged("RevisionID");
                }
            }
        }
        private int _RevisionID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid SupersededUpdateGuid
        {
            get
            {
                return _SupersededUpdateGuid;
            }
            set
            {
                // The second key part follows the same rule. Both parts are checked separately, so
                // changing either one on a tracked entity is refused.
                if (_SupersededUpdateGuid != value)
                {
                    this.ReportPropertyChanging("SupersededUpdateGuid");
                    _SupersededUpdateGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "SupersededUpdateGuid");
                    this.ReportPropertyChanged("SupersededUpdateGuid");
                }
            }
        }
        private global::System.Guid _SupersededUpdateGuid;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MwusRevision MwusRevision
        {
            get
            {
                // Returns the related revision held in the EntityReference, or null when none is
                // related or it has not been loaded yet; reading does not throw in either case.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision").Value;
            }
            // Setting a revision replaces the relationship on this end, and the revision's
            // MwusRevisionSupersedesUpdate collection reflects it. Setting null removes the
            // relationship.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<MwusRevision> MwusRevisionReference
        {
            // Exposes the EntityReference itself so callers can use Load, IsLoaded or the related
            // EntityKey without loading the revision. Browsable(false) keeps it out of property
            // grids.
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision");
            }
            set
            {
                // Null is ignored so the existing reference is kept. A non-null value goes to
                // InitializeRelatedReference, which lets deserialisation supply the reference
                // object.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("WuaDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusTargetGroup")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusTargetGroup : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new MwusTargetGroup object.
        /// </summary>
        /// <param name="targetGroupGuid">Initial value of the TargetGroupGuid property.</param>
        /// <param name="targetGroupName">Initial value of the TargetGroupName property.</param>
        public static MwusTargetGroup CreateMwusTargetGroup(global::System.Guid targetGroupGuid, string targetGroupName)
        {
            // TargetGroupGuid is the key, and TargetGroupName is required. A null name makes the
            // second assignment throw a ConstraintException, so no group is returned.
            MwusTargetGroup mwusTargetGroup = new MwusTargetGroup();
            mwusTargetGroup.TargetGroupGuid = targetGroupGuid;
            mwusTargetGroup.TargetGroupName = targetGroupName;
            return mwusTargetGroup;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TargetGroupGuid
        {
            get
            {
                return _TargetGroupGuid;
            }
            set
            {
                // Key setter with the same compare-first rule: the same guid is a no-op, and a new
                // guid on a tracked group is refused by ReportPropertyChanging.
                if (_TargetGroupGuid != value)
                {
                    this.ReportPropertyChanging("TargetGroupGuid");
                    _TargetGroupGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TargetGroupGuid");
                    this.ReportPropertyChanged("TargetGroupGuid");
                }
            }
        }
        private global::System.Guid _TargetGroupGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TargetGroupName
        {
            get
            {
                return _TargetGroupName;
            }
            set
            {
                this.ReportPropertyChanging("TargetGroupName");
                // The non-nullable name check happens here on every assignment, not only in the
                // factory. An empty name is accepted.
                _TargetGroupName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "TargetGroupName");
                this.ReportPropertyChanged("TargetGroupName");
            }
        }
        private string _TargetGroupName;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusDeployment_MwusTargetGroup", "MwusDeployment")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusDeployment> MwusDeployment
        {
            get
            {
                // Deployments related to this group through FK_MwusDeployment_MwusTargetGroup.
                // This is a different association from the one behind MwusRevision.MwusDeployment.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusDeployment>("WuaDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusDeployment");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusDeployment>("WuaDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusDeployment", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusDevice_MwusTargetGroup", "MwusDevice")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<MwusDevice> MwusDevice
        {
            get
            {
                // Devices related to this group. The collection stays empty until the devices are
                // loaded or added, and the setter ignores null.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusDevice>("WuaDataModel.FK_MwusDevice_MwusTargetGroup", "MwusDevice");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusDevice>("WuaDataModel.FK_MwusDevice_MwusTargetGroup", "MwusDevice", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusUpdateCategoryLink1")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusUpdateCategoryLink1 : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new MwusUpdateCategoryLink1 object.
        /// </summary>
        /// <param name="updateRevisionID">Initial value of the UpdateRevisionID property.</param>
        /// <param name="categoryGuid">Initial value of the CategoryGuid property.</param>
        public static MwusUpdateCategoryLink1 CreateMwusUpdateCategoryLink1(int updateRevisionID, global::System.Guid categoryGuid)
        {
            // Both arguments are parts of the composite key. A link is identified by the pair, so
            // one revision can carry several links with different category guids.
            MwusUpdateCategoryLink1 mwusUpdateCategoryLink1 = new MwusUpdateCategoryLink1();
            // Assigned through the key setter. On a new instance, passing 0 matches the default
            // and raises no notifications.
            mwusUpdateCategoryLink1.UpdateRevisionID = updateRevisionID;
            mwusUpdateCategoryLink1.CategoryGuid = categoryGuid;
            return mwusUpdateCategoryLink1;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int UpdateRevisionID
        {
            get
            {
                return _UpdateRevisionID;
            }
            set
            {
                if (_UpdateRevisionID != value)
                {
                    this.ReportPropertyChanging("UpdateRevisionID");
                    // For an int, SetValidValue returns the value unchanged; the notifications
                    // around it are what let a tracking context record the change.
                    _UpdateRevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateRevisionID");
                    this.ReportPropertyChanged("UpdateRevisionID");
                }
            }
        }
        private int _UpdateRevisionID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid CategoryGuid
        {
            get
            {
                return _CategoryGuid;
            }
            set
            {
                if (_CategoryGuid != value)
                {
                    this.ReportPropertyChanging("CategoryGuid");
                    // Guid key parts are value types, so validation cannot fail here; only the
                    // tracked-entity key rule can stop the change.
                    _CategoryGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "CategoryGuid");
                    this.ReportPropertyChanged("CategoryGuid");
                }
            }
        }
        private global::System.Guid _CategoryGuid;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MwusRevision MwusRevision
        {
            get
            {
                // Returns the revision this link points to, or null when it is unrelated or not
                // yet loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision").Value;
            }
            // Shares FK_MwusUpdateCategoryLink_MwusRevision with
            // MwusRevision.MwusUpdateCategoryLink, so assigning a revision here also adds this
            // link to that revision's collection. Null removes the relationship.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<MwusRevision> MwusRevisionReference
        {
            get
            {
                // Gives direct access to the EntityReference for explicit loading or for reading
                // the related key while the revision itself is not loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision");
            }
            set
            {
                // Null is ignored. A non-null reference is handed to InitializeRelatedReference,
                // which lets deserialisation restore this end of the relationship.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("WuaDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision", value);
                }
            }
        }

        #endregion
    }

    #endregion

}

#pragma warning restore 1591
