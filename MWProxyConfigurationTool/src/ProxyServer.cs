/*
 * Runs a Windows Forms dialog that edits the proxy settings held by ProxyConfiguration and, when
 * the product database has a WSUS URL, copies the same values into the WSUS server configuration.
 * Main adjusts the culture and runs the form. Load reads the stored settings and splits the stored
 * address into scheme, host and port. The noProxyServer toggle enables or disables the input
 * panel. OK validates the inputs, rebuilds the address string, tests it, persists it and
 * optionally updates WSUS. A successful OK and Cancel both exit the application.
 */
using System;
using LANRITOR.Common;
using System.IO;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Xsl;
using Microsoft.UpdateServices.Administration;
using Microsoft.ApplicationBlocks.Data;
using LANRITOR.Common.Configuration;
using LANRITOR.Common.OMInstall;


namespace MWProxyConfigurationTool
{
    public class ProxyServer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox ProxyServerSettings;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox address;
        private System.Windows.Forms.TextBox port;
        private System.Windows.Forms.TextBox username;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        /// <summary>
        /// Its CheckedChanged handler is the one place that enables or disables panel2 and picks a
        /// default authentication scheme.
        /// </summary>
        private System.Windows.Forms.RadioButton noProxyServer;
        private System.Windows.Forms.RadioButton useProxyServer;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox confirmPassword;
        /// <summary>
        /// Each Validate method sets a message on its own control when the check fails and sets an
        /// empty message to clear it when the check passes.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.RadioButton radioButtonNegotiate;
        private System.Windows.Forms.RadioButton radioButtonDigest;
        private System.Windows.Forms.RadioButton radioButtonBasic;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox ddlProtocol;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds every address and credential input, so disabling it disables them all at once.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProxyServer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		#region Windows Form Designer generated code
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxyServer));
            this.ProxyServerSettings = new System.Windows.Forms.GroupBox();
            this.ddlProtocol = new System.Windows.Forms.ComboBox();
            this.useProxyServer = new System.Windows.Forms.RadioButton();
            this.noProxyServer = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.password = new System.Windows.Forms.TextBox();
            this.username = new System.Windows.Forms.TextBox();
            this.port = new System.Windows.Forms.TextBox();
            this.address = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonNegotiate = new System.Windows.Forms.RadioButton();
            this.radioButtonDigest = new System.Windows.Forms.RadioButton();
            this.radioButtonBasic = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.confirmPassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.ProxyServerSettings.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // ProxyServerSettings
            // 
            this.ProxyServerSettings.Controls.Add(this.ddlProtocol);
            this.ProxyServerSettings.Controls.Add(this.useProxyServer);
            this.ProxyServerSettings.Controls.Add(this.noProxyServer);
            this.ProxyServerSettings.Controls.Add(this.panel2);
            resources.ApplyResources(this.ProxyServerSettings, "ProxyServerSettings");
            this.ProxyServerSettings.Name = "ProxyServerSettings";
            this.ProxyServerSettings.TabStop = false;
            // 
            // ddlProtocol
            // 
            this.ddlProtocol.BackColor = System.Drawing.SystemColors.Window;
            this.ddlProtocol.Items.AddRange(new object[] {
            resources.GetString("ddlProtocol.Items")});
            resources.ApplyResources(this.ddlProtocol, "ddlProtocol");
            this.ddlProtocol.Name = "ddlProtocol";
            // 
            // useProxyServer
            // 
            resources.ApplyResources(this.useProxyServer, "useProxyServer");
            this.useProxyServer.Name = "useProxyServer";
            // 
            // noProxyServer
            // 
            resources.ApplyResources(this.noProxyServer, "noProxyServer");
            this.noProxyServer.Name = "noProxyServer";
            this.noProxyServer.CheckedChanged += new System.EventHandler(this.noProxyServer_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.lblAddress);
            this.panel2.Controls.Add(this.password);
            this.panel2.Controls.Add(this.username);
            this.panel2.Controls.Add(this.port);
            this.panel2.Controls.Add(this.address);
            this.panel2.Controls.Add(this.lblPassword);
            this.panel2.Controls.Add(this.lblUsername);
            this.panel2.Controls.Add(this.lblPort);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.confirmPassword);
            this.panel2.Controls.Add(this.lblConfirmPassword);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // password
            // 
            resources.ApplyResources(this.password, "password");
            this.password.Name = "password";
            // 
            // username
            // 
            resources.ApplyResources(this.username, "username");
            this.username.Name = "username";
            // 
            // port
            // 
            resources.ApplyResources(this.port, "port");
            this.port.Name = "port";
            // 
            // address
            // 
            resources.ApplyResources(this.address, "address");
            this.address.Name = "address";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.lblUsername.Name = "lblUsername";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonNegotiate);
            this.panel1.Controls.Add(this.radioButtonDigest);
            this.panel1.Controls.Add(this.radioButtonBasic);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radioButtonNegotiate
            // 
            resources.ApplyResources(this.radioButtonNegotiate, "radioButtonNegotiate");
            this.radioButtonNegotiate.Name = "radioButtonNegotiate";
            // 
            // radioButtonDigest
            // 
            resources.ApplyResources(this.radioButtonDigest, "radioButtonDigest");
            this.radioButtonDigest.Name = "radioButtonDigest";
            // 
            // radioButtonBasic
            // 
            resources.ApplyResources(this.radioButtonBasic, "radioButtonBasic");
            this.radioButtonBasic.Name = "radioButtonBasic";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // confirmPassword
            // 
            resources.ApplyResources(this.confirmPassword, "confirmPassword");
            this.confirmPassword.Name = "confirmPassword";
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.Name = "ok";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.Name = "cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // ProxyServer
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.ProxyServerSettings);
            this.Name = "ProxyServer";
            this.Load += new System.EventHandler(this.ProxyServer_Load);
            this.ProxyServerSettings.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
    #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // Called before the form is constructed, so whatever it changes is already in place
            // when InitializeComponent applies the form's resources.
            LocalizationOverwriteSystemCulture.OverwriteSystemCulture();
            Application.Run(new ProxyServer());
        }

        private void ProxyServer_Load(object sender, System.EventArgs e)
        {
            // Default scheme, kept when no proxy is enabled.
            ddlProtocol.Text = "http://";//Default
            //read config file
            ProxyConfiguration pc = new ProxyConfiguration();
            pc.LoadSettings();
            if (pc.EnableProxy)
            {
                useProxyServer.Checked = true;
                // If this changes the radio's state, noProxyServer_CheckedChanged runs now, before
                // the authentication radios below are set, so a Basic default it picks is replaced
                // when the stored scheme is Digest or Negotiate.
                noProxyServer.Checked = false;
                string url = pc.ServerAddress.Split(':')[0] + ":" + pc.ServerAddress.Split(':')[1];
                if (url.StartsWith("http://"))
                {
                    ddlProtocol.Text = "http://";
                    address.Text = url.Substring(7);
                }
                else
                {
                    ddlProtocol.Text = "https://";
                    address.Text = url.Substring(8);
                }                
                // The third colon-separated part is the port, e.g. "8080".
                port.Text = pc.ServerAddress.Split(':')[2];
                username.Text = pc.UserName;
                // If the stored type is none of these three, no authentication radio is set here.
                if (pc.AuthenticationType == AuthenticationSchemes.Basic) radioButtonBasic.Checked = true;
                else if (pc.AuthenticationType == AuthenticationSchemes.Digest) radioButtonDigest.Checked = true;
                else if (pc.AuthenticationType == AuthenticationSchemes.Negotiate) radioButtonNegotiate.Checked = true;
            }
            else
            {
                useProxyServer.Checked = false;
                // Fires noProxyServer_CheckedChanged if the state changes, which disables the
                // input panel.
                noProxyServer.Checked = true;
            }
        }
        /// <summary>
        /// All four validators run before the results are combined, so every invalid field shows
        /// its error icon at once instead of stopping at the first failure.
        /// </summary>
        private bool FormIsValid()
        {
            bool add = ValidateAddress();
            bool port = ValidatePort();
            bool username = ValidateUsername();
            bool password = ValidatePassword();
            if (add == true && port == true && username == true && password == true) return true;
            else return false;
        }
        /// <summary>
        /// Only the bare host is checked here, because the scheme and the port have their own
        /// controls. An empty value is an error, and otherwise Utils must accept the text as either
        /// a host name or an IP address.
        /// </summary>
        private bool ValidateAddress()
        {
            bool ok = true;
            if (address.Text == "")
            {
                errorProvider1.SetError(address, "Proxy Server Address is a required field");
                ok = false;
            }
            else if (Utils.IsHostName(address.Text) || Utils.IsIPAddress(address.Text))
            {
                errorProvider1.SetError(address, "");
                address.Text = address.Text;
            }
            else
            {
                errorProvider1.SetError(address, "Address must be a valid DNS name or IP Address");
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Checks run in three stages. "80a" fails the digits-only pattern. "99999999999" passes
        /// the pattern but exceeds int.MaxValue, so TryParse fails and the "too large" message is
        /// shown.
        /// </summary>
        private bool ValidatePort()
        {
            bool ok = true;
            int parsedPort;
            if (port.Text == "")
            {
                errorProvider1.SetError(port, "Port is a required field");
                ok = false;
            }
            else if (Regex.IsMatch(port.Text, @"^\d+$") == false)
            {
                errorProvider1.SetError(port, "Port should be a number");
                ok = false;
            }
            else if (int.TryParse(port.Text, out parsedPort) == false)
            {
                errorProvider1.SetError(port, "Port number is too large");
                ok = false;
            }
            else errorProvider1.SetError(port, "");
            return ok;
        }
        /// <summary>
        /// An empty user name is accepted and later means anonymous proxy access. A non-empty user
        /// name must pass Utils.IsUPN.
        /// </summary>
        private bool ValidateUsername()
        {
            bool ok = true;
            if (username.Text == "")
                errorProvider1.SetError(username, "");
            else if (Utils.IsUPN(username.Text) == false)
            {
                errorProvider1.SetError(username, "Invalid UPN Name");
                ok = false;				
            }
            else
                errorProvider1.SetError(username, "");
            return ok;
        }
        /// <summary>
        /// Only checks that the two boxes are equal, so two empty boxes pass. The error icon is
        /// attached to the confirmation box.
        /// </summary>
        private bool ValidatePassword()
        {
            bool ok = true;
            if (password.Text != confirmPassword.Text)
            {
                errorProvider1.SetError(confirmPassword, "Passwords do not match");
                ok = false;
            }
            else errorProvider1.SetError(confirmPassword, "");
            return ok;
        }
        /// <summary>
        /// Returns false if s contains any of the listed characters, and true otherwise.
        /// </summary>
        private bool ValidateString(string s)
        {
            string chars = @"/\:*?""<>|,";
            char[] invalidChars = chars.ToCharArray();
            if (s.IndexOfAny(invalidChars) > -1)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Loads the stored settings into the object passed in. Afterwards that object carries the
        /// stored values, which ok_Click then persists with only EnableProxy changed.
        /// </summary>
        private bool IsProxyCurrentlyUsed(ProxyConfiguration proxyConfig)
        {
            proxyConfig.LoadSettings();
            if (proxyConfig.EnableProxy == true) return true;
            else return false;
        }
        private void ok_Click(object sender, System.EventArgs e)
        {
            // Get WSUS settings
            bool isWSUSIntegrated = IsWSUSIntegrated();

            //Save settings
            LANRITOR.Common.ProxyConfiguration proxyConfig = new LANRITOR.Common.ProxyConfiguration();
            if (useProxyServer.Checked == true)
            {
                // Returning leaves the dialog open with the error icons showing.
                if (this.FormIsValid() == false) return;
                proxyConfig.EnableProxy = useProxyServer.Checked;
                if (radioButtonBasic.Checked == true)
                    proxyConfig.AuthenticationType = AuthenticationSchemes.Basic;
                else if (radioButtonDigest.Checked == true)
                    proxyConfig.AuthenticationType = AuthenticationSchemes.Digest;
                else if (radioButtonNegotiate.Checked == true)
                    proxyConfig.AuthenticationType = AuthenticationSchemes.Negotiate;
                proxyConfig.ServerAddress = ddlProtocol.Text + address.Text + ":" + port.Text;
                proxyConfig.UserName = username.Text;
                proxyConfig.Password = password.Text;
                try
                {
                    // A failed test does not block saving. Answering No returns without persisting
                    // anything and keeps the dialog open.
                    proxyConfig.Test();
                }
                catch (Exception ex)
                {
                    DialogResult dgresult = MessageBox.Show("Error happens while browsing to http://www.microsoft.com. " + ex.Message + Environment.NewLine + Environment.NewLine + "Do you still want to save the settings?", "Proxy Server Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    if (dgresult == DialogResult.No) return;
                }
                proxyConfig.PersistSettings();

                //if the WSUS is integrated, set the WSUS proxy settings
                if (isWSUSIntegrated)
                {
                    // WSUS receives the bare host without the scheme. Convert.ToInt32 cannot
                    // overflow here because ValidatePort already parsed the text. An empty user
                    // name turns on anonymous access, and Basic authentication turns on sending
                    // credentials over non-SSL.
                    SetWSUSProxySettings(true, address.Text, Convert.ToInt32(port.Text), string.IsNullOrEmpty(username.Text), username.Text, password.Text, radioButtonBasic.Checked);
                }
            }
            else //NoProxy is checked
            {
                // When no proxy was stored, nothing is written and the code falls through to exit.
                if (IsProxyCurrentlyUsed(proxyConfig) == true) // A proxy was configured before
                {
                    DialogResult dgresult = MessageBox.Show("Warning: Currently there is a proxy server configured." + Environment.NewLine + "Are you sure you want to continue?", "Proxy Server", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dgresult == DialogResult.Yes)
                    {
                        proxyConfig.EnableProxy = false;
                        proxyConfig.PersistSettings();
                        if (isWSUSIntegrated)
                        {
                            // With useProxy false, the remaining arguments are ignored.
                            SetWSUSProxySettings(false, "", 0, false, "", "", false);
                        }
                    }
                    else return;
                }
            }
            // Reached after a save, a confirmed disable, or when there was nothing to change.
            // Because this form is the application's main form, this ends the tool.
            Application.Exit();
        }
        private void cancel_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void noProxyServer_CheckedChanged(object sender, System.EventArgs e)
        {
            if (noProxyServer.Checked) //disable other controls
            {
                panel2.Enabled = false;
                errorProvider1.Clear();
            }
            else
            {
                panel2.Enabled = true;
                // Makes sure some authentication scheme is always selected while the panel is
                // enabled, defaulting to Basic.
                if (radioButtonBasic.Checked == false && radioButtonDigest.Checked == false && radioButtonNegotiate.Checked == false)
                    radioButtonBasic.Checked = true;
            }
        }

        /// <summary>
        /// Change the WSUS proxy settings to use proxy details
        /// </summary>
        private void SetWSUSProxySettings(bool useProxy, string serverName, int serverPort, bool allowAnonymousAccess, string userName, string password, bool allowBasicAuthentication)
        {
            // Any WSUS failure is only shown in a message box and not rethrown, so ok_Click still
            // exits after the local settings have been saved.
            try
            {
                IUpdateServer wsusAdminAPI = AdminProxy.GetUpdateServer();
                IUpdateServerConfiguration wsusConfiguration = wsusAdminAPI.GetConfiguration();
                if (useProxy == false)
                {
                    wsusConfiguration.UseProxy = false;
                }
                else
                {
                    wsusConfiguration.UseProxy = true;
                    wsusConfiguration.ProxyName = serverName;
                    wsusConfiguration.ProxyServerPort = serverPort;
                    if (allowAnonymousAccess == true)
                    {
                        wsusConfiguration.AnonymousProxyAccess = true;
                    }
                    else
                    {
                        wsusConfiguration.AnonymousProxyAccess = false;
                        //Account type, there are two allowed types:
                        //[domain]\[username] (for AD account)
                        //username (for Windows account in local computer)
                        string domain = "";
                        string[] userName_array = userName.Split('\\');
                        if (userName_array.Length == 2)
                        {
                            domain = userName_array[0];
                            userName = userName_array[1];
                        }
                        wsusConfiguration.ProxyUserDomain = domain;
                        wsusConfiguration.ProxyUserName = userName;
                        wsusConfiguration.SetProxyPassword(password);
                        wsusConfiguration.AllowProxyCredentialsOverNonSsl = allowBasicAuthentication;
                    }
                }
                // None of the property changes above take effect on the server until Save is
                // called.
                wsusConfiguration.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error configuring WSUS Proxy - Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Takes the data connection string from this tool's "MWData" entry, falling back to a key
        /// in MWExpertSystem.exe.config under the install path if the entry is empty. It then looks
        /// up the WsusUrl row in MWConfig, and any non-empty value counts as integrated.
        /// </summary>
        public bool IsWSUSIntegrated()
        {
            try
            {
                string omInstallPath = Utils.GetOMInstallPath();
                string configFilePath = Path.Combine(omInstallPath, @"bin\MWExpertSystem.exe.config");
                var configurator = new Configurator(configFilePath);
                var DataConnectionString = ConfigurationManager.ConnectionStrings["MWData"].ConnectionString;
                if (string.IsNullOrEmpty(DataConnectionString))
                {
                    DataConnectionString = configurator.GetKey("IXTADOR/Primary", "DataConnectionString");
                }
                string query = "SELECT [Value] FROM MWConfig WHERE [Key] = 'WsusUrl'";
                string res = (string)SqlHelper.ExecuteScalar(DataConnectionString, CommandType.Text, query);
                return !string.IsNullOrEmpty(res);
            }
            catch
            {
                // Any failure, such as an unreadable config or an unreachable database, is treated
                // as not integrated, so WSUS is simply left alone.
                return false;
            }
        }
    }
}
