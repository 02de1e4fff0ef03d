/*
 * Stores this installation's key hierarchy in the database as one row that holds an asymmetric key
 * pair, a master key and IV, and a symmetric key and IV. EstablishHierarchy creates a random
 * hierarchy only when no row exists, calls Chain on it, and saves its fields. GetKeyHierarchy
 * loads the first row into a KeyHierarchy and calls Unwind, so the two methods are meant to be
 * used as a pair.
 */
using System;
using System.Linq;
using LANRITOR.Security.Cryptography;
using LANRITOR.Security.Cryptography.DataModel;
using LANRITOR.DataAccess.Sql.Entities;
using KeyHierarchy = LANRITOR.Security.Cryptography.KeyHierarchy;

namespace Midalin.MW.OM.Business.Security.Cryptography
{
    public class OnsiteManagerKeyContainer : IKeyHierarchyContainer
    {
        private const string ENTITY_MODEL_NAME = "CryptographyEntities";

        public KeyHierarchy GetKeyHierarchy()
        {
            // Stays null when no hierarchy row exists, so callers get null before
            // EstablishHierarchy has run.
            KeyHierarchy keyHierarchy = null;
            using (CryptographyEntities context = EntityDbContextManager.GetDbContext<CryptographyEntities>())
            {
                // Only the first row is read, and no order is applied.
                LANRITOR.Security.Cryptography.DataModel.KeyHierarchy keyHierarchyEntity = context.KeyHierarchies.FirstOrDefault();
                if (keyHierarchyEntity != null)
                {
                    keyHierarchy = new KeyHierarchy(true);

                    keyHierarchy.AsymmetricKeyPair.PublicKey = keyHierarchyEntity.AsymmetricPublicKey;
                    keyHierarchy.AsymmetricKeyPair.PublicPrivateKey = keyHierarchyEntity.AsymmetricPrivateKey;
                    keyHierarchy.MasterKey.IV = keyHierarchyEntity.MasterIV;
                    keyHierarchy.MasterKey.Key = keyHierarchyEntity.MasterKey;
                    keyHierarchy.SymmetricKey.IV = keyHierarchyEntity.SymmetricIV;
                    keyHierarchy.SymmetricKey.Key = keyHierarchyEntity.SymmetricKey;

                    // Unwind is called only after all six fields are filled from the row.
                    keyHierarchy.Unwind();
                }
            }

            return keyHierarchy;
        }

        public void EstablishHierarchy(Guid installationID)
        {
            using (CryptographyEntities context = EntityDbContextManager.GetDbContext<CryptographyEntities>())
            {
                // When a row already exists, nothing is written and installationID is ignored, so
                // repeated calls keep the existing keys.
                if (!context.KeyHierarchies.Any())
                {
                    //generate random key hierarchy
                    IKeyHierarchyContainer randomKeyHierarchyContainer = new RandomKeyHierarchyContainer();
                    randomKeyHierarchyContainer.EstablishHierarchy(installationID);
                    KeyHierarchy keyHierarchy = randomKeyHierarchyContainer.GetKeyHierarchy();
                    // Chain is called before the fields are copied, so the stored values are the
                    // ones GetKeyHierarchy later passes to Unwind.
                    keyHierarchy.Chain();

                    //store the key hierarchy
                    LANRITOR.Security.Cryptography.DataModel.KeyHierarchy keyHierarchyEntity = new LANRITOR.Security.Cryptography.DataModel.KeyHierarchy();
                    keyHierarchyEntity.InstallationID = installationID;

                    keyHierarchyEntity.AsymmetricPublicKey = keyHierarchy.AsymmetricKeyPair.PublicKey;
                    keyHierarchyEntity.AsymmetricPrivateKey = keyHierarchy.AsymmetricKeyPair.PublicPrivateKey;
                    keyHierarchyEntity.MasterIV = keyHierarchy.MasterKey.IV;
                    keyHierarchyEntity.MasterKey = keyHierarchy.MasterKey.Key;
                    keyHierarchyEntity.SymmetricIV = keyHierarchy.SymmetricKey.IV;
                    keyHierarchyEntity.SymmetricKey = keyHierarchy.SymmetricKey.Key;

                    // SaveChanges follows at once, so the row is stored before this method
                    // returns.
                    context.AddOrUpdateEntityObject(keyHierarchyEntity);
                    context.SaveChanges();
                }
            }
        }
    }
}
