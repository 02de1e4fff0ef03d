using System;
using System.Security.Cryptography;
using System.Text;
using LANRITOR.Security.Authentication;
using LANRITOR.Security.Cryptography;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>The key hierarchy that credential sets and the auth header rest on: stored (chained) form, unwinding, and the services on top.</summary>
    public class KeyHierarchyTests
    {
        /// <summary>A container that keeps the hierarchy in its chained (stored) form, as the OM's database container does.</summary>
        private class StoredContainer : IKeyHierarchyContainer
        {
            private KeyHierarchy stored;

            public void EstablishHierarchy(Guid installationID)
            {
                var random = new RandomKeyHierarchyContainer();
                random.EstablishHierarchy(installationID);
                stored = random.GetKeyHierarchy();
                stored.Chain();
            }

            public KeyHierarchy GetKeyHierarchy()
            {
                var copy = new KeyHierarchy(true);
                copy.MasterKey = new SymmetricKey { Key = stored.MasterKey.Key, IV = stored.MasterKey.IV };
                copy.SymmetricKey = new SymmetricKey { Key = stored.SymmetricKey.Key, IV = stored.SymmetricKey.IV };
                copy.AsymmetricKeyPair = new AsymmetricKeyPair { PublicKey = stored.AsymmetricKeyPair.PublicKey, PublicPrivateKey = stored.AsymmetricKeyPair.PublicPrivateKey };
                copy.Unwind();
                return copy;
            }
        }

        [Fact]
        public void StoredHierarchyDecryptsWhatTheServerAndTheOMEncrypted()
        {
            var container = new StoredContainer();
            container.EstablishHierarchy(Guid.NewGuid());
            var crypto = new CryptoService(container);

            byte[] sessionKey = { 1, 2, 3, 4 };
            byte[] fromServer;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(container.GetKeyHierarchy().AsymmetricKeyPair.PublicKey);
                fromServer = rsa.Encrypt(sessionKey, true);
            }
            Assert.Equal(sessionKey, crypto.AsymmetricDecrypt(fromServer));

            string iv;
            string sealedText = crypto.SymmetricEncrypt("recovery-key", out iv);
            Assert.Equal("recovery-key", crypto.SymmetricDecrypt(sealedText, iv));
            Assert.Equal(new byte[] { 7, 8 }, new CryptoService(container).SymmetricDecrypt(crypto.SymmetricEncrypt(new byte[] { 7, 8 })));

            AuthenticationHeaderService.Instance.Initialize(container, "site-1");
            var (user, password) = AuthenticationHeaderService.Instance.GenerateAuthHeader();
            string[] parts = password.Split(':');
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(container.GetKeyHierarchy().AsymmetricKeyPair.PublicKey);
                Assert.Equal("site-1", user);
                Assert.True(rsa.VerifyData(Encoding.UTF8.GetBytes("site-1:" + parts[0]), SHA256.Create(), Convert.FromBase64String(parts[1])));
            }
        }

        [Fact]
        public void CryptoServiceWithoutHierarchyRefuses()
        {
            Assert.Throws<CryptographicException>(() => new CryptoService(new RandomKeyHierarchyContainer()).SymmetricEncrypt(new byte[] { 1 }));
        }
    }
}
