#region EDM Relationship Metadata

[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusBundle_MwusRevision_BundledRevisionID", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusBundle", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusBundle), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusBundle", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusBundle), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusCategoryMembership_MwusCategory_ParentGuid", "MwusCategory", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategory), "MwusCategoryMembership", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategoryMembership), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusCategoryMembership_MwusCategory_CategoryGuid", "MwusCategory", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategory), "MwusCategoryMembership1", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategoryMembership), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusCategoryRelationshipForRevision_MwusCategory", "MwusCategory", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategory), "MwusCategoryRelationshipForRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusCategoryRelationshipForRevision), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusFileForRevision_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusFileForRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusFileForRevision), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusMetadata_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusMetadata", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusMetadata), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusPrerequisite_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusPrerequisite", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusPrerequisite), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusUpdateCategoryLink", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusUpdateCategoryLink), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusProperties_MwusRevision_ChildRevisionID", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusProperty", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusProperty), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusProperties_MwusRevision_ParentRevisionID", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusBundle1", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusProperty), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusDeployment_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusDeployment", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "MwusRevisionLanguage", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusLanguage", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusLanguage), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision), "MwusRevisionSupersedesUpdate", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevisionSupersedesUpdate), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusTargetGroup), "MwusDevice", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDevice), false)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("DssDataModel", "FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusTargetGroup), "MwusDeployment", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment), false)]

#endregion

namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss {

#region Entities

/// <summary>
/// No Metadata Documentation available.
/// </summary>
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusRevision")]
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
public class MwusRevision : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MwusRevision object.
    /// </summary>
    /// <param name="revisionID">Initial value of RevisionID.</param>
    /// <param name="updateGuid">Initial value of UpdateGuid.</param>
    /// <param name="revisionNumber">Initial value of RevisionNumber.</param>
    /// <param name="updateType">Initial value of UpdateType.</param>
    /// <param name="isLeaf">Initial value of IsLeaf.</param>
    /// <param name="isLeafChange">Initial value of IsLeafChange.</param>
    /// <param name="hidden">Initial value of Hidden.</param>
    /// <param name="name">Initial value of Name.</param>
    /// <param name="publicationState">Initial value of PublicationState.</param>
    /// <param name="isRoot">Initial value of IsRoot.</param>
    /// <param name="isLatestRevisionNumber">Initial value of IsLatestRevisionNumber.</param>
    /// <param name="timeCreated">Initial value of TimeCreated.</param>
    public static MwusRevision CreateMwusRevision(global::System.Int32 revisionID, global::System.Guid updateGuid, global::System.Int32 revisionNumber, global::System.Byte updateType, global::System.Boolean isLeaf, global::System.DateTime isLeafChange, global::System.Boolean hidden, global::System.String name, global::System.String publicationState, global::System.Boolean isRoot, global::System.Boolean isLatestRevisionNumber, global::System.DateTime timeCreated) {
        MwusRevision mwusRevision = new MwusRevision();
        mwusRevision.RevisionID = revisionID;
        mwusRevision.UpdateGuid = updateGuid;
        mwusRevision.RevisionNumber = revisionNumber;
        mwusRevision.UpdateType = updateType;
        mwusRevision.IsLeaf = isLeaf;
        mwusRevision.IsLeafChange = isLeafChange;
        mwusRevision.Hidden = hidden;
        mwusRevision.Name = name;
        mwusRevision.PublicationState = publicationState;
        mwusRevision.IsRoot = isRoot;
        mwusRevision.IsLatestRevisionNumber = isLatestRevisionNumber;
        mwusRevision.TimeCreated = timeCreated;
        return mwusRevision;
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 RevisionID {
        get {
            return _RevisionID;
        }
        set {
            if (_RevisionID != value) {
                ReportPropertyChanging("RevisionID");
                _RevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionID");
                ReportPropertyChanged("RevisionID");
            }
        }
    }
    private global::System.Int32 _RevisionID;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid UpdateGuid {
        get {
            return _UpdateGuid;
        }
        set {
            ReportPropertyChanging("UpdateGuid");
            _UpdateGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateGuid");
            ReportPropertyChanged("UpdateGuid");
        }
    }
    private global::System.Guid _UpdateGuid;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 RevisionNumber {
        get {
            return _RevisionNumber;
        }
        set {
            ReportPropertyChanging("RevisionNumber");
            _RevisionNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionNumber");
            ReportPropertyChanged("RevisionNumber");
        }
    }
    private global::System.Int32 _RevisionNumber;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Byte UpdateType {
        get {
            return _UpdateType;
        }
        set {
            ReportPropertyChanging("UpdateType");
            _UpdateType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateType");
            ReportPropertyChanged("UpdateType");
        }
    }
    private global::System.Byte _UpdateType;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Boolean IsLeaf {
        get {
            return _IsLeaf;
        }
        set {
            ReportPropertyChanging("IsLeaf");
            _IsLeaf = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLeaf");
            ReportPropertyChanged("IsLeaf");
        }
    }
    private global::System.Boolean _IsLeaf;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.DateTime IsLeafChange {
        get {
            return _IsLeafChange;
        }
        set {
            ReportPropertyChanging("IsLeafChange");
            _IsLeafChange = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLeafChange");
            ReportPropertyChanged("IsLeafChange");
        }
    }
    private global::System.DateTime _IsLeafChange;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String LastChangeAnchor {
        get {
            return _LastChangeAnchor;
        }
        set {
            ReportPropertyChanging("LastChangeAnchor");
            _LastChangeAnchor = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "LastChangeAnchor");
            ReportPropertyChanged("LastChangeAnchor");
        }
    }
    private global::System.String _LastChangeAnchor;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Boolean Hidden {
        get {
            return _Hidden;
        }
        set {
            ReportPropertyChanging("Hidden");
            _Hidden = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Hidden");
            ReportPropertyChanged("Hidden");
        }
    }
    private global::System.Boolean _Hidden;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Name {
        get {
            return _Name;
        }
        set {
            ReportPropertyChanging("Name");
            _Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Name");
            ReportPropertyChanged("Name");
        }
    }
    private global::System.String _Name;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String PublicationState {
        get {
            return _PublicationState;
        }
        set {
            ReportPropertyChanging("PublicationState");
            _PublicationState = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "PublicationState");
            ReportPropertyChanged("PublicationState");
        }
    }
    private global::System.String _PublicationState;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Boolean IsRoot {
        get {
            return _IsRoot;
        }
        set {
            ReportPropertyChanging("IsRoot");
            _IsRoot = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsRoot");
            ReportPropertyChanged("IsRoot");
        }
    }
    private global::System.Boolean _IsRoot;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Boolean IsLatestRevisionNumber {
        get {
            return _IsLatestRevisionNumber;
        }
        set {
            ReportPropertyChanging("IsLatestRevisionNumber");
            _IsLatestRevisionNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsLatestRevisionNumber");
            ReportPropertyChanged("IsLatestRevisionNumber");
        }
    }
    private global::System.Boolean _IsLatestRevisionNumber;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.DateTime TimeCreated {
        get {
            return _TimeCreated;
        }
        set {
            ReportPropertyChanging("TimeCreated");
            _TimeCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TimeCreated");
            ReportPropertyChanged("TimeCreated");
        }
    }
    private global::System.DateTime _TimeCreated;

    #region Navigation Properties

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusBundle> MwusBundles {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusBundle>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusBundle>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusBundle", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusFileForRevision> MwusFileForRevisions {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusFileForRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusFileForRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusFileForRevision", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusMetadata_MwusRevision", "MwusMetadata")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusMetadata> MwusMetadatas {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusMetadata>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusMetadata");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusMetadata>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusMetadata", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusPrerequisite> MwusPrerequisites {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusPrerequisite>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusPrerequisite>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusPrerequisite", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusUpdateCategoryLink> MwusUpdateCategoryLinks {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusUpdateCategoryLink>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusUpdateCategoryLink>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusUpdateCategoryLink", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDeployment_MwusRevision", "MwusDeployment")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment> MwusDeployments {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusDeployment");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusDeployment", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "MwusRevisionLanguage", "MwusLanguage")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusLanguage> MwusLanguages {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusLanguage>("DssDataModel.MwusRevisionLanguage", "MwusLanguage");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusLanguage>("DssDataModel.MwusRevisionLanguage", "MwusLanguage", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevisionSupersedesUpdate> MwusRevisionSupersedesUpdates {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevisionSupersedesUpdate>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevisionSupersedesUpdate>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevisionSupersedesUpdate", value);
            }
        }
    }

    #endregion
}

