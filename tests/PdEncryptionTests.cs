/*
 * Checks both encryption APIs without the server: PdCrypt's string encryption round trip and
 * password hashing, and the PdEncryptionDllClass versions. On failure, the DLL versions return
 * empty results and error text through an out parameter instead of throwing.
 */
using PdEncryptionU;
using VelvoMex.Encryption;
using Xunit;

namespace MapMagic.Tests
{
    public class PdEncryptionTests
    {
        [Fact]
        public void EncryptDecryptRoundTripNeedsTheSameKey()
        {
            string lCipher = PdCrypt.PdEncryptString("{\"Password\":\"pw1\"}", "key-1");
            Assert.Equal("{\"Password\":\"pw1\"}", PdCrypt.PdDecryptString(lCipher, "key-1"));
            // Any exception type passes; the test only requires that a different key does not
            // quietly decrypt.
            Assert.ThrowsAny<System.Exception>(() => PdCrypt.PdDecryptString(lCipher, "key-2"));
        }

        [Fact]
        public void HashedPasswordVerifiesOnlyTheSamePassword()
        {
            string lHash = PdCrypt.HashPassword("password1");
            Assert.True(PdCrypt.VerifyHashedPassword(lHash, "password1"));
            Assert.False(PdCrypt.VerifyHashedPassword(lHash, "password2"));
        }

        [Fact]
        public void DllVerifyRefusesShortInputs()
        {
            string lHash = PdEncryptionDllClass.PdHashPassword("pw", out string lError);
            Assert.Equal("", lError);
            // The hash of "pw" was made with no error, yet verifying "pw" against it still fails,
            // which the test name ties to short input.
            Assert.False(PdEncryptionDllClass.PdVerifyHashedPassword(lHash, "pw", out lError));
        }

        [Fact]
        public void DllDecryptGivesErrorTextOnBadInput()
        {
            string lResult = PdEncryptionDllClass.PdRijndaelDecrypt("not base64!", "key", out string lError);
            Assert.Equal("", lResult);
            Assert.NotEqual("", lError);
        }
    }
}
