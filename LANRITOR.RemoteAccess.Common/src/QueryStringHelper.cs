/*
 * Turns a launch query string into a RemoteParameters object. It reads each known key with the key
 * names RemoteParameters also declares and converts it to the target type. Screen size is read
 * only for non-full-screen requests. The password is optionally decrypted, depending on an
 * application setting.
 */
using System;
using System.Web;
using LANRITOR.RemoteAccess.Common.Properties;
using IXTADOR.Common.Encryption;

namespace LANRITOR.RemoteAccess.Common
{
    public static class QueryStringHelper
    {
        public static bool TryParse(string query, out RemoteParameters remoteParms)
        {
            // The result object is created before the empty check, so even on a false return the
            // caller gets a non-null, default-valued object.
            remoteParms = new RemoteParameters();
            
            // False is returned only for a null or empty query. A missing or malformed
            // SessionGuid, OMGuid, RemoteService or CommunicationProtocolVersion makes the Guid,
            // Enum.Parse or Version call throw out of this method instead.
            if (string.IsNullOrEmpty(query))
                return false;
            
            // ParseQueryString decodes each value exactly once. A literal plus sign therefore
            // becomes a space.
            var nameValueCollection = HttpUtility.ParseQueryString(query);

            remoteParms.AlternateShell = nameValueCollection["AlternateShell"];
            remoteParms.VCName = nameValueCollection["VCName"];
            remoteParms.WindowTitle = nameValueCollection["WindowTitle"];
            // Convert.ToBoolean returns false for a missing key (null) and accepts "true" or
            // "false" in any case. Any other text throws a FormatException, and the same rule
            // applies to the other boolean keys.
            remoteParms.RedirectDrives = Convert.ToBoolean(nameValueCollection["RedirectDrives"]);
            remoteParms.ConnectToConsole = Convert.ToBoolean(nameValueCollection["ConnectToConsole"]);
            remoteParms.SessionGuid = new Guid(nameValueCollection["SessionGuid"]);
            remoteParms.OMGuid = new Guid(nameValueCollection["OMGuid"]);
            // Enum.Parse matches the enum member name case-sensitively, and it also accepts a
            // numeric value given as text.
            remoteParms.Application = (RemoteService)Enum.Parse(typeof(RemoteService), nameValueCollection["RemoteService"]);
            remoteParms.ApplicationParams = nameValueCollection["ApplicationParams"];
            remoteParms.ApplicationPath = nameValueCollection["ApplicationPath"];
            remoteParms.BaseSCMessagingUrl = nameValueCollection["BaseSCMessagingUrl"];
            remoteParms.UseWcf = Convert.ToBoolean(nameValueCollection["UseWcf"]);
            remoteParms.Domain = nameValueCollection["Domain"];
            remoteParms.UserName = nameValueCollection["UserName"];
            remoteParms.AMTDeviceIP = nameValueCollection["AMTDeviceIP"];
            remoteParms.AMTUserID = nameValueCollection["AMTUserID"];
            remoteParms.AMTPassword = nameValueCollection["AMTPassword"];
            remoteParms.PortRedirected = Convert.ToBoolean(nameValueCollection["PortRedirected"]);
            // A missing VNCServerPort becomes 0, because Convert.ToInt32 maps null to zero.
            remoteParms.VNCServerPort = Convert.ToInt32(nameValueCollection["VNCServerPort"]);
            // Without a FullScreen key the session is full screen. With FullScreen=false,
            // ScreenHeight and ScreenWidth are read, and a missing size becomes 0. With
            // FullScreen=true, both sizes stay 0.
            if(nameValueCollection["FullScreen"] != null)
            {
                remoteParms.FullScreen = Convert.ToBoolean(nameValueCollection["FullScreen"]);
                if(!remoteParms.FullScreen)
                {
                    remoteParms.ScreenHeight = Convert.ToInt32(nameValueCollection["ScreenHeight"]);
                    remoteParms.ScreenWidth = Convert.ToInt32(nameValueCollection["ScreenWidth"]);
                }
            }
            else
            {
                remoteParms.FullScreen = true;
            }
            string encryptedPassword = nameValueCollection["Password"];

            if (!String.IsNullOrEmpty(encryptedPassword))
            {
                if (Settings.Default.DecryptPasswords)
                {
                    // ParseQueryString has already turned each '+' into a space. Putting the '+'
                    // back restores the encrypted text before it is decrypted, for example "ab cd"
                    // becomes "ab+cd".
                    encryptedPassword = encryptedPassword.Replace(' ', '+');
                    remoteParms.Password = EncryptionUtil.AsymmetricDecryptString(encryptedPassword);
                }
                else
                {
                    remoteParms.Password = encryptedPassword;
                }
            }

            // The protocol version is required. Text such as "2.1" parses, but a single number
            // such as "2" or a missing key throws.
            remoteParms.CommunicationProtocolVersion = new Version(nameValueCollection["CommunicationProtocolVersion"]);
            string strTargetOSVersion = nameValueCollection["TargetOSVersion"];
            // TargetOSVersion is optional. If it is empty or does not parse, it stays null and
            // parsing goes on.
            try
            {
                if(!String.IsNullOrEmpty(strTargetOSVersion))
                    remoteParms.TargetOSVersion = new Version(strTargetOSVersion);
            }
            catch (Exception) { // eat any errors from malformed query string
            }
            

            // Reaching this point means every required key converted. The optional keys may still
            // hold null or default values.
            return true;
        }
    }

    public class RemoteAccessSocketWrapper
    {
        private System.Net.Sockets.Socket socket;

        public RemoteAccessSocketWrapper()
        {
        }

        public void Send(byte[] bytes)
        {
        }
    }
}
