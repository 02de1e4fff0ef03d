/*
 * Runs WMI operations of a raw provider on a shared pool, with a time limit for each operation
 * read from configuration, and rewrites the failures it catches into WmiException types. The
 * static constructor reads the WmiSettings section once into a default limit and a dictionary
 * keyed by operation name, and GetTimeout consults both on every call. Each public method puts the
 * raw provider call in a lambda and hands it to the pool's RunAndWait with the limit it looked up.
 * It wraps that in an action and passes the action to RunWmiQuery or RunWmiMethod, which catch
 * ManagementException, ExternalException, UnauthorizedAccessException and TimeoutException and map
 * them. Results come back through captured locals, or through a helper object where out parameters
 * are involved. Connect maps its own exceptions, and TestWmiPort calls the raw provider directly.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel.Security;

using log4net;
using Microsoft.Win32;

using LANRITOR.AssetManagement;
using LANRITOR.Common;
using LANRITOR.Security.CredentialManagement;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Wraps a raw provider so every call runs on a shared bounded pool with a per-operation time
    /// limit, and turns failures into WmiException types.
    /// </summary>
    public class ThreadManagedWmiProvider : IWmiProvider
    {
        /// <summary>
        /// The logger is keyed by this class, because GetCurrentMethod here returns the static
        /// initialization code, whose DeclaringType is ThreadManagedWmiProvider.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One pool named "DCOM" is shared by every instance, so the limits on it apply
        /// process-wide rather than per provider.
        /// </summary>
        private static MwThreadPool threadsForWmi = MwThreadPool.GetOrCreateThreadPool("DCOM", 10, 500);

        /// <summary>
        /// This field is public and mutable. GetTimeout reads it on every call, so assigning it
        /// after the static constructor has run changes the limit for each later operation that has
        /// no entry of its own.
        /// </summary>
        public static TimeSpan GlobalWmiTimeout;
        /// <summary>
        /// Maps an operation key to its limit and is looked up at call time. LoadTimeouts replaces
        /// the instance rather than clearing it.
        /// </summary>
        public static Dictionary<string, TimeSpan> timeoutsPerMethod;
        /// <summary>
        /// Timeouts are read once, when the type is first used; later configuration changes are not
        /// picked up.
        /// </summary>
        static ThreadManagedWmiProvider()
        {
            // An exception escaping LoadTimeouts, such as one from a duplicate operation entry,
            // surfaces as TypeInitializationException. The type then stays unusable for the rest
            // of the application domain.
            LoadTimeouts();
        }

        /// <summary>
        /// Resets both timeout fields, then fills them from configuration in entry order. If
        /// Default appears twice, the later valid value wins because each one is a plain
        /// assignment.
        /// </summary>
        private static void LoadTimeouts()
        {
            // The built-in default is 120 seconds. A "Default" entry in the WmiSettings section
            // replaces it, and it also applies to every operation without its own entry.
            GlobalWmiTimeout = TimeSpan.FromSeconds(120);
            // A fresh dictionary, so no per-operation entry from an earlier load survives.
            timeoutsPerMethod = new Dictionary<string, TimeSpan>();

            // GetSection returns null when no WmiSettings section is declared, which leaves the
            // 120-second default for every operation. A section of any other type would make this
            // cast throw.
            WmiSettingsSection wmiSettingsSection = (WmiSettingsSection)ConfigurationManager.GetSection("WmiSettings");
            if (wmiSettingsSection != null && wmiSettingsSection.Timeouts != null)
            {
                // A value that does not parse as an integer is skipped, so the default stays in
                // effect. Zero and negative numbers are not rejected here.
                foreach (NameValueConfigurationElement timeout in wmiSettingsSection.Timeouts)
                {
                    // TryParse sets seconds to 0 when it fails, but that value is never used,
                    // because the assignments happen only when the parse succeeds.
                    int seconds = 0;
                    
                    // read the default
                    if (timeout.Name.Equals("Default", StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: a Value of "45" sets the default to 00:00:45. A value of "45s"
                        // or an empty value fails TryParse, and the previous default remains.
                        if (int.TryParse(timeout.Value, out seconds))
                        {
                            GlobalWmiTimeout = TimeSpan.FromSeconds(seconds);
                            logger.Debug("Global WMI Timeout  = " + GlobalWmiTimeout);
                        }
                    }
                    else
                    {
                        // read the value
                        if (int.TryParse(timeout.Value, out seconds))
                        {
                            // Add throws on a repeated name, so two entries for the same operation
                            // make the static constructor fail. The dictionary key comparison is
                            // case-sensitive.
                            timeoutsPerMethod.Add(timeout.Name, TimeSpan.FromSeconds(seconds));
                            logger.Debug("WMI '" + timeout.Name + "' Timeout  = " + TimeSpan.FromSeconds(seconds));
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Keys are operation names such as nameof(Connect), or literals such as "GetMachineName"
        /// and "RunCommand". A configuration entry only takes effect when its name matches exactly.
        /// </summary>
        private static TimeSpan GetTimeout(string methodName)
        {
            // Example: with Default=60 and Connect=30 configured, GetTimeout("Connect") returns 30
            // seconds and GetTimeout("GetSmBios") returns 60 seconds. An entry spelled "connect"
            // does not match, so Connect would get 60 seconds.
            if (timeoutsPerMethod.ContainsKey(methodName))
            {
                return timeoutsPerMethod[methodName];
            }
            else
            {
                return GlobalWmiTimeout;
            }
        }
        
        /// <summary>
        /// Set only by the constructor. It holds the IRawWmiProvider from the repository through
        /// the IWmiProvider interface, so each forwarded call below reaches the raw implementation
        /// of the same method.
        /// </summary>
        IWmiProvider defaultWmiProvider;

        /// <summary>
        /// Each instance asks the current repository for its own raw provider, while the pool and
        /// the timeout table stay shared across all instances.
        /// </summary>
        public ThreadManagedWmiProvider()
        {
            // The wrapped provider comes from the repository as an IRawWmiProvider, so the real
            // WMI work happens in that provider while this class only adds threading and time
            // limits.
            defaultWmiProvider = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IRawWmiProvider>();
        }

        /// <summary>
        /// The wmiQuery value is only used for logging and for the Query property of the thrown
        /// exception; null is allowed and gives a shorter log line.
        /// </summary>
        private void RunWmiQuery(Action action, WmiSession session, string wmiQuery)
        {
            // This cast assumes session.Connection is a ManagementScope. Any other non-null object
            // throws InvalidCastException before the try block is entered.
            ManagementScope managementScope = (ManagementScope) session.Connection;
            // Only the four caught exception types are mapped. Any other exception type thrown by
            // the action propagates to the caller unchanged.
            try
            {
                // The action runs synchronously on the caller's thread. In every caller it wraps a
                // RunAndWait call, so the wait on the pool and this exception mapping happen on
                // the same stack.
                action();
            }
            catch (ManagementException managementException)
            {
                // A timeout reported by WMI becomes WmiTimeoutException, which does not set Query.
                // The pool's own TimeoutException below becomes a plain WmiException.
                if (managementException.ErrorCode == ManagementStatus.Timedout)
                {
                    // The server-specific message needs a scope with a path, a server and a
                    // non-null query label; otherwise the generic text is logged. This path writes
                    // only to log4net, not to MWLogger.
                    if ((managementScope != null) && (managementScope.Path != null) && (managementScope.Path.Server != null) && (wmiQuery != null))
                    {
                        logger.Info("Safe Wmi Timeout occurred on '" + managementScope.Path.Server + "' when attempting to run " + wmiQuery);
                    }
                    else
                    {
                        logger.Info("Safe Wmi Timeout occurred on WMI query");
                    }
                    // Every branch rethrows, so callers never receive a raw ManagementException
                    // from this method.
                    throw new WmiTimeoutException(session, managementException);
                }
                else if (managementException.ErrorCode == ManagementStatus.InvalidClass)
                {
                    // InvalidClass and InvalidQuery get their own exception types, so callers can
                    // tell a missing class or a malformed query apart from other WMI errors. Both
                    // carry the query label.
                    throw new InvalidClassException(session, managementException) { Query = wmiQuery };
                }
                else if (managementException.ErrorCode == ManagementStatus.InvalidQuery)
                {
                    throw new InvalidQueryException(session, managementException) { Query = wmiQuery };
                }
                else
                {
                    // Every other ManagementStatus code, access denied for example, falls into the
                    // generic WmiException with the label attached.
                    throw new WmiException(session, managementException) { Query = wmiQuery };
                }
            }
            catch (ExternalException externalException)
            {
                // ExternalException also catches COMException and its subclasses, because they
                // derive from it.
                throw new WmiException(session, externalException) { Query = wmiQuery };
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                throw new WmiException(session, unauthorizedAccessException) { Query = wmiQuery };
            }
            catch (TimeoutException timeoutException)
            {
                if ((managementScope != null) && (managementScope.Path != null) && (managementScope.Path.Server != null) && (wmiQuery != null))
                {
                    logger.Info("Timeout occurred on '" + managementScope.Path.Server + "' when attempting to run " + wmiQuery);
                    // Unlike the WMI-reported timeout above, this path also writes an MWLogger
                    // entry with the ManagedWmiTimeout code. The server and the query label go in
                    // as separate parameters.
                    MWLogger.Write(MWErrorCode.ManagedWmiTimeout, "",
                        new MWLogEntryParameter("IP Address", managementScope.Path.Server),
                        new MWLogEntryParameter("Query", wmiQuery));
                }
                else
                {
                    logger.Info("Timeout occurred on WMI query");
                    // With no server or label available, the MWLogger entry carries only a fixed
                    // message and no parameters.
                    MWLogger.Write(MWErrorCode.ManagedWmiTimeout, "Unknown WMI query and IP Address");
                }
                throw new WmiException(session, timeoutException) { Query = wmiQuery };
            }
        }

        /// <summary>
        /// Same mapping as RunWmiQuery, but the thrown exceptions do not carry a Query, and the
        /// detailed log line needs the namespace, class and method names all to be non-null.
        /// </summary>
        private void RunWmiMethod(Action action, WmiSession session, string wmiNamespace, string wmiClassName, string wmiMethodName)
        {
            // Same cast as in RunWmiQuery: a Connection that is not a ManagementScope throws
            // InvalidCastException before any mapping can apply.
            ManagementScope managementScope = (ManagementScope) session.Connection;
            try
            {
                action();
            }
            catch (ManagementException managementException)
            {
                if (managementException.ErrorCode == ManagementStatus.Timedout)
                {
                    // All three method-identifying strings must be non-null for the detailed line.
                    // A null namespace alone switches to the generic text, even though the
                    // namespace never appears in the message.
                    if ((managementScope != null) && (managementScope.Path != null) && (managementScope.Path.Server != null) && (wmiNamespace != null) && (wmiClassName != null) && (wmiMethodName != null))
                    {
                        logger.Info("Safe Wmi Timeout occurred on '" + managementScope.Path.Server + "' when attempting to execute wmi class: " + wmiClassName + " method: " + wmiMethodName);
                    }
                    else
                    {
                        logger.Info("Safe Wmi Timeout occurred on RunWmiMethod");
                    }
                    throw new WmiTimeoutException(session, managementException);
                }
                else
                {
                    // There is no InvalidClass or InvalidQuery split here, so every
                    // ManagementException that is not a timeout becomes a plain WmiException.
                    throw new WmiException(session, managementException);
                }
            }
            catch (ExternalException externalException)
            {
                throw new WmiException(session, externalException);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                throw new WmiException(session, unauthorizedAccessException);
            }
            catch (TimeoutException timeoutException)
            {
                if ((managementScope != null) && (managementScope.Path != null) && (managementScope.Path.Server != null) && (wmiNamespace != null) && (wmiClassName != null) && (wmiMethodName != null))
                {
                    logger.Info("Timeout occurred on '" + managementScope.Path.Server + "' when attempting to execute wmi class: " + wmiClassName + " method: " + wmiMethodName);
                    // The "Method" parameter is filled with the class name; the method name
                    // appears only in the log4net line.
                    MWLogger.Write(MWErrorCode.ManagedWmiTimeout, "",
                        new MWLogEntryParameter("IP Address", managementScope.Path.Server),
                        new MWLogEntryParameter("Method", wmiClassName));
                }
                else
                {
                    logger.Info("Timeout occurred on WMI method execution");
                    MWLogger.Write(MWErrorCode.ManagedWmiTimeout, "Unknown WMI method and IP Address");
                }
                throw new WmiException(session, timeoutException);
            }
        }

        /// <summary>
        /// Forwarded directly, with no pool, no time limit and no exception mapping, so whatever
        /// the raw provider throws reaches the caller unchanged.
        /// </summary>
        public bool TestWmiPort(string ipAddress)
        {
            return defaultWmiProvider.TestWmiPort(ipAddress);
        }

        public WmiSession Connect(string ipAddress)
        {
            // Delegates with a null credential, which the overload below turns into a call to the
            // raw provider's single-argument Connect.
            return Connect(ipAddress, null);
        }

        /// <summary>
        /// Connect has no session yet, so the exceptions it throws carry a null session and use
        /// "Connect" as the query.
        /// </summary>
        public WmiSession Connect(string ipAddress, WindowsCredential credentials)
        {
            // RunWmiQuery needs a session whose Connection it can cast, and none exists yet, so
            // Connect maps exceptions itself around the pool call.
            try
            {
                WmiSession retVal = null;
                // RunAndWait blocks the calling thread until the work finishes or the timeout
                // expires. retVal stays null if it never completes.
                threadsForWmi.RunAndWait(() =>
                {
                    // A null credential selects the single-argument overload of the raw provider;
                    // any non-null credential is passed through unchanged.
                    if (credentials == null)
                    {
                        retVal = defaultWmiProvider.Connect(ipAddress);
                    }
                    else
                    {
                        retVal = defaultWmiProvider.Connect(ipAddress, credentials);
                    }
                }, GetTimeout(nameof(Connect)));
                // This can be null when the raw Connect returned null, or when the pool call ended
                // without finishing the lambda and without throwing.
                return retVal;
            }
            catch (ManagementException managementException)
            {
                // Every ManagementException, including a timeout reported by WMI, becomes a plain
                // WmiException here, so Connect never throws WmiTimeoutException,
                // InvalidClassException or InvalidQueryException.
                throw new WmiException(null, managementException) { Query = nameof(Connect) };
            }
            catch (ExternalException externalException)
            {
                throw new WmiException(null, externalException) { Query = nameof(Connect) };
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                throw new WmiException(null, unauthorizedAccessException) { Query = nameof(Connect) };
            }
            catch (TimeoutException timeoutException)
            {
                // Only the pool's time limit is logged. A WMI-reported timeout arrives as a
                // ManagementException and is wrapped without a log line.
                logger.Info("Timeout occurred on '" + ipAddress + "' when attempting to connect to WMI");
                MWLogger.Write(MWErrorCode.ManagedWmiTimeout, "",
                    new MWLogEntryParameter("IP Address", ipAddress),
                    new MWLogEntryParameter("Query", "Wmi Connect"));
                // Unlike RunWmiQuery, this timeout path logs the address taken from the argument,
                // which is available even though no scope exists yet.
                throw new WmiException(null, timeoutException) { Query = nameof(Connect) };
            }
        }

        /// <summary>
        /// The configuration key and the label are both "GetMachineName", so a timeout entry named
        /// GetComputerSystem has no effect on this call.
        /// </summary>
        public Win32_ComputerSystem GetComputerSystem(WmiSession session)
        {
            Win32_ComputerSystem retVal = null;
            // The pattern below is used by every query method: the pool call sits inside an
            // action, and RunWmiQuery maps whatever that action throws.
            Action action = delegate ()
            {
                // Both lambdas capture retVal. The pool work writes it, and this method reads it
                // only after RunWmiQuery has returned, which requires RunAndWait to have returned
                // first.
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetComputerSystem(session);
                }, GetTimeout("GetMachineName"));
            };
            RunWmiQuery(action, session, "GetMachineName");
            return retVal;
        }

        /// <summary>
        /// Same wrapping pattern; null comes back when the pool call ends without assigning a
        /// result and without throwing.
        /// </summary>
        public NetworkAdapters GetAllNetworkAdapters(WmiSession session)
        {
            NetworkAdapters retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetAllNetworkAdapters(session);
                }, GetTimeout(nameof(GetAllNetworkAdapters)));
            };
            RunWmiQuery(action, session, nameof(GetAllNetworkAdapters));
            return retVal;
        }

        /// <summary>
        /// Same pattern. The timeout key and the label are both the method name, so one
        /// configuration entry named GetNetworkInterfaces governs this call.
        /// </summary>
        public DataTable GetNetworkInterfaces(WmiSession session)
        {
            DataTable retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetNetworkInterfaces(session);
                }, GetTimeout(nameof(GetNetworkInterfaces)));
            };
            RunWmiQuery(action, session, nameof(GetNetworkInterfaces));
            return retVal;
        }


        /// <summary>
        /// Holder for the out parameters, since a lambda cannot assign to out parameters of its
        /// enclosing method.
        /// </summary>
        private class GetOSInformationHelper
        {
            /// <summary>
            /// Session and DefaultWmiProvider are inputs that must be set before Run. OSType,
            /// LastBootupTime, Name and Version are outputs that Run fills.
            /// </summary>
            public WmiSession Session;

            public DateTime? LastBootupTime;
            public IWmiProvider DefaultWmiProvider;
            public OSType OSType;
            public string Name;
            public Version Version;

            public void Run()
            {
                // The out arguments bind to this object's fields, so the values outlive the pool
                // work and GetOSInformation can read them back after the wait.
                OSType = DefaultWmiProvider.GetOSInformation(Session, out LastBootupTime, out Name, out Version);
            }
        }


        public OSType GetOSInformation(WmiSession session,
            out DateTime? lastBootupTime, out string name, out Version version)
        {
            // A new helper for each call keeps concurrent GetOSInformation calls from sharing
            // output fields.
            GetOSInformationHelper helper = new GetOSInformationHelper();
            helper.Session = session; 
            helper.DefaultWmiProvider = defaultWmiProvider;
            Action action = delegate ()
            {
                // Run is passed as a method group, so the pool work touches only this helper's
                // fields and no other captured locals.
                threadsForWmi.RunAndWait(helper.Run, GetTimeout(nameof(GetOSInformation)));
            };
            RunWmiQuery(action, session, nameof(GetOSInformation));
            // The out values are copied from the helper only after RunWmiQuery returns normally.
            // On any exception the method throws before reaching this point.
            lastBootupTime = helper.LastBootupTime;
            OSType retVal = helper.OSType;
            name = helper.Name;
            version = helper.Version;
            return retVal;
        }

        /// <summary>
        /// The timeout is looked up under the method name, while the label passed on below is the
        /// query text.
        /// </summary>
        public DataSet ExecuteWmiQuery(WmiSession session, WmiQuery wmiQuery)
        {
            DataSet retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.ExecuteWmiQuery(session, wmiQuery);
                }, GetTimeout(nameof(ExecuteWmiQuery)));
            };
            // The query text is logged instead of the method name; wmiQuery must be non-null here,
            // or this line throws NullReferenceException.
            RunWmiQuery(action, session, wmiQuery.Query);
            return retVal;
        }

        /// <summary>
        /// Routed through RunWmiMethod, so exceptions from this call never carry a Query, and a
        /// timeout log names the class and method instead of a query.
        /// </summary>
        public uint? ExecuteWmiMethod(WmiSession session, string wmiNamespace, string wmiClassName,
            string wmiMethodName)
        {
            uint? retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.ExecuteWmiMethod(session, wmiNamespace, wmiClassName,
                        wmiMethodName);
                }, GetTimeout(nameof(ExecuteWmiMethod)));
            };
            RunWmiMethod(action, session, wmiNamespace, wmiClassName, wmiMethodName);
            return retVal;
        }

        /// <summary>
        /// Same pattern, with the result held in ds. The key and the label are both GetTpmAssets.
        /// </summary>
        public DataSet GetTpmAssets(WmiSession session)
        {
            DataSet ds = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    ds = defaultWmiProvider.GetTpmAssets(session);
                }, GetTimeout(nameof(GetTpmAssets)));
            };
            RunWmiQuery(action, session, nameof(GetTpmAssets));
            return ds;
        }

        /// <summary>
        /// wmiQuery is optional. It is forwarded to the raw provider and also used as the label,
        /// while the timeout is looked up under the method name, not the query text.
        /// </summary>
        public List<CimObject> QueryForCimObjects(WmiSession session, string wmiNamespace,
            string wmiObject, string wmiQuery = null)
        {
            List<CimObject> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.QueryForCimObjects(session, wmiNamespace, wmiObject, wmiQuery);
                }, GetTimeout(nameof(QueryForCimObjects)));
            };
            // Logs the optional wmiQuery, which may be null. In that case only the generic timeout
            // message is written.
            RunWmiQuery(action, session, wmiQuery);
            return retVal;
        }

        /// <summary>
        /// The timeout comes from an entry named QueryForCimObject, in the singular. The label is
        /// the query text, which may be null.
        /// </summary>
        public CimClassMetaData QueryForCimMetaData(WmiSession session, string wmiNamespace,
            string wmiQuery, bool includeQualifiers = false)
        {
            CimClassMetaData retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    // includeQualifiers is passed on to the wrapped provider.
                    retVal = defaultWmiProvider.QueryForCimMetaData(session, wmiNamespace, wmiQuery,
                        includeQualifiers);
                }, GetTimeout("QueryForCimObject"));
            };
            RunWmiQuery(action, session, wmiQuery);
            return retVal;
        }

        /// <summary>
        /// Same pattern; null is the result if the pool call ends without assigning one.
        /// </summary>
        public WmiClassCache GetPerformanceCounterMappingData(WmiSession session)
        {
            WmiClassCache retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterMappingData(session);
                }, GetTimeout(nameof(GetPerformanceCounterMappingData)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterMappingData));
            return retVal;
        }

        public float GetPerformanceCounterValue(WmiSession session, 
            string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            // -1 is returned only if the pool call ends without assigning a value and without
            // throwing.
            float retVal = -1;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterValue(session,
                                wmiPropertyName, wmiClassName, wmiInstanceName);
                }, GetTimeout(nameof(GetPerformanceCounterValue)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterValue));
            return retVal;
        }

        /// <summary>
        /// Same -1 default as GetPerformanceCounterValue, with its own timeout key and label.
        /// </summary>
        public float GetPerformanceCounterValueWithPowerShell(WmiSession session,
            string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            float retVal = -1;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterValueWithPowerShell(session,
                                wmiPropertyName, wmiClassName, wmiInstanceName);
                }, GetTimeout(nameof(GetPerformanceCounterValueWithPowerShell)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterValueWithPowerShell));
            return retVal;
        }

        /// <summary>
        /// Reads the GetPerformanceCounterValue timeout entry, while exceptions and logs carry the
        /// label GetPerformanceCounterQualifiers. One configuration value therefore governs both
        /// the value read and the qualifier read.
        /// </summary>
        public WmiPerfFormattedQualifiers GetPerformanceCounterQualifiers(WmiSession session,
          string wmiPropertyName, string wmiClassName, string wmiInstanceName)
        {
            WmiPerfFormattedQualifiers retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterQualifiers(session,
                                wmiPropertyName, wmiClassName, wmiInstanceName);
                }, GetTimeout(nameof(GetPerformanceCounterValue)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterQualifiers));
            return retVal;
        }

        /// <summary>
        /// Also reads the GetPerformanceCounterValue timeout entry. The qualifiers object is
        /// forwarded to the raw provider unchanged.
        /// </summary>
        public WmiPerfRawValue GetPerformanceCounterRawValue(WmiSession session,
            WmiPerfFormattedQualifiers qualifiers, string wmiInstanceName)
        {
            WmiPerfRawValue retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterRawValue(session,
                                qualifiers, wmiInstanceName);
                }, GetTimeout(nameof(GetPerformanceCounterValue)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterRawValue));
            return retVal;
        }

        /// <summary>
        /// Same pattern. wmiClassName is forwarded but not logged, because the label is the method
        /// name.
        /// </summary>
        public List<string> GetPerformanceCounterInstances(WmiSession session, string wmiClassName)
        {
            List<string> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetPerformanceCounterInstances(session, wmiClassName);
                }, GetTimeout(nameof(GetPerformanceCounterInstances)));
            };
            RunWmiQuery(action, session, nameof(GetPerformanceCounterInstances));
            return retVal;
        }

        /// <summary>
        /// Same pattern; null is the result if the pool call ends without assigning one.
        /// </summary>
        public List<SoftwareAssetInformation> GetSoftwareAssets(WmiSession session)
        {
            List<SoftwareAssetInformation> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetSoftwareAssets(session);
                }, GetTimeout(nameof(GetSoftwareAssets)));
            };
            RunWmiQuery(action, session, nameof(GetSoftwareAssets));
            return retVal;
        }


        /// <summary>
        /// Same pattern, with the key and the label both GetSupportAssistantAssets.
        /// </summary>
        public List<SupportAssistantInformation> GetSupportAssistantAssets(WmiSession session)
        {
            List<SupportAssistantInformation> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetSupportAssistantAssets(session);
                }, GetTimeout(nameof(GetSupportAssistantAssets)));
            };
            RunWmiQuery(action, session, nameof(GetSupportAssistantAssets));
            return retVal;
        }

        /// <summary>
        /// osType is forwarded unchanged. The OSType that GetOSInformation returns fits this
        /// parameter.
        /// </summary>
        public LastLoggedOnUser GetLastLoggedOnUser(WmiSession session, OSType osType)
        {
            LastLoggedOnUser retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetLastLoggedOnUser(session, osType);
                }, GetTimeout(nameof(GetLastLoggedOnUser)));
            };
            RunWmiQuery(action, session, nameof(GetLastLoggedOnUser));
            return retVal;
        }

        /// <summary>
        /// paths is passed through as the same list reference; this wrapper does not inspect it.
        /// </summary>
        public Dictionary<string, object> GetRegistryValues(WmiSession session, List<string> paths)
        {
            Dictionary<string, object> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetRegistryValues(session, paths);
                }, GetTimeout(nameof(GetRegistryValues)));
            };
            RunWmiQuery(action, session, nameof(GetRegistryValues));
            return retVal;
        }

        /// <summary>
        /// Same pattern; null is the result if the pool call ends without assigning one.
        /// </summary>
        public SmBios GetSmBios(WmiSession session)
        {
            SmBios retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetSmBios(session);
                }, GetTimeout(nameof(GetSmBios)));
            };
            RunWmiQuery(action, session, nameof(GetSmBios));
            return retVal;
        }

        /// <summary>
        /// Same pattern, with the key and the label both GetProductKey.
        /// </summary>
        public ProductKey GetProductKey(WmiSession session)
        {
            ProductKey retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetProductKey(session);
                }, GetTimeout(nameof(GetProductKey)));
            };
            RunWmiQuery(action, session, nameof(GetProductKey));
            return retVal;
        }


        /// <summary>
        /// The return type is uint rather than uint?, so the sentinel below takes the place of a
        /// missing result.
        /// </summary>
        public uint StartService(WmiSession session, string serviceName)
        {
            // uint.MaxValue is returned only if the pool call ends without assigning a value and
            // without throwing.
            uint retVal = uint.MaxValue;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.StartService(session, serviceName);
                }, GetTimeout(nameof(StartService)));
            };
            RunWmiQuery(action, session, nameof(StartService));
            return retVal;
        }


        /// <summary>
        /// false is returned both when the raw provider reports false and when the pool call ends
        /// without assigning a value, so callers cannot tell these cases apart from the result
        /// alone.
        /// </summary>
        public bool TerminateProcessByName(WmiSession session, string processName)
        {
            bool retVal = false;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.TerminateProcessByName(session, processName);
                }, GetTimeout(nameof(TerminateProcessByName)));
            };
            RunWmiQuery(action, session, nameof(TerminateProcessByName));
            return retVal;
        }

        /// <summary>
        /// Keyed and labelled "RunCommand". The command string is forwarded but never logged by
        /// this wrapper, because the label is fixed.
        /// </summary>
        public uint ExecuteCommand(WmiSession session, string command)
        {
            // Same uint.MaxValue sentinel as StartService.
            uint retVal = uint.MaxValue;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.ExecuteCommand(session, command);
                }, GetTimeout("RunCommand"));
            };
            RunWmiQuery(action, session, "RunCommand");
            return retVal;
        }

        /// <summary>
        /// The registry getters start from null, and ignoreReturnCode is forwarded unchanged to the
        /// raw provider.
        /// </summary>
        public uint? GetDWORDRegistryValue(WmiSession session,
          RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            uint? value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetDWORDRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(GetDWORDRegistryValue)));
            };
            RunWmiQuery(action, session, nameof(GetDWORDRegistryValue));
            return value;
        }

        public string GetSZRegistryValue(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            string value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetSZRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(GetSZRegistryValue)));
            };
            RunWmiQuery(action, session, nameof(GetSZRegistryValue));
            return value;
        }

        /// <summary>
        /// Void operations still go through RunWmiQuery, so failures surface only as exceptions.
        /// The key and the label are literals equal to the method name.
        /// </summary>
        public void WriteRegistryValue(WmiSession session,
            RegistryHive hive, string path, object value, RegistryValueKind kind)
        {
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    defaultWmiProvider.WriteRegistryValue(session, hive, path, value, kind);
                }, GetTimeout("WriteRegistryValue"));
            };
            RunWmiQuery(action, session, "WriteRegistryValue");
        }

        /// <summary>
        /// Same void pattern, with the literal key "CreateRegistryKey".
        /// </summary>
        public void CreateRegistryKey(WmiSession session,
           RegistryHive hive, string path)
        {
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    defaultWmiProvider.CreateRegistryKey(session, hive, path);
                }, GetTimeout("CreateRegistryKey"));
            };
            RunWmiQuery(action, session, "CreateRegistryKey");
        }

        /// <summary>
        /// Same void pattern, with the literal key "DeleteRegistryKey".
        /// </summary>
        public void DeleteRegistryKey(WmiSession session,
            RegistryHive hive, string path)
        {
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    defaultWmiProvider.DeleteRegistryKey(session, hive, path);
                }, GetTimeout("DeleteRegistryKey"));
            };
            RunWmiQuery(action, session, "DeleteRegistryKey");
        }

        /// <summary>
        /// The key and the label are "DeleteRegistryValue", not the method name, so a configuration
        /// entry must use that spelling.
        /// </summary>
        public void DeleteRegistryKeyValue(WmiSession session,
            RegistryHive hive, string path, string value)
        {
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    defaultWmiProvider.DeleteRegistryKeyValue(session, hive, path, value);
                }, GetTimeout("DeleteRegistryValue"));
            };
            RunWmiQuery(action, session, "DeleteRegistryValue");
        }

        /// <summary>
        /// Same pattern; null is returned if the pool call ends without assigning the array.
        /// </summary>
        public string[] EnumRegistryKeys(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            string[] keys = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    keys = defaultWmiProvider.EnumRegistryKeys(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(EnumRegistryKeys)));
            };
            RunWmiQuery(action, session, nameof(EnumRegistryKeys));
            return keys;
        }

        /// <summary>
        /// The local is named keys but holds the value names returned by the raw provider.
        /// </summary>
        public string[] EnumRegistryValues(WmiSession session,
           RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            string[] keys = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    keys = defaultWmiProvider.EnumRegistryValues(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(EnumRegistryValues)));
            };
            RunWmiQuery(action, session, nameof(EnumRegistryValues));
            return keys;
        }

        /// <summary>
        /// Guid.Empty is the result if the pool call ends without assigning one and without
        /// throwing.
        /// </summary>
        public Guid GetSusClientID(WmiSession session)
        {
            Guid retVal = Guid.Empty;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetSusClientID(session);
                }, GetTimeout(nameof(GetSusClientID)));
            };
            RunWmiQuery(action, session, nameof(GetSusClientID));
            return retVal;
        }

        /// <summary>
        /// Same pattern as the other registry getters, with its own key GetBinaryRegistryValue.
        /// </summary>
        public byte[] GetBinaryRegistryValue(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            byte[] value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetBinaryRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(GetBinaryRegistryValue)));
            };
            RunWmiQuery(action, session, nameof(GetBinaryRegistryValue));
            return value;
        }

        /// <summary>
        /// Same pattern; null is the result if the pool call ends without assigning one.
        /// </summary>
        public List<HyperVResult> GetVmHostAndGuests(WmiSession session)
        {
            List<HyperVResult> retVal = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    retVal = defaultWmiProvider.GetVmHostAndGuests(session);
                }, GetTimeout(nameof(GetVmHostAndGuests)));
            };
            RunWmiQuery(action, session, nameof(GetVmHostAndGuests));
            return retVal;
        }

        /// <summary>
        /// Same pattern as the other registry getters, with null as the starting value.
        /// </summary>
        public ulong? GetQWORDRegistryValue(WmiSession session,
          RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            ulong? value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetQWORDRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(GetQWORDRegistryValue)));
            };
            RunWmiQuery(action, session, nameof(GetQWORDRegistryValue));
            return value;
        }

        /// <summary>
        /// Configured and logged under "GetExpandedStringValue" rather than the method name.
        /// </summary>
        public string GetEXPAND_SZRegistryValue(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            string value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetEXPAND_SZRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout("GetExpandedStringValue"));
            };
            RunWmiQuery(action, session, "GetExpandedStringValue");
            return value;
        }

        /// <summary>
        /// Configured and logged under "GetMultiStringValue" rather than the method name.
        /// </summary>
        public string[] GetMULTI_SZRegistryValue(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            string[] value = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    value = defaultWmiProvider.GetMULTI_SZRegistryValue(session, hive, path, ignoreReturnCode);
                }, GetTimeout("GetMultiStringValue"));
            };
            RunWmiQuery(action, session, "GetMultiStringValue");
            return value;
        }


        /// <summary>
        /// Shares both the EnumRegistryValues timeout entry and its label, so a failure here is
        /// logged and reported as if it came from EnumRegistryValues.
        /// </summary>
        public Dictionary<string, int> EnumRegistryValuesAndTypes(WmiSession session,
            RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            Dictionary<string, int> keys = null;
            Action action = delegate ()
            {
                threadsForWmi.RunAndWait(() =>
                {
                    keys = defaultWmiProvider.EnumRegistryValuesAndTypes(session, hive, path, ignoreReturnCode);
                }, GetTimeout(nameof(EnumRegistryValues)));
            };
            RunWmiQuery(action, session, nameof(EnumRegistryValues));
            return keys;
        }
    }
}
