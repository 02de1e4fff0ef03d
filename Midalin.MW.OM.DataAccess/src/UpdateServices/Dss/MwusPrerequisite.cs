/*
 * Defines an Entity Framework entity of DssDataModel named MwusPrerequisite. Its columns are an
 * Int32 key, a revision id, two GUIDs and a category flag, and it links to one MwusRevision
 * through the FK_MwusPrerequisite_MwusRevision association. Every scalar setter runs the same
 * sequence: a partial Changing hook, ReportPropertyChanging, the field write through
 * StructuralObject.SetValidValue, ReportPropertyChanged, then a partial Changed hook. This lets
 * EntityObject's change tracking and PropertyChanged listeners see each assignment. The two
 * navigation properties keep no fields of their own; both go through the RelationshipManager
 * obtained via IEntityWithRelationships.
 */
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
    [EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusPrerequisite")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class MwusPrerequisite : EntityObject
    {
            

        /// <summary>
        /// Create a new MwusPrerequisite object.
        /// </summary>
        /// <param name="prerequisiteID">Initial value of the PrerequisiteID property.</param>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        /// <param name="prerequisiteUpdateGuid">Initial value of the PrerequisiteUpdateGuid property.</param>
        /// <param name="clauseGuid">Initial value of the ClauseGuid property.</param>
        /// <param name="isCategory">Initial value of the IsCategory property.</param>
        public static MwusPrerequisite CreateMwusPrerequisite(global::System.Int32 prerequisiteID, global::System.Int32 revisionID, global::System.Guid prerequisiteUpdateGuid, global::System.Guid clauseGuid, global::System.Boolean isCategory)
        {
            // Values are assigned through the public setters rather than the fields, so hooks and
            // change reports run for each one; passing prerequisiteID 0 equals the field default
            // and skips the key setter body entirely.
            MwusPrerequisite mwusPrerequisite = new MwusPrerequisite();
            mwusPrerequisite.PrerequisiteID = prerequisiteID;
            mwusPrerequisite.RevisionID = revisionID;
            mwusPrerequisite.PrerequisiteUpdateGuid = prerequisiteUpdateGuid;
            mwusPrerequisite.ClauseGuid = clauseGuid;
            mwusPrerequisite.IsCategory = isCategory;
            return mwusPrerequisite;
        }

        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 PrerequisiteID
        {
            get
            {
                return _PrerequisiteID;
            }
            set
            {
                // Only the key setter compares first, so reassigning the same PrerequisiteID
                // raises no hooks or notifications, while the other setters report even an
                // unchanged value.
                if (_PrerequisiteID != value)
                {
                    // If no other part of this partial class implements this hook, C# removes the
                    // call and its argument evaluation at compile time.
                    OnPrerequisiteIDChanging(value);
                    // Changing must be reported before the field is written and Changed after it,
                    // so listeners observe the old value first and the new value second; swapping
                    // the order would misreport the transition.
                    ReportPropertyChanging("PrerequisiteID");
                    // For an Int32 the validated value is stored as passed; the property name is
                    // only used to identify the member.
                    _PrerequisiteID = StructuralObject.SetValidValue(value, "PrerequisiteID");
                    ReportPropertyChanged("PrerequisiteID");
                    OnPrerequisiteIDChanged();
                }
            }
        }
        private global::System.Int32 _PrerequisiteID;
        partial void OnPrerequisiteIDChanging(global::System.Int32 value);
        partial void OnPrerequisiteIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 RevisionID
        {
            get
            {
                return _RevisionID;
            }
            set
            {
                // With no equality check, assigning 5 over an existing 5 still calls both hooks
                // and raises both change reports.
                OnRevisionIDChanging(value);
                ReportPropertyChanging("RevisionID");
                _RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
                ReportPropertyChanged("RevisionID");
                OnRevisionIDChanged();
            }
        }
        /// <summary>
        /// Backing field for RevisionID; it is written only inside the setter, so reports are
        /// raised whenever the setter assigns it, and is zero until assigned.
        /// </summary>
        private global::System.Int32 _RevisionID;
        partial void OnRevisionIDChanging(global::System.Int32 value);
        partial void OnRevisionIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid PrerequisiteUpdateGuid
        {
            get
            {
                return _PrerequisiteUpdateGuid;
            }
            set
            {
                // Guid.Empty is accepted like any other value; IsNullable=false marks the column
                // as required, and a Guid can never be null here.
                OnPrerequisiteUpdateGuidChanging(value);
                ReportPropertyChanging("PrerequisiteUpdateGuid");
                _PrerequisiteUpdateGuid = StructuralObject.SetValidValue(value, "PrerequisiteUpdateGuid");
                ReportPropertyChanged("PrerequisiteUpdateGuid");
                OnPrerequisiteUpdateGuidChanged();
            }
        }
        private global::System.Guid _PrerequisiteUpdateGuid;
        partial void OnPrerequisiteUpdateGuidChanging(global::System.Guid value);
        partial void OnPrerequisiteUpdateGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ClauseGuid
        {
            get
            {
                return _ClauseGuid;
            }
            set
            {
                // Same unconditional hook-and-report sequence as the other non-key setters.
                OnClauseGuidChanging(value);
                ReportPropertyChanging("ClauseGuid");
                _ClauseGuid = StructuralObject.SetValidValue(value, "ClauseGuid");
                ReportPropertyChanged("ClauseGuid");
                OnClauseGuidChanged();
            }
        }
        private global::System.Guid _ClauseGuid;
        partial void OnClauseGuidChanging(global::System.Guid value);
        partial void OnClauseGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsCategory
        {
            get
            {
                return _IsCategory;
            }
            set
            {
                // A false assignment over a default false field still raises hooks and reports,
                // since there is no comparison.
                OnIsCategoryChanging(value);
                ReportPropertyChanging("IsCategory");
                _IsCategory = StructuralObject.SetValidValue(value, "IsCategory");
                ReportPropertyChanged("IsCategory");
                OnIsCategoryChanged();
            }
        }
        private global::System.Boolean _IsCategory;
        partial void OnIsCategoryChanging(global::System.Boolean value);
        partial void OnIsCategoryChanged();

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusPrerequisite_MwusRevision", "MwusRevision")]
        public MwusRevision MwusRevision
        {
            get
            {
                // Returns the Value of the same EntityReference that MwusRevisionReference
                // exposes, so both properties view one relationship end; Value is null when no
                // related MwusRevision is attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision").Value;
            }
            // Assigning goes through the EntityReference, so the relationship manager records the
            // link rather than a local field; assigning null removes the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<MwusRevision> MwusRevisionReference
        {
            get
            {
                // Exposes the reference object itself, which callers can use for Load or to read
                // its EntityKey, as opposed to the related entity.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision");
            }
            set
            {
                // A null value is ignored and leaves the current reference in place; a non-null
                // one is installed as this entity's reference for the association.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("DssDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision", value);
                }
            }
        }

        #endregion
    
    }

    #endregion
    
}
