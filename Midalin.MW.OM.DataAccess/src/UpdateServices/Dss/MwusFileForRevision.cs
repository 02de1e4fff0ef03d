/*
 * Represents one link between a revision and a file GUID as an Entity Framework entity, keyed on
 * the pair RevisionID and MwusFileGuid, with PatchType as its only non-key column. Every scalar
 * setter runs the same sequence: a partial Changing hook, ReportPropertyChanging,
 * StructuralObject.SetValidValue, ReportPropertyChanged, then a partial Changed hook, so the
 * object context's change tracker sees each write. MwusRevision and MwusRevisionReference both
 * resolve the same relationship end through the RelationshipManager, using the association name
 * FK_MwusFileForRevision_MwusRevision and the role MwusRevision.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss {
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusFileForRevision")]
    [DataContractAttribute(IsReference=true)]
    public partial class MwusFileForRevision : EntityObject {
        /// <summary>
        /// Create a new MwusFileForRevision object.
        /// </summary>
        /// <param name="revisionID">Initial value of RevisionID.</param>
        /// <param name="mwusFileGuid">Initial value of MwusFileGuid.</param>
        /// <param name="patchType">Initial value of PatchType.</param>
        public static MwusFileForRevision CreateMwusFileForRevision(int revisionID, global::System.Guid mwusFileGuid, int patchType) {
            // The factory sets only the three non-nullable properties, and each goes through its
            // setter. For example, CreateMwusFileForRevision(0, g, 5) leaves _RevisionID
            // untouched, because the key guard sees 0 equal to the field's default, while
            // PatchType runs its full setter.
            MwusFileForRevision mwusFileForRevision = new MwusFileForRevision();
            mwusFileForRevision.RevisionID = revisionID;
            mwusFileForRevision.MwusFileGuid = mwusFileGuid;
            mwusFileForRevision.PatchType = patchType;
            return mwusFileForRevision;
        }

        /// <summary>
        /// Backing field for one half of the composite key; in this class it is written only
        /// through the RevisionID setter, which keeps the change tracker informed.
        /// </summary>
        private int _RevisionID;

	    /// <summary>
	    /// EntityKeyProperty=true makes this column part of the entity key together with
	    /// MwusFileGuid; IsNullable=false matches the non-nullable int.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int RevisionID {
            get {
                return this._RevisionID;
            }
            set {
                // Key setters skip the whole sequence when the value is unchanged, so reassigning
                // the current key never reaches the change tracker or the hooks.
                if (this._RevisionID != value) {
                    // The Changing hook sees the new value while the field still holds the old
                    // one; the Changed hook runs only after the field is updated.
                    this.OnRevisionIDChanging(value);
                    this.ReportPropertyChanging("RevisionID");
                    this._RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
                    this.ReportPropertyChanged("RevisionID");
                    this.OnRevisionIDChanged();
                }
            }
        }
        #region Primitive Property Change Methods
    
        /// <summary>
        /// Partial methods with no implementing declaration are removed by the compiler together
        /// with their calls; another part of this partial class may implement them.
        /// </summary>
        partial void OnRevisionIDChanging(int value);
        partial void OnRevisionIDChanged();

	    #endregion

        private global::System.Guid _MwusFileGuid;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid MwusFileGuid {
            get {
                return this._MwusFileGuid;
            }
            set {
                // Guid comparison is by value, so assigning an equal GUID from another instance
                // also skips notification.
                if (this._MwusFileGuid != value) {
                    this.OnMwusFileGuidChanging(value);
                    this.ReportPropertyChanging("MwusFileGuid");
                    this._MwusFileGuid = StructuralObject.SetValidValue(value, "MwusFileGuid");
                    this.ReportPropertyChanged("MwusFileGuid");
                    this.OnMwusFileGuidChanged();
                }
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnMwusFileGuidChanging(global::System.Guid value);
        partial void OnMwusFileGuidChanged();

	    #endregion

        private int _PatchType;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int PatchType {
            get {
                return this._PatchType;
            }
            set {
                // PatchType has no equality guard: assigning the current value still raises
                // Changing and Changed and runs both hooks.
                this.OnPatchTypeChanging(value);
                this.ReportPropertyChanging("PatchType");
                this._PatchType = StructuralObject.SetValidValue(value, "PatchType");
                this.ReportPropertyChanged("PatchType");
                this.OnPatchTypeChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnPatchTypeChanging(int value);
        partial void OnPatchTypeChanged();

	    #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusFileForRevision_MwusRevision", "MwusRevision")]
        public MwusRevision MwusRevision {
            get {
                // XmlIgnore and SoapIgnore keep the related revision out of XML and SOAP
                // serialization, while DataMember keeps it in DataContract serialization. Value is
                // null when no related revision is present on this end.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision").Value;
            }
            // Assigning Value, null included, replaces this end of the relationship through the
            // relationship manager.
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<MwusRevision> MwusRevisionReference {
            get {
                // Returns the EntityReference object itself, so callers can use members such as
                // IsLoaded, Load or EntityKey without going through Value.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision");
            }
            set {
                // A null assignment is ignored. Any other value is handed to
                // InitializeRelatedReference under the same association and role names the getter
                // uses.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("DssDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision", value);
                }
            }
        }

        #endregion

    }
}
