/*
 * Looks up the bulletin and severity of requested patches in a per-OS SQLite database. The JSON
 * config file path comes from the registry, or from a fixed default when the registry gives none.
 * The OS type picks the key in that file that names the database. GetBulletinIdAndPatchUIDMetaData
 * reads every downloadable PatchDetail row, keeps the rows whose Guid was requested and groups
 * them by bulletin ID.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Midalin.MW.Business.ASM;
using LANRITOR.Common;
using IXTADOR.Common.SQLiteDB.DAL;
using System.Data.SQLite;

namespace Midalin.MW.Business.ASM
{
	//Patch metadata is read from the Sqlite DB.
	public class ASMPatchMetaDataProvider : IASMPatchMetaDataProvider
	{
		/// <summary>
		/// Used when the registry value read below is missing or empty.
		/// </summary>
		private static readonly string SQLITE_CONFIG_FILE_DEFAULT = @"C:\ProgramData\Obsavio MSP\Managed Workplace\NanoserviceHost\configFiles\IvantiSQLiteDbConnectionString.json";
		private static readonly string SQLITE_CONFIG_FILE_LOCATION_REG_KEY = @"SOFTWARE\Obsavio MSP\Managed Workplace\MW.ASM.NanoserviceHost\MW.ASM.IVNT.Metadata.UpdateOrchestrator";
		private static readonly string SQLITE_CONFIG_FILE_LOCATION_REG_NAME = "configLocation";
		private static readonly string SQLITE_CONFIG_KEY_WINDOWS = "WindowsPatchDataDbFileLocation";
		private static readonly string SQLITE_CONFIG_KEY_MAC = "MacPatchDataDbFileLocation";

		/// <summary>
		/// Returns a config key, not a path; the key is looked up in the
		/// JSON config file to find the database file.
		/// </summary>
		public string GetSqliteDBFileConfigKeyByOSType(OSType osType)
		{
			// Only Windows and Mac map to a key; CentOs, RedHat and Suse fall to the default
			// branch and throw.
			switch (osType)
			{
				case OSType.Windows:
					return SQLITE_CONFIG_KEY_WINDOWS;
				case OSType.Mac:
					return SQLITE_CONFIG_KEY_MAC;
				default:
					throw new Exception($"Sqlite DB file path not found for OS type: {osType}.");
			}
		}

		/// <summary>
		/// Gets mapped list of bulletinId and patchUID meta reflected in MW data base, for given patchUIDs
		/// </summary>
		/// <param name="patchUIDs">Guids for patches</param>
		/// <returns>Gets mapped list of Notification and patchUID meta ownd by each PatchUID</returns>
		public Dictionary<String, List<ASMPatchMetaDataItem>> GetBulletinIdAndPatchUIDMetaData(List<System.Guid> patchUIDs, OSType osType)
		{
			Dictionary<string, List<ASMPatchMetaDataItem>> result = new Dictionary<string, List<ASMPatchMetaDataItem>>();
			// An empty list returns an empty dictionary without opening the database, while a null
			// list throws from Any.
			if (!patchUIDs.Any())
				return result;

			List<ASMPatchMetaDataItem> totalResult = new List<ASMPatchMetaDataItem>();

			try
			{
				using (SQLiteConnection _conn = CreateDBConnection(osType))
				{
					_conn.Open();
					using (var cmd = _conn.CreateCommand())
					{
						cmd.CommandText = CreateSqlQuery(osType);
						cmd.CommandType = System.Data.CommandType.Text;
						using (SQLiteDataReader miReader = cmd.ExecuteReader())
						{
							while (miReader.Read())
							{
								// Filtering happens in memory: every downloadable row is read and
								// its Guid text is parsed. A value that is not a Guid throws and
								// surfaces as the wrapped exception below.
								var patchUID = System.Guid.Parse(miReader.GetString(0));
								if (patchUIDs.Contains(patchUID))
								{
									PatchSeverityType severityType = PatchSeverityType.None;
									// A null severity leaves None, and text that does not parse
									// also yields None, since TryParse sets its out value to the
									// default on failure.
									var val = miReader.GetValue(2);
									if (val != null && val != DBNull.Value)
										Enum.TryParse(val.ToString(), out severityType);

									totalResult.Add(new ASMPatchMetaDataItem()
									{
										PatchUID = patchUID,
										BulletinId = miReader.GetString(1),
										Severity = severityType
									});
								}
							}
						}
					}
					_conn.Close();
				}
				// Example: rows (g1, B1), (g2, B1) and (g3, B2) give {B1: [g1, g2], B2: [g3]}; a
				// requested ID with no row is simply absent.
				result = totalResult
						.GroupBy(n => n.BulletinId)
						.ToDictionary(grp => grp.Key, grp => grp.ToList());
			}
			catch (Exception ex)
			{
				// Callers receive a plain Exception that carries only the original message text.
				throw new Exception($"Failed to query ASM Patch Meta Data. Error: {ex.Message}.");
			}
			return result;
		}

		private SQLiteConnection CreateDBConnection(OSType osType)
		{
			return ASMMetadataDbConnectionProvider.GetConnection(true, ReadSqliteConfigFilePath(), GetSqliteDBFileConfigKeyByOSType(osType));
		}
		
		/// <summary>
		/// Any OS type other than Windows reads the Notification column as the bulletin ID. Only
		/// Mac gets here, because CreateDBConnection runs first and throws for the rest.
		/// </summary>
		private string CreateSqlQuery(OSType oSType)
		{
			//For Mac, Notification will hold Bulletin ID
			if (oSType == OSType.Windows)
				return @"select Guid, BulletinId, Severity from PatchDetail where IsDownloadable = 1";
			return @"select Guid, Notification, Severity from PatchDetail where IsDownloadable = 1";
		}

		private string ReadSqliteConfigFilePath()
		{
			string configFilePath = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(SQLITE_CONFIG_FILE_LOCATION_REG_KEY), SQLITE_CONFIG_FILE_LOCATION_REG_NAME);
			if (string.IsNullOrEmpty(configFilePath))
			{
				configFilePath = SQLITE_CONFIG_FILE_DEFAULT;
			}
			return configFilePath;
		}
	}
}
