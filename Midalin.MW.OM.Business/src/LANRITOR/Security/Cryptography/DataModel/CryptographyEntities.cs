using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;

namespace LANRITOR.Security.Cryptography.DataModel
{
    /// <summary>
    /// The key hierarchy of this installation, stored in MWData's KeyHierarchy table.
    /// </summary>
    public class CryptographyEntities : DbContext
    {
        static CryptographyEntities()
        {
            Database.SetInitializer<CryptographyEntities>(null);
        }

        public CryptographyEntities(DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection)
        {
        }

        public virtual DbSet<KeyHierarchy> KeyHierarchies { get; set; }
    }

    [Table("KeyHierarchy")]
    public class KeyHierarchy
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid InstallationID { get; set; }
        public byte[] AsymmetricPublicKey { get; set; }
        public byte[] AsymmetricPrivateKey { get; set; }
        public byte[] MasterIV { get; set; }
        public byte[] MasterKey { get; set; }
        public byte[] SymmetricIV { get; set; }
        public byte[] SymmetricKey { get; set; }
    }
}
