/*
 * Console entry point that reads a command, login and password from piped standard input or from
 * the command line. It opens shared memory and the SDK connection, signs in, then runs one command
 * handler chosen by the command word. Any exception is printed as a JSON array of the exception
 * and its inner exceptions, and the process exits with ErrException; success exits with 0. Shared
 * memory is released in finally whenever a Program instance exists.
 */
using System;
using System.Diagnostics;
using SOS.SDK;
using System.Web;
using System.Collections.ObjectModel;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Enums;

namespace OlbConnector
{
    class Program
    {
        /// <summary>
        /// Process exit code returned for any caught exception.
        /// </summary>
        static readonly int ErrException = unchecked((int)0x80000029);

        private string _login = null;
        private string _password = null;
        private DataManager _dataManager = null;

        /// <summary>
        /// Positions in params_. Each command reads its own extra slots, so indices 3 to 7 mean
        /// different things per command; for example, index 4 is the scheduled flag for backup but
        /// the recovery directory for restore.
        /// </summary>
        private const int COMMAND_PARAM_IDX = 0;
        private const int LOGIN_PARAM_IDX = 1;
        private const int PASSWORD_PARAM_IDX = 2;
        private const int TASK_ID_PARAM_IDX = 3;                // For backup command only
        private const int SCHEDULED_PARAM_IDX = 4;              // For backup command only
        private const int RECOVERY_DIR_PARAM_IDX = 4;           // For restore command only, because task ID is not necessary for restore.
        private const int OVERRIDE_PARAM_IDX = 5;               // For restore command only
        private const int LOGOUT_PARAM_IDX = 6;                 // For restore command only
        private const int PROXY_ENABLED_PARAM_IDX = 3;          // For proxy command only
        private const int PROXY_ADDRESS_PARAM_IDX = 4;          // For proxy command only
        private const int PROXY_PORT_PARAM_IDX = 5;             // For proxy command only
        private const int PROXY_USER_PARAM_IDX = 6;             // For proxy command only
        private const int PROXY_PASSWORD_PARAM_IDX = 7;         // For proxy command only

        //
        // Initialize the object
        //
        private void initialize(string login, string password)
        {
            _login = login;
            _password = password;

            // Open shared memory interface 
            _dataManager = new DataManager(Constants.DataSharedMemoryName, Constants.DataSharedMemorySize, 0L);
            _dataManager.Init(Constants.BackupEventName, Constants.SharedMemoryMutexName);

            // The SDK connection is opened here, before any sign-in, so Main must call initialize
            // before CommandHandlerLogin runs.
            InfrascaleClient.Get().Connect();
        }
        //
        // Uninitialize
        //
        private void uninitialize()
        {
            // Cleanup
            if (_dataManager != null)
                _dataManager.Uninitialize();
        }

        public DataManager GetDataManager() { return _dataManager; }

        public static string ReadConsoleLine()
        {
            string cl = System.Console.ReadLine();
            // End of input gives null, which is mapped to an empty string, so missing piped lines
            // become empty parameters.
            if (cl != null) { return cl; }
            return "";
        }

