using Microsoft.AspNetCore.Cryptography.KeyDerivation;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;


namespace VelvoMex.Encryption
{
    /// <summary>
    /// Encrypted strings are Base64 of salt(16) + IV(16) + AES ciphertext. Password hashes are
    /// Base64 of a self-describing PBKDF2 record.
    /// </summary>
    public class PdCrypt
    {
        #region very secure encryption/decryption

        /// <summary>
        /// The random 16-byte salt is handed back so it can be stored with the ciphertext. The
        /// default 32 bytes gives a 256-bit key.
        /// </summary>
        private static byte[] CreateKey(string aPassword, out byte[] aSalt, int aKeyBytes = 32)
        {
            const int saltSize = 16;
            const int Iterations = 1000;
            var keyGenerator = new Rfc2898DeriveBytes(aPassword, saltSize, Iterations);
            aSalt = keyGenerator.Salt;
            return keyGenerator.GetBytes(aKeyBytes);
        }

        /// <summary>
        /// Must keep the same iteration count and key length as CreateKey, or decryption derives a
        /// different key.
        /// </summary>
        private static byte[] CreateKeyForSalt(string aPassword, byte[] aSalt, int aKeyBytes = 32)
        {
            const int Iterations = 1000;
            var keyGenerator = new Rfc2898DeriveBytes(aPassword, aSalt, Iterations);
            return keyGenerator.GetBytes(aKeyBytes);
        }

