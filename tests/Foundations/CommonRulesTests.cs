using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using IXTADOR.Common.Encryption;
using LANRITOR.Common;
using LANRITOR.Common.Alerting.OccurrenceTracking;
using LANRITOR.Common.CompressionLibrary;
using LANRITOR.Common.Configuration;
using LANRITOR.Common.WindowsEvent;
using Microsoft.Win32;
using Xunit;

namespace LANRITOR.Tests.Foundations
{
    /// <summary>
    /// The rules of LANRITOR.Common (011) that the programs' jobs rest on.
    /// </summary>
    public class CommonRulesTests
    {
        [Fact]
        public void Configurator_CreatesSectionsAndSetsAndReadsKeys()
        {
            string file = Path.Combine(ProgramRunner.NewDir(), "MWExpertSystem.exe.config");
            File.WriteAllText(file, "<configuration><configSections/></configuration>");

            Assert.Equal(0, new Configurator(file).SetKey("MW/Primary", "A", "1"));
            var configurator = new Configurator(file);
            configurator.SetKey("MW/Primary", "B", "x<&>\"y");
            configurator.SetKey("MW/Primary", "A", "2");

            var reread = new Configurator(file);
            Assert.Equal("2", reread.GetKey("MW/Primary", "A"));
            Assert.Equal("x<&>\"y", reread.GetKey("MW/Primary", "B"));
            Assert.Equal(2, reread.GetSection("MW/Primary").Count);
            Assert.Null(reread.GetKey("MW/Primary", "C"));
            Assert.Null(reread.GetSection("MW/Other"));
            Assert.Contains("System.Configuration.NameValueSectionHandler", reread.GetConfigDocument());
        }

        [Fact]
        public void Configurator_KeepsTheDocumentThatSetConfigDocumentWrote()
        {
            string file = Path.Combine(ProgramRunner.NewDir(), "MWExpertSystem.exe.config");
            File.WriteAllText(file, "<configuration><configSections/></configuration>");

            var configurator = new Configurator(file);
            configurator.SetConfigDocument("<configuration><configSections/><MW><General><add key=\"RemotingPort\" value=\"8734\" /></General></MW></configuration>");
            Assert.Equal("8734", configurator.GetKey("MW/General", "RemotingPort"));
            configurator.SetKey("MW/Primary", "A", "1");

            var reread = new Configurator(file);
            Assert.Equal("8734", reread.GetKey("MW/General", "RemotingPort"));
            Assert.Equal("1", reread.GetKey("MW/Primary", "A"));
        }

        [Fact]
        public void Configurator_SetsKeysBesideCommentsInConfigSections()
        {
            string file = Path.Combine(ProgramRunner.NewDir(), "MWExpertSystem.exe.config");
            File.WriteAllText(file, "<configuration><configSections><!-- MW settings --><sectionGroup name=\"MW\"><!-- primary --></sectionGroup></configSections></configuration>");

            Assert.Equal(0, new Configurator(file).SetKey("MW/Primary", "A", "1"));
            Assert.Equal("1", new Configurator(file).GetKey("MW/Primary", "A"));
        }

        [Fact]
        public void CompressionHelper_RoundTrips_AndRefusesEntriesOutsideTheFolder()
        {
            string text = new string('a', 5000) + "é";
            Assert.Equal(text, CompressionHelper.DecompressString(CompressionHelper.CompressString(text)));

            string dir = ProgramRunner.NewDir();
            string file = Path.Combine(dir, "one.txt");
            File.WriteAllText(file, "content");
            var files = CompressionHelper.DecompressFilesWithDates(CompressionHelper.CompressFiles(new[] { file }));
            Assert.Equal("one.txt", files[0].Key.Name);
            Assert.Equal("content", Encoding.UTF8.GetString(files[0].Value.Binary));

            var zip = new MemoryStream();
            using (var stream = new ZipOutputStream(zip))
            {
                stream.PutNextEntry(new ZipEntry("../evil.txt"));
                stream.Write(new byte[] { 1 }, 0, 1);
            }
            string target = Path.Combine(dir, "out");
            Assert.ThrowsAny<Exception>(() => CompressionHelper.DecompressFiles(zip.ToArray(), target));
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
        }

