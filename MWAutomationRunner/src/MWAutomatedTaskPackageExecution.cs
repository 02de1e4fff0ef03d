/*
 * Acts as the command-line entry point. It loads an XML config file, decides between running one
 * script and running a package of chained steps, and prints the results as XML on standard output.
 * Main reads the global settings first: execution type, timeout and PowerShell flag. It then
 * either parses a Script element and runs it, or parses PackageNode and PackageChainItem elements
 * into a package and hands it to the package executor. Errors go to standard error and the log,
 * and the exit code is 0 on success or 1 otherwise. Logger.IsDebugEnabled is shared static state
 * that is set before any parsing or execution.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using System.IO;
using System.Reflection;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskPackageExecution
    {
        /// <summary>
        /// Used only as a fallback: multiplied by 1000, it gives 3,600,000 ms when the config's
        /// timeout is missing or unparseable.
        /// </summary>
        private static readonly uint DEFAULIT_TIMEOUT_IN_SECONDS = 3600;
        private static readonly string NODENAME_TIMEOUT = "/AutomatedTaskExecution/TimeoutInMilliseconds";
        private static readonly string NODENAME_EXECUTION_TYPE = "/AutomatedTaskExecution/ExecutionType";
        private static readonly string NODENAME_ENABLE_POWERSHELL = "/AutomatedTaskExecution/EnablePowerShell";

        private static readonly string NODENAME_SCRIPT = "/AutomatedTaskExecution/Script";
        /// <summary>
        /// Element names used under the single Script element, read with the child indexer rather
        /// than XPath.
        /// </summary>
        private static readonly string NODENAME_SCRIPT_COMMANDLINE = "ScriptCommandLine";
        private static readonly string NODENAME_SCRIPT_TYPE = "ScriptType";
        

        private static readonly string NODENAME_PACKAGE = "/AutomatedTaskExecution/Package";
        private static readonly string NODENAME_PACKAGENODE = "/AutomatedTaskExecution/Package/PackageNode";
        private static readonly string NODENAME_PACKAGENODE_GUID = "NodeGuid";
        private static readonly string NODENAME_PACKAGENODE_INDEX = "Index";
        private static readonly string NODENAME_PACKAGENODE_SCRIPT_TYPE = "ScriptType";
        private static readonly string NODENAME_PACKAGENODE_COMMANDLINE = "ScriptCommandLine";

        /// <summary>
        /// Starts with "./" so it is evaluated relative to each PackageNode and picks up only that
        /// node's notifications.
        /// </summary>
        private static readonly string NODENAME_PACKAGENODE_NOTIFICATION = "./Notifications/Notification";
        private static readonly string NODENAME_PACKAGENODE_NOTIFICATION_GUID = "NotificationGuid";
        private static readonly string NODENAME_PACKAGENODE_NOTIFICATION_Condition = "Condition";
        private static readonly string NODENAME_PACKAGENODE_NOTIFICATION_ConditionValue = "ConditionValue";
        private static readonly string NODENAME_PACKAGENODE_NOTIFICATION_MESSAGE = "Message";

        /// <summary>
        /// Absolute path: chain items are read from a PackageChainItems element beside Package, not
        /// from inside Package.
        /// </summary>
        private static readonly string NODENAME_PACKAGECHAIN_ITEM = "/AutomatedTaskExecution/PackageChainItems/PackageChainItem";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_SOURCE = "SourcePackageNode";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_CHECKTYPE = "CheckType";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_CHECKVALUE = "CheckValue";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_ACTIONTYPE = "ActionType";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_DEST = "DestPackageNode";
        private static readonly string NODENAME_PACKAGECHAIN_ITEM_INDEX = "Index";

       /// <summary>
       /// Accepts the config path and an optional second argument. Any other argument count prints
       /// usage and returns 1 without reading a file.
       /// </summary>
       public static int Main(string[] args)
        {
            bool success = true;
            if (!(args.Length >= 1 && args.Length <= 2)) 
            {
                CreateGenericError("Usage: MWAutomatedTaskPackageExecutor pathToConfigFile \n" +
                                "       MWAutomatedTaskPackageExecutor pathToConfigFile debug"
                                );
                return 1;
            }

            string configFile = args[0];
            // The word "debug" in any letter case enables debug logging. Any other second argument
            // is ignored, and the run continues without debug.
            Logger.IsDebugEnabled = (args.Length == 2) ? string.Compare(args[1], "debug", true) == 0 : false;
            bool debug = Logger.IsDebugEnabled;

            // A bare file name such as "task.xml" has an empty directory part, so it is looked up
            // next to the executable. Paths that include a directory are used as given.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(configFile)))
            {
                configFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), configFile);
            }

            if (!File.Exists(configFile))
            {
                MWAutomatedTaskPackageExecution.CreateGenericError(string.Format(" Config file {0} not found.", configFile));
                return 1;
            }

            XmlDocument xDoc = new XmlDocument();
            try
            {
                xDoc.Load(configFile);
                XmlNodeList executionTypeNodes = xDoc.SelectNodes(NODENAME_EXECUTION_TYPE);
                // Defaults to Script. Only an ExecutionType whose text is exactly "2" selects
                // Package; a missing element or any other text, including padded text, keeps
                // Script.
                MWAutomatedTaskExecutionType executionType = MWAutomatedTaskExecutionType.Script;
                if (executionTypeNodes.Count != 0 && executionTypeNodes[0].InnerText.Equals("2"))
                {
                    executionType = MWAutomatedTaskExecutionType.Package;
                }

                uint timeoutInMilliseconds;
                XmlNodeList timeoutNodes = xDoc.SelectNodes(NODENAME_TIMEOUT);
                // The value must parse as an unsigned integer of milliseconds. Otherwise the
                // one-hour default applies, so "abc" or "-5" both give 3,600,000.
                if (timeoutNodes.Count == 0 || !uint.TryParse(timeoutNodes[0].InnerText, out timeoutInMilliseconds))
                {
                    timeoutInMilliseconds = DEFAULIT_TIMEOUT_IN_SECONDS*1000;
                }

                bool enablePowerShell = false;
                XmlNodeList enablePowerShellNodes = xDoc.SelectNodes(NODENAME_ENABLE_POWERSHELL);
                uint intEnablePowerShell = 0;
                // Any non-zero unsigned integer enables PowerShell. A missing, zero or unparseable
                // value leaves it false.
                if (enablePowerShellNodes.Count > 0 &&  uint.TryParse(enablePowerShellNodes[0].InnerText, out intEnablePowerShell))
                {
                    enablePowerShell = (intEnablePowerShell != 0);
                }

                List<MWAutomatedTaskExecutionResult> execResults = new List<MWAutomatedTaskExecutionResult>();

                // Script mode always yields a list of exactly one result. Package mode uses
                // whatever list the package executor returns.
                switch(executionType)
                {
                    case MWAutomatedTaskExecutionType.Script:
                            MWAutomatedTaskScript script = ParseScript(xDoc);
                            execResults.Add(ExecuteScript(script.ScriptType, script.CommandLine, timeoutInMilliseconds, enablePowerShell, debug));
                            break;
                    case MWAutomatedTaskExecutionType.Package:
                        MWAutomatedTaskPackage package = ParsePackage(xDoc);
                        execResults = ExecutePackage(package, timeoutInMilliseconds, enablePowerShell, debug);
                        break;
                }
                // Runs only when parsing and execution complete without throwing, so a failed run
                // prints no results XML, only the error text.
                CreateExecutionResult(execResults);
            }
            catch (MWAutomatedTaskInvalidConfigFileException invalidConfigEx)
            {
                // Config validation errors report only their message, without a stack trace.
                MWAutomatedTaskPackageExecution.CreateGenericError(invalidConfigEx.Message);
                success = false;
            }
            catch (Exception ex)
            {
                // Any other failure is reported with its full exception text. This includes a
                // missing required element, which surfaces through a null child lookup, or a badly
                // formed GUID or number in the config.
                MWAutomatedTaskPackageExecution.CreateGenericError(ex.ToString());
                success = false;
            }
            return success ? 0 : 1;
        }

        /// <summary>
        /// Sends the same text to the log and to standard error, flushes, then pauses half a second
        /// before returning.
        /// </summary>
        private static void CreateGenericError(string error)
        {
            Logger.Log(string.Format("StdError: {0}", error), true);
            Console.Error.WriteLine(string.Format("{0}", error));
            Console.Error.Flush();
            Thread.Sleep(500);
        }

        /// <summary>
        /// Concatenates each result's XML inside one wrapper element, in list order. An empty list
        /// still prints the empty wrapper. The text is logged before it is written and flushed.
        /// </summary>
        private static void CreateExecutionResult(List<MWAutomatedTaskExecutionResult> results)
        {
            String stdOut = "<AutomatedTaskExecutionResults>";
            foreach (MWAutomatedTaskExecutionResult result in results)
            {
                stdOut = string.Format("{0}{1}", stdOut, result.ToString());
            }
            stdOut += "</AutomatedTaskExecutionResults>";
            Logger.Log(string.Format("Stdout: {0}", stdOut), true);
            Console.Out.Write(stdOut);
            Console.Out.Flush();
            Thread.Sleep(500);
        }

        private static MWAutomatedTaskExecutionResult ExecuteScript(MWAutomatedTaskScriptType scriptType, string commandLine, uint timeoutInMilliseconds, bool enablePowerShell, bool debug)
        {
            // Narrows the unsigned timeout to int for the executor. The last argument is passed as
            // null for a stand-alone script.
            MWAutomatedTaskScriptExecutor executor = new MWAutomatedTaskScriptExecutor(scriptType, commandLine, (int)timeoutInMilliseconds, enablePowerShell, debug, null);
            return executor.Execute();
        }

        private static List<MWAutomatedTaskExecutionResult> ExecutePackage(MWAutomatedTaskPackage package, uint timeoutInMilliseconds, bool enablePowerShell, bool debug)
        {
            MWAutomatedTaskPackageExecutor executor = new MWAutomatedTaskPackageExecutor(package, (int)timeoutInMilliseconds, enablePowerShell, debug);

            return executor.Execute();
        }
        /// <summary>
        /// Requires exactly one Package element. Each PackageNode must have NodeGuid,
        /// ScriptCommandLine and ScriptType children, and each PackageChainItem must have
        /// SourcePackageNode, CheckType, CheckValue, ActionType and Index. A required child that is
        /// absent makes the indexer return null, and the InnerText access then throws. It does not
        /// check that chain items refer to existing nodes or that GUIDs are unique.
        /// </summary>
        private static MWAutomatedTaskPackage ParsePackage(XmlDocument xml)
        {
            MWAutomatedTaskPackage package = new MWAutomatedTaskPackage();
            
            if (xml.SelectNodes(NODENAME_PACKAGE).Count != 1)
            {
                throw new MWAutomatedTaskInvalidConfigFileException(string.Format("Missing node:{0} in config file.", NODENAME_PACKAGE));
            }

            XmlNodeList packageNodeNodes = xml.SelectNodes(NODENAME_PACKAGENODE);
            List<MWAutoamtedTaskPackageNode> packagenodes = new List<MWAutoamtedTaskPackageNode>();
            foreach (XmlNode packageNodeNode in packageNodeNodes)
            {
                MWAutoamtedTaskPackageNode node = new MWAutoamtedTaskPackageNode();
                node.NodeGuid = new Guid(packageNodeNode[NODENAME_PACKAGENODE_GUID].InnerText);
                node.CommandLine = packageNodeNode[NODENAME_PACKAGENODE_COMMANDLINE].InnerText;
                node.ScriptType = Convert.ToInt32(packageNodeNode[NODENAME_PACKAGENODE_SCRIPT_TYPE].InnerText);

                // Index is optional: a missing or empty element leaves Index null, while present
                // but non-integer text raises an invalid-config error.
                if (packageNodeNode[NODENAME_PACKAGENODE_INDEX] != null && !string.IsNullOrEmpty(packageNodeNode[NODENAME_PACKAGENODE_INDEX].InnerText))
                {
                    int tempIndex = 0;
                    if (int.TryParse(packageNodeNode[NODENAME_PACKAGENODE_INDEX].InnerText, out tempIndex))
                    {
                        node.Index = tempIndex;
                    }
                    else
                    {
                        throw new MWAutomatedTaskInvalidConfigFileException(string.Format("Invalid value {0} for node {1}/Index in config file.", packageNodeNode[NODENAME_PACKAGENODE_INDEX].InnerText, NODENAME_PACKAGENODE ));
                    }
                }

                XmlNodeList notificationNodes = packageNodeNode.SelectNodes(NODENAME_PACKAGENODE_NOTIFICATION);
                // Nodes without notifications keep a null Notifications list.
                if (notificationNodes != null && notificationNodes.Count > 0)
                {
                    List<MWAutomatedTaskPackageNotification> notifications = new List<MWAutomatedTaskPackageNotification>();
                    foreach (XmlNode notificationNode in notificationNodes)
                    {
                        MWAutomatedTaskPackageNotification notification = new MWAutomatedTaskPackageNotification();
                        notification.NotificationGuid = new Guid(notificationNode[NODENAME_PACKAGENODE_NOTIFICATION_GUID].InnerText);
                        notification.Condition = (MWAutomatedTaskPackageCheckType)Convert.ToInt32(notificationNode[NODENAME_PACKAGENODE_NOTIFICATION_Condition].InnerText);
                        notification.ConditionValue = notificationNode[NODENAME_PACKAGENODE_NOTIFICATION_ConditionValue].InnerText;
                        notification.Message = notificationNode[NODENAME_PACKAGENODE_NOTIFICATION_MESSAGE].InnerText;

                        notifications.Add(notification);
                    }
                    node.Notifications = notifications;
                }

                packagenodes.Add(node);
            }
            package.PackageNodes = packagenodes;

            XmlNodeList packageChainItemNodes = xml.SelectNodes(NODENAME_PACKAGECHAIN_ITEM);
            List<MWAutomatedTaskPackageChainItem> chainItems = new List<MWAutomatedTaskPackageChainItem>();
            foreach (XmlNode chainItemNode in packageChainItemNodes)
            {
                MWAutomatedTaskPackageChainItem chainItem = new MWAutomatedTaskPackageChainItem();
                chainItem.SourceNode = new Guid(chainItemNode[NODENAME_PACKAGECHAIN_ITEM_SOURCE].InnerText);
                chainItem.CheckType = (MWAutomatedTaskPackageCheckType)Convert.ToInt32(chainItemNode[NODENAME_PACKAGECHAIN_ITEM_CHECKTYPE].InnerText);
                chainItem.CheckValue = chainItemNode[NODENAME_PACKAGECHAIN_ITEM_CHECKVALUE].InnerText;
                chainItem.ActionType = (MWAutomatedTaskPackageActionType)Convert.ToInt32(chainItemNode[NODENAME_PACKAGECHAIN_ITEM_ACTIONTYPE].InnerText);
                // DestPackageNode is read only for GoToNode actions, so other actions may omit it.
                if (chainItem.ActionType == MWAutomatedTaskPackageActionType.GoToNode)
                {
                    chainItem.NextNode = new Guid(chainItemNode[NODENAME_PACKAGECHAIN_ITEM_DEST].InnerText);
                }
                chainItem.Index = Convert.ToInt32(chainItemNode[NODENAME_PACKAGECHAIN_ITEM_INDEX].InnerText);
                
                chainItems.Add(chainItem);
            }
            package.PackageChains = chainItems;

            return package;
        }
        /// <summary>
        /// Requires exactly one Script element; zero or several raise an invalid-config error.
        /// </summary>
        private static MWAutomatedTaskScript ParseScript(XmlDocument xml)
        {
            MWAutomatedTaskScript script = new MWAutomatedTaskScript();
            XmlNodeList scriptNodes = xml.SelectNodes(NODENAME_SCRIPT);
            if (scriptNodes.Count != 1)
            {
                throw new MWAutomatedTaskInvalidConfigFileException(string.Format("invalid node: {0} in config file.", MWAutomatedTaskPackageExecution.NODENAME_SCRIPT));
            }

            script.CommandLine = scriptNodes[0][NODENAME_SCRIPT_COMMANDLINE].InnerText;
            // The numeric text is cast straight to the script type enum, so "1" becomes the member
            // with value 1.
            script.ScriptType = (MWAutomatedTaskScriptType)Convert.ToInt32(scriptNodes[0][NODENAME_SCRIPT_TYPE].InnerText);

            return script;
        }
    }
}
