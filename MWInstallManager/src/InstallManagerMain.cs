/*
 * Runs a Device Manager installation, or only reports the result of an earlier one, on a
 * background worker while a UI timer animates a progress bar and mirrors the current status text.
 * When the worker finishes, the completion handler runs on the UI thread, replaces the progress
 * bar with a final label showing success or the friendly error, and reveals the OK button. A
 * second mode, chosen by the reboot-only flag at load, skips the work and shows Reboot and Later
 * buttons with a one-second countdown that reboots the machine when it runs out. The worker and
 * the UI share the success flag, status text and error text fields; the worker writes them before
 * the completion handler reads them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Midalin.MW.Install.Business;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;

namespace MWInstallManager
{
    public class InstallManagerMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// When true, Load skips the installation entirely and goes straight to the reboot
        /// countdown layout.
        /// </summary>
        private bool _bRebootUIOnly = false;
        private IMWSettingProvider _MWSettingProvider;
        private MWInstallResourceManager _resourceManager;
        /// <summary>
        /// Stays null with the parameterless constructor; the status timer and completion handler
        /// check for null, but DoWork's normal path calls InstallNow on it, so that path needs the
        /// two-argument constructor.
        /// </summary>
        private Install _install = null;
        /// <summary>
        /// Written on the worker thread in DoWork and read on the UI thread in RunWorkerCompleted;
        /// starts true, so only a reported failure or an exception clears it.
        /// </summary>
        private bool _bInstallOK = true;
        private bool _bShowResult = false;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Remaining countdown in milliseconds: 600,000 ms is 10 minutes; each reboot timer tick
        /// subtracts the timer interval, and Later resets it.
        /// </summary>
        private int _nRebootTimeout = 60 * 10 * 1000; // 600 seconds
        private System.Windows.Forms.ProgressBar progressBarInstallStatus;
        private System.Windows.Forms.Label labelInstallStatus;
        /// <summary>
        /// Fallback status shown by the status timer when there is no Install object; after
        /// completion it holds the final label text, which the reboot countdown puts in front of
        /// its message.
        /// </summary>
        private string _strInstallStatus = "";
        /// <summary>
        /// DoWork's catch only replaces this with the exception message when it is still empty, so
        /// an error set earlier is kept.
        /// </summary>
        private string _strLastFriendlyError = "";
        private System.Windows.Forms.Timer timerInstallStatus;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label labelFinal;
        private System.Windows.Forms.Button buttonReboot;
        private System.Windows.Forms.Button buttonLater;
        private System.Windows.Forms.Timer timerReboot;

        public InstallManagerMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _resourceManager = new MWInstallResourceManager();
        }

        /// <summary>
        /// Only this constructor creates the Install object that DoWork's normal path and the
        /// product-name success message depend on.
        /// </summary>
        public InstallManagerMain(IMWSettingProvider mwSettingProvider, bool isManualDMNewInstall)
        {
            InitializeComponent();

            _resourceManager = new MWInstallResourceManager();
            _MWSettingProvider = mwSettingProvider;
            _install = new Install(mwSettingProvider, false, isManualDMNewInstall);
        }

        /// <summary>
        /// Write-only switch; set before the form loads, it makes DoWork check an earlier Device
        /// Manager install result instead of calling InstallNow.
        /// </summary>
        public bool ShowDMNewInstallResult
        {
            set { _bShowResult = value; }
        }

        private void InstallManagerMain_Load(object sender, System.EventArgs e)
        {
            // Normal path: start the progress animation and hand the work to the background worker
            // so the UI thread keeps painting.
            if (!_bRebootUIOnly)
            {
                timerInstallStatus.Start();
                backgroundWorker1.RunWorkerAsync();
            }
            else
            {
                timerInstallStatus.Stop();
                progressBarInstallStatus.Visible = false;
                labelInstallStatus.Visible = false;
                labelFinal.Visible = true;
                labelFinal.TextAlign = ContentAlignment.MiddleLeft;
                buttonOK.Visible = false;
                buttonReboot.Visible = true;
                buttonLater.Visible = true;

                // One-second ticks let the countdown label change every second; each tick
                // subtracts this interval from the remaining time.
                timerReboot.Enabled = true;
                timerReboot.Interval = 1 * 1000;
                timerReboot.Start();
            }
        }

        private void timerInstallStatus_Tick(object sender, System.EventArgs e)
        {
			// The bar's Maximum is 300, so it fills over 300 ticks and wraps back to 0; it shows
			// activity, not measured progress.
			if (progressBarInstallStatus.Value >= 300)
                progressBarInstallStatus.Value = 0;
            else
                progressBarInstallStatus.Value = progressBarInstallStatus.Value + 1;

            // Polls the installer's current status string on every tick so the label follows the
            // install as it runs.
            if (_install != null)
                labelInstallStatus.Text = _install.CurrentInstallStatus;
            else
                labelInstallStatus.Text = _strInstallStatus;
            progressBarInstallStatus.Update();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This runs on the worker thread; the culture is overridden before the thread's
                // culture is logged, so the log records the value in effect.
                LocalizationOverwriteSystemCulture.OverwriteSystemCulture();
                SetupLog.Info("Device Manager Installation UI CurrentCulture: " + Thread.CurrentThread.CurrentCulture.EnglishName);

                // Result mode sets a fixed status string for the timer to show, because there is
                // no Install object to poll.
                if (_bShowResult)
                {
                    ShowDMInstallResult installResult = new ShowDMInstallResult();
                    _strInstallStatus = "Installing Managed Workplace Device Manager";
                    _bInstallOK = installResult.Show(out _strLastFriendlyError);
                }
                else
                {
                    _bInstallOK = _install.InstallNow();
                    _strLastFriendlyError = _install.FriendlyError;
                }
            }
            catch (Exception err)
            {
                // Any exception counts as a failed install, and the completion handler then shows
                // the failure.
                SetupLog.Fatal("backgroundWorker1_DoWork() Exception: " + Environment.NewLine + err.ToString());
                _bInstallOK = false;
                if (string.IsNullOrEmpty(_strLastFriendlyError))
                    _strLastFriendlyError = err.Message;
            }
        }

        /// <summary>
        /// Raised on the UI thread after DoWork returns, so controls can be changed directly here.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                timerInstallStatus.Stop();
                progressBarInstallStatus.Visible = false;
                labelInstallStatus.Visible = false;
                labelFinal.Visible = true;
                labelFinal.TextAlign = ContentAlignment.MiddleLeft;

                if (_bInstallOK)
                {
                    // Uses the installer's product name when there is one; in result mode there is
                    // no Install object, so the fixed name is used.
                    if (_install != null && !string.IsNullOrEmpty(_install.MWProductName))
                        labelFinal.Text = _install.MWProductName + " " + _resourceManager.GetString("IDS_InstallSuccessfully");
                    else
                        labelFinal.Text = "Managed Workplace Device Manager " + _resourceManager.GetString("IDS_InstallSuccessfully");
                }
                else
                {
                    labelFinal.Text = _strLastFriendlyError;
                    labelFinal.ForeColor = Color.Red;

                    SetupLog.Fatal(_strLastFriendlyError);

                    labelFinal.TextAlign = ContentAlignment.MiddleLeft;
                    buttonOK.Visible = true;
                }

                // Kept so the reboot countdown can open its message with this outcome.
                _strInstallStatus = labelFinal.Text;

                // Shown on both success and failure so the user can always close the form.
                buttonOK.Visible = true;
            }
            catch (Exception err)
            {
                SetupLog.Fatal("backgroundWorker1_RunWorkerCompleted() Exception: " + Environment.NewLine + err.ToString());
                _bInstallOK = false;
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void buttonLater_Click(object sender, System.EventArgs e)
        {
            // Later does not cancel the countdown; it restarts the full ten minutes, so the
            // machine still reboots when that time runs out.
            _nRebootTimeout = 60 * 10 * 1000; // 600 seconds
            timerReboot.Enabled = true;
            timerReboot.Interval = 1 * 1000;
            timerReboot.Start();
        }

        private void buttonReboot_Click(object sender, System.EventArgs e)
        {
            Install.RebootMachine();
            Close();
        }

        private void timerReboot_Tick(object sender, System.EventArgs e)
        {
            // Example: starting at 600000 ms, the first tick leaves 599000 ms, which displays as 9
            // minutes 59 seconds.
            _nRebootTimeout = _nRebootTimeout - timerReboot.Interval;
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, _nRebootTimeout);

            string strTimeout = "";
            // Under one minute only seconds are shown; for example, 45000 ms displays as 45
            // seconds.
            if (timeSpan.Minutes == 0)
            {
                strTimeout = timeSpan.Seconds.ToString() + " " + _resourceManager.GetString("IDS_Seconds"); ;
            }
            else
            {
                strTimeout = timeSpan.Minutes.ToString() + " " + _resourceManager.GetString("IDS_Minutes") + " " + timeSpan.Seconds.ToString() + " " + _resourceManager.GetString("IDS_Seconds"); ;
            }
            this.labelFinal.Text = _strInstallStatus + _resourceManager.GetString("IDS_DotNetRequiresReboot") + " " + strTimeout + ". " + _resourceManager.GetString("IDS_DoYouWantToRebootNow");
            labelFinal.TextAlign = ContentAlignment.MiddleLeft;
            this.Refresh();

            // Reboots once no more than one interval remains: at 1000 ms left the label has just
            // shown 1 second, and the reboot happens on that same tick.
            if (_nRebootTimeout <= timerReboot.Interval)
            {
                Install.RebootMachine();
                Close();
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallManagerMain));
            this.progressBarInstallStatus = new System.Windows.Forms.ProgressBar();
            this.labelInstallStatus = new System.Windows.Forms.Label();
            this.timerInstallStatus = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelFinal = new System.Windows.Forms.Label();
            this.buttonReboot = new System.Windows.Forms.Button();
            this.buttonLater = new System.Windows.Forms.Button();
            this.timerReboot = new System.Windows.Forms.Timer(this.components);
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBarInstallStatus
            // 
            this.progressBarInstallStatus.BackColor = System.Drawing.Color.Gainsboro;
            this.progressBarInstallStatus.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.progressBarInstallStatus, "progressBarInstallStatus");
            this.progressBarInstallStatus.Maximum = 300;
            this.progressBarInstallStatus.Name = "progressBarInstallStatus";
            this.progressBarInstallStatus.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarInstallStatus.UseWaitCursor = true;
            // 
            // labelInstallStatus
            // 
            this.labelInstallStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.labelInstallStatus, "labelInstallStatus");
            this.labelInstallStatus.Name = "labelInstallStatus";
            // 
            // timerInstallStatus
            // 
            this.timerInstallStatus.Tick += new System.EventHandler(this.timerInstallStatus_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // buttonOK
            // 
            this.buttonOK.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.labelInstallStatus);
            this.panelMain.Controls.Add(this.progressBarInstallStatus);
            this.panelMain.Controls.Add(this.labelFinal);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // labelFinal
            // 
            this.labelFinal.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.labelFinal, "labelFinal");
            this.labelFinal.Name = "labelFinal";
            // 
            // buttonReboot
            // 
            this.buttonReboot.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.buttonReboot, "buttonReboot");
            this.buttonReboot.Name = "buttonReboot";
            this.buttonReboot.UseVisualStyleBackColor = true;
            this.buttonReboot.Click += new System.EventHandler(this.buttonReboot_Click);
            // 
            // buttonLater
            // 
            this.buttonLater.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.buttonLater, "buttonLater");
            this.buttonLater.Name = "buttonLater";
            this.buttonLater.UseVisualStyleBackColor = true;
            this.buttonLater.Click += new System.EventHandler(this.buttonLater_Click);
            // 
            // timerReboot
            // 
            this.timerReboot.Tick += new System.EventHandler(this.timerReboot_Tick);
            // 
            // InstallManagerMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonLater);
            this.Controls.Add(this.buttonReboot);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonOK);
            this.Name = "InstallManagerMain";
            this.Load += new System.EventHandler(this.InstallManagerMain_Load);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
