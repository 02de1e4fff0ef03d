/*
 * Serves process listings and process termination over WCF from one shared snapshot that a timer
 * keeps refreshing. Reading ProcessSummaryCache.SummaryCache records the request time, starts a
 * one-shot timer if none is running, and returns a copy of the cached summary under a read lock.
 * On each tick, RefreshCache builds a new summary from two WMI performance samples and the
 * Win32_Process list, swaps it in under the write lock and reschedules itself. It lets the timer
 * lapse once no request has come for a minute. Process owners live in a separate map keyed by
 * process ID plus image name; FillProcessOwners fills it in the background and KillProcess removes
 * entries from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using LANRITOR.ManagementTools.Entities;
using log4net;
using LANRITOR.ManagementTools.Server.Common;

namespace LANRITOR.ManagementTools.Server.ProcessExplorer
{
	/// <summary>
	/// One service instance handles all calls, and several calls can run at once. The state it
	/// reads is static and guarded by ProcessSummaryCache's own locks.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
	public class ProcessManagement : IProcessManagement, ITargetContext
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Keeps all snapshot state in static fields, so every caller and the timer thread share
		/// one snapshot, one owner map and one timer.
		/// </summary>
		private class ProcessSummaryCache
		{
			/// <summary>
			/// Null whenever no refresh cycle is scheduled. The SummaryCache getter creates it, and
			/// RefreshCache sets it back to null after an idle minute.
			/// </summary>
			private static Timer cacheRefreshTimer;
			private static TimerCallback cacheRefreshCallback = new TimerCallback(RefreshCache);
			private static ReaderWriterLockSlim readerWriterLock = new ReaderWriterLockSlim();
			private static object thisLock = new object();
			private static ProcessMetadataSummary summaryCache = new ProcessMetadataSummary();
			/// <summary>
			/// Written on every SummaryCache read and compared by RefreshCache to decide whether to
			/// keep refreshing.
			/// </summary>
			private static DateTime lastRequestTimeStamp = DateTime.Now;
			private static Dictionary<string, string> processOwnersCache = new Dictionary<string, string>();
			private static ReaderWriterLockSlim processOwnerReaderWriterLock = new ReaderWriterLockSlim();
			/// <summary>
			/// Set while a FillProcessOwners thread runs, so GetCurrentProcessSummary does not
			/// start a second one.
			/// </summary>
			private static bool FillProcessOwnersRunning = false;

			public static ProcessMetadataSummary SummaryCache
			{
				get
				{
					// Recording the time first keeps a running refresh cycle alive. The very first
					// read still gets a copy of the initial empty summary, because the first
					// refresh happens only after the timer's one-second delay.
					lastRequestTimeStamp = DateTime.Now;
					// Double-checked creation under thisLock means concurrent first readers start
					// only one timer. The timer fires once after one second (period -1).
					if (cacheRefreshTimer == null)
					{
						lock (thisLock)
						{
							if (cacheRefreshTimer == null)
							{
								cacheRefreshTimer = new Timer(cacheRefreshCallback, null, 1000, -1);
								logger.Info("Process cache timer started.");
								WriteToLog("Process cache timer started.");
							}
						}
					}
					// Waits at most one second for the read lock. The write side is held only for
					// the reference swap in RefreshCache. On timeout the caller gets a failed
					// summary with ErrorMessage "EnteringCacheLock".
					if (readerWriterLock.TryEnterReadLock(1000))
					{
						try
						{
							// A failure while copying is reported as a failed summary with
							// ErrorMessage "CopyingCache" rather than as a fault.
							return summaryCache.Copy();
						}
						catch (Exception ex)
						{
							logger.Error("Process cache copy failed. Exception: ", ex);
							WriteToLog("Process cache copy failed. Exception: " + ex.ToString());
							return new ProcessMetadataSummary()
							{
								Succeeded = false,
								ErrorMessage = "CopyingCache"
							};
						}
						finally
						{
							readerWriterLock.ExitReadLock();
						}
					}
					else
					{
						logger.Error("Process cache entering lock failed.");
						WriteToLog("Process cache entering lock failed.");
						return new ProcessMetadataSummary()
						{
							Succeeded = false,
							ErrorMessage = "EnteringCacheLock"
						};
					}
				}
			}

			public static void RefreshCache(Object timer)
			{
				if (cacheRefreshTimer != null)
				{
					// Stop timer to prevent reentrance
					cacheRefreshTimer.Change(-1, -1);

					// After more than a minute without a SummaryCache read, the timer is dropped
					// rather than rescheduled, and the next read creates a new one. Duration keeps
					// the check positive even if the clock moved backwards.
					if (DateTime.Now.Subtract(lastRequestTimeStamp).Duration() > TimeSpan.FromMinutes(1))
					{
						cacheRefreshTimer = null;
						logger.Info("Process cache timer stopped since last request over a minute ago.");
						WriteToLog("Process cache timer stopped since last request over a minute ago.");
					}
					else
					{
						try
						{
							WriteToLog("GetProcessSummary Start");
							// The summary is built outside the write lock, so readers are blocked
							// only for the reference swap.
							ProcessMetadataSummary serviceSummary = GetCurrentProcessSummary();
							WriteToLog("GetProcessSummary End");
							readerWriterLock.EnterWriteLock();
							try
							{
								summaryCache = serviceSummary;
							}
							finally
							{
								readerWriterLock.ExitWriteLock();
							}
						}
						catch (Exception ex)
						{
							logger.Error("Updating process cache failed. Exception: ", ex);
							WriteToLog("Updating process cache failed. Exception: " + ex.ToString());
						}
						finally
						{
							// Rescheduling in finally keeps cycles going after a failed refresh.
							// The next tick comes two seconds after this one ends, so cycles are
							// at least three seconds apart once the CPU sample's one-second wait
							// is included.
							cacheRefreshTimer.Change(2000, -1);
						}
					}
				}
				else
				{
					logger.Error("cacheRefreshTimer is NULL. This should never happen.");
					WriteToLog("cacheRefreshTimer is NULL. This should never happen.");
				}
			}

			/// <summary>
			/// Memory figures are in kilobytes (bytes divided by 1024). Each Win32_Process row
			/// whose ID appears in the CPU sample becomes one ProcessMetadata. When the CPU sample
			/// is empty, the summary holds only the memory figures.
			/// </summary>
			private static ProcessMetadataSummary GetCurrentProcessSummary()
			{
				ProcessMetadataSummary serviceSummary = new ProcessMetadataSummary();

				Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
				serviceSummary.AvailablePhysicalMemory = (int)(computerInfo.AvailablePhysicalMemory / 1024);
				serviceSummary.TotalPhysicalMemory = (int)(computerInfo.TotalPhysicalMemory / 1024);

				WriteToLog("GetCPUPercentagePerProcess Start");
				SortedList<int, double> processCPUPercentage = GetCPUPercentagePerProcess();
				WriteToLog("GetCPUPercentagePerProcess End");

				if (processCPUPercentage.Count > 0)
				{
					using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("select * from Win32_Process"))
					{
						ManagementObjectCollection moc = managementObjectSearcher.Get();

						foreach (ManagementObject managementObject in moc)
						{
							string ImageName = managementObject["Name"].ToString();

							int ProcessID = Convert.ToInt32(managementObject["ProcessID"]);

							// Processes started between the CPU samples and this query have no CPU
							// entry and are left out of this snapshot. PID 0 stays in because
							// GetCPUPercentagePerProcess adds it with the idle share.
							if (processCPUPercentage.ContainsKey(ProcessID))
							{
								var mapKey = ProcessID + ImageName;

								ProcessMetadata newInfo = new ProcessMetadata();

								newInfo.ImageName = ImageName;
								newInfo.ProcessID = ProcessID;
								newInfo.Threads = Convert.ToInt32(managementObject["ThreadCount"]);

								// Any failure here, for example a row without ExecutablePath,
								// leaves Description unset.
								try
								{
									newInfo.Description = FileVersionInfo.GetVersionInfo(managementObject["ExecutablePath"].ToString()).FileDescription;
								}
								catch (Exception) { };

								// The two system pseudo-processes skip the bitness check. For
								// other processes, failing to open the process leaves IsWin64 at
								// its default.
								if (ImageName != "System Idle Process" && ImageName != "System")
								{
									try
									{
										using (Process process = Process.GetProcessById(ProcessID))
										{
											newInfo.IsWin64 = IsWin64(process.Handle);
										}
									}
									catch (Exception) { }
								}

								newInfo.CPUUsage = (int)Math.Round(processCPUPercentage.ContainsKey(ProcessID) ? processCPUPercentage[ProcessID] : 0);

								// PortableWorkingSetSize MUST NOT be used. WorkingSetSize must be used. PortableWorkingSetSize is not calculated right.
								newInfo.MemoryUsage = (int)Math.Round(Convert.ToDouble(managementObject["WorkingSetSize"]) / 1024);

								string userName = "...";
								// An upgradeable read lock is taken because only that mode can
								// later enter the write lock on the same thread.
								processOwnerReaderWriterLock.EnterUpgradeableReadLock();
								try
								{
									// While the map is empty, before FillProcessOwners first
									// finishes, lookups are skipped and UserName stays "...". Once
									// the map is filled, a process missing from it gets its owner
									// from WMI GetOwner and is added. A nonzero return from
									// GetOwner records "SYSTEM".
									if (processOwnersCache.Count > 0)
									{
										// We don't have the process owner in cache
										if (!processOwnersCache.TryGetValue(mapKey, out userName))
										{
											processOwnerReaderWriterLock.EnterWriteLock();
											try
											{
												userName = "SYSTEM";
												String[] args = new String[2];
												if (Convert.ToInt32(managementObject.InvokeMethod("GetOwner", args)) == 0)
												{
													string username = args[0];
													userName = args[1] + "\\" + username;
												}
												processOwnersCache.Add(mapKey, userName);
											}
											finally
											{
												processOwnerReaderWriterLock.ExitWriteLock();
											}
										}
									}
								}
								finally
								{
									processOwnerReaderWriterLock.ExitUpgradeableReadLock();
								}

								newInfo.UserName = userName;
								serviceSummary.ProcessMetadatas.Add(newInfo);
							}
						}
						// We must wait with processOwners until the service was running cause it doesn't work while the service starts up
						if (processOwnersCache.Count == 0 && !FillProcessOwnersRunning)
						{
							// The new thread takes over the collection and disposes it when done.
							// Otherwise it is disposed here.
							new Thread(FillProcessOwners).Start(moc);
						}
						else
						{
							moc.Dispose();
						}
					}
				}
				return serviceSummary;
			}

			/// <summary>
			/// Takes two raw performance samples one second apart. Each process's CPU share is the
			/// change in PercentProcessorTime divided by the change in Timestamp_Sys100NS. The
			/// "_Total" row is keyed -1, and rows with ID 0 are skipped in the first sample, so
			/// only processes present in both samples get a value.
			/// </summary>
			private static SortedList<int, double> GetCPUPercentagePerProcess()
			{
				SortedList<int, double> result = new SortedList<int, double>();

				SortedList<int, ManagementBaseObject> firstCheck = new SortedList<int, ManagementBaseObject>();

				// ReturnImmediately with a non-rewindable enumerator streams rows in blocks of 10
				// instead of buffering the whole result.
				EnumerationOptions enumerationOptions = new EnumerationOptions();
				enumerationOptions.ReturnImmediately = true;
				enumerationOptions.Rewindable = false;
				enumerationOptions.BlockSize = 10;

				ObjectQuery objectQuery = new ObjectQuery("Select IDProcess, Name, PercentProcessorTime, Timestamp_Sys100NS from Win32_PerfRawData_PerfProc_Process");

				using (ManagementObjectSearcher manObjSearchEnum = new ManagementObjectSearcher(new ManagementScope(), objectQuery, enumerationOptions))
				{
					foreach (ManagementBaseObject managementObject in manObjSearchEnum.Get())
					{
						int processId = Convert.ToInt32(managementObject["IDProcess"]);

						// For "_Total"
						if (managementObject["Name"].ToString() == "_Total")
						{
							processId = -1;
						}

						if (processId != 0)
						{
							firstCheck.Add(processId, managementObject);
						}
					}
				}

				// This one-second gap is the measurement window. The counters are cumulative, so
				// only their deltas carry meaning.
				Thread.Sleep(1000);

				using (ManagementObjectSearcher manObjSearchEnum = new ManagementObjectSearcher(new ManagementScope(), objectQuery, enumerationOptions))
				{
					foreach (ManagementBaseObject managementObject in manObjSearchEnum.Get())
					{
						int processId = Convert.ToInt32(managementObject["IDProcess"]);

						// For "_Total"
						if (managementObject["Name"].ToString() == "_Total")
						{
							processId = -1;
						}

						if (firstCheck.ContainsKey(processId))
						{
							ManagementBaseObject managementObject1 = firstCheck[processId];
							UInt64 CounterNew = (UInt64)managementObject["PercentProcessorTime"];
							UInt64 CounterOld = (UInt64)managementObject1["PercentProcessorTime"];
							UInt64 SystemUsageTimeNew = (UInt64)managementObject["Timestamp_Sys100NS"];
							UInt64 SystemUsageTimeOld = (UInt64)managementObject1["Timestamp_Sys100NS"];
							UInt64 CounterDelta = (CounterNew - CounterOld);
							UInt64 SystemUsageTimeDelta = (SystemUsageTimeNew - SystemUsageTimeOld);
							// Example: a counter delta of 5,000,000 over a timestamp delta of
							// 10,000,000 gives 50.
							double CPUUsage = (100.0f * CounterDelta) / SystemUsageTimeDelta;

							result.Add(processId, CPUUsage);
						}
					}
				}

				// Make it relative to one real logical core...

				double SYSTEM = result[-1];

				// Every value, _Total included, is rescaled by the _Total figure. With _Total at
				// 400 and a process at 50, the process becomes 12.5 and _Total becomes 100. If no
				// _Total row was read, the lookup above throws and RefreshCache logs the
				// exception.
				for (int index = result.Keys.Count - 1; index > -1; index--)
				{
					int key = result.Keys[index];
					result[key] = ((100.0f * result[key]) / SYSTEM);
				}

				// TOTAL sums every process except _Total, and PID 0 gets the remainder; for
				// example, a TOTAL of 37.5 gives PID 0 a value of 62.5. When TOTAL is exactly 0,
				// PID 0 gets 99.
				double TOTAL = result.Sum(p => p.Key == -1 ? 0 : p.Value);

				result.Add(0, (TOTAL == 0) ? 99 : 100 - TOTAL);
				result.Remove(-1);
				return result;
			}

			/// <summary>
			/// Returns true unless IsWow64Process reports the process as running under WOW64. On
			/// Windows versions below 5.1 the call is skipped and the method returns true.
			/// </summary>
			private static bool IsWin64(IntPtr processHandle)
			{
				bool result = false;
				if (Environment.OSVersion.Version.Major > 5 || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1))
				{
					Win32.IsWow64Process(processHandle, out result);
				}
				return !result;
			}

			/// <summary>
			/// Runs on its own thread with the Win32_Process collection from
			/// GetCurrentProcessSummary. It builds a complete owner map without holding the lock,
			/// then replaces processOwnersCache in a single swap. A failure midway, such as a
			/// duplicate key in Add, therefore leaves the old map in place. The collection is
			/// disposed and the running flag cleared whether or not the fill succeeded.
			/// </summary>
			private static void FillProcessOwners(object parameter)
			{
				WriteToLog("FillProcessOwners Start");
				FillProcessOwnersRunning = true;
				ManagementObjectCollection moc = parameter as ManagementObjectCollection;
				Dictionary<string, string> NewOwners = new Dictionary<string, string>();
				try
				{
					foreach (ManagementObject managementObject in moc)
					{
						string ImageName = managementObject["Name"].ToString();
						string mapKey = Convert.ToInt32(managementObject["ProcessID"]) + ImageName;
						string userName = "SYSTEM";
						// System Idle Process is recorded as "SYSTEM" without calling GetOwner.
						if (ImageName != "System Idle Process")
						{
							String[] args = new String[2];
							if (Convert.ToInt32(managementObject.InvokeMethod("GetOwner", args)) == 0)
							{
								string username = args[0];
								userName = args[1] + "\\" + username;
							}
						}
						NewOwners.Add(mapKey, userName);
					}
					processOwnerReaderWriterLock.EnterWriteLock();
					try
					{
						processOwnersCache = NewOwners;
					}
					finally
					{
						processOwnerReaderWriterLock.ExitWriteLock();
					}
				}
				catch (Exception exc)
				{
					logger.Error("Updating process owners failed. Exception: ", exc);
					WriteToLog("Updating process owners failed. Exception: " + exc.ToString());
				}
				finally
				{
					if (moc != null)
					{
						moc.Dispose();
					}
					FillProcessOwnersRunning = false;
					WriteToLog("FillProcessOwners End");
				}
			}

			/// <summary>
			/// Takes the composite key built in KillProcess, not a bare process ID. Removing a key
			/// that is not present does nothing.
			/// </summary>
			internal static void RemoveProcessInfo(string processId)
			{
				processOwnerReaderWriterLock.EnterWriteLock();
				try
				{
					processOwnersCache.Remove(processId);
				}
				finally
				{
					processOwnerReaderWriterLock.ExitWriteLock();
				}
			}
		}

		/// <summary>
		/// Returns the cached snapshot, which can be up to one refresh cycle old, or a failed
		/// summary if taking the lock or copying fails.
		/// </summary>
		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public ProcessMetadataSummary GetProcessMetadataSummary()
		{
			return ProcessSummaryCache.SummaryCache;
		}

		/// <summary>
		/// Kills the process, waits up to five seconds for it to exit, then drops its owner entry.
		/// Any failure, including an unknown ID in GetProcessById, is logged and returned through
		/// SetError as "KillProcessError".
		/// </summary>
		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public ProcessOperationResult KillProcess(int processID)
		{
			ProcessOperationResult result = new ProcessOperationResult();
			result.Succeeded = true;

			try
			{
				using (Process p = Process.GetProcessById(processID))
				{
					// The key is built before Kill, while the process details can still be read. The
					// cache keys use the image name, which keeps the ".exe" that ProcessName drops.
					string mapKEy = p.Id + p.ProcessName + ".exe";
					p.Kill();
					p.WaitForExit(5000);
					ProcessSummaryCache.RemoveProcessInfo(mapKEy);
				}
			}
			catch (Exception ex)
			{
				logger.Error("Kill process failed. Exception: ", ex);
				WriteToLog("Kill process failed. Exception: " + ex.ToString());
				result.SetError("KillProcessError", ex);
			}

			return result;
		}

		/// <summary>
		/// Reports the OS version string and whether the OS is 64-bit. Any exception becomes a
		/// "GeneralError" result.
		/// </summary>
		public OperationResult GetTargetContext()
		{
			var result = new OperationResult();
			result.Succeeded = true;

			try
			{
				TargetContext tc = new TargetContext();
				tc.OSVersionString = Environment.OSVersion.Version.ToString();
				tc.Is64BitOS = LANRITOR.ManagementTools.Server.Common.Win32.Is64BitOperatingSystem();
				result.ReturnValue = tc;
			}
			catch (Exception ex)
			{
				result.SetError("GeneralError", ex);
			}
			return result;
		}

		private static void WriteToLog(string message)
		{
		}
	}
}
