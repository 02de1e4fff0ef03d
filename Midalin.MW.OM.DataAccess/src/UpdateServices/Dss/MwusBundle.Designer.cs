using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName="DssDataModel", Name="MwusBundle")]
    public class MwusBundle : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusBundle object.
        /// </summary>
        /// <param name="bundleID">Initial value of the BundleID property.</param>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        /// <param name="bundledUpdateGuid">Initial value of the BundledUpdateGuid property.</param>
        /// <param name="bundledRevisionNumber">Initial value of the BundledRevisionNumber property.</param>
        /// <param name="bundledRevisionID">Initial value of the BundledRevisionID property.</param>
        /// <param name="clauseGuid">Initial value of the ClauseGuid property.</param>
        public static MwusBundle CreateMwusBundle(global::System.Int32 bundleID, global::System.Int32 revisionID, global::System.Guid bundledUpdateGuid, global::System.Int32 bundledRevisionNumber, global::System.Int32 bundledRevisionID, global::System.Guid clauseGuid)
        {
            MwusBundle mwusBundle = new MwusBundle();
            mwusBundle.BundleID = bundleID;
            mwusBundle.RevisionID = revisionID;
            mwusBundle.BundledUpdateGuid = bundledUpdateGuid;
            mwusBundle.BundledRevisionNumber = bundledRevisionNumber;
            mwusBundle.BundledRevisionID = bundledRevisionID;
            mwusBundle.ClauseGuid = clauseGuid;
            return mwusBundle;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 BundleID
        {
            get
            {
                return _BundleID;
            }
            set
            {
                if (_BundleID != value)
                {
                    ReportPropertyChanging("BundleID");
                    _BundleID = StructuralObject.SetValidValue(value, "BundleID");
                    ReportPropertyChanged("BundleID");
                }
            }
        }
        private global::System.Int32 _BundleID;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 RevisionID
        {
            get
            {
                return _RevisionID;
            }
            set
            {
                ReportPropertyChanging("RevisionID");
                _RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
                ReportPropertyChanged("RevisionID");
            }
        }
        private global::System.Int32 _RevisionID;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid BundledUpdateGuid
        {
            get
            {
                return _BundledUpdateGuid;
            }
            set
            {
                ReportPropertyChanging("BundledUpdateGuid");
                _BundledUpdateGuid = StructuralObject.SetValidValue(value, "BundledUpdateGuid");
                ReportPropertyChanged("BundledUpdateGuid");
            }
        }
        private global::System.Guid _BundledUpdateGuid;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 BundledRevisionNumber
        {
            get
            {
                return _BundledRevisionNumber;
            }
            set
            {
                ReportPropertyChanging("BundledRevisionNumber");
                _BundledRevisionNumber = StructuralObject.SetValidValue(value, "BundledRevisionNumber");
                ReportPropertyChanged("BundledRevisionNumber");
            }
        }
        private global::System.Int32 _BundledRevisionNumber;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 BundledRevisionID
        {
            get
            {
                return _BundledRevisionID;
            }
            set
            {
                ReportPropertyChanging("BundledRevisionID");
                _BundledRevisionID = StructuralObject.SetValidValue(value, "BundledRevisionID");
                ReportPropertyChanged("BundledRevisionID");
            }
        }
        private global::System.Int32 _BundledRevisionID;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid ClauseGuid
        {
            get
            {
                return _ClauseGuid;
            }
            set
            {
                ReportPropertyChanging("ClauseGuid");
                _ClauseGuid = StructuralObject.SetValidValue(value, "ClauseGuid");
                ReportPropertyChanged("ClauseGuid");
            }
        }
        private global::System.Guid _ClauseGuid;
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationProperty("DssDataModel", "FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision")]
        public MwusRevision MwusRevision
        {
           get
           {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision").Value;
            }
           set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [Browsable(false)]
        [DataMember()]
        public EntityReference<MwusRevision> MwusRevisionReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("DssDataModel.FK_MwusBundle_MwusRevision_RevisionID", "MwusRevision", value);
                }
            }
        }

        #endregion
    }
    
    #endregion
    
}
