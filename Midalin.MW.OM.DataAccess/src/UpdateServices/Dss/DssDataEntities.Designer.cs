using System;
using System.Data.EntityClient;
using System.Data.Objects;

namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class DssDataEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new DssDataEntities object using the connection string found in the 'DssDataEntities' section of the application configuration file.
        /// </summary>
        public DssDataEntities() : base("name=DssDataEntities", "DssDataEntities")
        {
        }

        /// <summary>
        /// Initialize a new DssDataEntities object.
        /// </summary>
        public DssDataEntities(string connectionString) : 
                base(connectionString, "DssDataEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new DssDataEntities object.
        /// </summary>
        public DssDataEntities(EntityConnection connection) : 
                base(connection, "DssDataEntities")
        {
        }
        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusBundle> MwusBundles
        {
            get
            {
                if ((_MwusBundles == null))
                {
                    _MwusBundles = base.CreateObjectSet<MwusBundle>("MwusBundles");
                }
                return _MwusBundles;
            }
        }
        private ObjectSet<MwusBundle> _MwusBundles;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusCategory> MwusCategories
        {
            get
            {
                if ((_MwusCategories == null))
                {
                    _MwusCategories = base.CreateObjectSet<MwusCategory>("MwusCategories");
                }
                return _MwusCategories;
            }
        }
        private ObjectSet<MwusCategory> _MwusCategories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusClassification> MwusClassifications
        {
            get
            {
                if ((_MwusClassifications == null))
                {
                    _MwusClassifications = base.CreateObjectSet<MwusClassification>("MwusClassifications");
                }
                return _MwusClassifications;
            }
        }
        private ObjectSet<MwusClassification> _MwusClassifications;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusConfiguration> MwusConfigurations
        {
            get
            {
                if ((_MwusConfigurations == null))
                {
                    _MwusConfigurations = base.CreateObjectSet<MwusConfiguration>("MwusConfigurations");
                }
                return _MwusConfigurations;
            }
        }
        private ObjectSet<MwusConfiguration> _MwusConfigurations;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusDevice> MwusDevices
        {
            get
            {
                if ((_MwusDevices == null))
                {
                    _MwusDevices = base.CreateObjectSet<MwusDevice>("MwusDevices");
                }
                return _MwusDevices;
            }
        }
        private ObjectSet<MwusDevice> _MwusDevices;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusFile> MwusFiles
        {
            get
            {
                if ((_MwusFiles == null))
                {
                    _MwusFiles = base.CreateObjectSet<MwusFile>("MwusFiles");
                }
                return _MwusFiles;
            }
        }
        private ObjectSet<MwusFile> _MwusFiles;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusFileForRevision> MwusFileForRevisions
        {
            get
            {
                if ((_MwusFileForRevisions == null))
                {
                    _MwusFileForRevisions = base.CreateObjectSet<MwusFileForRevision>("MwusFileForRevisions");
                }
                return _MwusFileForRevisions;
            }
        }
        private ObjectSet<MwusFileForRevision> _MwusFileForRevisions;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusLanguage> MwusLanguages
        {
            get
            {
                if ((_MwusLanguages == null))
                {
                    _MwusLanguages = base.CreateObjectSet<MwusLanguage>("MwusLanguages");
                }
                return _MwusLanguages;
            }
        }
        private ObjectSet<MwusLanguage> _MwusLanguages;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusMetadata> MwusMetadatas
        {
            get
            {
                if ((_MwusMetadatas == null))
                {
                    _MwusMetadatas = base.CreateObjectSet<MwusMetadata>("MwusMetadatas");
                }
                return _MwusMetadatas;
            }
        }
        private ObjectSet<MwusMetadata> _MwusMetadatas;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusParentUss> MwusParentUsses
        {
            get
            {
                if ((_MwusParentUsses == null))
                {
                    _MwusParentUsses = base.CreateObjectSet<MwusParentUss>("MwusParentUsses");
                }
                return _MwusParentUsses;
            }
        }
        private ObjectSet<MwusParentUss> _MwusParentUsses;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusPrerequisite> MwusPrerequisites
        {
            get
            {
                if ((_MwusPrerequisites == null))
                {
                    _MwusPrerequisites = base.CreateObjectSet<MwusPrerequisite>("MwusPrerequisites");
                }
                return _MwusPrerequisites;
            }
        }
        private ObjectSet<MwusPrerequisite> _MwusPrerequisites;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusRevision> MwusRevisions
        {
            get
            {
                if ((_MwusRevisions == null))
                {
                    _MwusRevisions = base.CreateObjectSet<MwusRevision>("MwusRevisions");
                }
                return _MwusRevisions;
            }
        }
        private ObjectSet<MwusRevision> _MwusRevisions;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusTargetGroup> MwusTargetGroups
        {
            get
            {
                if ((_MwusTargetGroups == null))
                {
                    _MwusTargetGroups = base.CreateObjectSet<MwusTargetGroup>("MwusTargetGroups");
                }
                return _MwusTargetGroups;
            }
        }
        private ObjectSet<MwusTargetGroup> _MwusTargetGroups;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusUpdateCategoryLink> MwusUpdateCategoryLinks
        {
            get
            {
                if ((_MwusUpdateCategoryLinks == null))
                {
                    _MwusUpdateCategoryLinks = base.CreateObjectSet<MwusUpdateCategoryLink>("MwusUpdateCategoryLinks");
                }
                return _MwusUpdateCategoryLinks;
            }
        }
        private ObjectSet<MwusUpdateCategoryLink> _MwusUpdateCategoryLinks;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusDeployment> MwusDeployments
        {
            get
            {
                if ((_MwusDeployments == null))
                {
                    _MwusDeployments = base.CreateObjectSet<MwusDeployment>("MwusDeployments");
                }
                return _MwusDeployments;
            }
        }
        private ObjectSet<MwusDeployment> _MwusDeployments;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusDevicePatchStatu> MwusDevicePatchStatus
        {
            get
            {
                if ((_MwusDevicePatchStatus == null))
                {
                    _MwusDevicePatchStatus = base.CreateObjectSet<MwusDevicePatchStatu>("MwusDevicePatchStatus");
                }
                return _MwusDevicePatchStatus;
            }
        }
        private ObjectSet<MwusDevicePatchStatu> _MwusDevicePatchStatus;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<MwusRevisionSupersedesUpdate> MwusRevisionSupersedesUpdates
        {
            get
            {
                if ((_MwusRevisionSupersedesUpdates == null))
                {
                    _MwusRevisionSupersedesUpdates = base.CreateObjectSet<MwusRevisionSupersedesUpdate>("MwusRevisionSupersedesUpdates");
                }
                return _MwusRevisionSupersedesUpdates;
            }
        }
        private ObjectSet<MwusRevisionSupersedesUpdate> _MwusRevisionSupersedesUpdates;
        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusBundles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusBundles(MwusBundle mwusBundle)
        {
            base.AddObject("MwusBundles", mwusBundle);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusCategories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusCategories(MwusCategory mwusCategory)
        {
            base.AddObject("MwusCategories", mwusCategory);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusClassifications EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusClassifications(MwusClassification mwusClassification)
        {
            base.AddObject("MwusClassifications", mwusClassification);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusConfigurations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusConfigurations(MwusConfiguration mwusConfiguration)
        {
            base.AddObject("MwusConfigurations", mwusConfiguration);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusDevices EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusDevices(MwusDevice mwusDevice)
        {
            base.AddObject("MwusDevices", mwusDevice);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusFiles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusFiles(MwusFile mwusFile)
        {
            base.AddObject("MwusFiles", mwusFile);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusFileForRevisions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusFileForRevisions(MwusFileForRevision mwusFileForRevision)
        {
            base.AddObject("MwusFileForRevisions", mwusFileForRevision);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusLanguages EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusLanguages(MwusLanguage mwusLanguage)
        {
            base.AddObject("MwusLanguages", mwusLanguage);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusMetadatas EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusMetadatas(MwusMetadata mwusMetadata)
        {
            base.AddObject("MwusMetadatas", mwusMetadata);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusParentUsses EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusParentUsses(MwusParentUss mwusParentUss)
        {
            base.AddObject("MwusParentUsses", mwusParentUss);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusPrerequisites EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusPrerequisites(MwusPrerequisite mwusPrerequisite)
        {
            base.AddObject("MwusPrerequisites", mwusPrerequisite);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusRevisions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusRevisions(MwusRevision mwusRevision)
        {
            base.AddObject("MwusRevisions", mwusRevision);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusTargetGroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusTargetGroups(MwusTargetGroup mwusTargetGroup)
        {
            base.AddObject("MwusTargetGroups", mwusTargetGroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusUpdateCategoryLinks EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusUpdateCategoryLinks(MwusUpdateCategoryLink mwusUpdateCategoryLink)
        {
            base.AddObject("MwusUpdateCategoryLinks", mwusUpdateCategoryLink);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusDeployments EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusDeployments(MwusDeployment mwusDeployment)
        {
            base.AddObject("MwusDeployments", mwusDeployment);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusDevicePatchStatus EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusDevicePatchStatus(MwusDevicePatchStatu mwusDevicePatchStatu)
        {
            base.AddObject("MwusDevicePatchStatus", mwusDevicePatchStatu);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MwusRevisionSupersedesUpdates EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMwusRevisionSupersedesUpdates(MwusRevisionSupersedesUpdate mwusRevisionSupersedesUpdate)
        {
            base.AddObject("MwusRevisionSupersedesUpdates", mwusRevisionSupersedesUpdate);
        }
        #endregion
        #region Function Imports
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int Mwus_IsRoot_IsLeaf_set()
        {
            return base.ExecuteFunction("Mwus_IsRoot_IsLeaf_set");
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public int DeleteExpiredPatchRevisions(Nullable<global::System.Guid> updateGuid)
        {
            ObjectParameter updateGuidParameter;
            if (updateGuid.HasValue)
            {
                updateGuidParameter = new ObjectParameter("updateGuid", updateGuid);
            }
            else
            {
                updateGuidParameter = new ObjectParameter("updateGuid", typeof(global::System.Guid));
            }
    
            return base.ExecuteFunction("DeleteExpiredPatchRevisions", updateGuidParameter);
        }

        #endregion
    }
    
    #endregion
    
}
