/*
 * Exposes Windows service management as a WCF service. Queries list services, or the services on
 * either side of a dependency, through WMI. Start, stop, pause and restart use ServiceController,
 * and changes to startup type and log-on account go through the registry, the delayed-start helper
 * and the WMI Change method. Each query turns the WMI rows into ServiceMetadata through
 * GetServiceMetadatas, which also needs the HKLM System\CurrentControlSet\Services key for the
 * delayed-start flag. Control and change operations report through OperationResult, using numeric
 * codes for Win32 service errors and keys for other failures, and Save combines both change
 * operations into one result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Win32;
using LANRITOR.ManagementTools.Entities;
using System.ServiceModel;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.WindowsServices;
using System.Security.Permissions;

namespace LANRITOR.ManagementTools.Server.WindowsServices
{
    /// <summary>
    /// With IncludeExceptionDetailInFaults set, exceptions that escape a method reach the client as
    /// faults that carry the exception details, for example the index error from GetServiceMetadata
    /// on an unknown name.
    /// </summary>
    [ServiceBehavior( IncludeExceptionDetailInFaults = true )]
    public class WindowsServiceManagement : IWindowsServiceManagement, ITargetContext
    {
        #region IWindowsServiceManagement Members
        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public List<ServiceMetadata> GetServiceList()
        {
            // The Services key is passed on only so that GetServiceStartupType can read each
            // service's DelayedAutostart value. The using blocks close all three keys after the
            // rows are converted.
            using ( RegistryKey systemKey = Registry.LocalMachine.OpenSubKey( "System" ) )
            using ( RegistryKey controlSetKey = systemKey.OpenSubKey( "CurrentControlSet" ) )
            using ( RegistryKey servicesKey = controlSetKey.OpenSubKey( "Services" ) ) {

            DataSet ds = LANRITOR.ManagementTools.Server.Common.Tools.ExecuteWmiQuery(
                "SELECT * FROM Win32_Service"
                );

            return GetServiceMetadatas( ds, servicesKey );
            }
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public ServiceMetadata GetServiceMetadata( string serviceName )
        {
            using ( RegistryKey systemKey = Registry.LocalMachine.OpenSubKey( "System" ) )
            using ( RegistryKey controlSetKey = systemKey.OpenSubKey( "CurrentControlSet" ) )
            using ( RegistryKey servicesKey = controlSetKey.OpenSubKey( "Services" ) ) {

            // The name is escaped so that a quote or backslash in it cannot end the WQL string
            // literal early.
            DataSet ds = LANRITOR.ManagementTools.Server.Common.Tools.ExecuteWmiQuery(
                "SELECT * FROM Win32_Service WHERE Name='" + EscapeWqlValue( serviceName ) + "'"
                );
            // Takes only the first row. When no service has this name the list is empty, and
            // indexing it throws ArgumentOutOfRangeException.
            return GetServiceMetadatas( ds, servicesKey )[0];
            }
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public List<ServiceMetadata> GetDependentServices( string serviceName )
        {
            using ( RegistryKey systemKey = Registry.LocalMachine.OpenSubKey( "System" ) )
            using ( RegistryKey controlSetKey = systemKey.OpenSubKey( "CurrentControlSet" ) )
            using ( RegistryKey servicesKey = controlSetKey.OpenSubKey( "Services" ) ) {

            // With Role=Antecedent the named service is the one depended on, so the rows are the
            // services that depend on it.
            DataSet ds = LANRITOR.ManagementTools.Server.Common.Tools.ExecuteWmiQuery(
                "Associators of {Win32_Service.Name='" + EscapeWqlValue( serviceName ) + "'} Where AssocClass=Win32_DependentService Role=Antecedent"
                );

            return GetServiceMetadatas( ds, servicesKey );
            }
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public List<ServiceMetadata> GetDependedOnServices( string serviceName )
        {
            using ( RegistryKey systemKey = Registry.LocalMachine.OpenSubKey( "System" ) )
            using ( RegistryKey controlSetKey = systemKey.OpenSubKey( "CurrentControlSet" ) )
            using ( RegistryKey servicesKey = controlSetKey.OpenSubKey( "Services" ) ) {

            // With Role=Dependent the named service is on the dependent side, so the rows are the
            // services it depends on.
            DataSet ds = LANRITOR.ManagementTools.Server.Common.Tools.ExecuteWmiQuery(
                "Associators of {Win32_Service.Name='" + EscapeWqlValue( serviceName ) + "'} Where AssocClass=Win32_DependentService Role=Dependent"
                );

            return GetServiceMetadatas( ds, servicesKey );
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped. In the other order, the backslash
        /// added before each quote would be doubled as well. Example: a\b'c becomes a\\b\'c. Null
        /// is returned unchanged.
        /// </summary>
        private static string EscapeWqlValue( string value )
        {
            return value == null ? value : value.Replace( "\\", "\\\\" ).Replace( "'", "\\'" );
        }

        /// <summary>
        /// Converts each row of the first table into a ServiceMetadata, reading DBNull as empty
        /// text, false or a fallback enum value, and then derives the Can* flags from the state. An
        /// empty table gives an empty list.
        /// </summary>
        private List<ServiceMetadata> GetServiceMetadatas( DataSet dsServices, RegistryKey servicesKey )
        {
            List<ServiceMetadata> metadatas = new List<ServiceMetadata>();
            foreach ( DataRow service in dsServices.Tables[0].Rows ) {
                ServiceMetadata metadata = new ServiceMetadata();
                metadata.CanPauseAndContinue = ( service["AcceptPause"] != DBNull.Value ) && (bool)service["AcceptPause"];
                metadata.CanStop = ( service["AcceptStop"] != DBNull.Value ) && (bool)service["AcceptStop"];
                metadata.Description = ( service["Description"] == DBNull.Value ) ? "" : (string)service["Description"];
                metadata.DisplayName = ( service["DisplayName"] == DBNull.Value ) ? "" : (string)service["DisplayName"];
                // LocalSystem, compared case-insensitively, is stored as an empty string, and so
                // is a missing StartName.
                metadata.LogOnAs = ( service["StartName"] == DBNull.Value ) ? "" : ( ( (string)service["StartName"] ).ToLower() == "LocalSystem".ToLower() ) ? "" : (string)service["StartName"];
                metadata.ServiceName = ( service["Name"] == DBNull.Value ) ? "" : (string)service["Name"];
                metadata.InteractWithDesktop = ( service["DesktopInteract"] != DBNull.Value ) && (bool)service["DesktopInteract"];
                // Without both a name and a start mode the startup type is Manual, since the
                // registry lookup needs the name.
                metadata.StartupType = ( service["Name"] == DBNull.Value || service["StartMode"] == DBNull.Value ) ? ServiceStartupType.Manual : Tools.GetServiceStartupType( servicesKey, (string)service["Name"], (string)service["StartMode"] );
                metadata.State = ( service["State"] == DBNull.Value ) ? ServiceState.Unknown : Tools.GetServiceState( (string)service["State"] );
                metadata.Status = ( service["Status"] == DBNull.Value ) ? ServiceStatus.Unknown : Tools.GetServiceStatus( (string)service["Status"] );
                // A missing ServiceType gives Win32OwnProcess here, while unrecognised text gives
                // Win32ShareProcess inside GetServiceType.
                metadata.Type = ( service["ServiceType"] == DBNull.Value ) ? ServiceType.Win32OwnProcess : Tools.GetServiceType( (string)service["ServiceType"] );
                metadata.ImagePath = ( service["PathName"] == DBNull.Value ) ? "" : (string)service["PathName"];
                metadata.SystemName = ( service["SystemName"] == DBNull.Value ) ? "" : (string)service["SystemName"];
                // These flags depend only on the WMI state and the accept flags. A Running service
                // with AcceptStop true and AcceptPause false gets CanBeStopped true and
                // CanBePaused false, and a StopPending service counts as startable.
                metadata.CanBeStarted = ( metadata.State == ServiceState.Stopped || metadata.State == ServiceState.StopPending );
                metadata.CanBeStopped = ( metadata.State != ServiceState.Stopped &&
                                    metadata.State != ServiceState.StopPending &&
                                    metadata.CanStop );
                metadata.CanBePaused = ( ( metadata.State == ServiceState.Running || metadata.State == ServiceState.StartPending )
                                    && metadata.CanPauseAndContinue );
                metadata.CanBeResumed = ( metadata.CanPauseAndContinue && ( metadata.State == ServiceState.Paused || metadata.State == ServiceState.PausePending ) );
                // True both for LocalSystem and for a missing StartName, because both leave
                // LogOnAs empty.
                metadata.IsLocalSystemAccount = string.IsNullOrEmpty( metadata.LogOnAs );
                metadatas.Add( metadata );
            }

            return metadatas;
        }


        /// <summary>
        /// The result starts as success, and only the error paths below change it.
        /// </summary>
        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult StartService( string serviceName, string[] args )
        {
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                using ( System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController( serviceName ) ) {
                // A stopped or stop-pending service is started, and a paused or pause-pending one
                // is continued. Any other state gets no command, and in every case the method then
                // waits up to 5 seconds for Running.
                if ( controller.Status == System.ServiceProcess.ServiceControllerStatus.Stopped ||
                    controller.Status == System.ServiceProcess.ServiceControllerStatus.StopPending ) {
                    // Arguments are passed only when there is at least one, so both null and an
                    // empty array use the plain Start.
                    if ( args != null && args.Length > 0 ) {
                        controller.Start( args );
                    } else {
                        controller.Start();
                    }
                } else if ( controller.Status == System.ServiceProcess.ServiceControllerStatus.Paused ||
                    controller.Status == System.ServiceProcess.ServiceControllerStatus.PausePending ) {
                    controller.Continue();
                }
                controller.WaitForStatus( System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds( 5 ) );
                }
            } catch ( System.ServiceProcess.TimeoutException tex ) {
                // A timeout while waiting for Running is reported with this key rather than
                // through the Win32 code path.
                opResult.SetError( "ServiceStartedThenStoppedError", tex );
            } catch ( Exception ex ) {
                // A Win32 service code from the inner exception takes precedence, and any other
                // failure gets the generic key.
                if ( !SetSystemErrorCode( ex, opResult ) ) {
                    opResult.SetError( "StartServiceError", ex );
                }
            }

            return opResult;
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult StopService( string serviceName )
        {
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                using ( System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController( serviceName ) ) {
                // A service that is already stopping, or cannot stop, gets no Stop call, but the
                // wait below still runs. It succeeds only if the service reaches Stopped within 10
                // seconds, and a timeout here goes through the generic catch.
                if ( controller.Status != System.ServiceProcess.ServiceControllerStatus.Stopped &&
                    controller.Status != System.ServiceProcess.ServiceControllerStatus.StopPending &&
                    controller.CanStop ) {
                    controller.Stop();
                }
                controller.WaitForStatus( System.ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds( 10 ) );
                }
            } catch ( Exception ex ) {
                if ( !SetSystemErrorCode( ex, opResult ) ) {
                    opResult.SetError( "StopServiceError", ex );
                }
            }
            return opResult;
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult PauseService( string serviceName )
        {
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                using ( System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController( serviceName ) ) {
                // Pause is sent only to a running or start-pending service that accepts pause.
                // Otherwise the wait decides the result: an already paused service succeeds, and
                // others fail after 10 seconds.
                if ( controller.Status == System.ServiceProcess.ServiceControllerStatus.Running ||
                    controller.Status == System.ServiceProcess.ServiceControllerStatus.StartPending ) {
                    if ( controller.CanPauseAndContinue ) {
                        controller.Pause();
                    }
                }
                controller.WaitForStatus( System.ServiceProcess.ServiceControllerStatus.Paused, TimeSpan.FromSeconds( 10 ) );
                }
            } catch ( Exception ex ) {
                if ( !SetSystemErrorCode( ex, opResult ) ) {
                    opResult.SetError( "PauseServiceError", ex );
                }
            }
            return opResult;
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult RestartService( string serviceName )
        {
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                using ( System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController( serviceName ) ) {
                // A service that cannot stop is left untouched, and the result stays successful.
                if ( controller.CanStop ) {
                    if ( controller.Status != System.ServiceProcess.ServiceControllerStatus.Stopped &&
                    controller.Status != System.ServiceProcess.ServiceControllerStatus.StopPending ) {
                        controller.Stop();
                    }
                    controller.WaitForStatus( System.ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds( 10 ) );
                    // The status is read again after the wait, so Start is called only once the
                    // service has stopped. A timeout in either wait is reported as
                    // "ServiceStartedThenStoppedError".
                    if ( controller.Status == System.ServiceProcess.ServiceControllerStatus.Stopped ||
                        controller.Status == System.ServiceProcess.ServiceControllerStatus.StopPending ) {
                        controller.Start();
                    }
                    controller.WaitForStatus( System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds( 5 ) );
                }
                }
            } catch ( System.ServiceProcess.TimeoutException tex ) {
                opResult.SetError( "ServiceStartedThenStoppedError", tex );
            } catch ( Exception ex ) {
                if ( !SetSystemErrorCode( ex, opResult ) ) {
                    opResult.SetError( "RestartServiceError", ex );
                }
            }

            return opResult;
        }

        /// <summary>
        /// Records an error only for a Win32Exception held as the inner exception whose native code
        /// lies from 1051 to 1084 inclusive, and records it by that numeric code. A true return
        /// tells the caller the error is already set. Example: inner code 1060 returns true, while
        /// inner code 5 or no inner exception returns false.
        /// </summary>
        private bool SetSystemErrorCode( Exception ex, OperationResult result )
        {
            //set windows service system error code
            if ( ex.InnerException != null && ( ex.InnerException is System.ComponentModel.Win32Exception ) &&
                ( ex.InnerException as System.ComponentModel.Win32Exception ).NativeErrorCode.InRange( 1051, 1084 ) ) {
                System.ComponentModel.Win32Exception wex = ( ex.InnerException as System.ComponentModel.Win32Exception );
                result.SetError( wex.NativeErrorCode, ex );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Boot, System and any other value not handled below return success without changing
        /// anything.
        /// </summary>
        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult SetServiceStartupType( string serviceName, ServiceStartupType type )
        {
            // HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\"Service Name"
            // Start  REG_DWORD         (2) Auto Start | (3) Manual | (4) Disabled
            // DelayedAutoStart REG_DWORD (1) Delayed Automatic Start | (not exist) Automatic | (not exist) Manual | (not exist) Disabled
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                // The service key is opened writable. If it does not exist, the null key makes
                // SetValue throw, and the catch reports "ChangeStartupTypeError".
                using ( RegistryKey systemKey = Registry.LocalMachine.OpenSubKey( "System" ) )
                using ( RegistryKey controlSetKey = systemKey.OpenSubKey( "CurrentControlSet" ) )
                using ( RegistryKey servicesKey = controlSetKey.OpenSubKey( "Services" ) )
                using ( RegistryKey serviceSubkey = servicesKey.OpenSubKey( serviceName, true ) ) {
                int result = 0;
                if ( type == ServiceStartupType.Automatic ||
                    type == ServiceStartupType.Disabled ||
                    type == ServiceStartupType.Manual ) {
                    // The enum value is written directly as the Start value, so this relies on
                    // Automatic, Manual and Disabled having the numeric values listed above.
                    serviceSubkey.SetValue( "Start", (int)type );
                    // Clearing the delayed flag turns a delayed-start service into plain
                    // automatic, manual or disabled.
                    if ( Environment.OSVersion.Version.Major >= 6 ) {
                        //doesn't exist on XP or below
                        result = Tools.SetDelayedAutoStart( serviceName, false );
                    }
                } else {
                    if ( type == ServiceStartupType.AutomaticDelayedStart ) {
                        // Delayed start is stored as Start value 2 plus the delayed flag, which
                        // SetDelayedAutoStart sets.
                        serviceSubkey.SetValue( "Start", 2 );
                        if ( Environment.OSVersion.Version.Major >= 6 ) {
                            //doesn't exist on XP or below
                            result = Tools.SetDelayedAutoStart( serviceName, true );
                        }
                    }
                }
                // A nonzero Win32 error from SetDelayedAutoStart marks failure, even though the
                // Start value has already been written.
                if ( result != 0 ) {
                    opResult.SetError( "DelayedAutoStartError" );
                }
                }
            } catch ( Exception ex ) {
                opResult.SetError( "ChangeStartupTypeError", ex );
            }
            return opResult;
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult SetServiceAccountToLocalSystem( string serviceName, bool interactWithDesktop )
        {
            // LocalSystem with an empty password goes through the same WMI Change call as any
            // other account.
            return SetServiceAccount( serviceName, "LocalSystem", "", interactWithDesktop );
        }

        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public OperationResult SetServiceAccount( string serviceName, string username, string password, bool interactWithDesktop )
        {
            OperationResult opResult = new OperationResult();
            opResult.Succeeded = true;
            try {
                // The object path names the service's Win32_Service instance, with the name
                // escaped for the quoted literal.
                using ( System.Management.ManagementObject service = new System.Management.ManagementObject(
                    new System.Management.ManagementPath( string.Format( "Win32_Service.Name='{0}'", EscapeWqlValue( serviceName ) ) ) ) ) {
                    System.Management.ManagementBaseObject wmiparams = service.GetMethodParameters( "Change" );
                    wmiparams["StartName"] = username;
                    wmiparams["StartPassword"] = password;
                    wmiparams["DesktopInteract"] = interactWithDesktop;
                    System.Management.ManagementBaseObject output = service.InvokeMethod( "Change", wmiparams, null );
                    object outParams = output.Properties["ReturnValue"].Value;
                    int retVal = System.Convert.ToInt32( outParams );

                    // Return code 0 means success, and 1 to 24 map to error keys. Any other
                    // nonzero code fails with an empty error key. These fields are set directly,
                    // so no exception text is recorded for such failures.
                    if ( retVal != 0 ) {
                        string error = "";
                        switch ( retVal ) {
                            case 1:
                                error = "NotSupportedError"; // The request is not supported.;
                                break;
                            case 2:
                                error = "AccessDeniedError"; // The user did not have the necessary access.;
                                break;
                            case 3:
                                error = "DependentServicesRunningError"; // The service cannot be stopped because other services that are running are dependent on it.;
                                break;
                            case 4:
                                error = "InvalidServiceControlError"; // The requested control code is not valid, or it is unacceptable to the service.;
                                break;
                            case 5:
                                error = "ServiceCannotAcceptControlError"; // The requested control code cannot be sent to the service because the state of the service (Win32_BaseService.State property) is equal to 0, 1, or 2.;
                                break;
                            case 6:
                                error = "ServiceNotActiveError"; // The service has not been started.;
                                break;
                            case 7:
                                error = "ServiceRequestTimeoutError"; // The service did not respond to the start request in a timely fashion.;
                                break;
                            case 8:
                                error = "UnknownFailureError"; // Unknown failure when starting the service.;
                                break;
                            case 9:
                                error = "PathNotFoundError"; // The directory path to the service executable file was not found.;
                                break;
                            case 10:
                                error = "ServiceAlreadyRunningError"; // The service is already running.;
                                break;
                            case 11:
                                error = "ServiceDatabaseLockedError"; // The database to add a new service is locked.;
                                break;
                            case 12:
                                error = "ServiceDependencyDeletedError"; // A dependency this service relies on has been removed from the system.;
                                break;
                            case 13:
                                error = "ServiceDependencyFailureError"; // The service failed to find the service needed from a dependent service.;
                                break;
                            case 14:
                                error = "ServiceDisabledError"; // The service has been disabled from the system.;
                                break;
                            case 15:
                                error = "ServiceLogonFailureError"; // The service does not have the correct authentication to run on the system.;
                                break;
                            case 16:
                                error = "ServiceMarkedForDeletionError"; // This service is being removed from the system.;
                                break;
                            case 17:
                                error = "ServiceNoThreadError"; // The service has no execution thread.;
                                break;
                            case 18:
                                error = "StatusCircularDependencyError"; // The service has circular dependencies when it starts.;
                                break;
                            case 19:
                                error = "StatusDuplicateNameError"; // A service is running under the same name.;
                                break;
                            case 20:
                                error = "StatusInvalidNameError"; // The service name has invalid characters.;
                                break;
                            case 21:
                                error = "StatusInvalidParameterError"; // Invalid parameters have been passed to the service.;
                                break;
                            case 22:
                                error = "StatusInvalidServiceAccountError"; // The account, which this service runs under, is invalid or lacks the privileges to run the service.;
                                break;
                            case 23:
                                error = "StatusServiceExistsError"; // The service exists in the service database.;
                                break;
                            case 24:
                                error = "ServiceAlreadyPausedError"; // The service is currently paused in the system.;
                                break;
                        }
                        opResult.Succeeded = false;
                        opResult.ErrorMessage = error;
                    }
                }
            } catch ( Exception ex ) {
                opResult.SetError( "ChangeLogOnAccountError", ex );
            }
            return opResult;
        }

        /// <summary>
        /// Applies the startup-type change and then the log-on change, each only when flagged and
        /// each in its own try, so a failure in the first does not stop the second. Both success
        /// flags start true, so a change that was not requested reads as succeeded.
        /// </summary>
        [CurrentUserPrincipalPermission( SecurityAction.Demand )]
        public ServicePropertyChangeResults Save( string serviceName, ServicePropertyChanges changes )
        {
            ServicePropertyChangeResults results = new ServicePropertyChangeResults();

            results.StartupTypeSucceeded = true;
            results.LogOnAsSucceeded = true;
            if ( changes.StartupTypeChanged ) {
                results.StartupTypeChangeRequested = true;
                try {
                    OperationResult opResult = SetServiceStartupType( serviceName, changes.StartupType );
                    results.StartupTypeSucceeded = opResult.Succeeded;
                    results.StartupTypeErrorMessage = opResult.ErrorMessage;
                    results.StartupTypeExceptionMessage = opResult.ExeptionMessage;
                    results.StartupTypeEntireException = opResult.EntireExeption;
                } catch ( Exception ex ) {
                    results.StartupTypeSucceeded = false;
                    results.StartupTypeErrorMessage = "ChangeStartupTypeError";
                    results.StartupTypeExceptionMessage = ex.Message;
                    results.StartupTypeEntireException = ex.ToString();
                }
            }

            if ( changes.LogOnAsChanged ) {
                results.LogOnAsChangeRequested = true;
                try {
                    OperationResult opResult = new OperationResult();
                    bool valid = true;
                    OperationResult rightGrantResult = new OperationResult(){ Succeeded = true };
                    bool newRightGranted = false;
                    // The LocalSystem path leaves valid true, newRightGranted false and the
                    // right-grant result successful.
                    if ( changes.LogOnAsLocalSystemAccount ) {
                        opResult = SetServiceAccountToLocalSystem( serviceName, changes.InteractWithDesktop );
                    } else {
                        // The log-on right is granted before the account is changed, and the
                        // credentials are checked only after the change. A failed check is
                        // reported only through LogOnAsValidAccount. An exception escaping any of
                        // these three calls lands in the catch below, which reports
                        // "UnknownFailureError".
                        rightGrantResult = Tools.AddServiceLogonRight( changes.LogOnAsUsername, out newRightGranted );
                        opResult = SetServiceAccount( serviceName, changes.LogOnAsUsername, changes.LogOnAsPassword, changes.InteractWithDesktop );
                        valid = Tools.ValidateAccount( changes.LogOnAsUsername, changes.LogOnAsPassword );
                    }

                    results.LogOnAsValidAccount = valid;
                    results.NewLogOnAsAServiceRightGranted = newRightGranted;
                    results.LogOnAsAServiceGrantedSucceeded = rightGrantResult.Succeeded;
                    results.LogOnAsAServiceGrantedErrorMessage = rightGrantResult.ErrorMessage;
                    results.LogOnAsAServiceGrantedExceptionMessage = rightGrantResult.ExeptionMessage;
                    results.LogOnAsAServiceGrantedEntireException = rightGrantResult.EntireExeption;

                    results.LogOnAsSucceeded = opResult.Succeeded;
                    results.LogOnAsErrorMessage = opResult.ErrorMessage;
                    results.LogOnAsExceptionMessage = opResult.ExeptionMessage;
                    results.LogOnAsEntireException = opResult.EntireExeption;
                } catch ( Exception ex ) {
                    results.LogOnAsSucceeded = false;
                    results.LogOnAsErrorMessage = "UnknownFailureError";
                    results.LogOnAsExceptionMessage = ex.Message;
                    results.LogOnAsEntireException = ex.ToString();
                }
            }

            return results;
        }
        #endregion IWindowsServiceManagement Members

        /// <summary>
        /// Returns the OS version string and the flag from Win32.Is64BitOperatingSystem inside
        /// ReturnValue, or "GeneralError" if gathering them throws.
        /// </summary>
        public OperationResult GetTargetContext()
        {
            OperationResult result = new OperationResult();
            result.Succeeded = true;

            try
            {
                TargetContext context = new TargetContext();
                context.OSVersionString = Environment.OSVersion.Version.ToString();
                context.Is64BitOS = Win32.Is64BitOperatingSystem();
                result.ReturnValue = context;
            }
            catch (Exception ex)
            {
                result.SetError("GeneralError", ex);
            }

            return result;
        }
    }
}
