using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Common.CompressionLibrary;
using LANRITOR.Communication.Commands;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.CredentialManagement.DataModel;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance;
using Midalin.MW.OM.Business.Security.CredentialManagement;
using Midalin.MW.OM.Business.Security.Cryptography;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.RemoteControlServer.Business;
using Xunit;
using AuthenticationType = LANRITOR.Security.CredentialManagement.AuthenticationType;
using CredentialSet = LANRITOR.Security.CredentialManagement.DataModel.CredentialSet;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>
    /// The site's credential sets as the server sends them (UpdateCredentialSets) and Remote Assistance invitation
    /// commands, on a database made from the shipped schema.
    /// </summary>
    public class RemoteAccessTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");
        private readonly Guid customerGuid = Guid.NewGuid();
        private readonly Guid deviceGuid = Guid.NewGuid();
        private readonly OnsiteManagerKeyContainer container = new OnsiteManagerKeyContainer();
        private AppDomain domain;

        public RemoteAccessTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';').Where(s => s.Trim().Length > 0))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
            OMCommonDataProvider.SetValueInMWConfig("CustomerGuid", customerGuid.ToString());
            container.EstablishHierarchy(Guid.NewGuid());
        }

        public void Dispose()
        {
            CredentialProvider.Instance = null;
            if (domain != null)
                AppDomain.Unload(domain);
        }

        [Fact]
        public void CredentialSetUpdate_IsDecryptedStoredUnderTheSiteKeyAndServedForTheDevice()
        {
            CredentialProvider.Instance = new CachedCredentialProvider();
            Process(WindowsSet(deviceGuid, 2, "admin", "s3cret"));

            WindowsCredential credential = CredentialProvider.Instance.GetDeviceCredential<WindowsCredential>(deviceGuid, AuthenticationType.Windows);
            Assert.Equal(@"LAB\admin", credential.GetFullyQualifiedUserName());
            Assert.Equal("s3cret", credential.Password);
            byte[] stored = (byte[])SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT [BinaryValue] FROM [CredentialAttribute] WHERE [Name] = 'Password'"));
            Assert.NotEqual(Encoding.Unicode.GetBytes("s3cret"), stored);
            Assert.Equal(Encoding.Unicode.GetBytes("s3cret"), new CryptoService(container).SymmetricDecrypt(stored));
            Assert.Equal("s3cret", new DefaultCredentialProvider().GetDeviceCredential<WindowsCredential>(deviceGuid, AuthenticationType.Windows).Password);
        }

        [Fact]
        public void AnUpdateReplacesTheSets_ADeviceWithoutItsOwnGetsTheSiteDefault_AndSnmpCommunitiesAreListed()
        {
            CredentialProvider.Instance = new CachedCredentialProvider();
            Process(WindowsSet(deviceGuid, 2, "admin", "s3cret"));
            CredentialSet snmp = Set(2, customerGuid, 1, new CredentialAttribute { Name = "CommunityString", TextValue = "public, private" });
            Process(WindowsSet(customerGuid, 1, "siteadmin", "d3fault"), snmp);

            Assert.Equal("siteadmin", CredentialProvider.Instance.GetDeviceCredential<WindowsCredential>(deviceGuid, AuthenticationType.Windows).UserName);
            Assert.Equal("public, private", CredentialProvider.Instance.GetDeviceCredential<SnmpCredential>(Guid.NewGuid(), AuthenticationType.Snmp).CommunityString);
            Assert.Null(CredentialProvider.Instance.GetDeviceCredential<SshCredential>(deviceGuid, AuthenticationType.Ssh));
            Assert.Equal(2L, Convert.ToInt64(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT COUNT(*) FROM [CredentialSet]"))));
            DataTable communities = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT [Name] FROM [Community] ORDER BY [CommunityID]")).Tables[0];
            Assert.Equal(new[] { "public", "private" }, communities.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
        }

        [Fact]
        public void AnUpdateThatFailsToSave_KeepsTheStoredSets()
        {
            CredentialProvider.Instance = new CachedCredentialProvider();
            Process(WindowsSet(deviceGuid, 2, "admin", "s3cret"));

            Assert.Throws<InvalidOperationException>(() => Process(Set(99, customerGuid, 1)));

            Assert.Equal(1L, Convert.ToInt64(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT COUNT(*) FROM [CredentialSet]"))));
        }

        [Fact]
        public void InvitationCommand_ForADeviceWithRemoteAssistanceOpen_IsAnsweredWithThePassword()
        {
            TcpListener remoteAssistance = new TcpListener(IPAddress.Loopback, 3389);
            remoteAssistance.Start();
            try
            {
                RemoteAssistanceCommandResult result = RunInvitation(7);
                Assert.Equal("ra-pass", result.Password);
                // The device's registry (WMI), the script runner and msra.exe that write the file are Windows hosts.
                Assert.Equal(RemoteAssistanceErrorCode.CouldNotGenerateInvitationFile, result.ErrorCode);
                Assert.Contains("127.0.0.1", result.ErrorMessage);
            }
            finally
            {
                remoteAssistance.Stop();
            }
        }

        [Fact]
        public void InvitationCommand_ForADeviceWithTheRemoteAssistancePortClosed_IsAnsweredWithTheError()
        {
            RemoteAssistanceCommandResult result = RunInvitation(1);
            Assert.Equal(RemoteAssistanceErrorCode.PortIsNotAvailable, result.ErrorCode);
            Assert.Contains("3389", result.ErrorMessage);
            Assert.Null(result.RemoteAssistanceFile);
        }

        private RemoteAssistanceCommandResult RunInvitation(short osType)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [Device] ([DeviceGuid], [OSType]) VALUES (@DeviceGuid, " + osType + ")",
                new System.Data.SqlClient.SqlParameter("@DeviceGuid", deviceGuid)));
            Guid omGuid = Guid.NewGuid();
            RemoteAssistanceCommand command = new RemoteAssistanceCommand(omGuid) { DeviceGuid = deviceGuid, IPAddress = "127.0.0.1", Password = "ra-pass" };
            domain = AppDomain.CreateDomain("PremiumRC", null, AppDomain.CurrentDomain.SetupInformation);
            SiteHost site = (SiteHost)domain.CreateInstanceAndUnwrap(typeof(SiteHost).Assembly.FullName, typeof(SiteHost).FullName);
            try
            {
                FastCommandResult result = site.Run(databaseFile, command);
                Assert.Equal(command.CommandGuid, result.CommandGuid);
                return Assert.IsType<RemoteAssistanceCommandResult>(result);
            }
            finally
            {
                site.Stop();
            }
        }

        /// <summary>The service's side: the cached credential provider, and PremiumRC started as the service starts it.</summary>
        public class SiteHost : MarshalByRefObject
        {
            public FastCommandResult Run(string databaseFile, RemoteAssistanceCommand command)
            {
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
                CredentialProvider.Instance = new CachedCredentialProvider();
                CommandService server = new CommandService(command);
                AdminProxy.CurrentAdminProxy = new ServerProxy((IOMCommandServiceV6)server.GetTransparentProxy());
                OMCommonDataProvider.SetValueInMWConfig("InstallationID", command.OMGuid.ToString());
                Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC.Entry.Main();
                Assert.True(server.Answered.Wait(TimeSpan.FromSeconds(90)));
                return server.Result;
            }

            public void Stop()
            {
                Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC.Entry.OnStop();
            }
        }

        private class ServerProxy : SessionRequestTests.StandInAdminProxy
        {
            private readonly IOMCommandServiceV6 service;
            public ServerProxy(IOMCommandServiceV6 service) : base(null) { this.service = service; }
            public override IOMCommandServiceV6 GetOMCommandService() { return service; }
        }

        /// <summary>The server's command service: hands out the one queued command and keeps the result.</summary>
        private class CommandService : RealProxy
        {
            private FastCommand queued;
            public readonly ManualResetEventSlim Answered = new ManualResetEventSlim();
            public FastCommandResult Result;

            public CommandService(FastCommand command) : base(typeof(IOMCommandServiceV6)) { queued = command; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object value = null;
                if (call.MethodName == "GetCommand")
                {
                    value = Interlocked.Exchange(ref queued, null);
                    if (value == null) Thread.Sleep(50);
                }
                else if (call.MethodName == "AddCommandResult")
                {
                    Result = (FastCommandResult)call.Args[0];
                    Answered.Set();
                }
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>What the server sends: each set serialized and encrypted with a session key, the session key encrypted with the site's public key.</summary>
        private void Process(params CredentialSet[] sets)
        {
            SymmetricKey session = SymmetricKey.Generate();
            DataSet ds = new DataSet();
            DataTable setsTable = ds.Tables.Add("CredentialSets");
            setsTable.Columns.Add("EncryptedBytes", typeof(byte[]));
            foreach (CredentialSet set in sets)
                setsTable.Rows.Add(new SymmetricCryptoProvider().Encrypt(session.Key, session.IV, CompressionHelper.Serialize(set)));
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(container.GetKeyHierarchy().AsymmetricKeyPair.PublicKey);
                session.Key = rsa.Encrypt(session.Key, true);
                session.IV = rsa.Encrypt(session.IV, true);
            }
            ds.Tables.Add("SessionKey").Columns.Add("EncryptedBytes", typeof(byte[]));
            ds.Tables["SessionKey"].Rows.Add(CompressionHelper.Serialize(session));

            CredentialSetService service = new CredentialSetService();
            Assert.True(service.IsInterestedIn("UpdateCredentialSets"));
            service.ProcessCommand("UpdateCredentialSets", ds);
        }

        private static CredentialSet WindowsSet(Guid objectGuid, int securableType, string user, string password)
        {
            return Set(1, objectGuid, securableType,
                new CredentialAttribute { Name = "Domain", TextValue = "LAB" },
                new CredentialAttribute { Name = "UserName", TextValue = user },
                new CredentialAttribute { Name = "Password", BinaryValue = Encoding.Unicode.GetBytes(password), IsEncrypted = true });
        }

        private static CredentialSet Set(int authenticationType, Guid objectGuid, int securableType, params CredentialAttribute[] attributes)
        {
            CredentialSet set = new CredentialSet
            {
                CredentialSetGuid = Guid.NewGuid(),
                AuthenticationType = new LANRITOR.Security.CredentialManagement.DataModel.AuthenticationType { AuthenticationTypeID = authenticationType },
                LastModified = DateTime.UtcNow
            };
            foreach (CredentialAttribute attribute in attributes)
            {
                attribute.CredentialSetGuid = set.CredentialSetGuid;
                set.CredentialAttributes.Add(attribute);
            }
            set.CredentialSetObjectLinks.Add(new CredentialSetObjectLink { CredentialSetGuid = set.CredentialSetGuid, ObjectGuid = objectGuid, SecurableType = new SecurableType { SecurableTypeID = securableType } });
            return set;
        }
    }
}
