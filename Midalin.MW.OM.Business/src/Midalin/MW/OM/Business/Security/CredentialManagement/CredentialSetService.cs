/*
 * Handles the UpdateCredentialSets command. The command's dataset carries a session key encrypted
 * with this installation's asymmetric key, plus credential sets encrypted with that session key.
 * Each set is decrypted and deserialized, and its sensitive attributes are re-encrypted with the
 * local CryptoService. SaveCredentialSets then replaces all stored sets in one transaction and
 * rebuilds the Community table from the SNMP community strings. Last, the cached provider is
 * rebuilt so that lookups see the new data.
 */
using LANRITOR.Security.Cryptography;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.CredentialManagement.DataModel;
using LANRITOR.DataAccess.Sql.Entities;
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.Business.Security.Cryptography;
using LANRITOR.Common.CompressionLibrary;
using Midalin.MW.OM.Business.Common;
using LANRITOR.Business.Administration.Common;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;
using CredentialSet = LANRITOR.Security.CredentialManagement.DataModel.CredentialSet;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
	public class CredentialSetService : ICommandProcessor
	{
		private const string ENTITY_MODEL_NAME = "CredentialManagementEntities";

		protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Built over the same key container as the credential providers, so attributes encrypted
		/// here can be decrypted by them.
		/// </summary>
		private CryptoService cryptoService;

		public CredentialSetService()
		{
			cryptoService = new CryptoService(new OnsiteManagerKeyContainer());
		}

        #region ICommandProcessor

        public bool IsInterestedIn(string commandName)
        {
            return (commandName == "UpdateCredentialSets");
        }

        public void ProcessCommand(string commandName, DataSet ds)
        {
            if (commandName == "UpdateCredentialSets")
            {
                // Both tables must be present; if either is missing, the method logs and returns,
                // and the stored sets stay as they were.
                if (!ds.Tables.Contains("CredentialSets") || !ds.Tables.Contains("SessionKey"))
                {
                    logger.Error("The UpdateCredentialSets dataset is empty. This means there was an error creating it at the SC. Please check its log file for details.");
					return;
                }

				//get session key
				SymmetricKey sessionKey = (SymmetricKey)CompressionHelper.Deserialize((Byte[])ds.Tables["SessionKey"].Rows[0]["EncryptedBytes"]);
				// Only the first SessionKey row is read, and its IV and key are each decrypted
				// with the local asymmetric key before they are used.
				sessionKey.IV = cryptoService.AsymmetricDecrypt(sessionKey.IV);
                sessionKey.Key = cryptoService.AsymmetricDecrypt(sessionKey.Key);

				List<CredentialSet> credentialSetDtos = new List<CredentialSet>();
				foreach (DataRow dr in ds.Tables["CredentialSets"].Rows)
				{
					//decrypt credential sets from payload
					Byte[] encryptedBytes = (Byte[])dr["EncryptedBytes"];
					// A row that fails to decrypt or deserialize throws here, before anything is
					// saved, so a bad payload leaves the stored sets unchanged.
					CredentialSet credentialSetDto = (CredentialSet)CompressionHelper.Deserialize(new SymmetricCryptoProvider().Decrypt(sessionKey.Key, sessionKey.IV, encryptedBytes));

					//re-encrypt sensitive attributes
					credentialSetDto.CredentialAttributes.ToList().Encrypt(cryptoService);
					// ToList copies references to the same attribute objects, so Encrypt changes
					// the attributes held by the DTO that is then saved.
					credentialSetDtos.Add(credentialSetDto);
				}

				// Saving comes before the cache rebuild so that the rebuild reads the new rows.
				SaveCredentialSets(credentialSetDtos);

				//force cache rebuild
				((CachedCredentialProvider)CredentialProvider.Instance).RebuildCache();
            }
        }

        #endregion ICommandProcessor

        /// <summary>
        /// Deletes every stored credential set, inserts copies of the given ones, and commits both
        /// steps in one transaction. While doing so it collects the SNMP community strings for the
        /// Community table.
        /// </summary>
        private void SaveCredentialSets(List<CredentialSet> credentialSetDtos)
		{
			// Counter for CommunityID across all SNMP sets, so IDs run 1, 2, 3 and so on over the
			// whole update.
			int communityID = 0;
			DataTable communityNames = new DataTable();
			communityNames.Columns.Add("CommunityID", typeof(int));
			communityNames.Columns.Add("Name", typeof(string));
			communityNames.Columns.Add("Description", typeof(string));

			using (CredentialManagementEntities context = EntityDbContextManager.GetDbContext<CredentialManagementEntities>())
			{
				context.MetadataWorkspace.LoadFromAssembly(typeof(CredentialSet).Assembly);
				context.Connection.Open();
				// The transaction is begun on the context's own connection, so both SaveChanges
				// calls below commit together or not at all.
				IDbTransaction transaction = context.Connection.BeginTransaction();

                foreach (CredentialSet credentialSetDto in context.CredentialSets)
                {
                    context.DeleteObject(credentialSetDto);
                }
                // The deletions are flushed before any new set is added to the context.
                context.SaveChanges();

				foreach (CredentialSet credentialSetDto in credentialSetDtos)
				{
					//populate new copies of all dto objects to that they are attached to the target context
					CredentialSet credentialSet = new CredentialSet();
					// The new entities copy their values from the DTOs, and lookup rows are
					// re-read from this context by ID; Single throws if an ID does not exist.
					credentialSet.CredentialSetGuid = credentialSetDto.CredentialSetGuid;
					credentialSet.AuthenticationType = context.AuthenticationTypes.Single(at => at.AuthenticationTypeID == credentialSetDto.AuthenticationType.AuthenticationTypeID);
					credentialSet.LastModified = credentialSetDto.LastModified;
					credentialSet.ModifiedBy = credentialSetDto.ModifiedBy;
					credentialSet.Note = credentialSetDto.Note;

					foreach (CredentialAttribute credentialAttributeDto in credentialSetDto.CredentialAttributes)
					{
						CredentialAttribute credentialAttribute = new CredentialAttribute();
						credentialAttribute.CredentialSetGuid = credentialAttributeDto.CredentialSetGuid;
						credentialAttribute.Name = credentialAttributeDto.Name;
						credentialAttribute.BinaryValue = credentialAttributeDto.BinaryValue;
						credentialAttribute.TextValue = credentialAttributeDto.TextValue;
						credentialAttribute.NumericValue = credentialAttributeDto.NumericValue;
						credentialAttribute.IsEncrypted = credentialAttributeDto.IsEncrypted;
						credentialSet.CredentialAttributes.Add(credentialAttribute);
					}

					foreach (CredentialSetObjectLink credentialSetObjectLink in credentialSetDto.CredentialSetObjectLinks)
					{
						CredentialSetObjectLink link = new CredentialSetObjectLink();
						link.CredentialSetGuid = credentialSetObjectLink.CredentialSetGuid;
						link.ObjectGuid = credentialSetObjectLink.ObjectGuid;
						link.SecurableType = context.SecurableTypes.Single(st => st.SecurableTypeID == credentialSetObjectLink.SecurableType.SecurableTypeID);
						credentialSet.CredentialSetObjectLinks.Add(link);
					}

					context.AddToCredentialSets(credentialSet);

					if (credentialSetDto.AuthenticationType.AuthenticationTypeID == (int)AuthenticationType.Snmp)
					{
						CredentialAttribute snmpCAt = credentialSetDto.CredentialAttributes.FirstOrDefault(ca => ca.Name == "CommunityString");

						if (snmpCAt != null)
						{
                            // A value such as "public, private" yields two rows, (1, "public") and
                            // (2, "private"), once trimmed.
                            foreach (string aCommunityString in snmpCAt.TextValue.Split(','))
                            {
                                communityNames.Rows.Add(++communityID, aCommunityString.Trim(), null);
                            }
						}
					}
				}

				context.SaveChanges();
				transaction.Commit();
			}

            // Runs after the entity transaction has committed, so a failure here leaves the new
            // credential sets saved. With no SNMP sets, an empty table is passed.
            SqlHelperGeneric.ExecuteQueryListInTransaction(SqlHelperGeneric.QList_ReplaceTable("Community", communityNames, true));
        }
	}
}
