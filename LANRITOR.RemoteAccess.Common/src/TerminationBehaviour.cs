/*
 * Turns a termination reason into follow-up actions based only on the numeric range of its code.
 * Up to 99 means a local close with no error; 100 to 199 means a remote close that is worth
 * reconnecting; 200 to 300 means an error to show, with everything stopped.
 */
namespace LANRITOR.RemoteAccess.Common
{
    public class TerminationBehaviour
    {
        public bool DisplayError { get; set; }
        public bool AutoReconnect { get; set; }
        public ClientAppAdministration ClientAppHandlingOption { get; set; }
        public ServerAppAdministration ServerAppHandlingOption { get; set; }
        public ClickOnceAdministration ClickOnceHandlingOption { get; set; }
        public SocketAdministration SocketHandlingOption { get; set; }

        /// <summary>
        /// Codes above 300 match no branch and keep the defaults: both flags false and every option
        /// at its first member, DoNothing.
        /// </summary>
        public static TerminationBehaviour GetReasonBehaviour(TerminationReason reason)
        {
            TerminationBehaviour behaviour = new TerminationBehaviour();
            int reasonCode = (int)reason;

            #region Locally closed and Not errors - ServerAppAdministration to Stop
            // Negative codes land here too. Example: code 150 skips this branch and gets
            // AutoReconnect with a forced socket reconnect.
            if (reasonCode <= 99)
            {
                behaviour.AutoReconnect = false;
                behaviour.DisplayError = false;  //don't specify for now
                behaviour.SocketHandlingOption = SocketAdministration.Close;
                behaviour.ClientAppHandlingOption = ClientAppAdministration.DoNothing;
                behaviour.ServerAppHandlingOption = ServerAppAdministration.Stop;
                behaviour.ClickOnceHandlingOption = ClickOnceAdministration.Exit;
            }
            #endregion

            #region Remotely closed and Not errors - ServerAppAdministration to Ignore
            else if (reasonCode >= 100 && reasonCode <= 199)
            {
                behaviour.AutoReconnect = true;
                behaviour.DisplayError = false;  //don't specify for now
                behaviour.SocketHandlingOption = SocketAdministration.ForceReconnect;
                behaviour.ClientAppHandlingOption = ClientAppAdministration.DoNothing;
                behaviour.ServerAppHandlingOption = ServerAppAdministration.DoNothing;
                behaviour.ClickOnceHandlingOption = ClickOnceAdministration.DoNothing;
            }
            #endregion

            #region Error related actions
            else if (reasonCode >= 200 && reasonCode <= 300)
            {
                // The only range that shows an error and stops both the client and server
                // applications.
                behaviour.AutoReconnect = false;
                behaviour.DisplayError = true;
                behaviour.SocketHandlingOption = SocketAdministration.Close;
                behaviour.ClientAppHandlingOption = ClientAppAdministration.Stop;
                behaviour.ServerAppHandlingOption = ServerAppAdministration.Stop;
                behaviour.ClickOnceHandlingOption = ClickOnceAdministration.Exit;
            }
            #endregion

            return behaviour;
        }
    }
}
