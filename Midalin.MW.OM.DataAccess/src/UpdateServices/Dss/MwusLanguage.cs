/*
 * Represents a language row as an Entity Framework entity keyed on LanguageID, with two required
 * strings, Code and Name. It also exposes the MwusRevision entities related to it through the
 * MwusRevisionLanguage association. Setters report each change to the change tracker between a
 * pair of partial hooks.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusLanguage")]
    [DataContractAttribute(IsReference=true)]
    public partial class MwusLanguage : EntityObject {
        /// <summary>
        /// Create a new MwusLanguage object.
        /// </summary>
        /// <param name="languageID">Initial value of LanguageID.</param>
        /// <param name="code">Initial value of Code.</param>
        /// <param name="name">Initial value of Name.</param>
        public static MwusLanguage CreateMwusLanguage(int languageID, string code, string name) {
            // All three columns are required, so the factory sets every scalar the entity has.
            // Passing null for code or name fails in the string setters, before the object is
            // returned.
            MwusLanguage mwusLanguage = new MwusLanguage();
            mwusLanguage.LanguageID = languageID;
            mwusLanguage.Code = code;
            mwusLanguage.Name = name;
            return mwusLanguage;
        }

        /// <summary>
        /// Sole key column of the entity; it is written only through the LanguageID setter.
        /// </summary>
        private int _LanguageID;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int LanguageID {
            get {
                return this._LanguageID;
            }
            set {
                // The key setter does nothing when the value is unchanged, so neither the hooks
                // nor the change tracker hear of it.
                if (this._LanguageID != value) {
                    this.OnLanguageIDChanging(value);
                    this.ReportPropertyChanging("LanguageID");
                    this._LanguageID = StructuralObject.SetValidValue(value, "LanguageID");
                    this.ReportPropertyChanged("LanguageID");
                    this.OnLanguageIDChanged();
                }
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLanguageIDChanging(int value);
        partial void OnLanguageIDChanged();

	    #endregion

        private string _Code;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Code {
            get {
                return this._Code;
            }
            set {
                // Unlike the key, Code has no equality guard, so even an identical string raises
                // both notifications.
                this.OnCodeChanging(value);
                this.ReportPropertyChanging("Code");
                // The false argument tells SetValidValue the column is not nullable, so a null
                // Code is rejected with an exception after ReportPropertyChanging has already run,
                // and _Code keeps its old value.
                this._Code = StructuralObject.SetValidValue(value, false, "Code");
                this.ReportPropertyChanged("Code");
                this.OnCodeChanged();
            }
        }
        #region Primitive Property Change Methods
    
        /// <summary>
        /// These hooks stay empty unless another part of the partial class implements them.
        /// </summary>
        partial void OnCodeChanging(string value);
        partial void OnCodeChanged();

	    #endregion

        private string _Name;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name {
            get {
                return this._Name;
            }
            set {
                this.OnNameChanging(value);
                this.ReportPropertyChanging("Name");
                // Same non-null rule as Code: SetValidValue with false rejects a null Name.
                this._Name = StructuralObject.SetValidValue(value, false, "Name");
                this.ReportPropertyChanged("Name");
                this.OnNameChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnNameChanging(string value);
        partial void OnNameChanged();

	    #endregion

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DssDataModel", "MwusRevisionLanguage", "MwusRevision")]
        public EntityCollection<MwusRevision> MwusRevisions {
            get {
                // Returns the many end of MwusRevisionLanguage as an EntityCollection; XmlIgnore
                // and SoapIgnore keep it out of XML and SOAP serialization, while DataMember keeps
                // it in DataContract serialization.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<MwusRevision>("DssDataModel.MwusRevisionLanguage", "MwusRevision");
            }
            set {
                // A null collection is ignored; any other collection is passed to
                // InitializeRelatedCollection under the same association and role names the getter
                // uses.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<MwusRevision>("DssDataModel.MwusRevisionLanguage", "MwusRevision", value);
                }
            }
        }

        #endregion

    }
}