        [Fact]
        public void CustomEventType_WithAnAttribute_SerializesAndReadsBack()
        {
            var type = new CustomEventType(Guid.NewGuid(), "LogEvents", "dbo");
            type.AddAttribute(new CustomEventAttributeType(type.TypeGuid, Guid.NewGuid(), "Message", DataTypeEnum.Guid));
            var copy = (CustomEventType)CompressionHelper.Deserialize(CompressionHelper.Serialize(type));
            Assert.Equal(DataTypeEnum.Guid, copy.GetAttributesDictionary()["Message"].DataType);
        }

        class MemoryOccurrences : IOccurrenceTrackerDataProvider
        {
            public int Inserted, Wiped;
            public void InsertOccurrence(int alertRuleID, int objectID, long ticks, int eventCount) { Inserted++; }
            public int DeleteOccurrences(int alertRuleID, int objectID, long cutOff) { return 0; }
            public void DeleteOccurrences(int alertRuleID, int objectID) { Wiped++; }
            public void PurgeOccurrenceData(int alertRuleID) { }
            public OccurrenceTracker GetOccurrenceTracker(int alertRuleID, AlertOccurrenceThresholdDefinition threshold) { return null; }
        }

        [Fact]
        public void OccurrenceTracker_ReportsOnlyWhenEnoughOccurrencesFallInThePeriod()
        {
            var store = new MemoryOccurrences();
            var tracker = new OccurrenceTracker(1, new AlertOccurrenceThresholdDefinition(3, TimeSpan.FromMinutes(10)), store);
            DateTime t = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            Func<int, object> at = minutes => tracker.TrackAndCheckThreshold(7, new OccurrenceTracker.OccurrenceInstance(t.AddMinutes(minutes), 1));

            Assert.Null(at(0));
            Assert.Null(at(5));
            Assert.Null(at(20));            // the first two fell out of the period
            Assert.Null(at(25));
            Assert.NotNull(at(29));
            Assert.Equal(5, store.Inserted);
            Assert.Equal(3, tracker.GetOccurrenceCount(7));
        }

        [Fact]
        public void OccurrenceTracker_WipesTheStoredOccurrencesOfAnObjectWhoseDataComesOutOfSequence()
        {
            var store = new MemoryOccurrences();
            var tracker = new OccurrenceTracker(1, new AlertOccurrenceThresholdDefinition(3, TimeSpan.FromMinutes(10)), store);
            DateTime t = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            tracker.TrackAndCheckThreshold(7, new OccurrenceTracker.OccurrenceInstance(t.AddMinutes(5), 1));

            Assert.Throws<OccurrenceOutOfSequenceException>(() => tracker.TrackAndCheckThreshold(7, new OccurrenceTracker.OccurrenceInstance(t, 1)));
            Assert.Equal(0, tracker.GetOccurrenceCount(7));
            Assert.Equal(1, store.Wiped);
        }

