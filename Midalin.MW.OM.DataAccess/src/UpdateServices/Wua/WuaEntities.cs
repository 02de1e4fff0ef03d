/*
 * Entity Framework object-layer classes for the WuaDataModel: each derives from EntityObject, maps
 * its properties to scalar columns and navigation ends, and serializes through data contracts with
 * object references preserved. Every scalar setter runs one sequence: the partial Changing hook,
 * ReportPropertyChanging, StructuralObject.SetValidValue, ReportPropertyChanged, then the partial
 * Changed hook, so the change tracker and any hook implementations see each assignment.
 * Relationships are not held in fields but reached through the RelationshipManager by association
 * and role name, so both ends of an association must pass matching names. MwusFileForRevision sits
 * between MwusFile and MwusRevision with a two-part key, while MwusMetadata and MwusPrerequisite
 * each point at one MwusRevision. The static Create methods build new, unattached instances
 * holding only the non-nullable values.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
	/// <summary>
	/// There are no comments for WuaDataModel.MwusFile in the schema.
	/// </summary>
	/// <KeyProperties>
	/// MwusFileGuid
	/// </KeyProperties>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusFile")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public partial class MwusFile : EntityObject
	{
		#region Factory Method
    	/// <summary>
    	/// Create a new MwusFile object.
    	/// </summary>
    	/// <param name="mwusFileGuid">Initial value of the MwusFileGuid property.</param>
    	/// <param name="fileDigest">Initial value of the FileDigest property.</param>
    	/// <param name="fileName">Initial value of the FileName property.</param>
    	/// <param name="isSecure">Initial value of the IsSecure property.</param>
    	/// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
    	public static MwusFile CreateMwusFile(global::System.Guid mwusFileGuid, global::System.Byte[] fileDigest, global::System.String fileName, global::System.Boolean isSecure, global::System.Boolean isEncrypted)
    	{
    		// Fills only the values the model marks non-nullable; MUURL, the cache fields and
    		// DecryptionKey stay null until set. Each assignment goes through the property setter
    		// rather than the backing field, so the hooks and change notifications fire here too,
    		// and a null fileDigest or fileName is rejected by SetValidValue at creation.
    		MwusFile mwusFile = new MwusFile();
            mwusFile.MwusFileGuid = mwusFileGuid;
            mwusFile.FileDigest = fileDigest;
            mwusFile.FileName = fileName;
            mwusFile.IsSecure = isSecure;
            mwusFile.IsEncrypted = isEncrypted;
    		return mwusFile;
    	}
		#endregion

		#region Primitive Properties

		/// <summary>
		/// There are no comments for MwusFileGuid in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Guid MwusFileGuid
		{
			get
			{
				// Key getters return the field directly; only the byte-array properties route
				// reads through StructuralObject.GetValidValue.
				return _MwusFileGuid;
			}
			set
			{
				// The equality guard turns reassigning the current key into a no-op, with no hooks
				// and no notifications. The change tracker does not allow the key of an entity it
				// tracks to change, so the guard keeps a write of the same value from reaching it.
				if (_MwusFileGuid != value)
				{
					// Order matters: the Changing hook runs before the tracker is told, so a hook
					// that throws leaves both the field and the tracker untouched; the Changed
					// hook runs last, after the new value is stored and reported.
					OnMwusFileGuidChanging(value);
					ReportPropertyChanging("MwusFileGuid");
					// Value types cannot be null, so this overload takes no nullability flag,
					// unlike the string and byte-array setters further down.
					_MwusFileGuid = StructuralObject.SetValidValue(value, "MwusFileGuid");
					ReportPropertyChanged("MwusFileGuid");
					OnMwusFileGuidChanged();
				}
			}
		}
		/// <summary>
		/// Writing this field directly would bypass the hooks and
		/// ReportPropertyChanging/ReportPropertyChanged, so the tracker would not see the change;
		/// go through the property.
		/// </summary>
		private global::System.Guid _MwusFileGuid;
		/// <summary>
		/// Partial hooks with no body in this class; another part of the partial class may
		/// implement them to validate or react, and without an implementation the calls have no
		/// effect.
		/// </summary>
		partial void OnMwusFileGuidChanging(global::System.Guid value);
		partial void OnMwusFileGuidChanged();

		/// <summary>
		/// There are no comments for FileDigest in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Byte[] FileDigest
		{
			get
			{
				// StructuralObject.GetValidValue returns a copy of the byte array, so a caller
				// that edits the returned array does not change the stored digest; changes must be
				// assigned back through the setter.
				return StructuralObject.GetValidValue(_FileDigest);
			}
			set
			{
				// Non-key setters carry no equality guard, so assigning the same digest again
				// still runs both hooks and both change notifications.
				OnFileDigestChanging(value);
				ReportPropertyChanging("FileDigest");
				// The false flag marks the value non-nullable: SetValidValue throws on null, after
				// the Changing hook and ReportPropertyChanging have already run, and the field
				// keeps its previous value.
				_FileDigest = StructuralObject.SetValidValue(value, false, "FileDigest");
				ReportPropertyChanged("FileDigest");
				OnFileDigestChanged();
			}
		}
		private global::System.Byte[] _FileDigest;
		partial void OnFileDigestChanging(global::System.Byte[] value);
		partial void OnFileDigestChanged();

		/// <summary>
		/// There are no comments for FileName in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.String FileName
		{
			get
			{
				return _FileName;
			}
			set
			{
				OnFileNameChanging(value);
				ReportPropertyChanging("FileName");
				// Same non-null rule as FileDigest; no length or format check is made here.
				_FileName = StructuralObject.SetValidValue(value, false, "FileName");
				ReportPropertyChanged("FileName");
				OnFileNameChanged();
			}
		}
		private global::System.String _FileName;
		partial void OnFileNameChanging(global::System.String value);
		partial void OnFileNameChanged();

		/// <summary>
		/// There are no comments for MUURL in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public global::System.String MUURL
		{
			get
			{
				return _MUURL;
			}
			set
			{
				OnMUURLChanging(value);
				ReportPropertyChanging("MUURL");
				// The true flag allows null, which is stored as is; every optional string and
				// byte-array property in these classes passes true, and every required one passes
				// false.
				_MUURL = StructuralObject.SetValidValue(value, true, "MUURL");
				ReportPropertyChanged("MUURL");
				OnMUURLChanged();
			}
		}
		private global::System.String _MUURL;
		partial void OnMUURLChanging(global::System.String value);
		partial void OnMUURLChanged();

		/// <summary>
		/// There are no comments for CacheStatus in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public Nullable<global::System.Byte> CacheStatus
		{
			get
			{
				return _CacheStatus;
			}
			set
			{
				OnCacheStatusChanging(value);
				ReportPropertyChanging("CacheStatus");
				// A Nullable<byte>, so null is a valid state distinct from any number from 0 to
				// 255, and the value-type overload of SetValidValue applies.
				_CacheStatus = StructuralObject.SetValidValue(value, "CacheStatus");
				ReportPropertyChanged("CacheStatus");
				OnCacheStatusChanged();
			}
		}
		private Nullable<global::System.Byte> _CacheStatus;
		partial void OnCacheStatusChanging(Nullable<global::System.Byte> value);
		partial void OnCacheStatusChanged();

		/// <summary>
		/// There are no comments for CacheJobGuid in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public Nullable<global::System.Guid> CacheJobGuid
		{
			get
			{
				return _CacheJobGuid;
			}
			set
			{
				OnCacheJobGuidChanging(value);
				ReportPropertyChanging("CacheJobGuid");
				// Set independently of CacheStatus and CachePath; nothing in this class keeps the
				// three cache fields consistent with one another.
				_CacheJobGuid = StructuralObject.SetValidValue(value, "CacheJobGuid");
				ReportPropertyChanged("CacheJobGuid");
				OnCacheJobGuidChanged();
			}
		}
		private Nullable<global::System.Guid> _CacheJobGuid;
		partial void OnCacheJobGuidChanging(Nullable<global::System.Guid> value);
		partial void OnCacheJobGuidChanged();

		/// <summary>
		/// There are no comments for CachePath in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public global::System.String CachePath
		{
			get
			{
				return _CachePath;
			}
			set
			{
				OnCachePathChanging(value);
				ReportPropertyChanging("CachePath");
				_CachePath = StructuralObject.SetValidValue(value, true, "CachePath");
				ReportPropertyChanged("CachePath");
				OnCachePathChanged();
			}
		}
		private global::System.String _CachePath;
		partial void OnCachePathChanging(global::System.String value);
		partial void OnCachePathChanged();

		/// <summary>
		/// There are no comments for IsSecure in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Boolean IsSecure
		{
			get
			{
				return _IsSecure;
			}
			set
			{
				OnIsSecureChanging(value);
				ReportPropertyChanging("IsSecure");
				// Required by the factory even though a new object's bool field already holds
				// false, so callers must choose the value explicitly.
				_IsSecure = StructuralObject.SetValidValue(value, "IsSecure");
				ReportPropertyChanged("IsSecure");
				OnIsSecureChanged();
			}
		}
		private global::System.Boolean _IsSecure;
		partial void OnIsSecureChanging(global::System.Boolean value);
		partial void OnIsSecureChanged();

		/// <summary>
		/// There are no comments for IsEncrypted in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Boolean IsEncrypted
		{
			get
			{
				return _IsEncrypted;
			}
			set
			{
				OnIsEncryptedChanging(value);
				ReportPropertyChanging("IsEncrypted");
				// No code here links IsEncrypted to DecryptionKey; a true flag with a null key is
				// accepted by both setters.
				_IsEncrypted = StructuralObject.SetValidValue(value, "IsEncrypted");
				ReportPropertyChanged("IsEncrypted");
				OnIsEncryptedChanged();
			}
		}
		private global::System.Boolean _IsEncrypted;
		partial void OnIsEncryptedChanging(global::System.Boolean value);
		partial void OnIsEncryptedChanged();

		/// <summary>
		/// There are no comments for DecryptionKey in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public global::System.Byte[] DecryptionKey
		{
			get
			{
				// Read through GetValidValue like FileDigest, so the caller receives a copy rather
				// than the stored array.
				return StructuralObject.GetValidValue(_DecryptionKey);
			}
			set
			{
				OnDecryptionKeyChanging(value);
				ReportPropertyChanging("DecryptionKey");
				// Nullable byte array: null is accepted, unlike FileDigest, whose setter passes
				// false.
				_DecryptionKey = StructuralObject.SetValidValue(value, true, "DecryptionKey");
				ReportPropertyChanged("DecryptionKey");
				OnDecryptionKeyChanged();
			}
		}
		private global::System.Byte[] _DecryptionKey;
		partial void OnDecryptionKeyChanging(global::System.Byte[] value);
		partial void OnDecryptionKeyChanged();

		#endregion


		#region Navigation Properties
	
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusFileForRevision_MwusFile", "MwusFileForRevision")]
		[DataMemberAttribute()]
		public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFileForRevision> MwusFileForRevision
		{
			get
			{
				// Reads the collection end of FK_MwusFileForRevision_MwusFile from the
				// RelationshipManager; MwusFileForRevision.MwusFile names the same association
				// from the other side, so adding a link here and setting that reference describe
				// one relationship.
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFileForRevision>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFileForRevision");
			}
			set
			{
				// Assigning null is ignored and leaves the current collection in place; only a
				// non-null collection is handed to InitializeRelatedCollection to bind it to this
				// entity.
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFileForRevision>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFileForRevision", value);
				}
			}
		}
	
		#endregion
	
	}
	
	/// <summary>
	/// There are no comments for WuaDataModel.MwusFileForRevision in the schema.
	/// </summary>
	/// <KeyProperties>
	/// RevisionID
	/// MwusFileGuid
	/// </KeyProperties>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusFileForRevision")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public partial class MwusFileForRevision : EntityObject
	{
		#region Factory Method
    	/// <summary>
    	/// Create a new MwusFileForRevision object.
    	/// </summary>
    	/// <param name="revisionID">Initial value of the RevisionID property.</param>
    	/// <param name="mwusFileGuid">Initial value of the MwusFileGuid property.</param>
    	/// <param name="patchType">Initial value of the PatchType property.</param>
    	public static MwusFileForRevision CreateMwusFileForRevision(global::System.Int32 revisionID, global::System.Guid mwusFileGuid, global::System.Int32 patchType)
    	{
    		// Sets both parts of the key plus PatchType; the MwusFile and MwusRevision references
    		// stay unset. For revisionID 5 on a new object, the RevisionID setter sees 0 != 5 and
    		// runs its hooks and notifications before storing 5.
    		MwusFileForRevision mwusFileForRevision = new MwusFileForRevision();
            mwusFileForRevision.RevisionID = revisionID;
            mwusFileForRevision.MwusFileGuid = mwusFileGuid;
            mwusFileForRevision.PatchType = patchType;
    		return mwusFileForRevision;
    	}
		#endregion

		#region Primitive Properties

		/// <summary>
		/// There are no comments for RevisionID in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Int32 RevisionID
		{
			get
			{
				return _RevisionID;
			}
			set
			{
				// RevisionID and MwusFileGuid together form the key, so both carry the equality
				// guard; a pair identifies one link, and PatchType below has no guard.
				if (_RevisionID != value)
				{
					OnRevisionIDChanging(value);
					ReportPropertyChanging("RevisionID");
					_RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
					ReportPropertyChanged("RevisionID");
					OnRevisionIDChanged();
				}
			}
		}
		private global::System.Int32 _RevisionID;
		partial void OnRevisionIDChanging(global::System.Int32 value);
		partial void OnRevisionIDChanged();

		/// <summary>
		/// There are no comments for MwusFileGuid in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Guid MwusFileGuid
		{
			get
			{
				return _MwusFileGuid;
			}
			set
			{
				if (_MwusFileGuid != value)
				{
					OnMwusFileGuidChanging(value);
					ReportPropertyChanging("MwusFileGuid");
					// Same guarded key pattern as MwusFile.MwusFileGuid; the two properties hold
					// matching Guid values for a linked pair, though no code here compares them.
					_MwusFileGuid = StructuralObject.SetValidValue(value, "MwusFileGuid");
					ReportPropertyChanged("MwusFileGuid");
					OnMwusFileGuidChanged();
				}
			}
		}
		private global::System.Guid _MwusFileGuid;
		partial void OnMwusFileGuidChanging(global::System.Guid value);
		partial void OnMwusFileGuidChanged();

		/// <summary>
		/// There are no comments for PatchType in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Int32 PatchType
		{
			get
			{
				return _PatchType;
			}
			set
			{
				OnPatchTypeChanging(value);
				ReportPropertyChanging("PatchType");
				// No range check: any Int32 is stored, and nothing in this class gives its values
				// meaning.
				_PatchType = StructuralObject.SetValidValue(value, "PatchType");
				ReportPropertyChanged("PatchType");
				OnPatchTypeChanged();
			}
		}
		private global::System.Int32 _PatchType;
		partial void OnPatchTypeChanging(global::System.Int32 value);
		partial void OnPatchTypeChanged();

		#endregion


		#region Navigation Properties
	
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusFileForRevision_MwusRevision", "MwusRevision")]
		[DataMemberAttribute()]
		public global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision MwusRevision
		{
			get
			{
				// Returns the Value of the EntityReference for
				// FK_MwusFileForRevision_MwusRevision, or null when there is no related entity.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision").Value;
			}
			// Writes through the same EntityReference: assigning an entity replaces the current
			// one, and assigning null removes the relationship, unlike the Reference setter below,
			// which ignores null.
			set
			{
				((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision").Value = value;
			}
		}
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[BrowsableAttribute(false)]
		[DataMemberAttribute()]
		public EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision> MwusRevisionReference
		{
			get
			{
				// Exposes the EntityReference itself so callers can reach members such as Load and
				// EntityKey; the MwusRevision property reads its Value from the same association
				// end.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision");
			}
			set
			{
				// Null is ignored; a non-null reference is passed to InitializeRelatedReference to
				// bind it to this entity, as the collection setters do for their collections.
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusFileForRevision_MwusRevision", "MwusRevision", value);
				}
			}
		}
	
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusFileForRevision_MwusFile", "MwusFile")]
		[DataMemberAttribute()]
		public global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile MwusFile
		{
			get
			{
				// Reference end of FK_MwusFileForRevision_MwusFile, whose collection end is
				// MwusFile.MwusFileForRevision; the association and role names must match that
				// side for the two views to stay in step.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFile").Value;
			}
			set
			{
				((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFile").Value = value;
			}
		}
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[BrowsableAttribute(false)]
		[DataMemberAttribute()]
		public EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile> MwusFileReference
		{
			get
			{
				// Same association end as the MwusFile property, returned as the EntityReference
				// rather than its Value.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFile");
			}
			set
			{
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusFile>("WuaDataModel.FK_MwusFileForRevision_MwusFile", "MwusFile", value);
				}
			}
		}
	
		#endregion
	
	}
	
	/// <summary>
	/// There are no comments for WuaDataModel.MwusLanguage in the schema.
	/// </summary>
	/// <KeyProperties>
	/// LanguageID
	/// </KeyProperties>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusLanguage")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public partial class MwusLanguage : EntityObject
	{
		#region Factory Method
    	/// <summary>
    	/// Create a new MwusLanguage object.
    	/// </summary>
    	/// <param name="languageID">Initial value of the LanguageID property.</param>
    	/// <param name="code">Initial value of the Code property.</param>
    	/// <param name="name">Initial value of the Name property.</param>
    	public static MwusLanguage CreateMwusLanguage(global::System.Int32 languageID, global::System.String code, global::System.String name)
    	{
    		// Sets the key and the two non-nullable strings; a null code or name is rejected by
    		// their setters during creation.
    		MwusLanguage mwusLanguage = new MwusLanguage();
            mwusLanguage.LanguageID = languageID;
            mwusLanguage.Code = code;
            mwusLanguage.Name = name;
    		return mwusLanguage;
    	}
		#endregion

		#region Primitive Properties

		/// <summary>
		/// There are no comments for LanguageID in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Int32 LanguageID
		{
			get
			{
				return _LanguageID;
			}
			set
			{
				// Key guard: reassigning the current LanguageID runs no hooks and no
				// notifications.
				if (_LanguageID != value)
				{
					OnLanguageIDChanging(value);
					ReportPropertyChanging("LanguageID");
					_LanguageID = StructuralObject.SetValidValue(value, "LanguageID");
					ReportPropertyChanged("LanguageID");
					OnLanguageIDChanged();
				}
			}
		}
		private global::System.Int32 _LanguageID;
		partial void OnLanguageIDChanging(global::System.Int32 value);
		partial void OnLanguageIDChanged();

		/// <summary>
		/// There are no comments for Code in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.String Code
		{
			get
			{
				return _Code;
			}
			set
			{
				OnCodeChanging(value);
				ReportPropertyChanging("Code");
				// Code and Name pass false, so neither accepts null; no format or length is
				// checked for Code here.
				_Code = StructuralObject.SetValidValue(value, false, "Code");
				ReportPropertyChanged("Code");
				OnCodeChanged();
			}
		}
		private global::System.String _Code;
		partial void OnCodeChanging(global::System.String value);
		partial void OnCodeChanged();

		/// <summary>
		/// There are no comments for Name in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.String Name
		{
			get
			{
				return _Name;
			}
			set
			{
				OnNameChanging(value);
				ReportPropertyChanging("Name");
				_Name = StructuralObject.SetValidValue(value, false, "Name");
				ReportPropertyChanged("Name");
				OnNameChanged();
			}
		}
		private global::System.String _Name;
		partial void OnNameChanging(global::System.String value);
		partial void OnNameChanged();

		#endregion


		#region Navigation Properties
	
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "MwusRevisionLanguage", "MwusRevision")]
		[DataMemberAttribute()]
		public global::System.Data.Objects.DataClasses.EntityCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision> MwusRevision
		{
			get
			{
				// Collection of MwusRevision entities reached through the MwusRevisionLanguage
				// association, looked up by name in the RelationshipManager like the FK_
				// associations.
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.MwusRevisionLanguage", "MwusRevision");
			}
			set
			{
				// As with the other collections, a null assignment is ignored and only a non-null
				// collection is bound via InitializeRelatedCollection.
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.MwusRevisionLanguage", "MwusRevision", value);
				}
			}
		}
	
		#endregion
	
	}
	
	/// <summary>
	/// There are no comments for WuaDataModel.MwusMetadata in the schema.
	/// </summary>
	/// <KeyProperties>
	/// MetadataID
	/// </KeyProperties>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusMetadata")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public partial class MwusMetadata : EntityObject
	{
		#region Factory Method
    	/// <summary>
    	/// Create a new MwusMetadata object.
    	/// </summary>
    	/// <param name="metadataID">Initial value of the MetadataID property.</param>
    	/// <param name="revisionID">Initial value of the RevisionID property.</param>
    	/// <param name="fragmentType">Initial value of the FragmentType property.</param>
    	public static MwusMetadata CreateMwusMetadata(global::System.Int32 metadataID, global::System.Int32 revisionID, global::System.Byte fragmentType)
    	{
    		// Sets the key, RevisionID and FragmentType; Locale and XmlFragment are optional and
    		// stay null.
    		MwusMetadata mwusMetadata = new MwusMetadata();
            mwusMetadata.MetadataID = metadataID;
            mwusMetadata.RevisionID = revisionID;
            mwusMetadata.FragmentType = fragmentType;
    		return mwusMetadata;
    	}
		#endregion

		#region Primitive Properties

		/// <summary>
		/// There are no comments for MetadataID in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Int32 MetadataID
		{
			get
			{
				return _MetadataID;
			}
			set
			{
				if (_MetadataID != value)
				{
					OnMetadataIDChanging(value);
					ReportPropertyChanging("MetadataID");
					_MetadataID = StructuralObject.SetValidValue(value, "MetadataID");
					ReportPropertyChanged("MetadataID");
					OnMetadataIDChanged();
				}
			}
		}
		private global::System.Int32 _MetadataID;
		partial void OnMetadataIDChanging(global::System.Int32 value);
		partial void OnMetadataIDChanged();

		/// <summary>
		/// There are no comments for RevisionID in the schema.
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
				// RevisionID here is a plain column, not a key, so it has no equality guard;
				// nothing in this class keeps it in step with the entity behind
				// MwusRevisionReference, and the two are set independently.
				OnRevisionIDChanging(value);
				ReportPropertyChanging("RevisionID");
				_RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
				ReportPropertyChanged("RevisionID");
				OnRevisionIDChanged();
			}
		}
		private global::System.Int32 _RevisionID;
		partial void OnRevisionIDChanging(global::System.Int32 value);
		partial void OnRevisionIDChanged();

		/// <summary>
		/// There are no comments for FragmentType in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[DataMemberAttribute()]
		public global::System.Byte FragmentType
		{
			get
			{
				return _FragmentType;
			}
			set
			{
				OnFragmentTypeChanging(value);
				ReportPropertyChanging("FragmentType");
				// A byte, so only 0 to 255 fit; a caller holding an int must cast, and the meaning
				// of each value is not defined in this class.
				_FragmentType = StructuralObject.SetValidValue(value, "FragmentType");
				ReportPropertyChanged("FragmentType");
				OnFragmentTypeChanged();
			}
		}
		private global::System.Byte _FragmentType;
		partial void OnFragmentTypeChanging(global::System.Byte value);
		partial void OnFragmentTypeChanged();

		/// <summary>
		/// There are no comments for Locale in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public global::System.String Locale
		{
			get
			{
				return _Locale;
			}
			set
			{
				OnLocaleChanging(value);
				ReportPropertyChanging("Locale");
				// Optional; null means no locale is recorded, and no format is checked.
				_Locale = StructuralObject.SetValidValue(value, true, "Locale");
				ReportPropertyChanged("Locale");
				OnLocaleChanged();
			}
		}
		private global::System.String _Locale;
		partial void OnLocaleChanging(global::System.String value);
		partial void OnLocaleChanged();

		/// <summary>
		/// There are no comments for XmlFragment in the schema.
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMemberAttribute()]
		public global::System.Byte[] XmlFragment
		{
			get
			{
				// Stored as raw bytes rather than text, so encoding and parsing are left to
				// callers; like the other byte arrays it is read through GetValidValue.
				return StructuralObject.GetValidValue(_XmlFragment);
			}
			set
			{
				OnXmlFragmentChanging(value);
				ReportPropertyChanging("XmlFragment");
				// true allows null, so a metadata row can exist without any fragment bytes.
				_XmlFragment = StructuralObject.SetValidValue(value, true, "XmlFragment");
				ReportPropertyChanged("XmlFragment");
				OnXmlFragmentChanged();
			}
		}
		private global::System.Byte[] _XmlFragment;
		partial void OnXmlFragmentChanging(global::System.Byte[] value);
		partial void OnXmlFragmentChanged();

		#endregion


		#region Navigation Properties
	
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusMetadata_MwusRevision", "MwusRevision")]
		[DataMemberAttribute()]
		public global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision MwusRevision
		{
			get
			{
				// Returns the MwusRevision on the other end of FK_MwusMetadata_MwusRevision, or
				// null when there is no related entity; the setter clears the relationship on
				// null.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision").Value;
			}
			set
			{
				((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision").Value = value;
			}
		}
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[BrowsableAttribute(false)]
		[DataMemberAttribute()]
		public EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision> MwusRevisionReference
		{
			get
			{
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision");
			}
			set
			{
				// Null is ignored here, unlike the MwusRevision setter; a non-null reference is
				// bound through InitializeRelatedReference.
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusMetadata_MwusRevision", "MwusRevision", value);
				}
			}
		}
	
		#endregion
	
	}
	
	/// <summary>
	/// There are no comments for WuaDataModel.MwusPrerequisite in the schema.
	/// </summary>
	/// <KeyProperties>
	/// PrerequisiteID
	/// </KeyProperties>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="WuaDataModel", Name="MwusPrerequisite")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public partial class MwusPrerequisite : EntityObject
	{
		#region Factory Method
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
    		// All five properties are required, so the factory takes every one; this entity has no
    		// optional columns.
    		MwusPrerequisite mwusPrerequisite = new MwusPrerequisite();
            mwusPrerequisite.PrerequisiteID = prerequisiteID;
            mwusPrerequisite.RevisionID = revisionID;
            mwusPrerequisite.PrerequisiteUpdateGuid = prerequisiteUpdateGuid;
            mwusPrerequisite.ClauseGuid = clauseGuid;
            mwusPrerequisite.IsCategory = isCategory;
    		return mwusPrerequisite;
    	}
		#endregion

		#region Primitive Properties

		/// <summary>
		/// There are no comments for PrerequisiteID in the schema.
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
				// Key guard: only a changed PrerequisiteID raises hooks and notifications.
				if (_PrerequisiteID != value)
				{
					OnPrerequisiteIDChanging(value);
					ReportPropertyChanging("PrerequisiteID");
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
		/// There are no comments for RevisionID in the schema.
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
				OnRevisionIDChanging(value);
				ReportPropertyChanging("RevisionID");
				// A plain column beside the MwusRevision navigation; as in MwusMetadata, the two
				// are set independently.
				_RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
				ReportPropertyChanged("RevisionID");
				OnRevisionIDChanged();
			}
		}
		private global::System.Int32 _RevisionID;
		partial void OnRevisionIDChanging(global::System.Int32 value);
		partial void OnRevisionIDChanged();

		/// <summary>
		/// There are no comments for PrerequisiteUpdateGuid in the schema.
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
				OnPrerequisiteUpdateGuidChanging(value);
				ReportPropertyChanging("PrerequisiteUpdateGuid");
				// No equality guard, since this Guid is not part of the key; reassigning the same
				// value still raises notifications.
				_PrerequisiteUpdateGuid = StructuralObject.SetValidValue(value, "PrerequisiteUpdateGuid");
				ReportPropertyChanged("PrerequisiteUpdateGuid");
				OnPrerequisiteUpdateGuidChanged();
			}
		}
		private global::System.Guid _PrerequisiteUpdateGuid;
		partial void OnPrerequisiteUpdateGuidChanging(global::System.Guid value);
		partial void OnPrerequisiteUpdateGuidChanged();

		/// <summary>
		/// There are no comments for ClauseGuid in the schema.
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
				OnClauseGuidChanging(value);
				ReportPropertyChanging("ClauseGuid");
				// Stored alongside PrerequisiteUpdateGuid with no check between them; both are
				// required Guids.
				_ClauseGuid = StructuralObject.SetValidValue(value, "ClauseGuid");
				ReportPropertyChanged("ClauseGuid");
				OnClauseGuidChanged();
			}
		}
		private global::System.Guid _ClauseGuid;
		partial void OnClauseGuidChanging(global::System.Guid value);
		partial void OnClauseGuidChanged();

		/// <summary>
		/// There are no comments for IsCategory in the schema.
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
				OnIsCategoryChanging(value);
				ReportPropertyChanging("IsCategory");
				// Required flag; nothing in this class changes how the two Guids are handled based
				// on it.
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
		[XmlIgnore]
		[SoapIgnore]
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("WuaDataModel", "FK_MwusPrerequisite_MwusRevision", "MwusRevision")]
		[DataMemberAttribute()]
		public global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision MwusRevision
		{
			get
			{
				// Returns the MwusRevision on the other end of FK_MwusPrerequisite_MwusRevision,
				// or null when there is no related entity.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision").Value;
			}
			set
			{
				((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision").Value = value;
			}
		}
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[BrowsableAttribute(false)]
		[DataMemberAttribute()]
		public EntityReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision> MwusRevisionReference
		{
			get
			{
				// Returns the EntityReference for the same association end that the MwusRevision
				// property reads.
				return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision");
			}
			set
			{
				// Null is ignored; a non-null reference is bound to this entity through
				// InitializeRelatedReference.
				if ((value != null))
				{
					((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.UpdateServices.Wua.MwusRevision>("WuaDataModel.FK_MwusPrerequisite_MwusRevision", "MwusRevision", value);
				}
			}
		}
	
		#endregion
	
	}
}
