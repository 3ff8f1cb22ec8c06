/*
 * Keeps the app's connection, login and selection options and stores part of them under a per-user
 * registry key. The constructor reads saved values through LoadFromRegistry, and WriteToRegistry
 * saves the same set back. The password and user encryption key are written as binary values
 * scrambled with Windows data protection for the current user. These two are static, so every
 * Settings instance shares them. InstalledBrowsers stays empty until GetInstalledBrowsers is
 * called, and it is never saved.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using VelvoMex.Encryption;
using VelvoMex.Internet;

namespace VelvoMex.MapMagicCMO
{
    public class Settings
    {
        public const string     MapMagicCmoKeyName = @"Software\VelvoMex\MapMagic\CMO";
        public const string     MapMagicPsrAttrObjType = "mapmagicsettings";
        public const string     MapMagicSettingsCategory = "MapMagic";
        public const string     MapMagicTitle = "Map Magic - ";
	    public const string     DefaultBaseUrl = "https://www.crashdata-hosting.example/hosted/cmo.dll/";
        public const string     MapMagicHelpUrl = "http://www.apps-help.example/apps?app=mapmagic&id=Map-Magic-for-ArcGIS";
        public const string		CrashMagicLogoUrlEnd = "Files/RT/$Group$/";
        public static bool?		mFailedLogin = null;

        /// <summary>
        /// Static, so a value set earlier in the process survives a later LoadFromRegistry that
        /// finds no saved bytes; that method only resets these to "" when they are still null.
        /// </summary>
        public static string    Password { get; set; }
        public static string    UserEncryptionKey { get; set; }
        public string           BaseUrl { get; set; }
        public string           UserGroup { get; set; }
        public string           Login { get; set; }
        public bool             SavePassword { get; set; }
        public string           MapMagicSettingsPsrAttrName { get; set; }
        public List<string>     MapMagicSettingsList { get; set; }
        public bool             CloseExisting { get; set; }
        public string           SelectedProject { get; set; }
        public string           SelectedStudy { get; set; }
        public string           SelectedReports { get; set; }
        public string           SelectedFilters { get; set; }
        public string           SelectedCaseIdStudyDef { get; set; }
        public string           SelectedXyStudyDef { get; set; }
        public string           SelectedIntersectionStudyDef { get; set; }
        public string           SelectedNodeStudyDef { get; set; }
        public DateTime         StartDate { get; set; }
        public DateTime         EndDate { get; set; }
        public Dictionary<string, string> InstalledBrowsers { get; set; }
        public string           BrowserExe { get; set; }

        /// <summary>
        /// The collections are created before loading so they are non-null even when the registry
        /// read fails and its exceptions are swallowed.
        /// </summary>
        public Settings()
        {
            MapMagicSettingsList = new List<string>();
            InstalledBrowsers = new Dictionary<string, string>();
            LoadFromRegistry();
        }

        /// <summary>
        /// Fills InstalledBrowsers with display name to launch command, starting with a "Default"
        /// entry whose command is empty. If the machine-wide browser key is missing it returns
        /// without clearing, so any earlier list is kept. Any exception stops the scan and leaves a
        /// partial list.
        /// </summary>
        public void GetInstalledBrowsers()
        {
            try
            {
                var browserKeys = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
                if (browserKeys == null)
                {
                    return;
                }
                InstalledBrowsers.Clear();
                InstalledBrowsers.Add("Default", "");
                var hasEdge = false;
                foreach (var browserName in browserKeys.GetSubKeyNames())
                {
                    // A browser subkey's default value is its display name, and its
                    // shell\open\command default value is the command line; subkeys lacking either
                    // are skipped.
                    var displayName = browserKeys.OpenSubKey(browserName)?.GetValue(null) as string;
                    var openCommand = browserKeys.OpenSubKey(browserName)?.OpenSubKey("shell")?.OpenSubKey("open")?.OpenSubKey("command")?.GetValue(null) as string;
                    if (displayName != null && openCommand != null)
                    {
                        if (!InstalledBrowsers.ContainsKey(displayName))
                        {
                            // A case-insensitive match on "edge" in a newly added name marks Edge
                            // as present; a duplicate name only replaces the stored command.
                            if (displayName.ToUpper().Contains("edge".ToUpper()))  // Microsoft Edge
                            {
                                hasEdge = true;
                            }
                            InstalledBrowsers.Add(displayName, openCommand);
                        }
                        else
                        {
                            // overwrite what's already in the list
                            InstalledBrowsers[displayName] = openCommand;
                        }
                    }
                }
                // When no listed browser mentions Edge, the current user's URL association key for
                // Edge decides whether to add it, with the protocol name as its command instead of
                // an executable path.
                if (!hasEdge)  // Add Microsoft Edge
                {
                    var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\microsoft-edge");
                    if (key != null)
                    {
                        InstalledBrowsers.Add("Microsoft Edge", "microsoft-edge");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each value is read in its own try, so one missing or malformed value falls back to its
        /// default without affecting the others. BaseUrl falls back to DefaultBaseUrl, and the
        /// other strings fall back to "". If the key cannot be opened or created, the outer catch
        /// leaves every property as it was.
        /// </summary>
        public void LoadFromRegistry()
        {
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(MapMagicCmoKeyName, true) ?? Registry.CurrentUser.CreateSubKey(MapMagicCmoKeyName);
                try
                {
                    if (key == null) return;
                    try
                    {
                        // RegistryKeyString throws when the value is absent, and that exception is
                        // what selects the fallback.
                        BaseUrl = RegistryKeyString(key, "BaseURL");
                    }
                    catch (Exception)
                    {
                        BaseUrl = DefaultBaseUrl;
                    }
                    try
                    {
                        UserGroup = RegistryKeyString(key, "UserGroup");
                    }
                    catch (Exception)
                    {
                        UserGroup = "";
                    }
                    try
                    {
                        Login = RegistryKeyString(key, "Login");
                    }
                    catch (Exception)
                    {
                        Login = "";
                    }
                    try
                    {
                        MapMagicSettingsPsrAttrName = RegistryKeyString(key, "MapMagicSettings");
                    }
                    catch (Exception)
                    {
                        MapMagicSettingsPsrAttrName = "";
                    }
                    try
                    {
                        // For example, a stored "A,,B" loads as ["A","B"]; a name containing a
                        // comma would come back as two entries.
                        var settingsList = RegistryKeyString(key, "MapMagicSettingsList");
                        // Stored as one comma-joined string by WriteToRegistry. An empty string
                        // gives an empty list.
                        MapMagicSettingsList = settingsList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                    catch (Exception)
                    {
                        MapMagicSettingsList = new List<string>();
                    }
                    // Both secrets are read in one try. WriteToRegistry stores "" as a string when
                    // secrets are not saved, the byte[] cast then fails, and both end up null.
                    byte[] passwordBytes, userEncryptionKeyBytes;
                    try
                    {
                        passwordBytes = RegistryKeyBytes(key, "Password");
                        userEncryptionKeyBytes = RegistryKeyBytes(key, "UserEncryptionKey");
                    }
                    catch (Exception)
                    {
                        passwordBytes = null;
                        userEncryptionKeyBytes = null;
                    }
                    // UnProtect is not wrapped here. If the stored bytes cannot be unprotected for
                    // this user, the exception reaches the outer catch, and SavePassword,
                    // CloseExisting and BrowserExe are not read.
                    if (passwordBytes != null)
                    {
                        Password = UnProtect(passwordBytes);
                    } 
                    else if (Password == null)
                    {
                        Password = "";
                    }
                    if (userEncryptionKeyBytes != null)
                    {
                        UserEncryptionKey = UnProtect(userEncryptionKeyBytes);
                    } 
                    else if (UserEncryptionKey == null)
                    {
                        UserEncryptionKey = "";
                    }
                    try
                    {
                        // The saved booleans come back as the strings "True" or "False". A missing
                        // value converts to false rather than throwing.
                        SavePassword = RegistryKeyBool(key, "SavePassword");
                    }
                    catch (Exception)
                    {
                        SavePassword = false;
                    }
                    try
                    {
                        CloseExisting = RegistryKeyBool(key, "CloseExisting");
                    }
                    catch (Exception)
                    {
                        CloseExisting = false;
                    }
                    try
                    {
                        BrowserExe = RegistryKeyString(key, "BrowserExe");
                    }
                    catch (Exception)
                    {
                        BrowserExe = "";
                    }

                }
                finally
                {
                    key?.Close();
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Opens the key writable, or creates it, and writes every value. All errors are swallowed.
        /// A null string property makes SetValue throw, and the values after it in the sequence are
        /// then not written.
        /// </summary>
        public void WriteToRegistry()
        {
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(MapMagicCmoKeyName, true) ?? Registry.CurrentUser.CreateSubKey(MapMagicCmoKeyName);
                try
                {
                    if (key != null)
                    {
                        try
                        {
                            key.SetValue("BaseURL", BaseUrl);
                            key.SetValue("UserGroup", UserGroup);
                            key.SetValue("Login", Login);
                            key.SetValue("MapMagicSettings", MapMagicSettingsPsrAttrName);
                            // Joined with commas so LoadFromRegistry can split it back; ["A","B"]
                            // is stored as "A,B", and an empty list is stored as "".
                            key.SetValue("MapMagicSettingsList", String.Join(",", MapMagicSettingsList));
                            // The secrets are kept only when both are non-empty and SavePassword
                            // is on. Otherwise they are overwritten with empty strings, which
                            // erases any earlier saved copy.
                            if (!String.IsNullOrEmpty(Password) && !String.IsNullOrEmpty(UserEncryptionKey) && SavePassword)
                            {
                                var protectedPassword = Protect(Password);
                                var protectedEncryptedKey = Protect(UserEncryptionKey);
                                key.SetValue("Password", protectedPassword, RegistryValueKind.Binary);
                                key.SetValue("UserEncryptionKey", protectedEncryptedKey, RegistryValueKind.Binary);
                            }
                            else
                            {
                                key.SetValue("Password", "");
                                key.SetValue("UserEncryptionKey", "");
                            }
                            // A bool passed to SetValue is stored as the string "True" or "False",
                            // which RegistryKeyBool reads back.
                            key.SetValue("SavePassword", SavePassword);
                            key.SetValue("CloseExisting", CloseExisting);
                            key.SetValue("BrowserExe", BrowserExe);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                finally
                {
                    key?.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// GetValue returns null for an absent value, so ToString throws a NullReferenceException
        /// that callers catch to choose a default.
        /// </summary>
        public static string RegistryKeyString(RegistryKey aParent, string aKeyName)
        {
            return aParent.GetValue(aKeyName).ToString();
        }

        /// <summary>
        /// Returns null for an absent value. A value stored as a string, such as the "" written
        /// when secrets are not saved, throws InvalidCastException.
        /// </summary>
        public static byte[] RegistryKeyBytes(RegistryKey aParent, string aKeyName)
        {
            return (byte[])aParent.GetValue(aKeyName);
        }

        /// <summary>
        /// Parses with the current culture and throws when the value is absent or does not parse.
        /// </summary>
        public static DateTime RegistryKeyDate(RegistryKey aParent, string aKeyName)
        {
            return DateTime.Parse(aParent.GetValue(aKeyName).ToString());
        }

        /// <summary>
        /// Convert.ToBoolean gives false for null, parses "True" or "False" without regard to case,
        /// and throws FormatException for any other string.
        /// </summary>
        public static bool RegistryKeyBool(RegistryKey aParent, string aKeyName)
        {
            return Convert.ToBoolean(aParent.GetValue(aKeyName));
        }

        /// <summary>
        /// Uses Windows data protection in the current-user scope with no extra entropy, so only
        /// the same Windows user can unprotect the bytes. The text is encoded as ASCII, so any
        /// character outside ASCII becomes '?' and comes back that way.
        /// </summary>
        private byte[] Protect(string aDataToProtect)
        {
            return ProtectedData.Protect(Encoding.ASCII.GetBytes(aDataToProtect), null, DataProtectionScope.CurrentUser);
        }

        /// <summary>
        /// Throws CryptographicException when the bytes were protected by another user or have been
        /// altered.
        /// </summary>
        private string UnProtect(byte[] aDataToUnProtect)
        {
            var unprotectedBytes = ProtectedData.Unprotect(aDataToUnProtect, null, DataProtectionScope.CurrentUser);
            return Encoding.ASCII.GetString(unprotectedBytes, 0, unprotectedBytes.Length);
        }
    }
}
