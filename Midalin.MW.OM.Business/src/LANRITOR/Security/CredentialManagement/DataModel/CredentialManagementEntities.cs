using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;

namespace LANRITOR.Security.CredentialManagement.DataModel
{
    /// <summary>
    /// The site's credential sets, stored in MWData's CredentialSet, CredentialAttribute and
    /// CredentialSetObjectLink tables; the sets arrive from the server as these entities, serialized.
    /// </summary>
    public class CredentialManagementEntities : DbContext
    {
        static CredentialManagementEntities()
        {
            Database.SetInitializer<CredentialManagementEntities>(null);
        }

        public CredentialManagementEntities(DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection)
        {
        }

        public virtual DbSet<CredentialSet> CredentialSets { get; set; }
        public virtual DbSet<CredentialAttribute> CredentialAttributes { get; set; }
        public virtual DbSet<CredentialSetObjectLink> CredentialSetObjectLinks { get; set; }
        public virtual DbSet<AuthenticationType> AuthenticationTypes { get; set; }
        public virtual DbSet<SecurableType> SecurableTypes { get; set; }

        public MetadataWorkspace MetadataWorkspace
        {
            get { return ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace; }
        }

        public DbConnection Connection
        {
            get { return ((IObjectContextAdapter)this).ObjectContext.Connection; }
        }

        public void AddToCredentialSets(CredentialSet credentialSet)
        {
            CredentialSets.Add(credentialSet);
        }

        /// <summary>
        /// Deletes the entity; a credential set goes with its attributes and object links.
        /// </summary>
        public void DeleteObject(object entity)
        {
            CredentialSet credentialSet = entity as CredentialSet;
            if (credentialSet != null)
            {
                Entry(credentialSet).Collection(s => s.CredentialAttributes).Load();
                Entry(credentialSet).Collection(s => s.CredentialSetObjectLinks).Load();
            }
            Set(entity.GetType()).Remove(entity);
        }
    }

    [Serializable]
    [Table("CredentialSet")]
    public class CredentialSet
    {
        public CredentialSet()
        {
            CredentialAttributes = new List<CredentialAttribute>();
            CredentialSetObjectLinks = new List<CredentialSetObjectLink>();
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid CredentialSetGuid { get; set; }
        public int AuthenticationTypeID { get; set; }
        public DateTime? LastModified { get; set; }
        public string ModifiedBy { get; set; }
        public string Note { get; set; }

        [ForeignKey("AuthenticationTypeID")]
        public AuthenticationType AuthenticationType { get; set; }
        public ICollection<CredentialAttribute> CredentialAttributes { get; set; }
        public ICollection<CredentialSetObjectLink> CredentialSetObjectLinks { get; set; }
    }

    /// <summary>
    /// One property of a set's credential: text, number or bytes; sensitive values are bytes,
    /// encrypted when IsEncrypted is set.
    /// </summary>
    [Serializable]
    [Table("CredentialAttribute")]
    public class CredentialAttribute
    {
        [Key, Column(Order = 0)]
        public Guid CredentialSetGuid { get; set; }
        [Key, Column(Order = 1)]
        public string Name { get; set; }
        public byte[] BinaryValue { get; set; }
        public string TextValue { get; set; }
        public double? NumericValue { get; set; }
        public bool IsEncrypted { get; set; }
    }

    [Serializable]
    [Table("CredentialSetObjectLink")]
    public class CredentialSetObjectLink
    {
        [Key, Column(Order = 0)]
        public Guid CredentialSetGuid { get; set; }
        [Key, Column(Order = 1)]
        public Guid ObjectGuid { get; set; }
        public int SecurableTypeID { get; set; }

        [ForeignKey("SecurableTypeID")]
        public SecurableType SecurableType { get; set; }
    }

    [Serializable]
    [Table("AuthenticationType")]
    public class AuthenticationType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AuthenticationTypeID { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    [Table("SecurableType")]
    public class SecurableType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int SecurableTypeID { get; set; }
        public string Name { get; set; }
    }
}
