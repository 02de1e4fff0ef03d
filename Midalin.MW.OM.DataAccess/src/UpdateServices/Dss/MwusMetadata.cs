/*
 * Represents a metadata row as an Entity Framework entity keyed on MetadataID alone. It carries a
 * revision number, a byte-sized fragment type, an optional locale string and an optional byte
 * array named XmlFragment. Scalar setters run the usual hook, notify, validate, notify, hook
 * sequence, and only the key setter skips unchanged values. The entity also reaches its
 * MwusRevision through the FK_MwusMetadata_MwusRevision association, either as the entity itself
 * or as its EntityReference. RevisionID is a plain scalar in this class, and nothing here ties it
 * to that navigation property.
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
    [EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusMetadata")]
    [DataContractAttribute(IsReference=true)]
    public partial class MwusMetadata : EntityObject {
        /// <summary>
        /// Create a new MwusMetadata object.
        /// </summary>
        /// <param name="metadataID">Initial value of MetadataID.</param>
        /// <param name="revisionID">Initial value of RevisionID.</param>
        /// <param name="fragmentType">Initial value of FragmentType.</param>
        public static MwusMetadata CreateMwusMetadata(int metadataID, int revisionID, byte fragmentType) {
            // The factory sets only MetadataID, RevisionID and FragmentType, the non-nullable
            // columns; Locale and XmlFragment stay null until assigned.
            MwusMetadata mwusMetadata = new MwusMetadata();
            mwusMetadata.MetadataID = metadataID;
            mwusMetadata.RevisionID = revisionID;
            mwusMetadata.FragmentType = fragmentType;
            return mwusMetadata;
        }

        /// <summary>
        /// Backing field of the single-column key; it is written only through the MetadataID
        /// setter.
        /// </summary>
        private int _MetadataID;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int MetadataID {
            get {
                return this._MetadataID;
            }
            set {
                // As with every key setter in these entities, assigning the current value returns
                // without raising notifications or hooks.
                if (this._MetadataID != value) {
                    this.OnMetadataIDChanging(value);
                    this.ReportPropertyChanging("MetadataID");
                    this._MetadataID = StructuralObject.SetValidValue(value, "MetadataID");
                    this.ReportPropertyChanged("MetadataID");
                    this.OnMetadataIDChanged();
                }
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnMetadataIDChanging(int value);
        partial void OnMetadataIDChanged();

	    #endregion

        private int _RevisionID;

	    /// <summary>
	    /// RevisionID is not part of the key here, unlike in MwusFileForRevision, and it is
	    /// declared non-nullable.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int RevisionID {
            get {
                return this._RevisionID;
            }
            set {
                // There is no equality guard, so every assignment, even of the same revision
                // number, raises both notifications and runs both hooks.
                this.OnRevisionIDChanging(value);
                this.ReportPropertyChanging("RevisionID");
                this._RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
                this.ReportPropertyChanged("RevisionID");
                this.OnRevisionIDChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnRevisionIDChanging(int value);
        partial void OnRevisionIDChanged();

	    #endregion

        /// <summary>
        /// Stored as a byte, so FragmentType holds values 0 through 255; a caller with a wider
        /// integer must cast before assigning.
        /// </summary>
        private byte _FragmentType;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public byte FragmentType {
            get {
                return this._FragmentType;
            }
            set {
                this.OnFragmentTypeChanging(value);
                this.ReportPropertyChanging("FragmentType");
                this._FragmentType = StructuralObject.SetValidValue(value, "FragmentType");
                this.ReportPropertyChanged("FragmentType");
                this.OnFragmentTypeChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnFragmentTypeChanging(byte value);
        partial void OnFragmentTypeChanged();

	    #endregion

        private string _Locale;

	    /// <summary>
	    /// IsNullable=true: Locale is the first optional column of this entity, and the factory
	    /// leaves it unset.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Locale {
            get {
                return this._Locale;
            }
            set {
                this.OnLocaleChanging(value);
                this.ReportPropertyChanging("Locale");
                // The true argument allows null, so SetValidValue lets a null Locale through
                // instead of throwing.
                this._Locale = StructuralObject.SetValidValue(value, true, "Locale");
                this.ReportPropertyChanged("Locale");
                this.OnLocaleChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLocaleChanging(string value);
        partial void OnLocaleChanged();

	    #endregion

        private byte[] _XmlFragment;

	    /// <summary>
	    /// Optional binary column held as a byte array; null is allowed both in the model attribute
	    /// and in the setter.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] XmlFragment {
            get {
                // The getter returns the stored array through StructuralObject.GetValidValue
                // instead of handing back the field directly.
                return StructuralObject.GetValidValue(this._XmlFragment);
            }
            set {
                this.OnXmlFragmentChanging(value);
                this.ReportPropertyChanging("XmlFragment");
                // Like the getter, the setter passes the array through StructuralObject with
                // nullability allowed; the value stored is whatever SetValidValue returns, with
                // null accepted.
                this._XmlFragment = StructuralObject.SetValidValue(value, true, "XmlFragment");
                this.ReportPropertyChanged("XmlFragment");
                this.OnXmlFragmentChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnXmlFragmentChanging(byte[] value);
        partial void OnXmlFragmentChanged();

	    #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusMetadata_MwusRevision", "MwusRevision")]
        public MwusRevision MwusRevision {
            get {
                // XmlIgnore and SoapIgnore keep the revision out of XML and SOAP output, while
                // DataMember keeps it in DataContract serialization. Value is null when no related
                // revision is present.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<MwusRevision> MwusRevisionReference {
            get {
                // Returns the EntityReference itself, so callers can use members such as IsLoaded,
                // Load or EntityKey without reading Value.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision");
            }
            set {
                // A null reference is ignored; any other value goes to InitializeRelatedReference
                // under the same association and role the getter uses.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("DssDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision", value);
                }
            }
        }

        #endregion

    }
}
