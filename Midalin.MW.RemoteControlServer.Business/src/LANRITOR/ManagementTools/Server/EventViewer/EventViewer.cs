/*
 * Serves Windows event log data to WCF clients: a tree of the available logs, a sorted page of
 * event summaries for one log, and the full detail of one event. Each of the three query methods
 * first consults NewEventingApiSupported, which caches whether the OS major version is 6 or
 * higher. It then either reads through the System.Diagnostics.Eventing.Reader API or falls back to
 * EventLog and WMI queries on Win32_NTEventlogFile and Win32_NTLogEvent. Names shown to clients
 * are display names, possibly rewritten by FixInconsistentName. So the read paths rebuild a name
 * dictionary to turn a client's name back into one the reader accepts. Exceptions inside each
 * query's try block come back as a "GeneralError" on the result object.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Xml;
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server.Common;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Globalization;
using EventLogType = System.Diagnostics.Eventing.Reader.EventLogType;
using EventInfo = LANRITOR.ManagementTools.Entities.EventInfo;

namespace LANRITOR.ManagementTools.Server.EventViewer
{
    /// <summary>
    /// With IncludeExceptionDetailInFaults set, WCF puts the details of any exception that escapes
    /// an operation into the fault sent to the client.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class EventViewer : IEventViewer, ITargetContext
    {
        /// <summary>
        /// Upper bound on folder nesting when GetEventLogs splits a dash-separated provider name.
        /// BuildLogFolderTree stops at index 2, so three levels is what that recursion expects.
        /// </summary>
        private const int MAX_FOLDER_LEVEL = 3;
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cache for NewEventingApiSupported. It stays null until the first read and is then fixed
        /// for the life of this instance, so the OS check runs at most once per instance.
        /// </summary>
        private bool?
            newEventingApiSupported;

        /// <summary>
        /// Native export used by GetDisplayName with the raw session handle taken from
        /// EventLogSession by reflection. The name is written into the caller's StringBuilder, and
        /// bufferUsed receives the size the call reports.
        /// </summary>
        [DllImport("wevtapi.dll", EntryPoint = "EvtIntGetClassicLogDisplayName", CharSet = CharSet.Unicode)]
        private static extern bool EvtIntGetClassicLogDisplayName(IntPtr session,
            [MarshalAs(UnmanagedType.LPWStr)] string logName, int locale, int flags, int bufferSize,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder displayName, out int bufferUsed);

        /// <summary>
        /// Log types dropped from every listing and from the name dictionary.
        /// FilterOutAnalyticalAndDebugLogNames compares each log's configured type against this
        /// list.
        /// </summary>
        private List<EventLogType> FILTER_OUT_TYPES = new List<EventLogType>
            { EventLogType.Analytical, EventLogType.Debug };

        /// <summary>
        /// Builds the log tree in one of two ways. On the new API, "Windows Logs" holds the five
        /// classic logs by display name, and everything else goes under "Application and Services
        /// Logs". There it sits flat, in a one-level folder, or in the merged "Microsoft" tree for
        /// names with three or more dash parts. On older systems a single "Windows Logs" category
        /// lists the WMI log files plus any EventLog entry WMI did not report.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public EventLogInfoSummary GetEventLogs()
        {
            //populate EventManager with it's childs
            EventLogInfoSummary eventLogInfoSummary = new EventLogInfoSummary();
            // Succeeded starts true; only the catch below changes the outcome, through SetError.
            eventLogInfoSummary.Succeeded = true;
            try
            {
                //initialize event log sets
                if (NewEventingApiSupported)
                {
                    EventLogCategoryInfo evntLogCategoryInfo = new EventLogCategoryInfo
                    {
                        CategoryName = "Windows Logs", EventLogInfoBases = new List<EventLogInfoBase>()
                    };

                    EventLogCategoryInfo evntLogApplServicesNodeEvntMngr = new EventLogCategoryInfo
                    {
                        CategoryName = "Application and Services Logs",
                        EventLogInfoBases = new List<EventLogInfoBase>()
                    };

                    var evntFolders = new List<EventLogFolderInfo>();
                    // The session must stay open for the whole loop because the raw handle taken
                    // from it next belongs to it. It is disposed only after the loop.
                    EventLogSession eventSession = new EventLogSession();
                    List<string> logNames = FilterOutAnalyticalAndDebugLogNames(new List<string>(eventSession.GetLogNames()), FILTER_OUT_TYPES); //Remove Analytical and Debug Type of Event Logs

                    // DangerousGetHandle returns the raw pointer without adding a reference. It
                    // stays usable only until eventSession is disposed.
                    IntPtr session = GetSessionHandle(eventSession).DangerousGetHandle();

                    foreach (string logName in logNames)
                    {
                        // Everything below classifies the log by this display name, not by the
                        // underlying log name.
                        string showName = GetDisplayName(eventSession, logName, session);
                        EventLogConfiguration evntLogConf = new EventLogConfiguration(logName);
                        // RecordCount and FileSize are nullable; each node below records 0 when
                        // either is unknown.
                        EventLogInformation eventLogInfo = eventSession.GetLogInformation(logName, PathType.LogName);

                        // The match ignores case, so "system" would also land here. LogName and
                        // LogPath both carry the display name unchanged.
                        if (new List<string> { "Application", "Security", "Setup", "System", "ForwardedEvents" }
                            .Contains(showName, StringComparer.OrdinalIgnoreCase)) //1. Based on https://learn.microsoft.com/en-us/windows/win32/eventlog/applications-and-services-logs 
                        {
                            evntLogCategoryInfo.EventLogInfoBases.Add(new EventLogInfo
                            {
                                LogName = showName,
                                Type = evntLogConf.LogType.ToEventLogType(),
                                EventCount = eventLogInfo.RecordCount ?? 0,
                                LogSizeBytes = eventLogInfo.FileSize ?? 0,
                                LogPath = showName
                            });
                        }
                        else
                        {
                            // Names are rewritten only for logs outside Windows Logs. The
                            // rewritten name becomes the LogPath clients see, which is why the
                            // read methods map fixed names back to log names.
                            showName = FixInconsistentName(showName);
                            string showNameForLogInfo = showName;
                            if (showName.Contains("/"))
                            {
                                var fullLogFolderNames = showName.Split('/');
                                // Picks the leaf label. "Microsoft-Windows-TCPIP/Operational"
                                // splits into two parts, giving index 1 and leaf "Operational".
                                // "A/B/C" splits into three parts, giving index 1 and leaf "B".
                                // Four parts give index 2. The full slash name stays in LogPath.
                                var folderTreeDepth = (fullLogFolderNames.Length == 2)
                                    ? fullLogFolderNames.Length - 1
                                    : fullLogFolderNames.Length - 2;
                                showNameForLogInfo = fullLogFolderNames[folderTreeDepth];
                                EventLogInfo childNodeEvntLogInfo = new EventLogInfo
                                {
                                    LogName = showNameForLogInfo,
                                    Type = evntLogConf.LogType.ToEventLogType(),
                                    EventCount = eventLogInfo.RecordCount ?? 0,
                                    LogSizeBytes = eventLogInfo.FileSize ?? 0,
                                    LogPath = showName
                                };

                                // Only the segment before the first slash decides the folders: for
                                // "Microsoft-Windows-TCPIP/Operational" that is
                                // "Microsoft-Windows-TCPIP".
                                string fullLogFoldersName = fullLogFolderNames[0];
                                // With at least three dash parts, folderTreeDepthToUse below is
                                // always min(3, n) with n of 3 or more, so it is 3. That matches
                                // the three folder levels BuildLogFolderTree builds before
                                // attaching the leaf.
                                if (IsThreeElementConvention(fullLogFoldersName))
                                {
                                    int actualFolderTreeDepth =
                                        fullLogFoldersName.Split('-').Length; //hierarchy folder depth
                                    int folderTreeDepthToUse = Math.Min(MAX_FOLDER_LEVEL, actualFolderTreeDepth);
                                    // For example, "Microsoft-Windows-Hyper-V-Compute" has five
                                    // dash parts, so depth is 3 and the folders are ["Microsoft",
                                    // "Windows", "Hyper-V-Compute"]. Any remaining dashes stay
                                    // inside the last folder name.
                                    string[] logFoldersNameToUse =
                                        GetLogFolderNames(fullLogFoldersName, folderTreeDepthToUse);
                                    EventLogFolderInfo evntLogFolderInfo =
                                        BuildLogFolderTree(logFoldersNameToUse, childNodeEvntLogInfo, 0);
                                    // Each log gets its own three-level chain here. Chains that
                                    // share folder names are combined later by MergeSubFolders,
                                    // not at this point.
                                    evntFolders.Add(evntLogFolderInfo);
                                }
                                else
                                {
                                    // Prefixes with fewer than three dash parts, such as
                                    // "Alpha-Beta", get a one-level folder holding just this log,
                                    // added directly under Application and Services Logs. Each log
                                    // builds its own folder here, so two logs with the same prefix
                                    // give two folders of the same name.
                                    EventLogFolderInfo evntLogFolderInfo = new EventLogFolderInfo
                                    {
                                        LogName = fullLogFoldersName, EventLogInfoBases = new List<EventLogInfoBase>()
                                    };
                                    evntLogFolderInfo.EventLogInfoBases.Add(childNodeEvntLogInfo);
                                    evntLogApplServicesNodeEvntMngr.EventLogInfoBases.Add(evntLogFolderInfo);
                                }
                            }
                            else
                            {
                                // Without a slash, showNameForLogInfo still equals the fixed
                                // showName, so the log sits flat with matching LogName and
                                // LogPath.
                                evntLogApplServicesNodeEvntMngr.EventLogInfoBases.Add(new EventLogInfo
                                {
                                    LogName = showNameForLogInfo,
                                    Type = evntLogConf.LogType.ToEventLogType(),
                                    EventCount = eventLogInfo.RecordCount ?? 0,
                                    LogSizeBytes = eventLogInfo.FileSize ?? 0,
                                    LogPath = showName
                                });
                            }
                        }

                        // Disposed on every iteration because a configuration is opened for every
                        // log.
                        evntLogConf.Dispose();
                    }

                    // Disposing closes the handle that GetDisplayName used, so this must come
                    // after the loop.
                    eventSession.Dispose();

                    // The Microsoft tree is added even when no log produced a chain; in that case
                    // it is an empty folder named "Microsoft".
                    EventLogFolderInfo evntRootSubFolder = MergeSubFolders(evntFolders, "Microsoft");
                    evntLogApplServicesNodeEvntMngr.EventLogInfoBases.Add(evntRootSubFolder);

                    // OrderBy on strings uses the default comparer, so the order follows the
                    // current culture's string rules.
                    evntLogCategoryInfo.EventLogInfoBases = evntLogCategoryInfo.EventLogInfoBases
                        .OrderBy(n => n.LogName).ToList();
                    evntLogApplServicesNodeEvntMngr.EventLogInfoBases = evntLogApplServicesNodeEvntMngr
                        .EventLogInfoBases.OrderBy(n => n.LogName).ToList();
                    eventLogInfoSummary.EventLogCategoryInfos.Add(evntLogCategoryInfo);
                    eventLogInfoSummary.EventLogCategoryInfos.Add(evntLogApplServicesNodeEvntMngr);
                }
                else
                {
                    // Classic path. EventLog.GetEventLogs supplies the names; they are only
                    // consulted after the WMI rows, to add logs WMI did not list.
                    EventLog[] evntLogs = EventLog.GetEventLogs();

                    EventLogCategoryInfo evntLogCategoryInfo = new EventLogCategoryInfo
                    {
                        CategoryName = "Windows Logs", EventLogInfoBases = new List<EventLogInfoBase>()
                    };

                    eventLogInfoSummary.EventLogCategoryInfos.Add(evntLogCategoryInfo);

                    // Each WMI row gives the log name, record count, file path and size. A DBNull
                    // record count becomes 0, and every entry is marked Administrative.
                    foreach (DataRow row in Tools.ExecuteWmiQuery("Select * from Win32_NTEventlogFile").Tables[0].Rows)
                    {
                        EventLogInfo evntLogInfo = new EventLogInfo
                        {
                            LogName = row["LogfileName"].ToString(),
                            EventCount = (row["NumberOfRecords"] == DBNull.Value)
                                ? 0
                                : Convert.ToInt64(row["NumberOfRecords"]),
                            LogPath = row["FileName"].ToString(),
                            Type = LANRITOR.ManagementTools.Entities.EventLogType.Administrative,
                            LogSizeBytes = Convert.ToInt64(row["FileSize"])
                        };
                        evntLogCategoryInfo.EventLogInfoBases.Add(evntLogInfo);
                    }

                    // Names already reported by WMI are skipped using List.Contains, which
                    // compares ordinally and case-sensitively. Others are added with zero count
                    // and size, and with the log name as path.
                    List<string> evntLogNames = evntLogCategoryInfo.EventLogInfoBases.Select(e => e.LogName).ToList();
                    foreach (EventLog evntLog in evntLogs)
                    {
                        if (!evntLogNames.Contains(evntLog.Log))
                        {
                            EventLogInfo evntLogInfo = new EventLogInfo
                            {
                                LogName = evntLog.Log,
                                EventCount = 0,
                                LogPath = evntLog.Log,
                                Type = LANRITOR.ManagementTools.Entities.EventLogType.Administrative,
                                LogSizeBytes = 0
                            };
                            evntLogCategoryInfo.EventLogInfoBases.Add(evntLogInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from either path ends up here; the summary is returned with
                // whatever categories were already attached to it.
                eventLogInfoSummary.SetError("GeneralError", e);
            }

            return eventLogInfoSummary;
        }

        /// <summary>
        /// Opens an EventLogConfiguration for every name and keeps those whose LogType is not in
        /// filterOutTypes, preserving input order. An empty type list keeps every name.
        /// </summary>
        private List<String> FilterOutAnalyticalAndDebugLogNames(List<string> logNames,
            List<EventLogType> filterOutTypes)
        {
            var filteredLogNames = new List<string>();
            foreach (string logName in logNames)
            {
                bool isFilterType = false;
                var logConfig = new EventLogConfiguration(logName);
                foreach (var type in filterOutTypes)
                {
                    if (logConfig.LogType == type)
                    {
                        isFilterType = true;
                        break;
                    }
                }

                logConfig.Dispose();

                if (!isFilterType)
                {
                    filteredLogNames.Add(logName);
                }
            }

            return filteredLogNames;
        }

        /// <summary>
        /// Counts the dash-separated parts. "Microsoft-Windows-TCPIP" gives 3 (true), "Alpha-Beta"
        /// gives 2 (false), and a name with no dash gives 1 (false). Empty parts count too, so
        /// "A--B" gives 3.
        /// </summary>
        public bool IsThreeElementConvention(string fullFolderName)
        {
            var folderTreeDepth = fullFolderName.Split('-').Length; //use to differentiate the log name convention

            return folderTreeDepth > 2; //Return True for the 3 element convention ie: Microsoft-Windows-TCPIP, False other-wise
        }

        //This method builds the full folder hierarchy tree (only <= 3 folder depth is allowed in this method) for example : Microsoft/Windows/RemoteDesktopServices
        //But do not merge in to the whole folder tree (separate code for folder tree merging)
        public EventLogFolderInfo BuildLogFolderTree(string[] logFoldersName, EventLogInfo childNodeEvntLogInfo,
            int treeDepth)
        {
            BuildFolderLogPath(logFoldersName); // must execute it first


            // Recursion starts at index 0 and advances by one per call, so logFoldersName needs at
            // least three entries, and index 2 becomes the innermost folder holding the log.
            // ["Microsoft","Windows","TCPIP"] yields Microsoft > Windows > TCPIP > log.
            if (treeDepth == 2) //last node 
            {
                EventLogFolderInfo lastFolder = new EventLogFolderInfo();
                lastFolder.LogName = logFoldersName[treeDepth];
                lastFolder.EventLogInfoBases = new List<EventLogInfoBase>();
                lastFolder.EventLogInfoBases.Add(childNodeEvntLogInfo);

                return lastFolder;
            }
            else
            {
                EventLogFolderInfo evntFolder = new EventLogFolderInfo
                {
                    LogName = logFoldersName[treeDepth], EventLogInfoBases = new List<EventLogInfoBase>()
                };
                // treeDepth += 1 passes the incremented value. Changing the local has no further
                // effect because the method returns right after.
                evntFolder.EventLogInfoBases.Add(
                    BuildLogFolderTree(logFoldersName, childNodeEvntLogInfo, treeDepth += 1));
                return evntFolder;
            }
        }

        /// <summary>
        /// Joins the names with dashes. ["Microsoft","Windows","TCPIP"] first builds
        /// "-Microsoft-Windows-TCPIP", and Substring(1) drops the leading dash to give
        /// "Microsoft-Windows-TCPIP". A single name is returned as is; an empty array gives an
        /// empty string.
        /// </summary>
        public string BuildFolderLogPath(string[] logFolderNames)
        {
            int folderTreeDepth = logFolderNames.Length;
            if (folderTreeDepth == 0)
            {
                return string.Empty;
            }

            string logPath = string.Empty;
            StringBuilder fullLogPath = new StringBuilder();

            if (folderTreeDepth == 1)
            {
                logPath = logFolderNames[0];
            }
            else
            {
                foreach (var folder in logFolderNames)
                {
                    fullLogPath.Append("-" + folder);
                }

                logPath = fullLogPath.ToString().Substring(1);
            }

            return logPath;
        }

        // this is the separated node eg : Main-Sub-Sub-SubSubSubFolder
        // Main level will only specify 1 or 2 ie Microsoft,Windows Folder only
        public string[] GetLogFolderNames(string fullLogFoldersName, int folderTreeDepth)
        {
            // For "Microsoft-Windows-Hyper-V" at depth 3, the loop cuts off "Microsoft" then
            // "Windows" and leaves "Hyper-V" for the last slot. With no dash only slot 0 is filled
            // and the rest stay null. Otherwise the name needs at least folderTreeDepth - 1
            // dashes, or IndexOf returns -1 and Substring throws.
            string[] eventFolderNames = new string[folderTreeDepth];
            if (!(fullLogFoldersName.Contains("-")))
            {
                eventFolderNames[0] = fullLogFoldersName;
            }
            else
            {
                string restFolderNamesStr = fullLogFoldersName;
                for (var i = 0; i < folderTreeDepth - 1; i++)
                {
                    var dashIndex = restFolderNamesStr.IndexOf("-");
                    eventFolderNames[i] = restFolderNamesStr.Substring(0, dashIndex);
                    restFolderNamesStr = restFolderNamesStr.Substring(dashIndex + 1);
                }

                eventFolderNames[folderTreeDepth - 1] = restFolderNamesStr;
            }

            return eventFolderNames;
        }

        /// <summary> Method to cater the inconsistent naming convention used by the Microsoft themselves of the event logs within the log provider</summary>
        public string FixInconsistentName(string fullLogName)
        {
            // Three rewrites are tried in order and the first match wins; names matching none pass
            // through unchanged.
            string fixedLogName = fullLogName;
            // Any name containing this text is replaced wholesale by the fixed string, whatever
            // channel suffix it carried.
            if (fullLogName.Contains("Microsoft-Windows-Known Folders API Service"))
            {
                //Microsoft Windows Known Folders API Service
                fixedLogName = "Microsoft-Windows-Known Folders/Operational";
            }
            else if (fullLogName.Contains("Microsoft-Windows-Hyper-V"))
            {
                //Microsoft Windows Hyper-V v2
                int lastIndex = fullLogName.LastIndexOf('-');
                // Example: "Microsoft-Windows-Hyper-V-Worker-Admin" has its last dash turned into
                // a slash, giving "Microsoft-Windows-Hyper-V-Worker/Admin".
                string constName = fullLogName.Substring(0, lastIndex);
                string opName = fullLogName.Substring(lastIndex + 1);
                fixedLogName = constName + "/" + opName;
            }
            else if (fullLogName.Contains("Microsoft-IIS-Configuration") ||
                     fullLogName.Contains("Microsoft-Management-UI") ||
                     fullLogName.Contains("Microsoft-Rdms-UI") ||
                     fullLogName.Contains("Microsoft-IIS-Logging"))
            {
                //Microsoft IIS-Configuration Management-UI Microsoft-Rdms-UI Microsoft IIS-Logging
                int firstIndex = fullLogName.IndexOf('-');
                // Example: "Microsoft-IIS-Logging/Logs" splits at the first dash into "Microsoft"
                // and "-IIS-Logging/Logs", giving "Microsoft-Windows-IIS-Logging/Logs". That later
                // forms a Microsoft > Windows > IIS-Logging chain.
                string constName = fullLogName.Substring(0, firstIndex);
                string opName = fullLogName.Substring(firstIndex);
                fixedLogName = constName + "-Windows" + opName;
            }

            return fixedLogName;
        }

        private EventLogFolderInfo
            GetSubFolder(EventLogFolderInfo
                rootFolder) //return null or the first child folder (maximum level is 2) (not recursive)
        {
            // Indexing [0] throws on an empty child list; a first child that is not a folder gives
            // null.
            return rootFolder.EventLogInfoBases[0] as EventLogFolderInfo;
        }

        /// <summary>Core method in merging sub folders</summary>
        public EventLogFolderInfo MergeSubFolders(List<EventLogFolderInfo> evntFolders, string rootFolderName)
        {
            // Expects each input to be a chain from BuildLogFolderTree: root > level 1 > level 2 >
            // log. The first loop drops the roots and collects the level-1 folders under a new
            // folder named rootFolderName. The second loop then combines same-named level-2
            // folders inside each level-1 folder.
            EventLogFolderInfo evntFolder = new EventLogFolderInfo
            {
                LogName = rootFolderName, EventLogInfoBases = new List<EventLogInfoBase>()
            };
            List<EventLogFolderInfo> folderLevel1 = new List<EventLogFolderInfo>();

            //go thru all the folder and merged to the first level here
            foreach (EventLogFolderInfo evntRootFolder in evntFolders)
            {
                // Inputs with no children are skipped; BuildLogFolderTree always adds one child,
                // so its chains always pass.
                if (evntRootFolder.EventLogInfoBases.Count != 0)
                {
                    EventLogFolderInfo evntSubFolder =
                        evntRootFolder.EventLogInfoBases[0] as
                            EventLogFolderInfo; //get the sub folder level, cast to folder ie: evntRootFolder level represents Microsoft , evntSubFolder level represents Windows
                    var name = evntSubFolder.LogName;
                    // Contains relies on EventLogFolderInfo's equality. When it reports a match,
                    // the existing folder with the same LogName receives this chain's level-2
                    // folder; otherwise the whole level-1 folder is appended.
                    bool folderExist = evntFolder.EventLogInfoBases.Contains(evntSubFolder);
                    if ((!(evntFolder.EventLogInfoBases.Count == 0)) && folderExist)
                    {
                        var folder =
                            evntFolder.EventLogInfoBases.Find(f => f.LogName == evntSubFolder.LogName) as
                                EventLogFolderInfo;
                        folder.EventLogInfoBases.Add(GetSubFolder(evntSubFolder));
                    }
                    else
                    {
                        evntFolder.EventLogInfoBases.Add(evntSubFolder);
                    }
                }
            }

            // Example: a "Windows" folder with children TCPIP(log A), TCPIP(log B) and Kernel(log
            // C) becomes Kernel(C), TCPIP(A, B). Every child here must be a folder, since it is
            // cast and its children are read.
            for (var j = 0; j < evntFolder.EventLogInfoBases.Count; j++)
            {
                EventLogFolderInfo folderLevel = (evntFolder.EventLogInfoBases[j] as EventLogFolderInfo);
                EventLogFolderInfo merged = new EventLogFolderInfo()
                {
                    LogName = folderLevel.LogName, EventLogInfoBases = new List<EventLogInfoBase>()
                };
                foreach (var evntLog in folderLevel.EventLogInfoBases)
                {
                    string childFolderName = evntLog.LogName;
                    // Each duplicate name repeats this search, but the check below adds only the
                    // first occurrence. So each name appears once, carrying the children of all
                    // its duplicates.
                    var entries = folderLevel.EventLogInfoBases.FindAll(f =>
                        f.LogName == childFolderName); //loop thru all the children
                    var evntLogLevel2Childrens = new List<EventLogInfoBase>();
                    foreach (EventLogInfoBase folderLevel2 in entries)
                    {
                        EventLogFolderInfo familyLevel2 = (folderLevel2 as EventLogFolderInfo);
                        evntLogLevel2Childrens.AddRange(
                            familyLevel2.EventLogInfoBases); //combine children to one list (merge...)
                    }

                    if (merged.EventLogInfoBases.Find(f => f.LogName == childFolderName) == null)
                    {
                        merged.EventLogInfoBases.Add(new EventLogFolderInfo
                        {
                            LogName = childFolderName, EventLogInfoBases = evntLogLevel2Childrens
                        });
                    }
                }

                // Sorting here and again at the top gives alphabetical folders at both merged
                // levels; the logs inside level-2 folders keep insertion order.
                merged.EventLogInfoBases = merged.EventLogInfoBases.OrderBy(n => n.LogName).ToList();
                // Replaced in place by index, so the count and j stay valid during the loop.
                evntFolder.EventLogInfoBases[j] = merged as EventLogInfoBase;
            }

            evntFolder.EventLogInfoBases = evntFolder.EventLogInfoBases.OrderBy(n => n.LogName).ToList();
            return evntFolder;
        }

        /// <summary>
        /// Asks the native call for the display name using a 512-character buffer, locale 0 and
        /// flags 0. When the call returns false the plain log name is used, so a name is always
        /// returned.
        /// </summary>
        public static string GetDisplayName(EventLogSession session, string logName, IntPtr sessionHandle)
        {
            StringBuilder sb = new StringBuilder(512);
            int bufferUsed;
            if (EvtIntGetClassicLogDisplayName(sessionHandle, logName, 0, 0, sb.Capacity, sb, out bufferUsed))
            {
                return sb.ToString();
            }

            return logName;
        }

        /// <summary>
        /// Reads the non-public instance property "Handle" of EventLogSession by reflection. If the
        /// property is absent, GetProperty returns null and the chained GetValue throws. The handle
        /// belongs to the session, so callers must not use it after disposing the session.
        /// </summary>
        private static SafeHandle GetSessionHandle(EventLogSession session)
        {
            return session.GetType()
                .GetProperty("Handle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(session, null) as SafeHandle;
        }

        /// <summary>
        /// Maps names clients see back toward names the reader accepts. A display name maps to its
        /// log name when they differ, and FixInconsistentName output maps to the display name when
        /// that differs. For log L shown as D and fixed to F, this gives D→L and F→D;
        /// GetOriginalLogName does a single lookup, so F resolves to D.
        /// </summary>
        private Dictionary<string, string> BuildShowNameToLogNameDictionary()
        {
            Dictionary<string, string> showNameToLogNameDic = new Dictionary<string, string>();
            EventLogSession eventSession = new EventLogSession();
            // Same handle rule as in GetEventLogs: the session stays open until after the loop.
            IntPtr session = GetSessionHandle(eventSession).DangerousGetHandle();
            foreach (string logName in FilterOutAnalyticalAndDebugLogNames(
                         new List<string>(eventSession.GetLogNames()), FILTER_OUT_TYPES))
            {
                string showName = GetDisplayName(eventSession, logName, session);
                if (!showName.Equals(logName))
                {
                    // A repeated key replaces the earlier entry. Two logs with the same display
                    // name, or a fixed name that is also a display name, keep the last mapping.
                    showNameToLogNameDic[showName] = logName;
                }

                string fixedShowName = FixInconsistentName(showName);
                if (!fixedShowName.Equals(showName))
                {
                    showNameToLogNameDic[fixedShowName] = showName;
                }
            }

            eventSession.Dispose();
            return showNameToLogNameDic;
        }

        /// <summary>
        /// One dictionary lookup. Unknown names, including every name on the classic path where the
        /// dictionary is empty, pass through unchanged.
        /// </summary>
        private string GetOriginalLogName(Dictionary<string, string> showNameToLogNameDic, string showName)
        {
            if (showNameToLogNameDic.ContainsKey(showName))
            {
                return showNameToLogNameDic[showName];
            }
            else
            {
                return showName;
            }
        }

        /// <summary>
        /// Doubles backslashes, then prefixes single quotes with a backslash, so a value can sit
        /// inside a single-quoted WQL literal. Example: a'b\c becomes a\'b\\c. Reversing the two
        /// steps would double the backslashes added for quotes. Null passes through.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Returns one page of event summaries plus the log's total record count. On the new API
        /// the client's name is mapped back through the dictionary, and the sort property picks the
        /// key function for the generic overload. On the classic path the events come from WMI in
        /// the order the query returns them.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public EventLiteInfoSummary GetEventLiteInfos(
            string showLogName,
            SortProperty sortProperty,
            SortDirection sortDirection,
            int pageNumber,
            int pageSize,
            int maxServerItems)
        {
            EventLiteInfoSummary eventLiteInfoSummary = new EventLiteInfoSummary();
            eventLiteInfoSummary.Succeeded = true;
            long totalCount = 0;
            try
            {
                var showNameToLogNameDic = NewEventingApiSupported ? BuildShowNameToLogNameDictionary() : new Dictionary<string, string>();
                string logName = GetOriginalLogName(showNameToLogNameDic, showLogName);
                var eventLiteInfos = new List<EventLiteInfo>();
                if (NewEventingApiSupported)
                {
                    switch (sortProperty)
                    {
                        case SortProperty.Level:
                            // Standard levels return an empty key, so they tie and, because
                            // OrderBy is stable, keep their newest-first read order. Only custom
                            // levels are ordered, by display name or, when that throws, by level
                            // number as text, so "10" sorts before "9".
                            eventLiteInfos = GetEventLiteInfos(logName, sortingFunction: (EventRecord eventRecord) =>
                            {
                                var result = "";
                                if (GetEventInfoType(eventRecord.Level) == EventInfoType.Custom)
                                {
                                    try
                                    {
                                        result = eventRecord.LevelDisplayName;
                                    }
                                    catch
                                    {
                                        result = eventRecord.Level.Value.ToString();
                                    }
                                }

                                return result;
                            }, sortDirection, pageNumber, pageSize, maxServerItems, out totalCount);
                            break;
                        case SortProperty.Source:
                            eventLiteInfos = GetEventLiteInfos(logName,
                                sortingFunction: (EventRecord eventRecord) => eventRecord.ProviderName, sortDirection,
                                pageNumber, pageSize, maxServerItems, out totalCount);
                            break;
                        case SortProperty.EventID:
                            // Event ids are integers, so this key sorts numerically.
                            eventLiteInfos = GetEventLiteInfos(logName, sortingFunction: (EventRecord eventRecord) =>
                                eventRecord.Id, sortDirection, pageNumber, pageSize, maxServerItems, out totalCount);
                            break;
                        case SortProperty.TaskCategory:
                            eventLiteInfos = GetEventLiteInfos(logName, sortingFunction: (EventRecord eventRecord) =>
                            {
                                var result = "";
                                try
                                {
                                    result = eventRecord.TaskDisplayName;
                                }
                                catch
                                {
                                    // The task-number fallback is text, so such keys sort as
                                    // strings, for example "12" before "3".
                                    result = eventRecord.Task.HasValue ? eventRecord.Task.Value.ToString() : "";
                                }

                                return result;
                            }, sortDirection, pageNumber, pageSize, maxServerItems, out totalCount);
                            break;
                        default:
                        {
                            // The default covers date and any other property. Records without a
                            // creation time get DateTime.MinValue, so they come first ascending
                            // and last descending.
                            eventLiteInfos = GetEventLiteInfos(logName, sortingFunction: (EventRecord eventRecord) =>
                            {
                                if (!eventRecord.TimeCreated.HasValue)
                                {
                                    return DateTime.MinValue;
                                }

                                return eventRecord.TimeCreated.Value;
                            }, sortDirection, pageNumber, pageSize, maxServerItems, out totalCount);
                            break;
                        }
                    }
                }
                else
                {
                    // The classic path looks the log up by file path, so the value passed must
                    // match a FileName WMI reports. Anything other than exactly one row leaves the
                    // list empty and totalCount at 0.
                    DataTable dataTable = Tools.ExecuteWmiQuery("Select * from Win32_NTEventlogFile where FileName = '" + EscapeWqlString(logName) + "'").Tables[0];
                    if (dataTable.Rows.Count == 1)
                    {
                        totalCount = dataTable.Rows[0]["NumberOfRecords"] == DBNull.Value
                            ? 0
                            : Convert.ToInt64(dataTable.Rows[0]["NumberOfRecords"]);

                            string logFileName = Convert.ToString(dataTable.Rows[0]["LogfileName"]);
                            // The event query uses that row's LogfileName, not the path, and
                            // passes maxServerItems along to the query helper.
                            foreach(DataRow row in Tools.ExecuteWmiQuery("Select * from Win32_NTLogEvent where Logfile = '" + EscapeWqlString(logFileName) + "'", maxServerItems).Tables[0].Rows)
                            {
                                EventLiteInfo info= GetEventLiteInfo(row);
                                eventLiteInfos.Add(info);
                            }
                    }
                }
                // On the classic path totalCount is WMI's record count for the whole file, which
                // can exceed the number of rows returned.
                eventLiteInfoSummary.EventLiteInfos = eventLiteInfos;
                eventLiteInfoSummary.TotalCount = totalCount;
            }
            catch (Exception e)
            {
                eventLiteInfoSummary.SetError("GeneralError", e);
            }
            return eventLiteInfoSummary;
        }

        /// <summary>
        /// Looks up one event by record id. The new API path filters on EventRecordID and reads the
        /// first match. The classic path resolves the file's LogfileName and queries that
        /// RecordNumber, accepting only a single row.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult GetEventInfo(string showLogName, long eventRecordID)
        {
            OperationResult operationResult = new OperationResult();
            operationResult.Succeeded = true;

            Dictionary<string, string> showNameToLogNameDic = NewEventingApiSupported ? BuildShowNameToLogNameDictionary() : new Dictionary<string, string>();
            string logName = GetOriginalLogName(showNameToLogNameDic, showLogName);
            // Saved so the finally block can restore the caller's culture whichever path runs,
            // even when an exception is thrown.
            var originalCurrenctThread = Thread.CurrentThread.CurrentCulture;
            
            try
            {
                if (NewEventingApiSupported)
                {
                    // Only the new API path switches to en-US, and it stays set while
                    // GetEventInfo(eventRecord) formats the record.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    // For id 42 the query becomes *[System/EventRecordID="42"].
                    string queryString = "*[System/EventRecordID=\"" + eventRecordID + "\"]";
                    EventLogReader logReader = new EventLogReader(new EventLogQuery(logName, PathType.LogName, queryString));
                    EventRecord eventRecord = logReader.ReadEvent();
                    if (eventRecord != null)
                    {
                        EventInfo evntInfo = GetEventInfo(eventRecord);
                        // The record is disposed only after GetEventInfo has copied its fields
                        // into the entity.
                        eventRecord.Dispose();
                        operationResult.ReturnValue = evntInfo;
                    }
                    else
                    {
                        operationResult.SetError("EventNotFound");
                    }

                    logReader.Dispose();
                }
                else
                {
                    // Rows[0] throws when no file matches the path; that exception is caught below
                    // and reported as GeneralError rather than EventNotFound.
                    string logFileName = Convert.ToString(Tools.ExecuteWmiQuery("Select * from Win32_NTEventlogFile where FileName = '" + EscapeWqlString(logName) + "'").Tables[0].Rows[0]["LogfileName"]);

                    // eventRecordID is a long and is concatenated as digits; only the string value
                    // goes through EscapeWqlString.
                    DataTable dt = Tools.ExecuteWmiQuery("Select * from Win32_NTLogEvent where Logfile = '" + EscapeWqlString(logFileName) + "'" + " AND RecordNumber = " + eventRecordID).Tables[0];
                    if (dt.Rows.Count == 1)
                    {
                        EventInfo evntInfo = GetEventInfo(dt.Rows[0]);
                        operationResult.ReturnValue = evntInfo;
                    }
                    else
                    {
                        operationResult.SetError("EventNotFound");
                    }
                }
            }
            catch (Exception e)
            {
                operationResult.SetError("GeneralError", e);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalCurrenctThread;
            }

            return operationResult;
        }

        /// <summary>
        /// Computed on first read: GetTargetContext runs, and a major version of 6 or higher
        /// selects the new API, while a failed context check selects the classic path. The answer
        /// is then cached in newEventingApiSupported.
        /// </summary>
        private bool NewEventingApiSupported
        {
            get
            {
                if (!newEventingApiSupported.HasValue)
                {
                    var osCheckResult = GetTargetContext();
                    if (osCheckResult.Succeeded)
                    {
                        TargetContext targetContext = osCheckResult.ReturnValue as TargetContext;
                        newEventingApiSupported = targetContext.OSVersion.Major >= 6;
                    }
                    else
                    {
                        newEventingApiSupported = false;
                    }
                }

                return newEventingApiSupported.Value;
            }
        }

        /// <summary>
        /// Reads records newest first, stops after maxServerItems, sorts only that window with
        /// sortingFunction, then returns the requested page. totalCount covers the whole log, not
        /// just the window. Example: with 10,000 records, maxServerItems 500, pageSize 50 and page
        /// 3, the newest 500 are sorted and items 100 to 149 are returned.
        /// </summary>
        private List<EventLiteInfo> GetEventLiteInfos<T>(
            string logName,
            Func<EventRecord, T> sortingFunction,
            SortDirection sortDirection,
            int pageNumber,
            int pageSize,
            int maxServerItems,
            out long totalCount)
        {
            var eventLogSession = new EventLogSession();
            EventLogInformation eventLogInformation = eventLogSession.GetLogInformation(logName, PathType.LogName);
            // An unknown record count becomes 0.
            totalCount = eventLogInformation.RecordCount.HasValue ? eventLogInformation.RecordCount.Value : 0;
            eventLogSession.Dispose();

            // ReverseDirection makes ReadEvent return the newest records first, so the cap below
            // keeps the most recent ones.
            EventLogReader logReader = new EventLogReader(new EventLogQuery(logName, PathType.LogName, "*")
            {
                ReverseDirection = true, TolerateQueryErrors = true
            });
            var eventRecords = new List<EventRecord>();
            EventRecord eventRecord = logReader.ReadEvent();
            // With maxServerItems of 0 or less the loop body never runs, and the first record read
            // is disposed just below.
            while (eventRecord != null && eventRecords.Count < maxServerItems)
            {
                eventRecords.Add(eventRecord);
                eventRecord = logReader.ReadEvent();
            }

            // When the cap stops the loop, the one extra record already read is not kept, so it is
            // disposed here.
            if (eventRecord != null)
            {
                eventRecord.Dispose();
            }

            // Keeps the original list. Sorting and paging below create new lists, so this is the
            // only reference through which every read record gets disposed.
            var readRecords = eventRecords;

            if (sortDirection == SortDirection.Descending)
            {
                eventRecords = eventRecords.OrderByDescending(sortingFunction).ToList();
            }
            else
            {
                eventRecords = eventRecords.OrderBy(sortingFunction).ToList();
            }

            //paging logic
            eventRecords = eventRecords.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            var eventLiteInfos = new List<EventLiteInfo>();
            //load vital data only
            foreach (EventRecord record in eventRecords)
            {
                EventLiteInfo eventLiteInfo = GetEventLiteInfo(record);
                eventLiteInfos.Add(eventLiteInfo);
            }

            // Disposal waits until all summaries are built, because GetEventLiteInfo reads from
            // these records.
            foreach (EventRecord readRecord in readRecords)
            {
                readRecord.Dispose();
            }

            logReader.Dispose();

            return eventLiteInfos;
        }

        /// <summary>
        /// Copies the fields the list view needs. Display-name properties sit in try blocks. A
        /// failing level name falls back to the level number, and a failing task name to the task
        /// number or "". A failing keyword lookup leaves CustomKeywords unset.
        /// </summary>
        private EventLiteInfo GetEventLiteInfo(EventRecord record)
        {
            EventLiteInfo eventLiteInfo = new EventLiteInfo();
            // A missing record id becomes 0.
            eventLiteInfo.RecordId = record.RecordId.HasValue ? record.RecordId.Value : 0;
            eventLiteInfo.Source = record.ProviderName;
            eventLiteInfo.EventID = record.Id;
            eventLiteInfo.Level = GetEventInfoType(record.Level);
            if (eventLiteInfo.Level == EventInfoType.Custom)
            {
                try
                {
                    eventLiteInfo.CustomLevel = record.LevelDisplayName;
                }
                catch
                {
                    eventLiteInfo.CustomLevel = record.Level.Value.ToString();
                }
            }

            // Times are converted to UTC; a missing time stays null.
            eventLiteInfo.DateLogged = record.TimeCreated.HasValue
                ? new DateTime?(record.TimeCreated.Value.ToUniversalTime())
                : record.TimeCreated;
            try
            {
                eventLiteInfo.TaskCategory = record.TaskDisplayName;
            }
            catch
            {
                eventLiteInfo.TaskCategory = record.Task.HasValue ? record.Task.Value.ToString() : "";
            }

            eventLiteInfo.Keywords = record.Keywords;
            if (eventLiteInfo.HasCustomKeywords)
            {
                try
                {
                    eventLiteInfo.CustomKeywords = record.KeywordsDisplayNames.ToList();
                }
                catch
                {
                }
            }

            return eventLiteInfo;
        }

        /// <summary>
        /// Builds the same summary from a Win32_NTLogEvent row. Only EventType values 4 and 5 touch
        /// Keywords; every other type leaves it as constructed.
        /// </summary>
        private EventLiteInfo GetEventLiteInfo(DataRow record)
        {
            byte eventType = Convert.ToByte(record["EventType"]);
            EventLiteInfo eventLiteInfo = new EventLiteInfo()
            {
                Level = GetEventInfoType(eventType),
                DateLogged = Convert.ToDateTime(record["TimeGenerated"]),
                EventID = Convert.ToInt32(record["EventCode"]),
                RecordId = Convert.ToInt64(record["RecordNumber"]),
                Source = record["SourceName"].ToString(),
                TaskCategory = record["CategoryString"].ToString(),
            };
            if (eventType == 4 || eventType == 5)
            {
                // Keywords is reset to 0 first, so exactly one of the two fixed bits ends up set.
                eventLiteInfo.Keywords = 0;
                if (eventType == 4)
                {
                    eventLiteInfo.Keywords |= 0x20000000000000;
                }

                if (eventType == 5)
                {
                    eventLiteInfo.Keywords |= 0x10000000000000;
                }
            }

            return eventLiteInfo;
        }

        /// <summary>
        /// The mapping follows NewEventingApiSupported, which also decides where the level came
        /// from. New API levels 0 and 4 give Information, 1 Critical, 2 Error, 3 Warning, and any
        /// other value Custom. Classic event types 1 give Error, 2 Warning, and everything else
        /// Information. A null level gives None either way.
        /// </summary>
        private EventInfoType GetEventInfoType(byte? level)
        {
            if (!level.HasValue)
            {
                return EventInfoType.None;
            }

            if (NewEventingApiSupported)
            {
                switch (level)
                {
                    case 0:
                    case 4:
                        return EventInfoType.Information;
                    case 1:
                        return EventInfoType.Critical;
                    case 2:
                        return EventInfoType.Error;
                    case 3:
                        return EventInfoType.Warning;
                    default:
                        return EventInfoType.Custom;
                }
            }
            else
            {
                switch (level)
                {
                    case 1:
                        return EventInfoType.Error;
                    case 2:
                        return EventInfoType.Warning;
                    case 4:
                    case 5:
                    default:
                        return EventInfoType.Information;
                }
            }
        }

        /// <summary>
        /// Full detail for one record. It shares the level, time, task and keyword handling of
        /// GetEventLiteInfo and adds user, log name, computer, message, XML, event data and opcode.
        /// </summary>
        private EventInfo GetEventInfo(EventRecord record)
        {
            EventInfo eventInfo = new EventInfo();
            eventInfo.RecordId = record.RecordId.HasValue ? record.RecordId.Value : 0;
            eventInfo.LogName = record.LogName;
            eventInfo.Source = record.ProviderName;
            eventInfo.EventID = record.Id;
            eventInfo.Level = GetEventInfoType(record.Level);
            if (eventInfo.Level == EventInfoType.Custom)
            {
                try
                {
                    eventInfo.CustomLevel = record.LevelDisplayName;
                }
                catch
                {
                    eventInfo.CustomLevel = record.Level.Value.ToString();
                }
            }

            // GetUserName returns null when there is no user id or it cannot be translated.
            eventInfo.User = GetUserName(record.UserId);
            eventInfo.DateLogged = record.TimeCreated.HasValue
                ? new DateTime?(record.TimeCreated.Value.ToUniversalTime())
                : record.TimeCreated;
            try
            {
                eventInfo.TaskCategory = record.TaskDisplayName;
            }
            catch
            {
                eventInfo.TaskCategory = record.Task.HasValue ? record.Task.Value.ToString() : "";
            }

            eventInfo.Keywords = record.Keywords;
            if (eventInfo.HasCustomKeywords)
            {
                try
                {
                    eventInfo.CustomKeywords = record.KeywordsDisplayNames.ToList();
                }
                catch
                {
                }
            }

            eventInfo.Computer = record.MachineName;
            eventInfo.Message = record.FormatDescription();

            // When FormatDescription gives null and the record has properties, the message becomes
            // their values, one per line; null values become empty strings through
            // Convert.ToString.
            if (eventInfo.Message == null && record.Properties.Any())
            {
                eventInfo.Message = String.Join(Environment.NewLine, record.Properties.Select(p => Convert.ToString(p.Value)).ToArray());
            }

            eventInfo.XML = record.ToXml();

            // EventData is filled only when there is still no message, from the inner text of the
            // first EventData element in the XML. Malformed XML leaves it as "", and when a
            // message exists EventData is not set here.
            if (string.IsNullOrEmpty(eventInfo.Message))
            {
                eventInfo.EventData = "";
                if (!string.IsNullOrEmpty(eventInfo.XML))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(eventInfo.XML);
                        var n = doc.GetElementsByTagName("EventData");
                        if (n.Count > 0)
                        {
                            eventInfo.EventData = n[0].InnerText ?? "";
                        }
                    }
                    catch
                    {
                    }
                }
            }

            eventInfo.OpCode = record.Opcode;
            // Custom opcode names are looked up only when the entity's HasStandardOpCode is false;
            // a failing lookup leaves CustomOpCode unset.
            if (!eventInfo.HasStandardOpCode)
            {
                try
                {
                    eventInfo.CustomOpCode = record.OpcodeDisplayName;
                }
                catch
                {
                }
            }

            return eventInfo;
        }

        /// <summary>
        /// Classic counterpart of the detail view, reading the summary columns plus Logfile, User,
        /// ComputerName and Message. A DBNull user becomes "", the time is converted to UTC, and
        /// XML and OpCode are set to "" and null.
        /// </summary>
        private EventInfo GetEventInfo(DataRow record)
        {
            EventInfo eventInfo = new EventInfo();
            eventInfo.RecordId = Convert.ToInt64(record["RecordNumber"]);
            eventInfo.LogName = record["Logfile"].ToString();
            eventInfo.Source = record["SourceName"].ToString();
            eventInfo.EventID = Convert.ToInt32(record["EventCode"]);
            byte eventType = Convert.ToByte(record["EventType"]);
            eventInfo.Level = GetEventInfoType(eventType);
            eventInfo.User = record["User"] != DBNull.Value ? record["User"].ToString() : "";
            eventInfo.DateLogged = Convert.ToDateTime(record["TimeGenerated"]).ToUniversalTime();
            eventInfo.TaskCategory = record["CategoryString"].ToString();
            if (eventType == 4 || eventType == 5)
            {
                eventInfo.Keywords = 0;
                if (eventType == 4)
                {
                    eventInfo.Keywords |= 0x20000000000000; // 9007199254740992
                }

                if (eventType == 5)
                {
                    eventInfo.Keywords |= 0x10000000000000; // 4503599627370496
                }
            }

            eventInfo.Computer = record["ComputerName"].ToString();
            eventInfo.Message = record["Message"].ToString();
            eventInfo.XML = "";
            eventInfo.OpCode = null;
            return eventInfo;
        }

        /// <summary>
        /// Resolves the SID to an account name through NTAccount. Any failure, including a null
        /// sid, yields null.
        /// </summary>
        private string GetUserName(SecurityIdentifier sid)
        {
            string userName = null;
            try
            {
                userName = ((NTAccount)sid.Translate(typeof(NTAccount))).ToString();
            }
            catch (Exception)
            {
            }

            return userName;
        }

        /// <summary>
        /// Reports the OS version string and 64-bit flag of the machine running this code;
        /// NewEventingApiSupported reads this context to choose the API. Any exception is returned
        /// as GeneralError.
        /// </summary>
        public OperationResult GetTargetContext()
        {
            OperationResult result = new OperationResult();
            result.Succeeded = true;

            try
            {
                var ostContext = new TargetContext();
                ostContext.OSVersionString = System.Environment.OSVersion.Version.ToString();
                ostContext.Is64BitOS = Win32.Is64BitOperatingSystem();
                result.ReturnValue = ostContext;
            }
            catch (Exception e)
            {
                result.SetError("GeneralError", e);
            }

            return result;
        }
    }
}
