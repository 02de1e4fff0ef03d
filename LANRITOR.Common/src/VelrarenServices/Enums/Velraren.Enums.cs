namespace LANRITOR.Common.VelrarenServices.Enums
{
    /// <summary>
    /// Agent state reason code enum
    /// </summary>
    public enum VelrarenAgentServiceStateReasonCode
    {
        NoError = 0,

        UnKnown_Error = 1,



        /// <summary>
        /// Codes are not in numeric order, and gaps are deliberate, so new members need explicit
        /// values.
        /// </summary>
        ERR_SETUP_NO_PERMISSION = 70,

        ERR_SETUP_NO_CREDENTIALS = 138,

        ERR_SETUP_COMMAND = 201,

        ERR_SETUP_COPY = 202,

        ERR_SETUP_FILTER_INSTALL = 203,

        ERR_SETUP_LOGON_PATH = 204,

        ERR_SETUP_MEMORY = 205,

        ERR_SETUP_MODULES = 206,

        ERR_SETUP_NAME = 207,

        ERR_SETUP_PASSWORD = 208,

        ERR_SETUP_REGISTER_SERVICE = 209,

        ERR_SETUP_UNINSTALL_ENTRY = 210,

        ERR_SETUP_REGISTRY = 211,

        ERR_SETUP_PREV_VERSION = 212,

        ERR_SETUP_INSTALL_CONFIG = 226,

        ERR_SETUP_DOWNLOAD_INSTALL_POLICY = 287,

        ERR_SETUP_DELETE_OLB_DATA = 327,


        ERR_SETUP_COPY_FAILED_FORMAT = 1020,

        ERR_SETUP_TIMEOUT = 2000,

        ERR_FILE_NOT_FOUND = 2001,

        ERR_CC_AGENT_DETECTED = 2002,

        //This is the custom error which is wrapping the VELRAREN to LANRITOR to MW
        ERR_DEVICE_LOST_CONTACT = 2010,

        //This is the custom error which is wrapping the VELRAREN to LANRITOR to MW
        ERR_AGENT_INSTALL_REPORTED_AN_ERROR = 2015,

        /// <summary>
        /// Declared out of numeric order; the explicit value keeps it stable whatever its position.
        /// </summary>
        ERR_ADMIN_SHARE = 9,

        IDS_AV_REQUIRES_REBOOT2 = 345,

        ERR_AGENT_INSTALLER_DOWNLOAD_ERROR = 2016,

        /// <summary>
        /// 2004 to 2006 are listed after 2016; check every value in use before picking a new one.
        /// </summary>
        ERR_SERVICE_INSTALL_TIMEOUT = 2004,

        ERR_SERVICE_DOWNLOAD_ERROR = 2005,

        ERR_SERVICE_INSTALL_ERROR = 2006,

        ERR_AGENT_NOT_INSTALLED = 2013,

        ERR_AGENT_IN_ERROR_STATE = 2014,

        ERR_SERVICE_UNINSTALL_FAILED = 2017,
        

        // following error codes are custom codes created by velraren
        WRN_AV_INSTALL_OR_UNINSTALL_NEEDS_REBOOT = 2007,

        /// <summary>
        /// Together with 2007, these are the custom codes mentioned above.
        /// </summary>
        WRN_AV_WAITING_FOR_ASSIGN_SYBERA_POLICY = 2011,

        ERR_AV_TIMEOUT_WAITING_FOR_ASSIGN_SYBERA_POLICY = 2012

    }
}
