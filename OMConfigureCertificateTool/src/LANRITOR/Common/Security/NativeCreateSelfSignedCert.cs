using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace LANRITOR.Common.Security
{
    /// <summary>
    /// Creates a self-signed certificate with a new 2048-bit RSA key and returns it as PFX (PKCS#12)
    /// bytes, protected by the given password. The work is handed to BouncyCastle.
    /// </summary>
    public static class NativeCreateSelfSignedCert
    {
        /// <param name="x500">The subject as an X.500 string; '+' joins attributes and values may be quoted.</param>
        public static byte[] CreateSelfSignCertificatePfx(string x500, DateTime startTime, DateTime endTime, SecureString password)
        {
            SecureRandom random = new SecureRandom();
            RsaKeyPairGenerator keyGenerator = new RsaKeyPairGenerator();
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair keyPair = keyGenerator.GenerateKeyPair();

            X509Name subject = new X509Name(x500.Replace('+', ','));
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ProbablePrime(120, random));
            generator.SetSubjectDN(subject);
            generator.SetIssuerDN(subject);
            generator.SetNotBefore(startTime.ToUniversalTime());
            generator.SetNotAfter(endTime.ToUniversalTime());
            generator.SetPublicKey(keyPair.Public);
            X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private, random));

            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            X509CertificateEntry entry = new X509CertificateEntry(certificate);
            store.SetCertificateEntry("cert", entry);
            store.SetKeyEntry("cert", new AsymmetricKeyEntry(keyPair.Private), new[] { entry });
            using (MemoryStream stream = new MemoryStream())
            {
                store.Save(stream, ToCharArray(password), random);
                return stream.ToArray();
            }
        }

        private static char[] ToCharArray(SecureString password)
        {
            if (password == null)
            {
                return new char[0];
            }
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                return Marshal.PtrToStringUni(ptr, password.Length).ToCharArray();
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
