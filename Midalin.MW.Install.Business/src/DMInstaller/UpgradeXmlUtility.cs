/*
 * Applies SQL Server Compact upgrade scripts listed in an XML manifest: each file element of type
 * sql, in document order, is checked against its conditions, split into statements at lines
 * holding only GO, and run without a transaction, in its own serializable transaction, or together
 * with its transactionPart files in one serializable transaction. If the MWConfig table marks the
 * database dirty and names a script, files before that name are skipped so an interrupted upgrade
 * resumes there. UpgradeXmlUtility supplies the file, XML and MWConfig helpers; UpgradeMWDataSdf
 * drives the run and, for databases older than 12.5.0, then migrates the custom log tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Transactions;
using System.Data;
using System.Data.SqlServerCe;
using System.Text.RegularExpressions;
using LANRITOR.Setup;
using Midalin.MW.Install.Business.DMInstaller.SqlCe;
using System.Windows.Forms;

namespace Midalin.MW.Install.Business.DMInstaller
{
	public class UpgradeXmlUtility
	{
		/// <summary>
		/// A file with no child nodes passes; otherwise every condition child must pass, checking
		/// stops at the first failure, and children that are not condition elements are ignored.
		/// </summary>
		public static bool CheckCondition(XmlNode fileNode, string upgradeDir)
		{
			bool rtn = true;
			if (false == fileNode.HasChildNodes)
			{
				return true;
			}
			else
			{
				XmlNodeList conditionNodes = fileNode.SelectNodes("condition");
				foreach (XmlNode conditionNode in conditionNodes)
				{
					rtn = CheckOneCondtion(conditionNode, upgradeDir);
					if (false == rtn)
					{
						break;
					}
				}
				return rtn;
			}
		}

		/// <summary>
		/// Each child becomes a string-valued parameter from its name and value attributes, the
		/// path attribute names a script run as a scalar query, and the result, converted to bool,
		/// must equal applyIf. Example: applyIf is absent (false) and the script returns 0, so
		/// false == false and the condition passes; a null result also converts to false.
		/// </summary>
		private static bool CheckOneCondtion(XmlNode conditionNode, string upgradeDir)
		{
			bool applyIf = BoolAttrIsTrue(conditionNode, "applyIf");
			List<SqlCeParameter> ceParameters = new List<SqlCeParameter>();
			foreach (XmlNode paramNode in conditionNode.ChildNodes)
			{
				string paramName = paramNode.Attributes["name"].Value;
				string paramValue = paramNode.Attributes["value"].Value;
				ceParameters.Add(new SqlCeParameter(paramName, paramValue));
			}

			string query;
			string filePath = Path.Combine(upgradeDir, conditionNode.Attributes["path"].Value);
			UpgradeXmlUtility.CheckFileExists(filePath, "Condition");
			query = UpgradeXmlUtility.ReadFile(filePath);
			bool phaseConditionTrue = Convert.ToBoolean(CeCommandHelper.ExecuteScalar(new ParameterizedQuery { Query = query, Parameters = ceParameters.ToArray() }));
			return (phaseConditionTrue == applyIf);
		}

		/// <summary>
		/// With runTwice, the list first runs inside a scope that is never completed, so it is
		/// rolled back on dispose, and then runs again for real. Both runs use Required, so inside
		/// an ambient scope they join it.
		/// </summary>
		public static void ExecSQLInTransaction(ParameterizedQueryList qList, bool runTwice, string pathToLog)
		{
			SetupLog.Info("Executing " + pathToLog);//For script with FOR-BROWSE, record which script part ExecSQLInTransaction is executing
			if (runTwice)
			{
				SetupLog.Info("\tNext: run first time " + pathToLog + " to test ROLLBACK");
				using (new TransactionScope())
				{
					ExecSQLInTransaction(qList, false, pathToLog);
				}
				SetupLog.Info("\tNext: run second time " + pathToLog + " to COMPLETE");
			}
			qList.ExecuteInTransaction(TransactionScopeOption.Required, System.Transactions.IsolationLevel.Serializable);
		}

		/// <summary>
		/// No transaction is created; each statement commits on its own unless an ambient
		/// transaction exists.
		/// </summary>
		public static void ExecSQL(ParameterizedQueryList qList, string pathToLog)
		{
			qList.Execute();
		}

		/// <summary>
		/// Example: a script with two statements separated by a GO line gives two queries; pieces
		/// that are empty or only whitespace, such as the one after a final GO, are dropped. The
		/// queries carry no parameters.
		/// </summary>
		public static ParameterizedQueryList SplitStatements(string strScriptPath, string splitPattern)
		{
			string ScriptContent = UpgradeXmlUtility.ReadFile(strScriptPath);
			string[] sqlStrings = UpgradeXmlUtility.SplitTextSql(ScriptContent, splitPattern);
			
			ParameterizedQueryList qList = new ParameterizedQueryList();
			foreach (string sqlStr in sqlStrings)
			{
				if (false == String.IsNullOrEmpty(sqlStr) && sqlStr.Trim().Length > 0)
				{
					qList.Add(new ParameterizedQuery { Query = sqlStr });
				}
			}
			return qList;
		}

		public static string ReadFile(string filePath)
		{
			using (StreamReader sr = new StreamReader(filePath))
			{
				return sr.ReadToEnd();
			}
		}

		public static void CheckFileExists(string filePath, string fileType)
		{
			if (false == File.Exists(filePath))
			{
				throw new FileNotFoundException(String.Format("{0} file {1} not found.", fileType, filePath));
			}
		}

		public static string GetFilePath(XmlNode fileNode, string folder)
		{
			string path = fileNode.Attributes["path"].Value;
			return Path.Combine(folder, path);
		}

		public static string GetFilePath(XmlNode fileNode, string folder, string pathAttrName)
		{
			return Path.Combine(folder, fileNode.Attributes[pathAttrName].Value);
		}

		public static string[] SplitTextSql(string sqlCode, string splitPattern)
		{
			// Null or empty text gives no statements.
			if (String.IsNullOrEmpty(sqlCode))
			{
				return new string[0];
			}
			// Multiline lets ^ and $ match at each line break, so with the GO pattern used by
			// Upgrade, GO must stand alone on its line; IgnoreCase also accepts "go".
			return Regex.Split(sqlCode, splitPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// A missing or empty attribute gives false; otherwise only a case-insensitive "true" gives
		/// true, so "TRUE" is true and "1" is false.
		/// </summary>
		public static bool BoolAttrIsTrue(XmlNode fileNode, string booleanAttrName)
		{
			bool rtn = false;
			XmlNode booleanAttrNode = fileNode.Attributes[booleanAttrName];
			if (null != booleanAttrNode)
			{
				string attrValue = booleanAttrNode.Value;
				if (false == String.IsNullOrEmpty(attrValue))
				{
					rtn = String.Compare(attrValue, Boolean.TrueString, true) == 0;
				}
			}
			return rtn;
		}

		/// <summary>
		/// A missing row gives a null scalar and returns String.Empty.
		/// </summary>
		public static string GetValueFromMWConfigTable(string key)
		{
			string commandText = "SELECT [Value] FROM MWConfig WHERE [Key]=@key";
			object strValue = CeCommandHelper.ExecuteScalar(new ParameterizedQuery { Query = commandText, Parameters = new SqlCeParameter[] { new SqlCeParameter("@key", key) } });
			if (null != strValue)
			{
				return strValue.ToString();
			}
			return String.Empty;
		}

		public static string DirtySqlFileName()
		{
			return GetValueFromMWConfigTable("DBDirtyFile");
		}

		/// <summary>
		/// Unlike BoolAttrIsTrue, this comparison is case-sensitive: only "True" counts.
		/// </summary>
		public static bool IsMWDataDirty()
		{
			string strDBDirty = GetValueFromMWConfigTable("IsDBDirty");

			return strDBDirty == Boolean.TrueString;
		}
	}

	public class UpgradeMWDataSdf
	{
		public static void Upgrade(string connectionString, string sqlRootPath, Version dbVersion)
		{
			try
			{
				SetupLog.Info("===== Starting DMInstaller upgrade...");
				Boolean skipScripts = false;
				string dirtySqlFileName = String.Empty;
				// Set before any query because the helper opens its shared connection from this
				// string on first use.
				CeCommandHelper.SqlCeConnectionString = connectionString;

				if (UpgradeXmlUtility.IsMWDataDirty())
				{
					string dirtySqlFile = UpgradeXmlUtility.DirtySqlFileName();
					dirtySqlFileName = Path.GetFileName(dirtySqlFile);
					// Skipping is armed only when the database is dirty and a file name is
					// recorded.
					skipScripts = !String.IsNullOrEmpty(dirtySqlFileName);
				}

				string splitPattern = "^\\s*GO\\s*$";
				string configFilePath = Path.Combine(sqlRootPath, @"SQL\Upgrade\from_0701\UpgradeFiles_from_0701_CE.xml");
				FileInfo configFileInfo = new FileInfo(configFilePath);
				// Relative paths in the manifest resolve against the manifest's own folder.
				string upgradeDir = configFileInfo.Directory.FullName;
				SetupLog.Info("DMInstaller upgrade is using " + configFilePath);
				XmlNodeList upgradeNodes = UpgradeMWDataSdf.GetUpgradeNodes(configFilePath);
				foreach (XmlNode fileNode in upgradeNodes)
				{
					string filePath = UpgradeXmlUtility.GetFilePath(fileNode, upgradeDir);
					// Only file names are compared, not folders. Once the recorded file is
					// reached, skipping stops, so that file and all later ones run; if no file
					// matches, every file is skipped.
					if ((skipScripts) && (Path.GetFileName(filePath) != dirtySqlFileName))
					{
						SetupLog.Info("Skipping " + filePath + ". Reason: applied in previous failed upgrade.");
						continue;
					}
					skipScripts = false;
					bool conditionIsTrue = UpgradeXmlUtility.CheckCondition(fileNode, upgradeDir);
					if (false == conditionIsTrue)
					{
						SetupLog.Info("Skipping " + filePath + ". Reason: Condition==false");
						continue;
					}
					ParameterizedQueryList qList = UpgradeXmlUtility.SplitStatements(filePath, splitPattern);
					// A container's own statements run first, followed by each transactionPart
					// script in order, all in one serializable scope; the inner Required scope
					// uses the same isolation level and so joins it, and nothing commits unless
					// every part succeeds.
					if (UpgradeXmlUtility.BoolAttrIsTrue(fileNode, "isContainer"))
					{
						TransactionOptions trOptions = UpgradeMWDataSdf.UpgradeTranOptions();
						using (TransactionScope tsLog = new TransactionScope(TransactionScopeOption.Required, trOptions))
						{
							XmlNodeList transactioNodes = fileNode.SelectNodes("transactionPart");
							foreach (XmlNode part in transactioNodes)
							{
								string partPath = UpgradeXmlUtility.GetFilePath(part, upgradeDir, "path");
								UpgradeXmlUtility.CheckFileExists(partPath, "SQL Script");
								ParameterizedQueryList partQList = UpgradeXmlUtility.SplitStatements(partPath, splitPattern);
								qList.AddRange(partQList);
							}
							UpgradeXmlUtility.ExecSQLInTransaction(qList, false, filePath);
							tsLog.Complete();
						}
					}
					else
					{
						if (UpgradeXmlUtility.BoolAttrIsTrue(fileNode, "noTransaction"))
						{
							UpgradeXmlUtility.ExecSQL(qList, filePath);
						}
						else
						{
							UpgradeXmlUtility.ExecSQLInTransaction(qList, false, filePath);
						}
					}
				}
				// Example: 12.4.9 runs the migration, while 12.5.0 and later do not.
				if (dbVersion < new Version("12.5.0"))
				{
					UpgradeMWDataSdf.UpgradeCustomeLogTables(connectionString);
				}
			}
			catch (Exception ex)
			{
				// Logs the failure, then rethrows so callers see it; the finally block logs the
				// end on both paths.
				SetupLog.Fatal(string.Format("DMInstaller database upgrade exception {0}", ex));
				throw ex;
			}
			finally
			{
				SetupLog.Info("===== Finisahed DMInstaller upgrade.");
			}
		}

        /// <summary>
        /// Copies each CustomLog DeviceID into the CustomLogMonitor rows with the same CustomLogID
        /// while the result set is open on the shared connection, then makes DeviceIDRef NOT NULL
        /// and adds the primary and foreign keys over CustomLogID and DeviceIDRef. The NOT NULL
        /// change can throw to the caller; failures adding either key are only logged as warnings.
        /// </summary>
        public static void UpgradeCustomeLogTables(string connectionString)
		{
			SetupLog.Info("===== Starting DMInstaller UpgradeCustomeLogTables...");
			CeCommandHelper.SqlCeConnectionString = connectionString;
			string query = "select CustomLogID, DeviceID from CustomLog";
			SqlCeResultSet rs = CeCommandHelper.ExecuteResultSet(query);
			if (rs != null)
			{
				try
				{
					while (rs.Read())
					{
						int iCustomLogID = Convert.ToInt32(rs.GetValue(0));
						int iDeviceIDRef = Convert.ToInt32(rs.GetValue(1));
						query = string.Format("UPDATE [CustomLogMonitor] SET [DeviceIDRef] = {0} WHERE [CustomLogID] = {1}", iDeviceIDRef, iCustomLogID);
						CeCommandHelper.ExecuteNonQuery(query);
					}
				}
				finally
				{
					// Closed in finally so the read ends even if an update throws.
					rs.Close();
				}
			}

			// Runs after the copy, so matched rows already have DeviceIDRef values when nulls are
			// disallowed.
			query = "ALTER TABLE [CustomLogMonitor] ALTER COLUMN [DeviceIDRef] int NOT NULL"; 
			CeCommandHelper.ExecuteNonQuery(query);

			try
			{
				query = "ALTER TABLE [CustomLogMonitor] ADD CONSTRAINT [PK_CustomLogMonitor] PRIMARY KEY ([CustomLogID],[DeviceIDRef])";
				CeCommandHelper.ExecuteNonQuery(query);
			}
			catch(Exception ex)
			{
				SetupLog.Warn(string.Format("DMInstaller UpgradeCustomeLogTables PK_CustomLogMonitor Error: {0}", ex));
			}

			try
			{
				query = "ALTER TABLE [CustomLogMonitorSearch] ADD CONSTRAINT [FK_CustomLogMonitorSearch_CustomLogMonitor] FOREIGN KEY ([CustomLogID], [DeviceIDRef]) REFERENCES [CustomLogMonitor] ([CustomLogID], [DeviceIDRef]) ON DELETE CASCADE ON UPDATE CASCADE";
				CeCommandHelper.ExecuteNonQuery(query);
			}
			catch(Exception ex)
			{
				SetupLog.Warn(string.Format("DMInstaller UpgradeCustomeLogTables FK_CustomLogMonitorSearch_CustomLogMonitor Error: {0}", ex));
			}

			SetupLog.Info("===== Finished DMInstaller UpgradeCustomeLogTables.");
		}

		/// <summary>
		/// Serializable isolation with the default timeout, used for container scopes.
		/// </summary>
		private static TransactionOptions UpgradeTranOptions()
		{
			return new TransactionOptions()
			{
				IsolationLevel = System.Transactions.IsolationLevel.Serializable
			};
		}

		/// <summary>
		/// Selects every file element with type sql at any depth, in document order, which sets the
		/// run order.
		/// </summary>
		private static XmlNodeList GetUpgradeNodes(string configFilePath)
		{
			XmlDocument upgradeDoc = new XmlDocument();
			upgradeDoc.Load(configFilePath);
			return upgradeDoc.SelectNodes("//file[@type='sql']");
		}
	}

}
