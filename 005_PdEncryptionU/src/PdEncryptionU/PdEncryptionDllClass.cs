/*
 * Exposes static, wide-string-marshalled wrappers for string encryption, decryption, password
 * hashing and hash verification, each delegating to PdCrypt. Every wrapper turns any exception
 * into a message in the aError out-parameter and returns an empty string or false, so callers must
 * check aError to tell a failure from a real result. The static constructor runs before the class
 * is first used and installs an AssemblyResolve handler that looks for dependent assemblies beside
 * the requesting assembly's file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
namespace PdEncryptionU
{
    public class PdEncryptionDllClass
    {
        #region Static initializer and AssemblyResolve
        /// <summary>
        /// Set only after the handler is attached, so repeated setup calls return early instead of
        /// subscribing a second handler.
        /// </summary>
        private static bool mAssemblyResolveInitialized;
        static PdEncryptionDllClass()
        {
            mAssemblyResolveInitialized = false;
            SetUpAssemblyResolve();
        }
        private static void SetUpAssemblyResolve()
        {
            if (mAssemblyResolveInitialized)
                return;
            
            AppDomain.CurrentDomain.AssemblyResolve += delegate (object s, ResolveEventArgs args)
            {
                // first, see if it is already loaded:
                var loadedAssembly = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName == args.Name).FirstOrDefault();
                // An already loaded assembly whose full name matches exactly is returned, so a
                // second copy is not loaded from disk.
                if (loadedAssembly != null)
                {
                    return loadedAssembly;
                }
                
                // Without a requesting assembly there is no folder to search, and returning null
                // lets the runtime report the load failure.
                if (args.RequestingAssembly == null)
                {
                    return null;
                }
                
                var currentAssemblyDirectory = System.IO.Path.GetDirectoryName(args.RequestingAssembly.Location);
                var assemblyName = new AssemblyName(args.Name).Name;
                var filename = System.IO.Path.Combine(currentAssemblyDirectory, assemblyName);
                var pathname = filename + ".dll";
                if (!File.Exists(pathname))
                {
                    pathname = filename +".exe";
                    if (!File.Exists(pathname))
                    {
                        return null;
                    }
                }
                return System.Reflection.Assembly.LoadFrom(pathname);
            };
            mAssemblyResolveInitialized = true;
        }
        #endregion AssemblyResolve

        #region dllFunctions

        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string PdRijndaelEncrypt([MarshalAs(UnmanagedType.LPWStr)]string aString, [MarshalAs(UnmanagedType.LPWStr)]string aKey, [MarshalAs(UnmanagedType.LPWStr)]out string aError)
        {
            try
            {
                aError = string.Empty;
                // Returns Base64 of a 16-byte salt, a 16-byte IV and then the ciphertext.
                return VelvoMex.Encryption.PdCrypt.PdEncryptString(aString, aKey);
            }
            catch (Exception e)
            {
                aError = GetExceptionMessages(e);
                return string.Empty;
            }
        }
        
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string PdRijndaelDecrypt([MarshalAs(UnmanagedType.LPWStr)]string aString, [MarshalAs(UnmanagedType.LPWStr)]string aKey, [MarshalAs(UnmanagedType.LPWStr)]out string aError)
        {
            try
            {
                aError = string.Empty;
                // Expects the layout PdRijndaelEncrypt produces; bad Base64 or a wrong key throws
                // and is reported through the catch.
                return VelvoMex.Encryption.PdCrypt.PdDecryptString(aString, aKey);
            }
            catch (Exception e)
            {
                aError = GetExceptionMessages(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Recurses down the InnerException chain, appending each message on a new line, e.g. outer
        /// "A" with inner "B" gives "A\r\nInnerException: B"; msgs is only supplied by the
        /// top-level call.
        /// </summary>
        private static string GetExceptionMessages(Exception e, string msgs = "")
        {
            if (e == null) return string.Empty;
            if (msgs == "") msgs = e.Message;
            if (e.InnerException != null)
                msgs += "\r\nInnerException: " + GetExceptionMessages(e.InnerException);
            return msgs;
        }

        
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string PdHashPassword([MarshalAs(UnmanagedType.LPWStr)]string aPassword, [MarshalAs(UnmanagedType.LPWStr)]out string aError)
        {
            try
            {
                aError = string.Empty;
                // A fresh random salt is drawn on each call, so the same password hashes
                // differently each time; check a password with PdVerifyHashedPassword, not by
                // comparing strings.
                return VelvoMex.Encryption.PdCrypt.HashPassword(aPassword);
            }
            catch (Exception e)
            {
                aError = GetExceptionMessages(e);
                return string.Empty;
            }
        }

        
        public static bool PdVerifyHashedPassword([MarshalAs(UnmanagedType.LPWStr)]string aHashedPassword, [MarshalAs(UnmanagedType.LPWStr)]string aProvidedPassword, [MarshalAs(UnmanagedType.LPWStr)]out string aError)
        {
            try
            {
                aError = string.Empty;
                // The non-short-circuit | evaluates both lengths, so either value under 3
                // characters returns false with an empty aError, while a null argument throws and
                // is reported through the catch.
                if (aHashedPassword.Length < 3 | aProvidedPassword.Length < 3) return false;
                return VelvoMex.Encryption.PdCrypt.VerifyHashedPassword(aHashedPassword, aProvidedPassword);
            }
            catch (Exception e)
            {
                aError = GetExceptionMessages(e);
                return false;
            }
        }

        #endregion dllFunctions
    }
}