/// <summary>
/// No Metadata Documentation available.
/// </summary>
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusRevisionSupersedesUpdate")]
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
public class MwusRevisionSupersedesUpdate : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MwusRevisionSupersedesUpdate object.
    /// </summary>
    /// <param name="revisionID">Initial value of RevisionID.</param>
    /// <param name="supersededUpdateGuid">Initial value of SupersededUpdateGuid.</param>
    public static MwusRevisionSupersedesUpdate CreateMwusRevisionSupersedesUpdate(global::System.Int32 revisionID, global::System.Guid supersededUpdateGuid) {
        MwusRevisionSupersedesUpdate mwusRevisionSupersedesUpdate = new MwusRevisionSupersedesUpdate();
        mwusRevisionSupersedesUpdate.RevisionID = revisionID;
        mwusRevisionSupersedesUpdate.SupersededUpdateGuid = supersededUpdateGuid;
        return mwusRevisionSupersedesUpdate;
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 RevisionID {
        get {
            return _RevisionID;
        }
        set {
            if (_RevisionID != value) {
                ReportPropertyChanging("RevisionID");
                _RevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionID");
                ReportPropertyChanged("RevisionID");
            }
        }
    }
    private global::System.Int32 _RevisionID;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid SupersededUpdateGuid {
        get {
            return _SupersededUpdateGuid;
        }
        set {
            if (_SupersededUpdateGuid != value) {
                ReportPropertyChanging("SupersededUpdateGuid");
                _SupersededUpdateGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "SupersededUpdateGuid");
                ReportPropertyChanged("SupersededUpdateGuid");
            }
        }
    }
    private global::System.Guid _SupersededUpdateGuid;

    #region Navigation Properties

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision")]
    public global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision MwusRevision {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision").Value;
        }
        set {
            ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision").Value = value;
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Data.Objects.DataClasses.EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision> MwusRevisionReference {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusSupersedesUpdate_MwusRevision", "MwusRevision", value);
            }
        }
    }

    #endregion
}

