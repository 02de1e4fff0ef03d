using System;
using System.Diagnostics;
using System.IO;
using agentui;
using Xunit;

namespace LANRITOR.Tests.Desktop
{
    /// <summary>agentui's prompts under Xvfb: the answer is the exit code. Clicks go through xdotool.</summary>
    public class AgentUiTests
    {
        static int Run(params string[] args)
        {
            string output;
            return ProgramRunner.Run("agentui.exe", ProgramRunner.NewDir(), out output, args);
        }

        static string Xdotool(string args)
        {
            var psi = new ProcessStartInfo("timeout", "60 xdotool " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        // Starts agentui, waits for its window by title and clicks at a point of the window, then, if
        // menuDy is not 0, that far above the click (a choice of the menu the click opened).
        static int Click(string title, int x, int y, int menuDy, out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "agentui.exe");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(psi))
            {
                try
                {
                    string window = Xdotool("search --sync --onlyvisible --name " + title).Split('\n')[0];
                    Xdotool("mousemove --window " + window + " " + x + " " + y + " click 1");
                    if (menuDy != 0)
                        Xdotool("mousemove_relative -- 30 " + menuDy + " click 1");
                    var read = p.StandardOutput.ReadToEndAsync();
                    if (!p.WaitForExit(30000)) throw new TimeoutException(title);
                    output = read.Result;
                    return p.ExitCode;
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }
        }

        [Fact]
        public void FewerThanTwoArguments_ExitsZeroWithoutDialog()
        {
            Assert.Equal(0, Run("-dialog"));
        }

        [Fact]
        public void ConsentDialog_AllowAndReject_AnswerByExitCode()
        {
            string output;
            string[] args = { "-dialog", "prc", "-timeout", "30", "-email", "a@b.c", "-message", "printer" };
            Assert.Equal(PrcDialog.UiResponse.Allow, Click("prcDialog", 314, 406, 0, out output, args));
            Assert.Equal(PrcDialog.UiResponse.Deny, Click("prcDialog", 508, 406, 0, out output, args));
        }

        [Fact]
        public void ConsentDialog_WithoutTimeout_WaitsForTheAnswer()
        {
            string output;
            Assert.Equal(PrcDialog.UiResponse.Allow, Click("prcDialog", 314, 406, 0, out output, "-dialog", "prc", "-email", "a@b.c"));
        }

        [Fact]
        public void ConsentDialog_CountdownEnds_WithTimeoutCode()
        {
            Assert.Equal(PrcDialog.UiResponse.Timeout, Run("-dialog", "prc", "-timeout", "2", "-email", "a@b.c"));
        }

        [Fact]
        public void ConsentDialog_NonNumericTimeout_Fails()
        {
            // No dialog shows: the timeout's parse throws, uncaught, and Mono ends the program with 1.
            string output;
            Assert.Equal(1, ProgramRunner.Run("agentui.exe", ProgramRunner.NewDir(), out output, "-dialog", "prc", "-timeout", "soon"));
            Assert.Contains("System.FormatException", output);
            Assert.Contains("at agentui.Program.GetOption", output);
        }

        [Fact]
        public void RestartPrompt_CountdownEnds_WithTimeoutCode()
        {
            Assert.Equal(restartForm.UiResponse.Timeout, Run("-dialog", "reboot", "-timeout", "2", "-requestor", "Bob"));
        }

        [Fact]
        public void RestartPrompt_NowAndPostpone_AnswerByExitCode()
        {
            string output;
            Assert.Equal(restartForm.UiResponse.Now, Click("restartForm", 110, 241, 0, out output, "-dialog", "shutdown", "-postpone", "1"));
            Assert.Equal(restartForm.UiResponse.Postpone, Click("restartForm", 260, 241, -85, out output, "-dialog", "reboot", "-postpone", "1"));
            Assert.Equal("15", output.Trim());
        }

        [Fact]
        public void DcNotification_ClosesAfterTimeout_WithZero()
        {
            Assert.Equal(0, Run("-dialog", "dc-notification", "-timeout", "1"));
        }

        [Fact]
        public void OpenBackupUi_WithoutWaitingBackupUi_ExitsOne()
        {
            Assert.Equal(1, Run("-dialog", "open-backup-ui", "-x", "y"));
        }
    }
}
