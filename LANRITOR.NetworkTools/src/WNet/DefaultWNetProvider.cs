/*
 * Checks whether the ADMIN$ share of a host can be reached by opening a WNetConnection to it and
 * closing it again at once. The connection uses the given credentials, or no user and password
 * when none are given, and its result code is handed back to the caller.
 */
using System;
using System.Security.Principal;
using System.Security.Permissions;
using log4net;
using System.Reflection;

namespace LANRITOR.NetworkTools.WNet
{
    public class DefaultWNetProvider : IWNetProvider
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool IsAdminShareAvailable(string ipAddress, LANRITOR.Security.CredentialManagement.WindowsCredential credentials, ref int errorCode)
        {
            bool ret = false;
            WNetConnection connection;
            if (credentials == null)
            {
                connection = new WNetConnection(null, null, ipAddress, "ADMIN$");
            }
            else
            {
                connection = new WNetConnection(credentials.GetFullyQualifiedUserName(), credentials.Password, ipAddress, "ADMIN$");
            }
            try
            {

                connection.Connect();
                if (connection.IsConnected)
                {
                    ret = true;
                }

                // Set only when Connect returns without an exception; an exception leaves
                // errorCode as passed in and the result false.
                errorCode = connection.ErrorCode;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Unexpected exception trying to connect to admin share on {0}. The exception is {1}", ipAddress, ex);
            }
            finally
            {
                connection.Disconnect();
            }

            return ret;
        }
    
    }
}