/// <summary>
/// No Metadata Documentation available.
/// </summary>
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusTargetGroup")]
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
public class MwusTargetGroup : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MwusTargetGroup object.
    /// </summary>
    /// <param name="targetGroupGuid">Initial value of TargetGroupGuid.</param>
    /// <param name="targetGroupName">Initial value of TargetGroupName.</param>
    public static MwusTargetGroup CreateMwusTargetGroup(global::System.Guid targetGroupGuid, global::System.String targetGroupName) {
        MwusTargetGroup mwusTargetGroup = new MwusTargetGroup();
        mwusTargetGroup.TargetGroupGuid = targetGroupGuid;
        mwusTargetGroup.TargetGroupName = targetGroupName;
        return mwusTargetGroup;
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid TargetGroupGuid {
        get {
            return _TargetGroupGuid;
        }
        set {
            if (_TargetGroupGuid != value) {
                ReportPropertyChanging("TargetGroupGuid");
                _TargetGroupGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TargetGroupGuid");
                ReportPropertyChanged("TargetGroupGuid");
            }
        }
    }
    private global::System.Guid _TargetGroupGuid;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String TargetGroupName {
        get {
            return _TargetGroupName;
        }
        set {
            ReportPropertyChanging("TargetGroupName");
            _TargetGroupName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "TargetGroupName");
            ReportPropertyChanged("TargetGroupName");
        }
    }
    private global::System.String _TargetGroupName;

    #region Navigation Properties

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDevice_MwusTargetGroup", "MwusDevice")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDevice> MwusDevices {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDevice>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusDevice");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDevice>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusDevice", value);
            }
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDeployment_MwusTargetGroup", "MwusDeployment")]
    public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment> MwusDeployments {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusDeployment");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusDeployment>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusDeployment", value);
            }
        }
    }

    #endregion
}

/// <summary>
/// No Metadata Documentation available.
/// </summary>
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusUpdateCategoryLink")]
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
public class MwusUpdateCategoryLink : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MwusUpdateCategoryLink object.
    /// </summary>
    /// <param name="updateRevisionID">Initial value of UpdateRevisionID.</param>
    /// <param name="categoryGuid">Initial value of CategoryGuid.</param>
    public static MwusUpdateCategoryLink CreateMwusUpdateCategoryLink(global::System.Int32 updateRevisionID, global::System.Guid categoryGuid) {
        MwusUpdateCategoryLink mwusUpdateCategoryLink = new MwusUpdateCategoryLink();
        mwusUpdateCategoryLink.UpdateRevisionID = updateRevisionID;
        mwusUpdateCategoryLink.CategoryGuid = categoryGuid;
        return mwusUpdateCategoryLink;
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 UpdateRevisionID {
        get {
            return _UpdateRevisionID;
        }
        set {
            if (_UpdateRevisionID != value) {
                ReportPropertyChanging("UpdateRevisionID");
                _UpdateRevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateRevisionID");
                ReportPropertyChanged("UpdateRevisionID");
            }
        }
    }
    private global::System.Int32 _UpdateRevisionID;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid CategoryGuid {
        get {
            return _CategoryGuid;
        }
        set {
            if (_CategoryGuid != value) {
                ReportPropertyChanging("CategoryGuid");
                _CategoryGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "CategoryGuid");
                ReportPropertyChanged("CategoryGuid");
            }
        }
    }
    private global::System.Guid _CategoryGuid;

    #region Navigation Properties

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision")]
    public global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision MwusRevision {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision").Value;
        }
        set {
            ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision").Value = value;
        }
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Data.Objects.DataClasses.EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision> MwusRevisionReference {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision");
        }
        set {
            if ((value != null))
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Dss.MwusRevision>("DssDataModel.FK_MwusUpdateCategoryLink_MwusRevision", "MwusRevision", value);
            }
        }
    }

    #endregion
}

#endregion

}
