using System;

namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// Tells the user which product needs updating, from which version to which, with a link to
    /// the update page.
    /// </summary>
    public class VersionDialog : LinkDialog
    {
        public enum Apps { Cm, Mm }

        public void SetWarningText(Apps aApp, Version aCurrentVersion, Version aNeededVersion, string aLink)
        {
            if (aApp == Apps.Cm)
            {
                SetWarningText("Map Magic - Crash Magic Update Needed",
                    string.Format("Map Magic needs Crash Magic version {1} or newer. The server runs version {0}. Please ask your Crash Magic administrator to update the server.", aCurrentVersion, aNeededVersion),
                    aLink);
            }
            else
            {
                SetWarningText("Map Magic - Update Available",
                    string.Format("A newer Map Magic is available. You have version {0}; the latest version is {1}. Please update Map Magic.", aCurrentVersion, aNeededVersion),
                    aLink);
            }
        }
    }
}
