/*
 * Represents one parent server row as an Entity Framework entity keyed on MwusParentUssID, with no
 * navigation properties. It holds three required flags, a required per-request limit, a required
 * Fqdn string, and six optional columns: four strings and two byte arrays. Every setter runs a
 * Changing hook, ReportPropertyChanging, StructuralObject.SetValidValue, ReportPropertyChanged and
 * a Changed hook, in that order. Only the key setter returns early when the value is unchanged;
 * the other setters notify the change tracker on every assignment. Strings declared non-nullable
 * reject null in the setter, while the optional columns accept null.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusParentUss")]
    [DataContractAttribute(IsReference=true)]
    public partial class MwusParentUss : EntityObject {
        /// <summary>
        /// Create a new MwusParentUss object.
        /// </summary>
        /// <param name="mwusParentUssID">Initial value of MwusParentUssID.</param>
        /// <param name="catalogOnlySync">Initial value of CatalogOnlySync.</param>
        /// <param name="lazySync">Initial value of LazySync.</param>
        /// <param name="serverHostsPsfFiles">Initial value of ServerHostsPsfFiles.</param>
        /// <param name="maxNumberOfUpdatesPerRequest">Initial value of MaxNumberOfUpdatesPerRequest.</param>
        /// <param name="fqdn">Initial value of Fqdn.</param>
        public static MwusParentUss CreateMwusParentUss(int mwusParentUssID, bool catalogOnlySync, bool lazySync, bool serverHostsPsfFiles, int maxNumberOfUpdatesPerRequest, string fqdn) {
            // The factory sets the six non-nullable properties and leaves NewConfigAnchor, both
            // cookie arrays, LastConfigAnchor, LastSyncAnchor and LanguageUpdateList null. Passing
            // null for fqdn makes the last assignment throw, so no object is returned.
            MwusParentUss mwusParentUss = new MwusParentUss();
            mwusParentUss.MwusParentUssID = mwusParentUssID;
            mwusParentUss.CatalogOnlySync = catalogOnlySync;
            mwusParentUss.LazySync = lazySync;
            mwusParentUss.ServerHostsPsfFiles = serverHostsPsfFiles;
            mwusParentUss.MaxNumberOfUpdatesPerRequest = maxNumberOfUpdatesPerRequest;
            mwusParentUss.Fqdn = fqdn;
            return mwusParentUss;
        }

        /// <summary>
        /// Backing field of the single-column key; it is written only through the MwusParentUssID
        /// setter.
        /// </summary>
        private int _MwusParentUssID;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int MwusParentUssID {
            get {
                return this._MwusParentUssID;
            }
            set {
                // Assigning the current key value returns at once, with no hooks and no change
                // notification.
                if (this._MwusParentUssID != value) {
                    this.OnMwusParentUssIDChanging(value);
                    this.ReportPropertyChanging("MwusParentUssID");
                    this._MwusParentUssID = StructuralObject.SetValidValue(value, "MwusParentUssID");
                    this.ReportPropertyChanged("MwusParentUssID");
                    this.OnMwusParentUssIDChanged();
                }
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnMwusParentUssIDChanging(int value);
        partial void OnMwusParentUssIDChanged();

	    #endregion

        private bool _CatalogOnlySync;

	    /// <summary>
	    /// The three bool flags are plain non-nullable columns with no key role and no equality
	    /// guard.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool CatalogOnlySync {
            get {
                return this._CatalogOnlySync;
            }
            set {
                // Assigning false to a flag that is already false still raises both notifications
                // and runs both hooks, because only the key setter compares old and new values.
                this.OnCatalogOnlySyncChanging(value);
                this.ReportPropertyChanging("CatalogOnlySync");
                this._CatalogOnlySync = StructuralObject.SetValidValue(value, "CatalogOnlySync");
                this.ReportPropertyChanged("CatalogOnlySync");
                this.OnCatalogOnlySyncChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnCatalogOnlySyncChanging(bool value);
        partial void OnCatalogOnlySyncChanged();

	    #endregion

        private bool _LazySync;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool LazySync {
            get {
                return this._LazySync;
            }
            set {
                this.OnLazySyncChanging(value);
                this.ReportPropertyChanging("LazySync");
                this._LazySync = StructuralObject.SetValidValue(value, "LazySync");
                this.ReportPropertyChanged("LazySync");
                this.OnLazySyncChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLazySyncChanging(bool value);
        partial void OnLazySyncChanged();

	    #endregion

        private bool _ServerHostsPsfFiles;

	    /// <summary>
	    /// ServerHostsPsfFiles follows the same unguarded setter pattern as the other two flags.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool ServerHostsPsfFiles {
            get {
                return this._ServerHostsPsfFiles;
            }
            set {
                this.OnServerHostsPsfFilesChanging(value);
                this.ReportPropertyChanging("ServerHostsPsfFiles");
                this._ServerHostsPsfFiles = StructuralObject.SetValidValue(value, "ServerHostsPsfFiles");
                this.ReportPropertyChanged("ServerHostsPsfFiles");
                this.OnServerHostsPsfFilesChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnServerHostsPsfFilesChanging(bool value);
        partial void OnServerHostsPsfFilesChanged();

	    #endregion

        private int _MaxNumberOfUpdatesPerRequest;

	    /// <summary>
	    /// Non-nullable int column; nothing in this class limits its range, so zero or negative
	    /// numbers are stored as given.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int MaxNumberOfUpdatesPerRequest {
            get {
                return this._MaxNumberOfUpdatesPerRequest;
            }
            set {
                this.OnMaxNumberOfUpdatesPerRequestChanging(value);
                this.ReportPropertyChanging("MaxNumberOfUpdatesPerRequest");
                // For an int, SetValidValue applies no rule of its own, so the value assigned is
                // the value stored.
                this._MaxNumberOfUpdatesPerRequest = StructuralObject.SetValidValue(value, "MaxNumberOfUpdatesPerRequest");
                this.ReportPropertyChanged("MaxNumberOfUpdatesPerRequest");
                this.OnMaxNumberOfUpdatesPerRequestChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnMaxNumberOfUpdatesPerRequestChanging(int value);
        partial void OnMaxNumberOfUpdatesPerRequestChanged();

	    #endregion

        private string _Fqdn;

	    /// <summary>
	    /// Fqdn is the only required string of this entity, declared with IsNullable=false.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Fqdn {
            get {
                return this._Fqdn;
            }
            set {
                this.OnFqdnChanging(value);
                this.ReportPropertyChanging("Fqdn");
                // The false argument rejects null with an exception; ReportPropertyChanging has
                // already been raised by then, and _Fqdn keeps its previous value.
                this._Fqdn = StructuralObject.SetValidValue(value, false, "Fqdn");
                this.ReportPropertyChanged("Fqdn");
                this.OnFqdnChanged();
            }
        }
        #region Primitive Property Change Methods
    
        /// <summary>
        /// Like every hook pair in this class, these compile away unless another part of the
        /// partial class implements them.
        /// </summary>
        partial void OnFqdnChanging(string value);
        partial void OnFqdnChanged();

	    #endregion

        private string _NewConfigAnchor;

	    /// <summary>
	    /// NewConfigAnchor is optional, and the factory never sets it.
	    /// </summary>
	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string NewConfigAnchor {
            get {
                return this._NewConfigAnchor;
            }
            set {
                this.OnNewConfigAnchorChanging(value);
                this.ReportPropertyChanging("NewConfigAnchor");
                // Passing true lets SetValidValue accept null, so clearing the anchor is allowed.
                this._NewConfigAnchor = StructuralObject.SetValidValue(value, true, "NewConfigAnchor");
                this.ReportPropertyChanged("NewConfigAnchor");
                this.OnNewConfigAnchorChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnNewConfigAnchorChanging(string value);
        partial void OnNewConfigAnchorChanged();

	    #endregion

        /// <summary>
        /// Optional binary column; its getter and setter go through StructuralObject rather than
        /// exposing the field directly.
        /// </summary>
        private byte[] _LastAuthorizationCookie;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] LastAuthorizationCookie {
            get {
                // The getter returns the stored array through StructuralObject.GetValidValue.
                return StructuralObject.GetValidValue(this._LastAuthorizationCookie);
            }
            set {
                this.OnLastAuthorizationCookieChanging(value);
                this.ReportPropertyChanging("LastAuthorizationCookie");
                // Null is accepted here because of the true argument, which matches
                // IsNullable=true on the model attribute.
                this._LastAuthorizationCookie = StructuralObject.SetValidValue(value, true, "LastAuthorizationCookie");
                this.ReportPropertyChanged("LastAuthorizationCookie");
                this.OnLastAuthorizationCookieChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLastAuthorizationCookieChanging(byte[] value);
        partial void OnLastAuthorizationCookieChanged();

	    #endregion

        /// <summary>
        /// LastCookie follows the same optional byte-array pattern as LastAuthorizationCookie, with
        /// its own hooks and notifications.
        /// </summary>
        private byte[] _LastCookie;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] LastCookie {
            get {
                return StructuralObject.GetValidValue(this._LastCookie);
            }
            set {
                this.OnLastCookieChanging(value);
                this.ReportPropertyChanging("LastCookie");
                this._LastCookie = StructuralObject.SetValidValue(value, true, "LastCookie");
                this.ReportPropertyChanged("LastCookie");
                this.OnLastCookieChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLastCookieChanging(byte[] value);
        partial void OnLastCookieChanged();

	    #endregion

        /// <summary>
        /// LastConfigAnchor is an optional string separate from NewConfigAnchor; the two are stored
        /// and tracked independently, and no code here copies one into the other.
        /// </summary>
        private string _LastConfigAnchor;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string LastConfigAnchor {
            get {
                return this._LastConfigAnchor;
            }
            set {
                this.OnLastConfigAnchorChanging(value);
                this.ReportPropertyChanging("LastConfigAnchor");
                this._LastConfigAnchor = StructuralObject.SetValidValue(value, true, "LastConfigAnchor");
                this.ReportPropertyChanged("LastConfigAnchor");
                this.OnLastConfigAnchorChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLastConfigAnchorChanging(string value);
        partial void OnLastConfigAnchorChanged();

	    #endregion

        /// <summary>
        /// Another optional string, written only through its setter and cleared by assigning null.
        /// </summary>
        private string _LastSyncAnchor;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string LastSyncAnchor {
            get {
                return this._LastSyncAnchor;
            }
            set {
                this.OnLastSyncAnchorChanging(value);
                this.ReportPropertyChanging("LastSyncAnchor");
                this._LastSyncAnchor = StructuralObject.SetValidValue(value, true, "LastSyncAnchor");
                this.ReportPropertyChanged("LastSyncAnchor");
                this.OnLastSyncAnchorChanged();
            }
        }
        #region Primitive Property Change Methods
    
        partial void OnLastSyncAnchorChanging(string value);
        partial void OnLastSyncAnchorChanged();

	    #endregion

        /// <summary>
        /// LanguageUpdateList is a single nullable string column; any structure inside it is
        /// neither parsed nor checked here.
        /// </summary>
        private string _LanguageUpdateList;

	    [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string LanguageUpdateList {
            get {
                return this._LanguageUpdateList;
            }
            set {
                this.OnLanguageUpdateListChanging(value);
                this.ReportPropertyChanging("LanguageUpdateList");
                // As with the other optional strings, SetValidValue with true accepts null and
                // stores any other string unchanged.
                this._LanguageUpdateList = StructuralObject.SetValidValue(value, true, "LanguageUpdateList");
                this.ReportPropertyChanged("LanguageUpdateList");
                this.OnLanguageUpdateListChanged();
            }
        }
        #region Primitive Property Change Methods
    
        /// <summary>
        /// Last hook pair of the entity; as elsewhere, an implementation of
        /// OnLanguageUpdateListChanging sees the new list while _LanguageUpdateList still holds the
        /// old one.
        /// </summary>
        partial void OnLanguageUpdateListChanging(string value);
        partial void OnLanguageUpdateListChanged();

	    #endregion

    }
}
