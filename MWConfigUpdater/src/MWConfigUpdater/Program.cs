/*
 * Merges a previous install's config file into the newly installed copy during an upgrade, then
 * applies forced setting changes. Main takes the old path, the new path and an optional old
 * version, and picks a handler by the ending of the old path. Each handler calls the generic
 * merges (MergeSection, MergeSectionForSCWorker), which copy values from the old file into
 * matching keys of the new file, and then rewrites specific settings. Every step loads the new
 * file from disk, edits it and saves it, so each later step sees the earlier steps' results and
 * the call order decides which value wins. Progress and failures go to SetupLog.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using LANRITOR.Setup;

namespace MWConfigUpdater
{
    class Program
    {
       /// <summary>
       /// Always returns 1, whether the merge succeeded, failed or matched no handler, so the exit
       /// code carries no status and only the setup log shows the outcome.
       /// </summary>
       public static int Main(string[] args)
        {

            string oldFile;
            string newFile;
            string oldVersion = string.Empty;

            SetupLog.Info("---LANRITOR MWConfigUpdater Utility --- ");
            try
            {
                // Two arguments are required. A third is read as the old version, but only when
                // exactly three are given, so with four or more arguments the old version stays
                // empty.
                if ( args != null && args.Length >= 2 ) //Sending 3rd param optional
                {
                    oldFile = args[0];
                    newFile = args[1];

                    if ( args.Length == 3 )  //3rd param old version, applies only to mwexpertsystem.exe.config
                    {
                        oldVersion = args[2];
                    }

                    // The old path is lowercased and matched by its ending, and the first branch
                    // that matches wins. A path that matches no branch is left untouched and
                    // nothing is logged. For example, "C:\App\SC\Web.config" becomes
                    // "c:\app\sc\web.config" and takes the SC web branch.
                    if (oldFile.ToLower().EndsWith("mwexpertsystem.exe.config"))
                    {
                        HandleMWExpertSystemConfig(oldFile, newFile, oldVersion);
                        // Runs after the merge, so MaxWmiObjectsReturned in the Primary section
                        // ends up as 10000 whatever the old file held. Exceptions from this call
                        // are not caught inside it and reach the catch below.
                        UpdatePrimaryValueFromConfigExpert(newFile, "MaxWmiObjectsReturned", "10000" );
                    }
                    else if (oldFile.ToLower().EndsWith("omnetworkservice.exe.config"))
                    {
                        HandleOMNetworkServiceConfig(oldFile, newFile);
                    }
                    else if (oldFile.ToLower().EndsWith("sc\\web.config"))
                    {
                        HandleSCWebConfig(oldFile, newFile);
                        // Runs after HandleSCWebConfig has merged appSettings, so RegistrationURL
                        // is blanked even if the old file had a value.
                        UpdateSCRegisterConfig(newFile);
                    }
                    else if (oldFile.ToLower().EndsWith("varadmin\\web.config"))
                    {
                        HandleVarAdminWebConfig(oldFile, newFile);
                    }
                    else if (oldFile.ToLower().EndsWith("scmessaging\\web.config"))
                    {
                        HandleSCMessagingWebConfig(oldFile, newFile);
                    }
                    else if ( oldFile.ToLower().EndsWith("scmonitor.exe.config"))
                    {
                        HandleSCMonitorConfig(oldFile, newFile);
                    }
                    else if (oldFile.ToLower().EndsWith("scworker.exe.config"))
                    {
                        HandleSCWorkerConfig(oldFile, newFile);
                    }
                }
                else
                {
                    SetupLog.Fatal("Invalid Command line parameters.");
                }
            }
            catch (Exception ex)
            {
                // Handlers catch their own exceptions, so this mainly catches failures from
                // UpdatePrimaryValueFromConfigExpert, HandleSCWorkerConfig and bad arguments.
                SetupLog.Fatal("MWConfigUpdater utility exception: " + ex.ToString());
            }

            return 1;

        }

        //
        // This function merges key value pairs matched using strXPath and strKeyName in context of node/section strSectionPath.
        // 
        static void MergeSection(string strOldFilePath, string strNewFilePath, string strKeyName, string strSectionPath)
        {
            // Both documents are loaded fresh on each call. The new file is written only once, at
            // the end, so an exception part way through leaves it exactly as it was before this
            // call.
            XmlDocument doc = new XmlDocument();
            doc.Load(strOldFilePath);

            XmlDocument newdoc = new XmlDocument();
            newdoc.Load(strNewFilePath);

            // Selects every node in the new file's section that carries the key attribute. Keys
            // found only in the old file are never added, and keys found only in the new file keep
            // their new defaults.
            string strXPath = strSectionPath + "[@" + strKeyName + "]";

            foreach (XmlNode node in newdoc.SelectNodes(strXPath))
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name.Equals(strKeyName))
                    {
                        // The key value is inserted between single quotes. A value that contains a
                        // single quote gives an invalid expression, and the exception goes to the
                        // caller.
                        string strXPathCurrentSection = strSectionPath + "[@{0} ='{1}']";
                        strXPathCurrentSection = string.Format(strXPathCurrentSection, strKeyName, attr.Value);

                        // SelectSingleNode returns the first match. If a key appears twice, only
                        // the first node in each file is involved, and the loop visits that pair
                        // again for the duplicate.
                        XmlNode keyNodeInOldFile = doc.SelectSingleNode(strXPathCurrentSection);
                        XmlNode keyNodeInNewFile = newdoc.SelectSingleNode(strXPathCurrentSection);

                        if (keyNodeInOldFile != null && keyNodeInNewFile != null)
                        {
                            // do not merge empty value.
                            if ( keyNodeInOldFile.Attributes["value"].Value.Trim().Length > 0 )
                            {
                                // Two cases keep the new file's value: appSettings keys whose
                                // names start with the prefix checked here, and the single named
                                // key in the MW/ASM section. For example, an old value of "5000"
                                // over a new value of "1000" gives "5000" for any other key.
                                if (!
                                    (
                                     (strSectionPath.Equals("//configuration/appSettings/add", StringComparison.OrdinalIgnoreCase) == true && (keyNodeInNewFile.Attributes["key"].Value.StartsWith("Telerik.")) == true) 
                                        || 
                                     (strSectionPath.Equals("//configuration/MW/ASM/add", StringComparison.OrdinalIgnoreCase) == true && (keyNodeInNewFile.Attributes["key"].Value.Equals("PatchToolsIvantiManifestUrl", StringComparison.OrdinalIgnoreCase) == true)) 
                                    )
                                   )
                                {
                                    keyNodeInNewFile.Attributes["value"].Value = keyNodeInOldFile.Attributes["value"].Value;
                                    SetupLog.Info("Merged - " + strXPathCurrentSection);
                                }
                            }
                            else 
                            {
                                SetupLog.Info("Didn't Merge empty value - " + strXPathCurrentSection);
                            }
                        }
                    }
                }
            }

            newdoc.Save(strNewFilePath);
        }

        /// <summary>
        /// Copies one attribute value from the first node matching strXPath in the old file to the
        /// first match in the new file. It writes only when the old node has the attribute and the
        /// new node exists. If the new node lacks the attribute, the exception is caught and logged
        /// here.
        /// </summary>
        static void MergeAttribute(string strOldFilePath, string strNewFilePath, string strAttribute, string strXPath)
        {
            try
            {
                string strAttrValue = "";

                XmlDocument doc = new XmlDocument();
                doc.Load(strOldFilePath);

                
                XmlNode nodeInOldFile = doc.SelectSingleNode(strXPath);

                if ( nodeInOldFile != null && nodeInOldFile.Attributes[strAttribute] != null )
                {
                    strAttrValue = nodeInOldFile.Attributes[strAttribute].Value;

                    XmlDocument newdoc = new XmlDocument();
                    newdoc.Load(strNewFilePath);
                    
                    XmlNode nodeInNewFile = newdoc.SelectSingleNode(strXPath);

                    if ( nodeInNewFile != null )
                    { 
                        nodeInNewFile.Attributes[strAttribute].Value = strAttrValue;
                        newdoc.Save(strNewFilePath);
                    }
                }
            }
            catch (Exception e)
            {
                SetupLog.Fatal("MergeAttribute() Exception:" + Environment.NewLine + e.ToString() + Environment.NewLine
                    + "strOldFilePath = " + strOldFilePath + Environment.NewLine
                    + "strNewFilePath = " + strNewFilePath + Environment.NewLine
                    + "strAttribute = " + strAttribute + Environment.NewLine
                    + "strXPath = " + strXPath);
            }
        }
        //
        // This function merges key value pairs matched using strXPath and strKeyName in context of node/section strSectionPath.
        // 
        static void MergeSectionForSCWorker(string strOldFilePath, string strNewFilePath, string strKeyName, string strSectionPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strOldFilePath);

            XmlDocument newdoc = new XmlDocument();
            newdoc.Load(strNewFilePath);

            string strXPath = strSectionPath + "[@" + strKeyName + "]";

            foreach (XmlNode node in newdoc.SelectNodes(strXPath))
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name.Equals(strKeyName))
                    {
                        // The added "/value" step selects the child element, so the nodes compared
                        // below are the value elements and not the setting elements themselves.
                        string strXPathCurrentSection = strSectionPath + "[@{0} ='{1}']/value";
                        strXPathCurrentSection = string.Format(strXPathCurrentSection, strKeyName, attr.Value);

                        XmlNode keyNodeInOldFile = doc.SelectSingleNode(strXPathCurrentSection);
                        XmlNode keyNodeInNewFile = newdoc.SelectSingleNode(strXPathCurrentSection);

                        if (keyNodeInOldFile != null && keyNodeInNewFile != null)
                        {
                            // do not merge empty value.
                            if (keyNodeInOldFile.InnerText.Trim().Length > 0)
                            {
                                keyNodeInNewFile.InnerText = keyNodeInOldFile.InnerText;
                                SetupLog.Info("Merged - " + strXPathCurrentSection);
                            }
                            else
                            {
                                SetupLog.Info("Didn't Merge empty value - " + strXPathCurrentSection);
                            }
                        }
                    }
                }
            }
            newdoc.Save(strNewFilePath);
        }

        /// <summary>
        /// Merges the sections one at a time, each loading and saving the new file, with forced
        /// overrides placed between them. All steps share one try, so the first exception skips
        /// every later step. The caller still applies the MaxWmiObjectsReturned override
        /// afterwards.
        /// </summary>
        static void HandleMWExpertSystemConfig(string strOldFilePath, string strNewFilePath, string strOldVersion)
        {
            SetupLog.Info("Merging MWExpertSystem config...");

            try
            {
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/General/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/Primary/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/Checkup/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/AutomatedTask/add");

                //MinFileSizeForBitsDownload..  if < 20000  then update to 20000. 

                XmlDocument doc = new XmlDocument();
                doc.Load(strNewFilePath);

                string strXPath = string.Format("//configuration/MW/AutomatedTask/add[@key='MinFileSizeForBitsDownload']");

                XmlNode keyNodeInNewFile = doc.SelectSingleNode(strXPath);

                // Raises the value to a floor of 20000 after the merge. For example, a merged
                // "15000" becomes "20000" and "25000" is kept. A value that is not an integer
                // makes Convert.ToInt32 throw, which ends the remaining steps through the outer
                // catch.
                if (keyNodeInNewFile != null && keyNodeInNewFile.Attributes["value"].Value != null && System.Convert.ToInt32( keyNodeInNewFile.Attributes["value"].Value )  < 20000)
                {
                    keyNodeInNewFile.Attributes.GetNamedItem("value").Value = "20000";
                    SetupLog.Info("Changed MinFileSizeForBitsDownload setting to 20000.");
                    doc.Save(strNewFilePath);
                }
                
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/PatchManagement/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/ASM/add");


                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/UpdateServices/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/Antivirus/add");
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/MWCommunication/add");

                //webservice timeout.. if 600  then update to 300. 

                XmlDocument doc_1 = new XmlDocument();
                doc_1.Load(strNewFilePath);

                string strXPath_1 = string.Format("//configuration/MW/MWCommunication/add[@key='WebserviceTimeout']");

                XmlNode keyNodeInNewFile_1 = doc_1.SelectSingleNode(strXPath_1);

                // Only the exact string "600" is replaced. Any other merged timeout, such as
                // "900", is kept.
                if (keyNodeInNewFile_1 != null && keyNodeInNewFile_1.Attributes["value"].Value == "600")
                {
                    keyNodeInNewFile_1.Attributes.GetNamedItem("value").Value = "300";
                    SetupLog.Info("Changed WebserviceTimeout setting to 300 from 600.");
                    doc_1.Save(strNewFilePath);
                }


                // Checkup is merged a second time just before the override below. That override
                // then sets IPAddressHistoryDaysToKeep to 7 whatever the merge produced.
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/Checkup/add");

                XmlDocument doc_2 = new XmlDocument();
                doc_2.Load(strNewFilePath);

                string strXPath_2 = string.Format("//configuration/MW/Checkup/add[@key='IPAddressHistoryDaysToKeep']");

                XmlNode keyNodeInNewFile_2 = doc_2.SelectSingleNode(strXPath_2);

                if (keyNodeInNewFile_2 != null && keyNodeInNewFile_2.Attributes["value"].Value !=  "7")
                {
                    keyNodeInNewFile_2.Attributes.GetNamedItem("value").Value = "7";
                    SetupLog.Info("Changed IPAddressHistoryDaysToKeep setting to 7.");
                    doc_2.Save(strNewFilePath);
                }
                
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/MW/WhatsMyIp/add");

                //whatismyip url... switch the old provider url to the new one

                XmlDocument doc_3 = new XmlDocument();
                doc_3.Load(strNewFilePath);

                string strXPath_3 = string.Format("//configuration/MW/WhatsMyIp/add[@key='ProviderUrl']");

                XmlNode keyNodeInNewFile_3 = doc_3.SelectSingleNode(strXPath_3);

                // Only the exact old provider URL, compared without regard to case, is swapped for
                // the new one. Any other custom URL that was merged in stays.
                if ( keyNodeInNewFile_3 != null && keyNodeInNewFile_3.Attributes["value"].Value.Equals("https://whatsmyip.oldprovider.example/", StringComparison.OrdinalIgnoreCase ) == true )
                {
                    keyNodeInNewFile_3.Attributes.GetNamedItem("value").Value = "https://whatsmyip.newprovider.example/";
                    SetupLog.Info( "Changed WhatsMyIp URL to https://whatsmyip.newprovider.example/");
                    doc_3.Save(strNewFilePath);
                }

                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/appSettings/add");


                // in ld version lower than 6.1 we didn't have MwThreadPool_MaxNrThreads, when we upgrade ld we use hardcoded value from ld which is 200 but in new version of ecs we set default value to 700
                // so when we do ld upgrade we have to set that value to this default for ecs for new installation
                if (string.IsNullOrEmpty(strOldVersion) || new Version(strOldVersion) < new Version("6.1"))
                {
                    XmlDocument fileToSet = new XmlDocument();
                    fileToSet.Load(strNewFilePath);

                    string xpath = string.Format("//configuration/appSettings/add[@key='MwThreadPool_MaxNrThreads']");

                    XmlNode MwThreadPoolNode = fileToSet.SelectSingleNode(xpath);
                    if (MwThreadPoolNode != null)
                    {
                        MwThreadPoolNode.Attributes["value"].Value = "700";
                        fileToSet.Save(strNewFilePath);
                    }
                }


                // merging switches section
                MergeSection(strOldFilePath, strNewFilePath, "name", "//configuration/system.diagnostics/switches/add");

                // changing LogPath to TraceExpertSystem.txt
                XmlDocument doc1 = new XmlDocument();
                doc1.Load(strNewFilePath);

                string strXPath1 = string.Format("//configuration/appSettings/add[@key='LogPath']");

                XmlNode keyNodeInNewFile1 = doc1.SelectSingleNode(strXPath1);

                if (keyNodeInNewFile1 != null)
                {
                    // The whole path is lowercased before the replace, so it ends up lowercase
                    // even if there is no match. For example, "C:\Logs\Log.txt" becomes
                    // "c:\logs\TraceExpertSystem.txt".
                    keyNodeInNewFile1.Attributes["value"].Value = keyNodeInNewFile1.Attributes["value"].Value.ToLower().Replace("log.txt", "TraceExpertSystem.txt");
                    doc1.Save(strNewFilePath);
                }
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging MWExpertSystem config. Exception:" + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Merges appSettings and switches, then blanks RegistrationURL and renames the log file in
        /// LogPath. Both edits use one loaded document, and the file is saved after each of them.
        /// </summary>
        static void HandleOMNetworkServiceConfig(string strOldFilePath, string strNewFilePath)
        {
            SetupLog.Info("Merging OMNetworkService config... ");

            try
            {
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/appSettings/add");

                // merging switches section
                MergeSection(strOldFilePath, strNewFilePath, "name", "//configuration/system.diagnostics/switches/add");

                // need to set up RegistrationURL to blank (if not blank, duplicate messages)
                XmlDocument doc = new XmlDocument();
                doc.Load(strNewFilePath);

                string strXPath = string.Format("//configuration/appSettings/add[@key ='RegistrationURL']");
                XmlNode keyNodeInNewFile = doc.SelectSingleNode(strXPath);
                if (keyNodeInNewFile != null)
                {
                    keyNodeInNewFile.Attributes["value"].Value = "";
                }
                // The file is saved even when RegistrationURL is absent, and the same document is
                // reused for the LogPath change below.
                doc.Save(strNewFilePath);

                // changing LogPath to OMNetworkServiceTrace.txt
                strXPath = string.Format("//configuration/appSettings/add[@key='LogPath']");

                keyNodeInNewFile = doc.SelectSingleNode(strXPath);

                if (keyNodeInNewFile != null)
                {
                    // Same lowercase-then-replace as the expert system handler. For example,
                    // "D:\X\Log.txt" becomes "d:\x\OMNetworkServiceTrace.txt".
                    keyNodeInNewFile.Attributes["value"].Value = keyNodeInNewFile.Attributes["value"].Value.ToLower().Replace("log.txt", "OMNetworkServiceTrace.txt");
                }
                doc.Save(strNewFilePath);

            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging OMNetworkService config. Exception:" + Environment.NewLine + e.Message);
            }

        }

        /// <summary>
        /// Works on the new file only and does not read the old one. Its exceptions are logged here
        /// and do not reach Main.
        /// </summary>
        static void UpdateSCRegisterConfig(string strNewFilePath)
        {
            SetupLog.Info("Updating SCRegister config... ");

            try
            {
                // need to set up RegistrationURL to blank (if not blank, duplicate messages)
                XmlDocument doc = new XmlDocument();
                doc.Load(strNewFilePath);

                string strXPath = string.Format("//configuration/appSettings/add[@key ='RegistrationURL']");
                XmlNode keyNodeInNewFile = doc.SelectSingleNode(strXPath);
                if (keyNodeInNewFile != null)
                {
                    keyNodeInNewFile.Attributes["value"].Value = "";
                }
                doc.Save(strNewFilePath);
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during updating SCRegister config. Exception:" + Environment.NewLine + e.Message);
            }

        }

        /// <summary>
        /// The appSettings merge comes first. If it throws, the session state step is skipped and
        /// the failure is logged by this method's catch.
        /// </summary>
        static void HandleSCWebConfig(string strOldFilePath, string strNewFilePath)
        {
            SetupLog.Info("Merging SC Web config... ");

            try
            {
                // Merge the appsetting keys
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/appSettings/add");

                // Backup session state
                HandleWebConfig_SessionState(strOldFilePath, strNewFilePath);
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging SC Web config. Exception:" + Environment.NewLine + e.Message);
            }

        }

        /// <summary>
        /// Session state is the only thing carried over for this file; appSettings are not merged.
        /// </summary>
        static void HandleVarAdminWebConfig(string strOldFilePath, string strNewFilePath)
        {
            SetupLog.Info("Merging VarAdmin Web config... ");

            try
            {
                // Backup session state
                HandleWebConfig_SessionState(strOldFilePath, strNewFilePath);
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging VarAdmin Web config. Exception:" + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Acts only when the old file uses StateServer session state. In that case it replaces the
        /// new file's sessionState element content and attributes with the old ones; otherwise it
        /// leaves the new file unchanged. It catches its own exceptions and logs them with the SC
        /// Web message, even when called for VarAdmin.
        /// </summary>
        static void HandleWebConfig_SessionState(string oldFilePath, string newFilePath)
        {
            try
            {
                // VADMIN-35: We must preserve custom session state settings when upgrading. We have a problem when merging these sections because
                // AppSettings are predefined in the <add key="sessionStateMode" .../> element.  There is currently no way to represent the complete
                // <sessionState ... /> element AND all its attributes as an appsetting.  To accomplish this, we must do this entire section separately.

                // Load our formerly used web.config file
                XmlDocument oldDoc = new XmlDocument();
                oldDoc.Load(oldFilePath);

                // Load the current updated web.config file
                XmlDocument newDoc = new XmlDocument();
                newDoc.Load(newFilePath);

                // Look for out-of-process session state
                string outOfProcXPath = "//configuration/system.web/sessionState[@mode='StateServer']";
                XmlNode outOfProcNodeInOldFile = oldDoc.SelectSingleNode(outOfProcXPath);
                // If the new file has no sessionState element, nodeToPasteIntoNewFile is null and
                // the lines below throw, which the catch logs.
                if (outOfProcNodeInOldFile != null)
                {
                    SetupLog.Info("Merging SessionState from SC Web config...");

                    // Copy the entire element and replace in the new web.config
                    string nodeToCopyXPath = "//configuration/system.web/sessionState";
                    XmlNode nodeToCopyFromOldFile = oldDoc.SelectSingleNode(nodeToCopyXPath);
                    XmlNode nodeToPasteIntoNewFile = newDoc.SelectSingleNode(nodeToCopyXPath);

                    // Copy over the inner markup first
                    nodeToPasteIntoNewFile.InnerXml = nodeToCopyFromOldFile.InnerXml;

                    // Clear out any old attributes, if any
                    nodeToPasteIntoNewFile.Attributes.RemoveAll();

                    // Carry over every attribute of the old element, custom ones included
                    foreach (XmlAttribute attrToCopy in nodeToCopyFromOldFile.Attributes)
                    {
                        // ImportNode is needed because an attribute owned by the old document
                        // cannot be appended to a node of the new document.
                        nodeToPasteIntoNewFile.Attributes.Append((XmlAttribute)newDoc.ImportNode(attrToCopy, true));
                    }

                    // Copy over the particular attributes associated with Out-of-Proc state
                    if (nodeToCopyFromOldFile.Attributes["mode"] != null)
                    {
                        // Every attribute has already been imported above. Appending a new
                        // attribute with the same name replaces the imported one in the
                        // collection, and it is then given the old value, so the result is the
                        // same as the copy.
                        XmlAttribute attributeToPaste_mode = newDoc.CreateAttribute("mode");
                        nodeToPasteIntoNewFile.Attributes.Append(attributeToPaste_mode);
                        nodeToPasteIntoNewFile.Attributes["mode"].Value = nodeToCopyFromOldFile.Attributes["mode"].Value;
                    }
                    if (nodeToCopyFromOldFile.Attributes["stateConnectionString"] != null)
                    {
                        XmlAttribute attributeToPaste_stateConnectionString = newDoc.CreateAttribute("stateConnectionString");
                        nodeToPasteIntoNewFile.Attributes.Append(attributeToPaste_stateConnectionString);
                        nodeToPasteIntoNewFile.Attributes["stateConnectionString"].Value = nodeToCopyFromOldFile.Attributes["stateConnectionString"].Value;
                    }
                    if (nodeToCopyFromOldFile.Attributes["cookieless"] != null)
                    {
                        XmlAttribute attributeToPaste_cookieless = newDoc.CreateAttribute("cookieless");
                        nodeToPasteIntoNewFile.Attributes.Append(attributeToPaste_cookieless);
                        nodeToPasteIntoNewFile.Attributes["cookieless"].Value = nodeToCopyFromOldFile.Attributes["cookieless"].Value;
                    }
                    if (nodeToCopyFromOldFile.Attributes["timeout"] != null)
                    {
                        XmlAttribute attributeToPaste_timeout = newDoc.CreateAttribute("timeout");
                        nodeToPasteIntoNewFile.Attributes.Append(attributeToPaste_timeout);
                        nodeToPasteIntoNewFile.Attributes["timeout"].Value = nodeToCopyFromOldFile.Attributes["timeout"].Value;
                    }

                    // Main thing we are trying to do; save the file
                    newDoc.Save(newFilePath);
                }
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging SC Web config. Exception:" + Environment.NewLine + e.Message);
            }
        }

        static void HandleSCMessagingWebConfig(string strOldFilePath, string strNewFilePath)
        {
            SetupLog.Info("Merging SCMessaging Web config... ");

            try
            {
                // Only appSettings are merged for this file, with no forced overrides.
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/appSettings/add");
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging SCMessaging Web config. Exception:" + Environment.NewLine + e.Message);
            }

        }

        static void HandleSCMonitorConfig(string strOldFilePath, string strNewFilePath)
        {
            SetupLog.Info("Merging SCMonitor config... ");
            try
            {
                // After the merge, LicenseServer is blanked whatever value the old file held.
                MergeSection(strOldFilePath, strNewFilePath, "key", "//configuration/appSettings/add");

                // need to set up LicenseServer to blank
                XmlDocument doc = new XmlDocument();
                doc.Load(strNewFilePath);

                string strXPath = string.Format("//configuration/appSettings/add[@key ='LicenseServer']");
                XmlNode keyNodeInNewFile = doc.SelectSingleNode(strXPath);
                if (keyNodeInNewFile != null)
                {
                    keyNodeInNewFile.Attributes["value"].Value = "";
                }
                // The file is saved even when LicenseServer is absent.
                doc.Save(strNewFilePath);


            }
            catch (Exception e)
            {
                SetupLog.Fatal("Caught exception during merging SCMonitor config. Exception:" + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Has no try/catch and writes no start message, so any exception reaches Main's catch.
        /// Settings are matched by name, and their value elements are merged.
        /// </summary>
        static void HandleSCWorkerConfig(string strOldFilePath, string strNewFilePath)
        {
            MergeSectionForSCWorker(strOldFilePath, strNewFilePath, "name", "//configuration/applicationSettings/LANRITOR.SC.UserManagement.UserManagementSettings/setting");
        }

        // Updates specific primary setting in configexpert.
        // Returns true if successfully updated
        static bool UpdatePrimaryValueFromConfigExpert(string strConfigFile, string strKeyName, string strValue)
        {
            bool returnValue = false;
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(strConfigFile);

            // Reads configuration/MW/Primary through the element indexers. If any of these
            // elements is missing, the indexer yields null and the foreach throws.
            foreach (XmlNode xNode in xDoc["configuration"]["MW"]["Primary"])
            {
                // Child nodes that are not add elements, such as comments, are skipped by the name
                // check. An add element without a key attribute gives null from GetNamedItem and
                // throws.
                if ((xNode.Name == "add") && (xNode.Attributes.GetNamedItem("key").Value == strKeyName))
                {
                    xNode.Attributes.GetNamedItem("value").Value = strValue;
                    // Only the first matching entry is updated and saved, and the break stops the
                    // search there.
                    xDoc.Save(strConfigFile);
                    SetupLog.Info("Updated - " + strKeyName + " with value " + strValue);
                    returnValue = true;
                    break;
                }

            }
            return returnValue;
        }
    }
}
