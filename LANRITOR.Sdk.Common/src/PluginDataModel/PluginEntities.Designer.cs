namespace LANRITOR.Sdk.Common.PluginDataModel
{
    public class PluginEntities : global::System.Data.Objects.ObjectContext
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new PluginEntities object using the connection string found in the 'PluginEntities' section of the application configuration file.
        /// </summary>
        public PluginEntities() : 
                base("name=PluginEntities", "PluginEntities")
        {
        }
        
        /// <summary>
        /// Initialize a new PluginEntities object.
        /// </summary>
        public PluginEntities(string connectionString) : 
                base(connectionString, "PluginEntities")
        {
        }
        
        /// <summary>
        /// Initialize a new PluginEntities object.
        /// </summary>
        public PluginEntities(global::System.Data.EntityClient.EntityConnection connection) : 
                base(connection, "PluginEntities")
        {
        }
        #endregion
        #region ObjectSet Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.File> Files
        {
            get
            {
                if ((this._Files == null))
                {
                    this._Files = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.File>("Files");
                }
                return this._Files;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.File> _Files;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> Plugins
        {
            get
            {
                if ((this._Plugins == null))
                {
                    this._Plugins = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("Plugins");
                }
                return this._Plugins;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> _Plugins;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact> PluginArtifacts
        {
            get
            {
                if ((this._PluginArtifacts == null))
                {
                    this._PluginArtifacts = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact>("PluginArtifacts");
                }
                return this._PluginArtifacts;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact> _PluginArtifacts;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginVersion> PluginVersions
        {
            get
            {
                if ((this._PluginVersions == null))
                {
                    this._PluginVersions = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginVersions");
                }
                return this._PluginVersions;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginVersion> _PluginVersions;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping> PluginNamesMappings
        {
            get
            {
                if ((this._PluginNamesMappings == null))
                {
                    this._PluginNamesMappings = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping>("PluginNamesMappings");
                }
                return this._PluginNamesMappings;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping> _PluginNamesMappings;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.ServiceModule> ServiceModules
        {
            get
            {
                if ((this._ServiceModules == null))
                {
                    this._ServiceModules = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.ServiceModule>("ServiceModules");
                }
                return this._ServiceModules;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.ServiceModule> _ServiceModules;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential> PluginUserCredentials
        {
            get
            {
                if ((this._PluginUserCredentials == null))
                {
                    this._PluginUserCredentials = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential>("PluginUserCredentials");
                }
                return this._PluginUserCredentials;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential> _PluginUserCredentials;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration> PluginConfigurations
        {
            get
            {
                if ((this._PluginConfigurations == null))
                {
                    this._PluginConfigurations = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration>("PluginConfigurations");
                }
                return this._PluginConfigurations;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration> _PluginConfigurations;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginCommand> PluginCommands
        {
            get
            {
                if ((this._PluginCommands == null))
                {
                    this._PluginCommands = base.CreateObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginCommand>("PluginCommands");
                }
                return this._PluginCommands;
            }
        }
        private global::System.Data.Objects.ObjectSet<global::LANRITOR.Sdk.Common.PluginDataModel.PluginCommand> _PluginCommands;
        #endregion
        #region AddTo Methods
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Files EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToFiles(global::LANRITOR.Sdk.Common.PluginDataModel.File file)
        {
            base.AddObject("Files", file);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Plugins EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPlugins(global::LANRITOR.Sdk.Common.PluginDataModel.Plugin plugin)
        {
            base.AddObject("Plugins", plugin);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginArtifacts EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginArtifacts(global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact pluginArtifact)
        {
            base.AddObject("PluginArtifacts", pluginArtifact);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginVersions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginVersions(global::LANRITOR.Sdk.Common.PluginDataModel.PluginVersion pluginVersion)
        {
            base.AddObject("PluginVersions", pluginVersion);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginNamesMappings EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginNamesMappings(global::LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping pluginNamesMapping)
        {
            base.AddObject("PluginNamesMappings", pluginNamesMapping);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the ServiceModules EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToServiceModules(global::LANRITOR.Sdk.Common.PluginDataModel.ServiceModule serviceModule)
        {
            base.AddObject("ServiceModules", serviceModule);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginUserCredentials EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginUserCredentials(global::LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential pluginUserCredential)
        {
            base.AddObject("PluginUserCredentials", pluginUserCredential);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginConfigurations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginConfigurations(global::LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration pluginConfiguration)
        {
            base.AddObject("PluginConfigurations", pluginConfiguration);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the PluginCommands EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPluginCommands(global::LANRITOR.Sdk.Common.PluginDataModel.PluginCommand pluginCommand)
        {
            base.AddObject("PluginCommands", pluginCommand);
        }
        #endregion
    }
}