        static int Main(string[] args)
        {
            Program handler = null;

            try
            {
                int argCount = 0;       // If we are called by Python we should get this.
                Collection<string> params_ = new Collection<string>();

                // Piped input starts with a count line; for example, "3", "backup", "user", "pw"
                // yields [backup, user, pw]. A first line that is not a number is still consumed,
                // and argCount stays 0.
                if (Console.IsInputRedirected && Int32.TryParse(ReadConsoleLine(), out argCount))
                {
                    // Called by Python
                    for (int i = 0; i != argCount; ++i)
                    {
                        params_.Add(ReadConsoleLine());
                    }
                }
                
                // A zero count, or no piped count at all, falls back to the process arguments.
                if (argCount == 0)
                {
                    // Called by Windows PowerShell or command line equivalent
                    params_ = new Collection<string>(args);
                }
                
                // Fewer than three parameters throw ArgumentOutOfRangeException here, which the
                // catch block reports like any other error.
                string command = params_[COMMAND_PARAM_IDX];
                string login = params_[LOGIN_PARAM_IDX];
                string password = params_[PASSWORD_PARAM_IDX];
                bool logout = false;

                // Empty values are rejected before shared memory or the connection is opened.
                if (command == "")
                    throw new ArgumentNullException("command");
                if (login == "")
                    throw new ArgumentNullException("login");
                if (password == "")
                    throw new ArgumentNullException("password");

                CommandHandler ch = null;

                handler = new Program();
                handler.initialize(login, password);

                switch (command)
                {
                    case "backup":
                    case "BACKUP":
                        {
                            string taskId = params_[TASK_ID_PARAM_IDX];
                            // Scheduled only when a fifth parameter equals "1"; the task id at
                            // index 3 is required and throws if absent.
                            bool scheduled = params_.Count > SCHEDULED_PARAM_IDX ? params_[SCHEDULED_PARAM_IDX] == "1" : false;
                            ch = new CommandHandlerBackupNow(handler.GetDataManager(), taskId, scheduled);
                        }
                        break;

                    case "restore":
                    case "RESTORE":
                    {
                            string taskId = params_.Count > TASK_ID_PARAM_IDX ? params_[TASK_ID_PARAM_IDX] : "";
                            string recoveryDir = params_.Count > RECOVERY_DIR_PARAM_IDX ? params_[RECOVERY_DIR_PARAM_IDX] : ""; 
                            if (String.IsNullOrWhiteSpace(recoveryDir))
                                throw new ArgumentNullException("recovery directory");

                            ConflictResolutionContract conflictResolution = ConflictResolutionContract.Overwrite;
                            // With no override parameter the restore overwrites; any value other
                            // than "OVERRIDE" makes it skip conflicts.
                            if (params_.Count > OVERRIDE_PARAM_IDX && !params_[OVERRIDE_PARAM_IDX].Equals("OVERRIDE"))
                                conflictResolution = ConflictResolutionContract.Skip;
                            // Only restore can request sign-out, by passing LOGOUT as the seventh
                            // parameter.
                            logout = params_.Count > LOGOUT_PARAM_IDX ? params_[LOGOUT_PARAM_IDX].Equals("LOGOUT") : false;

                            ch = new CommandHandlerRestore(handler.GetDataManager(), taskId, recoveryDir, conflictResolution);
                        }
                        break;
                    case "pause":
                    case "PAUSE":
                        {
                            ch = new CommandHandlerPauseBackup();
                        }
                        break;

                    case "resume":
                    case "RESUME":
                        {
                            ch = new CommandHandlerResumeBackup();
                        }
                        break;

                    case "cancel":
                    case "CANCEL":
                        {
                            ch = new CommandHandlerCancelBackup();
                        }
                        break;

                    case "proxy":
                    case "PROXY":
                        {
                            string proxyEnabled = params_[PROXY_ENABLED_PARAM_IDX];
                            string proxyAddress = params_[PROXY_ADDRESS_PARAM_IDX];
                            string proxyPort = params_[PROXY_PORT_PARAM_IDX];
                            string proxyUser = params_[PROXY_USER_PARAM_IDX];
                            string proxyPassword = params_[PROXY_PASSWORD_PARAM_IDX];
                            // All five proxy parameters are required; ushort.Parse throws on text
                            // that is not a number from 0 to 65535, which also ends the run
                            // through the catch block.
                            ch = new CommandHandlerProxy(proxyEnabled == "1", proxyAddress, ushort.Parse(proxyPort), proxyUser, proxyPassword);
                        }
                        break;

                    case "login":
                    case "LOGIN":
                    // The login command and any unknown command leave ch null, so only the sign-in
                    // below runs.
                    default:
                        {
                            break;
                        }
                }
                // Sign-in always runs after the switch and before the handler, so the handler can
                // read the identity from InfrascaleClient; argument errors raised inside the
                // switch stop the run before sign-in.
                new CommandHandlerLogin(login, password).Handle();
                if (ch != null)
                    ch.Handle();

                if (logout)
                {
                    // Reached only when a restore asked for LOGOUT; it signs out with the current
                    // identity and then disconnects.
                    InfrascaleClient.Get().SignOut(new SignOutRequest
                    {
                        Identity = InfrascaleClient.GetIdentity(),
                    });
                    InfrascaleClient.Get().Disconnect();
                }

            } // try
            catch (Exception ex)
            {
                Console.Write("[ ");
                while( ex != null ) 
                {
                    // With the quote flag set, each value comes back quoted and escaped, giving
                    // entries like {"type": "System.ArgumentNullException", "message" : "...",
                    // "stacktrace": "..." }.
                    var result = "{\"type\": " + HttpUtility.JavaScriptStringEncode(ex.GetType().ToString(), true) + ", \"message\" : " + HttpUtility.JavaScriptStringEncode(ex.Message, true) + ", \"stacktrace\": " + HttpUtility.JavaScriptStringEncode(ex.StackTrace, true) + " }";
                    Console.Write(result);
                    ex = ex.InnerException;
                    if( ex != null )
                        Console.Write(", ");
                }
                // Commas are written only between entries, so the whole output forms one JSON
                // array.
                Console.WriteLine(" ]");
                return ErrException;
            } // catch
            finally
            {
                // handler is still null when the failure came before Program was created, such as
                // a short parameter list, and then there is nothing to release.
                if (handler != null)
                    handler.uninitialize();
            }
            return 0;
        } // Main()
    } // class Program
} // namespace
