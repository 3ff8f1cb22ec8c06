/*
 * Asks a Crash Magic REST service which versions exist and keeps the answers in static fields for
 * the rest of the process. NewerMapMagicExists compares this assembly's version with the latest
 * add-in version the service reports. NeedNewerCrashMagicVersion compares the server's version
 * with a fixed minimum. CrashMagicVersionGTEFour reads the server version stored by that check, so
 * its answer depends on the check having run. Error replies are shown in a warning box.
 */
using System;
using System.Windows.Forms;
using VelvoMex.Internet;

namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// Static, process-wide cache of version checks against the crash-analysis service. The cached
    /// Crash Magic answers are always those of the last server asked.
    /// </summary>
    static public class VersionHelper
    {
        public static string mCrashMagicVersionLink = "http://www.mapsoftware.example/apps?app=mapmagic&id=cmneedupdate";
        public static string mMapMagicVersionLink = "http://www.mapsoftware.example/apps?app=mapmagic&id=updatemapmagic";

        public const string CrashMagicAtLeastVersion = "4.1.13.0";
        public static System.Version mCrashMagicCurrentVersion;
        
        public static System.Version mMapMagicLatestVersion;
        public const string MapMagicProductName = "MapMagicForArcMap10REST.esriAddIn";
        
        /// <summary>
        /// Null until a check for mCmVersionUrl finishes; a different base URL causes a fresh
        /// request.
        /// </summary>
        public static bool? mNeedNewerCrashMagic;
        public static string mCmVersionUrl;

        /// <summary>
        /// Cached with no URL attached, so later calls with any base URL get the first result.
        /// </summary>
        public static bool? mNewerMapMagicExists;

        public static System.Version GetVersion()
        {
            return typeof(VelvoMex.MapMagicCMO.VersionHelper).Assembly.GetName().Version;
        }

        /// <summary>
        /// A reply that is not a success leaves the latest version unknown, and false is then
        /// cached.
        /// </summary>
        public static bool NewerMapMagicExists(string aBaseUrl, Form aParent)
        {
            if (mNewerMapMagicExists.HasValue)
            {
                return mNewerMapMagicExists.Value;
            }

            System.Version version = VelvoMex.MapMagicCMO.VersionHelper.GetVersion();
            string trailingslash = (aBaseUrl.EndsWith("/") ? "" : "/");

            VelvoMex.CmRestCmds cmhelper = new VelvoMex.CmRestCmds(aBaseUrl + trailingslash + SendDialog.RestTag, "", "", "", "", "", GetVersion());
            PdJsonResult jsonVersion = cmhelper.VersionNhExt(MapMagicProductName);
            if (jsonVersion.mResultStatus == PdResult.Status.Success)
            {
                if (jsonVersion.mJson["Error"] != null)
                {
                    string msg = string.Format("Unable to get latest Map Magic version. Please contact Example Software. ({0})", jsonVersion.mJson["Error"]);
                    MessageBox.Show(aParent, msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Returns without caching, so the next call asks the service again.
                    return false;
                }

                mMapMagicLatestVersion = new System.Version(jsonVersion.mJson["Version"].ToString());
            }


            if ((mMapMagicLatestVersion != null) && (version < mMapMagicLatestVersion))
            {
                mNewerMapMagicExists = true;
            }
            else
            {
                mNewerMapMagicExists = false;
            }

            return mNewerMapMagicExists.Value;
        }


        public static bool NeedNewerCrashMagicVersion(string aBaseUrl, IWin32Window aParent)
        {
            if (mNeedNewerCrashMagic.HasValue && aBaseUrl.Equals(mCmVersionUrl))
            {
                return mNeedNewerCrashMagic.Value;
            }

            // Nothing of an earlier server is kept: an error below leaves no cached answer.
            mCmVersionUrl = aBaseUrl;
            mNeedNewerCrashMagic = null;
            mCrashMagicCurrentVersion = null;
            string trailingslash = (aBaseUrl.EndsWith("/") ? "" : "/");

            VelvoMex.CmRestCmds cmhelper = new VelvoMex.CmRestCmds(aBaseUrl + trailingslash + SendDialog.RestTag, "", "", "", "", "", GetVersion());
            PdJsonResult jsonVersion = cmhelper.VersionNh();
            // "Version" wins over "ServerVersion". A success reply with neither key and no "Error"
            // leaves the version null, and false is cached.
            if (jsonVersion.mResultStatus == PdResult.Status.Success)
            {
                if (jsonVersion.mJson["Version"] != null)
                {
                    mCrashMagicCurrentVersion = new System.Version(jsonVersion.mJson["Version"].ToString());
                }
                else if (jsonVersion.mJson["ServerVersion"] != null)
                {
                    mCrashMagicCurrentVersion = new System.Version(jsonVersion.mJson["ServerVersion"].ToString());
                }
                else if (jsonVersion.mJson["Error"] != null)
                {
                    string msg = string.Format("Unable to get current Crash Magic version. ({0})", jsonVersion.mJson["Error"]);
                    MessageBox.Show(aParent, msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // mNeedNewerCrashMagic stays null here, so the next call for this URL asks
                    // again.
                    return false;
                }
            }


            System.Version minimumVersionNeeded = new System.Version(CrashMagicAtLeastVersion);
            if ((mCrashMagicCurrentVersion != null) && (mCrashMagicCurrentVersion < minimumVersionNeeded))
            {
                mNeedNewerCrashMagic = true;

                return mNeedNewerCrashMagic.Value;
            }

            mNeedNewerCrashMagic = false;
            return mNeedNewerCrashMagic.Value;
        }

        public static bool CrashMagicVersionGTEFour()
        {
            System.Version version4 = new Version("4.0.0.0");
            return ((mCrashMagicCurrentVersion != null) && (mCrashMagicCurrentVersion >= version4));
        }
    }
}
