/*
 * Console example: encrypts the first argument, or a default text, with the second argument as
 * key, decrypts it again, then hashes and verifies the text, printing every result.
 */
using System;
using PdEncryptionU;

namespace PdEncryptionExample
{
    /// <summary>
    /// Encrypts, decrypts, hashes and verifies through the exported wrapper of PdEncryptionU.
    /// </summary>
    class Program
    {
        static void Main(string[] aArgs)
        {
            string lText = aArgs.Length > 0 ? aArgs[0] : "Hello MapMagic";
            string lKey = aArgs.Length > 1 ? aArgs[1] : "secret-key";

            // Each call's error text is printed right after its result; the same variable is
            // overwritten by the next call.
            string lCipher = PdEncryptionDllClass.PdRijndaelEncrypt(lText, lKey, out string lError);
            Console.WriteLine("Encrypted: " + lCipher + lError);
            Console.WriteLine("Decrypted: " + PdEncryptionDllClass.PdRijndaelDecrypt(lCipher, lKey, out lError) + lError);

            string lHash = PdEncryptionDllClass.PdHashPassword(lText, out lError);
            Console.WriteLine("Hash: " + lHash + lError);
            Console.WriteLine("Verified: " + PdEncryptionDllClass.PdVerifyHashedPassword(lHash, lText, out lError) + lError);
        }
    }
}
