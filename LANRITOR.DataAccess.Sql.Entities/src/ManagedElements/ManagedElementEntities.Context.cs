/*
 * Provides the ObjectContext that tracks and queries the four managed-element entity sets. It
 * exposes each set as an ObjectSet created on first access, plus an AddTo method that adds a new
 * entity under the same set name. All three constructors bind to the ManagedElementEntities
 * container and turn lazy loading on, so navigation properties on tracked entities load related
 * rows when first read.
 */
namespace LANRITOR.DataAccess.Sql.Entities.ManagedElements
{
    using System.Data.Objects;
    using System.Data.EntityClient;

    public class ManagedElementEntities : ObjectContext
    {
        /// <summary>
        /// Resolves the connection string named ManagedElementEntities from the application
        /// configuration.
        /// </summary>
        public ManagedElementEntities()
            : base("name=ManagedElementEntities", "ManagedElementEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Takes a full entity connection string instead of a configuration name.
        /// </summary>
        public ManagedElementEntities(string connectionString)
            : base(connectionString, "ManagedElementEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Uses a caller-supplied EntityConnection rather than opening one from a string.
        /// </summary>
        public ManagedElementEntities(EntityConnection connection)
            : base(connection, "ManagedElementEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectSet<ManagedElement> ManagedElements
        {
            get
            {
                // Creates the ObjectSet once per context and caches it, so later reads return the
                // same instance; the other three set properties follow the same pattern.
                if ((_ManagedElements == null))
                {
                    _ManagedElements = base.CreateObjectSet<ManagedElement>("ManagedElements");
                }
                return _ManagedElements;
            }
        }
        private ObjectSet<ManagedElement> _ManagedElements;
    
        public ObjectSet<ManagedElementAttributeData> ManagedElementAttributeDatas
        {
            get
            {
                if ((_ManagedElementAttributeDatas == null))
                {
                    _ManagedElementAttributeDatas = base.CreateObjectSet<ManagedElementAttributeData>("ManagedElementAttributeDatas");
                }
                return _ManagedElementAttributeDatas;
            }
        }
        private ObjectSet<ManagedElementAttributeData> _ManagedElementAttributeDatas;
    
        public ObjectSet<ManagedElementAttributeType> ManagedElementAttributeTypes
        {
            get
            {
                if ((_ManagedElementAttributeTypes == null))
                {
                    _ManagedElementAttributeTypes = base.CreateObjectSet<ManagedElementAttributeType>("ManagedElementAttributeTypes");
                }
                return _ManagedElementAttributeTypes;
            }
        }
        private ObjectSet<ManagedElementAttributeType> _ManagedElementAttributeTypes;
    
        public ObjectSet<ManagedElementType> ManagedElementTypes
        {
            get
            {
                if ((_ManagedElementTypes == null))
                {
                    _ManagedElementTypes = base.CreateObjectSet<ManagedElementType>("ManagedElementTypes");
                }
                return _ManagedElementTypes;
            }
        }
        private ObjectSet<ManagedElementType> _ManagedElementTypes;

        /// <summary>
        /// Puts the entity in the Added state, and nothing reaches the database until SaveChanges.
        /// The set name string must match the ObjectSet names above, or AddObject throws.
        /// </summary>
        public void AddToManagedElements(ManagedElement managedElement)
        {
            base.AddObject("ManagedElements", managedElement);
        }

        public void AddToManagedElementAttributeDatas(ManagedElementAttributeData managedElementAttributeData)
        {
            base.AddObject("ManagedElementAttributeDatas", managedElementAttributeData);
        }

        public void AddToManagedElementAttributeTypes(ManagedElementAttributeType managedElementAttributeType)
        {
            base.AddObject("ManagedElementAttributeTypes", managedElementAttributeType);
        }

        public void AddToManagedElementTypes(ManagedElementType managedElementType)
        {
            base.AddObject("ManagedElementTypes", managedElementType);
        }
    }
}