        [Fact]
        public void EventIdAndSourceExpressions_ParseInclusionsExclusionsAndLimits()
        {
            var ids = new EventIDExpression("1-100,-50,200");
            Assert.True(ids.IsValueInEventIDExpression(49));
            Assert.False(ids.IsValueInEventIDExpression(50));
            Assert.True(ids.IsValueInEventIDExpression(200));
            Assert.False(ids.IsValueInEventIDExpression(101));
            Assert.False(new EventIDExpression("5,-10-20").IsValueInEventIDExpression(15));
            Assert.ThrowsAny<ArgumentException>(() => new EventIDExpression("-5"));
            Assert.ThrowsAny<ArgumentException>(() => new EventIDExpression("10-5"));
            Assert.ThrowsAny<ArgumentException>(() => new EventIDExpression("70000"));
            Assert.ThrowsAny<ArgumentException>(() => new EventIDExpression("5,,6"));

            var sources = new EventSourceExpression("Service Control Manager,MSSQLSERVER");
            Assert.True(sources.IsSourceInEventSources("mssqlserver"));
            Assert.False(sources.IsSourceInEventSources("MSSQL"));
            Assert.Throws<ArgumentException>(() => new EventSourceExpression("A,,B"));
            Assert.Throws<ArgumentException>(() => new EventSourceExpression(new string('s', 129)));
        }

        [Fact]
        public void PatchSchedule_MapsToWsusSchedule()
        {
            var wednesdayMorning = new DateTimeForTest { CurrentDateTime = new DateTime(2024, 1, 3, 8, 0, 0) };

            var daily = new PatchSchedule { ScheduleType = PatchScheduleType.Daily, ScheduleTime = 3 };
            var wsus = new PatchScheduleAgent(daily, wednesdayMorning).ToWSUSCompatibleSchedule();
            Assert.Equal(ScheduledInstallDay.Everyday, wsus.ScheduledDay);
            Assert.Equal(3, wsus.ScheduleTime);
            Assert.Equal(new DateTime(2024, 1, 4, 3, 0, 0), wsus.NextRunTime);

            var friday = new PatchSchedule { ScheduleType = PatchScheduleType.Weekly, ScheduleTime = 22, FridaySchedule = true };
            wsus = new PatchScheduleAgent(friday, wednesdayMorning).ToWSUSCompatibleSchedule();
            Assert.Equal(ScheduledInstallDay.Friday, wsus.ScheduledDay);
            Assert.Equal(new DateTime(2024, 1, 5, 22, 0, 0), wsus.NextRunTime);

            var twoDays = new PatchSchedule { ScheduleType = PatchScheduleType.Weekly, ScheduleTime = 22, MondaySchedule = true, ThursdaySchedule = true };
            wsus = new PatchScheduleAgent(twoDays, wednesdayMorning).ToWSUSCompatibleSchedule();
            Assert.Equal(ScheduledInstallDay.Thursday, wsus.ScheduledDay);
            Assert.Equal(new DateTime(2024, 1, 4, 22, 0, 0), wsus.NextRunTime);
        }

        [Fact]
        public void MacAddressConverter_ChecksAndRepairsAddresses()
        {
            Assert.True(MacAddressConverter.CheckMac("00:1A:2B:3C:4D:5E,00:11:22:33:44:55"));
            Assert.False(MacAddressConverter.CheckMac("00:1A:2B:3C:4D:5E,1A2B3C4D5E"));
            Assert.True(MacAddressConverter.MacIsAllZeros("00:00:00:00:00:00"));
            Assert.Equal("0A:00:1B:3C:4D:5E", MacAddressConverter.GetGoodMACFromMacList(new List<string> { "11:22:33:44:55:66", "0A:00:1B:3C:4D:5E" }, "A01B3C4D5E"));
        }

