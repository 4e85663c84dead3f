/*
 * Tests that EncryptString output decrypts back to the same text, and that one altered byte makes
 * DecryptString throw a CryptographicException.
 */
using System.Security.Cryptography;
using Xunit;

namespace GisCore.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void EncryptedTextDecryptsBack()
        {
            byte[] secret = Encryption.Encryption.EncryptString("heslo");

            Assert.Equal("heslo", Encryption.Encryption.DecryptString(secret));
        }

        [Fact]
        public void AChangedByteIsRefused()
        {
            byte[] secret = Encryption.Encryption.EncryptString("heslo");
            // XOR with 0xFF inverts every bit of the middle byte.
            secret[secret.Length / 2] ^= 0xFF;

            Assert.ThrowsAny<CryptographicException>(() => Encryption.Encryption.DecryptString(secret));
        }
    }
}
