/*
 * Numeric result codes for automation task runs: -1 for unknown, 0 for success, and 1 through 35
 * for specific causes. Each value is written out explicitly, so the number tied to a name does not
 * move if the lines are reordered.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    // NB!
    // Any changes to this Enum has to be flooded to Quartz_Task and when new entries are added - new string shall be added to the following tables
    // AutomatedTaskResultDefinition and AutomatedTaskResultDefinitionL2
    public enum AutomationTaskError
    {
        /// <summary>
        /// This is the only negative value, kept apart from the contiguous range that starts at
        /// zero.
        /// </summary>
        AUTOMATIONTASK_ERROR_UNKNOWN = -1,
        /// <summary>
        /// Zero marks success and is also the enum's default value, so an unset field of this type
        /// reads as success.
        /// </summary>
        AUTOMATIONTASK_ERROR_SUCCESS = 0,
        AUTOMATIONTASK_ERROR_OM_NOT_ENOUGH_DISK_SPACE = 1,
        AUTOMATIONTASK_ERROR_OM_REMOTE_EXECUTION_UTILITY_MISSING = 2,
        AUTOMATIONTASK_ERROR_OM_BITS_DOWNLOAD_FAILURE = 3,
        AUTOMATIONTASK_ERROR_OM_SCMESSAGING_FILE_DOWNLOAD_FAILURE = 4,
        AUTOMATIONTASK_ERROR_OM_UNZIP_FAILURE = 5,
        AUTOMATIONTASK_ERROR_DEVICE_PORT_445_BLOCKED = 6,
        AUTOMATIONTASK_ERROR_DEVICE_WMI_RPC_SERVER_NOT_AVAILABLE = 7,
        AUTOMATIONTASK_ERROR_DEVICE_WMI_UNEXPECTED_ERROR = 8,
        AUTOMATIONTASK_ERROR_DEVICE_ADMIN_SHARE_DISABLED = 9,
        AUTOMATIONTASK_ERROR_DEVICE_SERVER_SERVICE_NOT_RUNNING = 10,
        AUTOMATIONTASK_ERROR_OM_WORKSTATION_SERVICE_NOT_RUNNING = 11,
        AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_NOT_INSTALLED = 12,
        AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_EXECUTION_POLICY_NOT_SET_PROPERLLY = 13,
        AUTOMATIONTASK_ERROR_DEVICE_INVALID_CREDENTIAL = 14,
        AUTOMATIONTASK_ERROR_DEVICE_NOT_ENOUGHT_DISK_SPACE = 15,
        AUTOMATIONTASK_ERROR_DEVICE_FILE_TRANSFER_FAILURE = 16,
        AUTOMATIONTASK_ERROR_DEVICE_DIRETORY_CREATE_FAILURE = 17,
        AUTOMATIONTASK_ERROR_EXECUTION_TIMEOUT = 18,
        AUTOMATIONTASK_ERROR_GENERIC_ERROR = 19,
        AUTOMATIONTASK_ERROR_DEVICE_OFFLINE = 20,
        AUTOMATIONTASK_ERROR_SITE_CHECK_PASSED = 21,
        AUTOMATIONTASK_ERROR_DEVICE_PARAMETER_TOO_LONG = 22,
        /// <summary>
        /// Codes 23 to 25 cover SSH connection outcomes.
        /// </summary>
        AUTOMATIONTASK_ERROR_SSH_AUTHENTICATION_FAIURE = 23,
        AUTOMATIONTASK_ERROR_SSH_CONNECTION_REJECTED = 24,
        AUTOMATIONTASK_ERROR_SSH_GENERIC = 25,
        AUTOMATIONTASK_ERROR_INVALID_DEVICE_TYPE = 26,
        /// <summary>
        /// Codes 27 to 32 each name one missing script interpreter: Perl, Python, bash, sh, csh and
        /// ksh.
        /// </summary>
        AUTOMATIONTASK_ERROR_DEVICE_PERL_NOT_INSTALLED = 27,
        AUTOMATIONTASK_ERROR_DEVICE_PYTHON_NOT_INSTALLED = 28,
        AUTOMATIONTASK_ERROR_DEVICE_BASH_NOT_INSTALLED = 29,
        AUTOMATIONTASK_ERROR_DEVICE_SH_NOT_INSTALLED = 30,
        AUTOMATIONTASK_ERROR_DEVICE_CSH_NOT_INSTALLED = 31,
        AUTOMATIONTASK_ERROR_DEVICE_KSH_NOT_INSTALLED = 32,
        AUTOMATIONTASK_ERROR_DEDVICE_SSH_NOT_ENABLED = 33,
        AUTOMATIONTASK_ERROR_DEVICE_POWERSHELLCORE_NOT_INSTALLED = 34,
        /// <summary>
        /// The range currently ends at 35, so the next entry continues at 36 to keep it contiguous.
        /// </summary>
        AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_WRONG_PLATFORM = 35,
    }

}