        [Fact]
        public void MwThreadPool_RunsWorkItems_AndHandsBackTheirErrors()
        {
            var pool = new MwThreadPool("FoundationsTest", 1, 2);
            int ran = 0;
            pool.RunAndWait(() => ran++, TimeSpan.FromSeconds(30));
            Assert.Equal(1, ran);
            Assert.Throws<InvalidOperationException>(() => pool.RunAndWait(() => { throw new InvalidOperationException(); }, TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void EncryptionUtil_DecryptsNonAsciiTextAsItWasEncrypted()
        {
            using (new MachineKeyContainer())
            {
                Assert.Equal("P\u00e4ssw\u00f6rd", EncryptionUtil.AsymmetricDecryptString(EncryptionUtil.AsymmetricEncryptString("P\u00e4ssw\u00f6rd", true), true));
            }
        }

        [Fact]
        public void MwThreadPool_KeepsRunningJobsAfterAQueuedItemIsRemoved()
        {
            var pool = new MwThreadPool("FoundationsRemoveTest", 1, 1);
            var gate = new System.Threading.ManualResetEvent(false);
            var secondRan = new System.Threading.ManualResetEvent(false);
            var ran = new System.Threading.ManualResetEvent(false);
            Guid first = Guid.Empty, second = Guid.Empty, removed = Guid.Empty;
            pool.Run(() => gate.WaitOne(), ref first);
            pool.Run(() => secondRan.Set(), ref second);
            System.Threading.Thread.Sleep(300);     // the dispatcher holds the second job, waiting for the busy thread
            pool.Run(() => { }, ref removed);
            pool.RemoveWorkItem(removed);
            gate.Set();
            Assert.True(secondRan.WaitOne(TimeSpan.FromSeconds(10)));
            System.Threading.Thread.Sleep(300);     // the dispatcher waits for the next job

            pool.Run(() => ran.Set());
            Assert.True(ran.WaitOne(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void ProxyConfiguration_StoresThePasswordEncrypted_AndLoadsItBack()
        {
            const string key = @"Software\Level Platforms\Managed Workplace";
            string[] values = { "UseProxyServer", "ProxyServer", "ProxyServerPort", "ProxyServerUsername", "ProxyServerPassword", "AuthenticationType" };
            Registry.LocalMachine.CreateSubKey(Utils.RegistryRedirectionFor64bitMode(key)).Close();
            using (new MachineKeyContainer())
            {
                try
                {
                    new ProxyConfiguration { EnableProxy = true, ServerAddress = "http://127.0.0.1:3128", AuthenticationType = AuthenticationSchemes.Digest,
                        UserName = @"site\ops", Password = "s3cret" }.PersistSettings();

                    string stored = (string)Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(key)).GetValue("ProxyServerPassword");
                    Assert.DoesNotContain("s3cret", stored);
                    Assert.Equal("s3cret", EncryptionUtil.AsymmetricDecryptString(stored, true, true));
                    var loaded = new ProxyConfiguration();
                    loaded.LoadSettings();
                    Assert.True(loaded.EnableProxy);
                    Assert.Equal("http://127.0.0.1:3128", loaded.ServerAddress);
                    Assert.Equal(AuthenticationSchemes.Digest, loaded.AuthenticationType);
                    Assert.Equal("s3cret", loaded.Password);
                    var credential = loaded.BuildWebProxy().Credentials.GetCredential(new Uri("http://127.0.0.1:3128"), "Digest");
                    Assert.Equal(new[] { "site", "ops", "s3cret" }, new[] { credential.Domain, credential.UserName, credential.Password });

                    string longPassword = new string('p', 60); // 120 bytes in UTF-16, more than one RSA block holds
                    loaded.Password = longPassword;
                    loaded.PersistSettings();
                    loaded.LoadSettings();
                    Assert.Equal(longPassword, loaded.Password);

                    new ProxyConfiguration { EnableProxy = false }.PersistSettings();
                    loaded.LoadSettings();
                    Assert.False(loaded.EnableProxy);
                }
                finally
                {
                    using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(key), true))
                        foreach (string value in values)
                            rk.DeleteValue(value, false);
                }
            }
        }

        [Fact]
        public void BrandingUtil_GivesNoUninstallPasswordWhenTheAccountsHoldNoAccount()
        {
            string dir = ProgramRunner.NewDir();
            File.WriteAllText(Path.Combine(dir, "omDesktop.xml"), "<omdesktop><accounts/></omdesktop>");
            Assert.Equal("", LANRITOR.Common.OMInstall.BrandingUtil.ReadOmDesktopXmlAndExtractUninstallPassword(dir));
        }
    }
}