        public static byte[] EncryptStringToBytes(string aPlainText, byte[] aKey, byte[] aKeySalt)
        {
            byte[] encrypted;
            // Create a RijndaelManaged object with the specified key and IV.
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = aKey;
                rijAlg.GenerateIV();
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    // The salt goes first and the IV second; PdDecryptString and
                    // DecryptStringFromBytes strip them in that order.
                    msEncrypt.Write(aKeySalt, 0, aKeySalt.Length);
                    msEncrypt.Write(rijAlg.IV, 0, rijAlg.IV.Length);
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(aPlainText);
                    }
                    // Read only after the CryptoStream is disposed, which flushes the final padded
                    // block. ToArray still works on the closed MemoryStream.
                    encrypted = msEncrypt.ToArray();
                }
            }
            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// Expects IV(16) + ciphertext, with the salt already removed.
        /// </summary>
        public static string DecryptStringFromBytes(byte[] aCipherText, byte[] aKey)
        {
            string plaintext;
            // Declare the RijndaelManaged object used to decrypt the data.
            var iv = aCipherText.Take(16).ToArray();
            var encryptedTextWithoutIv = aCipherText.Skip(16).ToArray();
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = aKey;
                rijAlg.IV = iv;
                // Create a decryptor to perform the stream transform.
                var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(encryptedTextWithoutIv))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    // Read the decrypted bytes from the decrypting stream and place them in a string.
                    plaintext = srDecrypt.ReadToEnd();
                }
            }
            return plaintext;

        }
        #endregion

        /// <summary>
        /// A fresh salt and IV on every call make equal inputs encrypt differently. For example, 5
        /// ASCII characters pad to 16 bytes, giving 16+16+16 = 48 bytes, which is 64 Base64
        /// characters.
        /// </summary>
        public static string PdEncryptString(string aString, string aKey)
        {
            byte[] key;
            byte[] salt;
            key = CreateKey(aKey, out salt);  //uses a 32 byte array to hold the keySeed. optional 3rd paramter to change this.
            byte[] encryptString = EncryptStringToBytes(aString, key, salt);

            return System.Convert.ToBase64String(encryptString);
        }

        public static string PdDecryptString(string aString, string aKey)
        {
            var hashedArray = System.Convert.FromBase64String(aString);
            // The 16 here must match saltSize in CreateKey.
            var saltArray = hashedArray.Take(16).ToArray();
            var key = CreateKeyForSalt(aKey, saltArray);
            var encryptedTextWithoutSalt = hashedArray.Skip(16).ToArray();
            return DecryptStringFromBytes(encryptedTextWithoutSalt, key);
        }

        #region password hashing
        /// <summary>
        /// Layout: 0x01, then PRF, iteration count and salt length as 4-byte big-endian values,
        /// then the 16-byte salt and 32-byte subkey. That is 61 bytes, or 84 Base64 characters.
        /// </summary>
        public static string HashPassword(string aPassword)
        {
            KeyDerivationPrf Pbkdf2Prf = KeyDerivationPrf.HMACSHA256;  //default to HMACSHA256
            RandomNumberGenerator Rng = RandomNumberGenerator.Create(); //default to using cryptographically secure Rng

            // Produce a version 3 text hash.
            byte[] salt = new byte[128 / 8];
            Rng.GetBytes(salt);

            byte[] subkey = KeyDerivation.Pbkdf2(aPassword, salt, Pbkdf2Prf, 10000, 256 / 8);

            var outputBytes = new byte[13 + salt.Length + subkey.Length];
            outputBytes[0] = 0x01; // format marker #1 means it's a version 3 password
            WriteNetworkByteOrder(outputBytes, 1, (uint)Pbkdf2Prf);
            WriteNetworkByteOrder(outputBytes, 5, 10000);
            WriteNetworkByteOrder(outputBytes, 9, (uint)salt.Length);
            Buffer.BlockCopy(salt, 0, outputBytes, 13, salt.Length);
            Buffer.BlockCopy(subkey, 0, outputBytes, 13 + salt.Length, subkey.Length);
            return Convert.ToBase64String(outputBytes);
        }

        public static bool VerifyHashedPassword(string aHashedPassword, string aProvidedPassword)
        {
            var decodedBinary = Convert.FromBase64String(aHashedPassword);    //this is the string that was created in HashPassword (binary salt + binary hashed password,,base64 encoded)
            // Invalid Base64 or an empty decode throws here. PRF, iteration count and salt length
            // are read from the hash itself, so hashes made with other parameters still verify.
            if (decodedBinary[0] != 0x01) return false;     //this byte in the decodedBinary signals that it's a version3 hash.

            //the next 12 bytes in decodedBinary are to tell us the variablses used in this decodedBinary:
            var Pbkdf2Prf = (KeyDerivationPrf)ReadNetworkByteOrder(decodedBinary, 1);
            int Pbkdf2IterCount = (int)ReadNetworkByteOrder(decodedBinary, 5);
            int saltLength = (int)ReadNetworkByteOrder(decodedBinary, 9);

            // Verify the Salt length is valid, must be atleast 16 bytes
            if (saltLength < 128 / 8) return false;
            byte[] salt = new byte[saltLength];
            Buffer.BlockCopy(decodedBinary, 13, salt, 0, salt.Length);

            // The subkey is whatever follows the header and salt, and at least 16 bytes are
            // required.
            int subkeyLength = decodedBinary.Length - 13 - salt.Length;
            if (subkeyLength < 128 / 8) return false;
            byte[] expectedSubkey = new byte[subkeyLength];
            Buffer.BlockCopy(decodedBinary, 13 + salt.Length, expectedSubkey, 0, expectedSubkey.Length);

            // Hash the incoming password and verify it
            byte[] actualSubkey = KeyDerivation.Pbkdf2(aProvidedPassword, salt, Pbkdf2Prf, Pbkdf2IterCount, subkeyLength);
            return actualSubkey.SequenceEqual(expectedSubkey);
        }

        /// <summary>
        /// Big-endian, so 10000 (0x00002710) is written as 00 00 27 10.
        /// </summary>
        private static void WriteNetworkByteOrder(byte[] aBuffer, int aOffset, uint aValue)
        {
            aBuffer[aOffset + 0] = (byte)(aValue >> 24);
            aBuffer[aOffset + 1] = (byte)(aValue >> 16);
            aBuffer[aOffset + 2] = (byte)(aValue >> 8);
            aBuffer[aOffset + 3] = (byte)(aValue >> 0);
        }

        /// <summary>
        /// Inverse of WriteNetworkByteOrder; the offset needs 4 bytes available.
        /// </summary>
        private static uint ReadNetworkByteOrder(byte[] aBuffer, int aOffset)
        {
            return ((uint)(aBuffer[aOffset + 0]) << 24)
                | ((uint)(aBuffer[aOffset + 1]) << 16)
                | ((uint)(aBuffer[aOffset + 2]) << 8)
                | ((uint)(aBuffer[aOffset + 3]));
        }
        #endregion
    }
}
