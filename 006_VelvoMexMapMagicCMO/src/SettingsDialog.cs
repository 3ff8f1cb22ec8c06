/*
 * Loads stored settings into the form's controls when it is built and fetches the server's user
 * groups once the form is shown and each time the base URL is set. On OK it checks the fields,
 * verifies the login through a SendDialog, copies the control values into mSettings and calls
 * WriteToRegistry. The password and user key live in static Settings members, while everything
 * else goes through the mSettings instance. Network work runs in async handlers that disable the
 * form or its buttons until it finishes, and each handler disposes the SendDialog it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Reflection;
using VelvoMex.Encryption;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using System.Globalization;

namespace VelvoMex.MapMagicCMO
{
    public partial class SettingsDialog : Form
    {
        /// <summary>
        /// Created in the constructor and kept for the form's life. LoadSettings reads from it, and
        /// SetLoginSettings and btn_Ok_Click write back into it.
        /// </summary>
        private readonly Settings mSettings;
        /// <summary>
        /// Used when the server holds no object of the settings type: an entry with this name is
        /// created on the server and added to the combo.
        /// </summary>
        private const string MapMagicSettingsDefaultName = "Default";

        /// <summary>
        /// Fallback logo file, loaded from the "PD" folder under mLogoUrl when a group's own logo
        /// cannot be loaded.
        /// </summary>
        private const string PdDefaultLogo = "PdLogo.png";
        /// <summary>
        /// Group name to LoginLogo value, rebuilt on every group fetch. It holds only groups with a
        /// non-empty LoginLogo, and for a duplicate name the first entry wins.
        /// </summary>
        private Dictionary<string, string> mLoginLogoNames;
        /// <summary>
        /// The base URL box text with a trailing slash, plus Settings.CrashMagicLogoUrlEnd. It is
        /// set only after a successful group fetch, and LoadLogo builds its image paths on it.
        /// </summary>
        private string mLogoUrl;

        public SettingsDialog()
        {
            // Must run before LoadSettings, which writes into the controls created here.
            InitializeComponent();

            mSettings = new Settings();

            mLoginLogoNames = new Dictionary<string, string>();

            // Fills the text boxes, check boxes and both combos from mSettings and the static
            // Settings values.
            LoadSettings();

            // set focus to blank fields
            if (string.IsNullOrEmpty(tb_Password.Text))
                tb_Password.Select();

            // The Select calls run in the order password, login, base URL, so the last empty one
            // wins. With both login and base URL empty, for example, the base URL box gets focus.
            if (string.IsNullOrEmpty(tb_Login.Text))
                tb_Login.Select();

            if ( string.IsNullOrEmpty(tb_BaseUrl.Text))
                tb_BaseUrl.Select();
        }

        /// <summary>
        /// The group fetch waits until the form is shown because it opens a progress dialog and
        /// message boxes owned by this form. Disabling the form blocks input until the await
        /// completes.
        /// </summary>
        private async void Settings_Shown(object aSender, EventArgs aE)
        {
            Enabled = false;

            await GetUserGroupsAsync(mSettings.BaseUrl);

            Enabled = true;
        }

        /// <summary>
        /// Clears only the credential fields, both key boxes and two check boxes. The stored
        /// settings stay unchanged until OK or Refresh writes them.
        /// </summary>
        private void btn_ClearLogin_Click(object aSender, EventArgs aE)
        {
            tb_Login.Text = "";
            tb_Password.Text = "";

            tb_UserKey.Text = "";
            tb_UserKeyRepeat.Text = "";

            cb_CloseExistingSession.Checked = false;
            cb_SavePassword.Checked = false;
        }

        /// <summary>
        /// Toggles six buttons only; the text boxes, combos, Help and Test buttons stay as they
        /// are. Focus moves to OK whether the buttons are enabled or disabled.
        /// </summary>
        private void EnableButtons(bool aEnable)
        {
            btn_Ok.Enabled = aEnable;
            btn_Cancel.Enabled = aEnable;
            btn_ClearLogin.Enabled = aEnable;
            btn_LoadDefaults.Enabled = aEnable;
            btn_MmSettings.Enabled = aEnable;
            btn_UserGroup.Enabled = aEnable;
            btn_Ok.Focus();
        }

        /// <summary>
        /// Validates the fields, verifies the login and the chosen settings entry on the server,
        /// and only on success saves everything and closes. The version check runs whether
        /// verification succeeds or fails, but not on cancel or exception.
        /// </summary>
        private async void btn_Ok_Click(object aSender, EventArgs aE)
        {
            bool lIsValid = false;

            // Collects the display name of every empty required field so that one message lists
            // them all. For example, an empty login and password give two lines under the prompt.
            var lRequiredMissingParameters = new List<string> { };
            if (string.IsNullOrEmpty(tb_BaseUrl.Text))
                lRequiredMissingParameters.Add("Base URL");
            // A null selection counts as missing because SelectedItem?.ToString() yields null.
            if (string.IsNullOrEmpty(cmb_UserGroup.SelectedItem?.ToString()))
                lRequiredMissingParameters.Add("User Group");
            if (string.IsNullOrEmpty(tb_Login.Text))
                lRequiredMissingParameters.Add("Login");
            if (string.IsNullOrEmpty(tb_Password.Text))
                lRequiredMissingParameters.Add("Password");
            if (string.IsNullOrEmpty(cmb_MapMagicSettings.SelectedItem?.ToString()))
                lRequiredMissingParameters.Add("Map Magic Settings");
            // Either key box being empty adds a single "User Key" entry.
            if (string.IsNullOrEmpty(tb_UserKey.Text) || string.IsNullOrEmpty(tb_UserKeyRepeat.Text))
                lRequiredMissingParameters.Add("User Key");

            if (lRequiredMissingParameters.Count > 0)
            {
                MessageBox.Show(this,
                    "Please enter values for the following fields: " +
                    Environment.NewLine + string.Join(Environment.NewLine, lRequiredMissingParameters),
                        "Missing Fields",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Runs only after the missing-field check, so both keys are non-empty here.
            // string.Equals compares ordinally and is case-sensitive.
            if (!tb_UserKey.Text.Equals(tb_UserKeyRepeat.Text))
            {
                MessageBox.Show(this,
                    "User Keys do not match. Please ensure the same key is entered in both areas.",
                    "User Keys do not match",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The key goes into the static Settings member before verification, so it stays set
            // even if verification then fails.
            Settings.UserEncryptionKey = tb_UserKey.Text;
            SendDialog lSendDialog = new SendDialog();

            try
            {
                EnableButtons(false);

                // Receives the raw control values rather than mSettings, so nothing is saved until
                // the result proves valid.
                VelvoMex.Internet.PdJsonResult lResult = await lSendDialog.VerifyLoginAndSettings(
                    tb_BaseUrl.Text, 
                    cmb_UserGroup.SelectedItem.ToString(),
                    tb_Login.Text, 
                    tb_Password.Text, 
                    cmb_MapMagicSettings.SelectedItem.ToString(),
                    this);

                // Disposal is marshalled to the dialog's own thread when it is needed.
                if (lSendDialog.InvokeRequired)
                    lSendDialog.Invoke((Action)delegate () { lSendDialog.Dispose(); });
                else
                    lSendDialog.Dispose();

                // Clearing the reference makes the catch block's null-conditional Dispose skip an
                // already disposed dialog.
                lSendDialog = null;

                EnableButtons(true);

                // A null result is treated as a cancel: buttons are already re-enabled, and no
                // message or version check follows.
                if (lResult == null)
                {
                    // cancelled, nothing to do
                    return;
                }
                else if (lResult.mResultStatus == VelvoMex.Internet.PdResult.Status.Success && lResult.mJson["Error"] == null)
                {
                    // Valid only when the status is Success and the JSON has no "Error" key.
                    lIsValid = true;
                }
                else
                {
                    // Detail suffix used by the first two messages, for example " (ResultStatus:
                    // X) (Error: Y)". The last branch builds its own copy of it.
                    string lMessage = "";
                    lMessage += string.Format(" (ResultStatus: {0})", lResult.mResultStatus);

                    if (lResult.mJson["Error"] != null)
                        lMessage += string.Format(" (Error: {0})", lResult.mJson["Error"]);

                    // A "message" of "Not Found" is tested first, so it takes precedence over any
                    // "Error" value.
                    if (lResult.mJson["message"]?.ToString() == "Not Found")
                        MessageBox.Show(this, "Error connecting to server. Please check url and try again." + lMessage,
                            "Error Verifying Login Details",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (lResult.mJson["Error"]?.ToString() == "Map Magic Settings")
                        MessageBox.Show(this, "Error verifying Map Magic Settings selection. Please refresh list and re-select." + lMessage,
                            "Error Verifying Map Magic Settings",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                    {
                        var lMessage2 = @"Error verifying login details. Please check Url, Group, Login and Password and try again.";
                        lMessage2 += string.Format(" (ResultStatus: {0})", lResult.mResultStatus);

                        if (lResult.mJson["Error"] != null)
                            lMessage2 += string.Format(" (Error: {0})", lResult.mJson["Error"]);

                        MessageBox.Show(this, lMessage2, "Error Verifying Login Details",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception lException)
            {
                // On an exception the dialog is disposed unless it was already cleared above. The
                // buttons come back and the method returns without a version check.
                lSendDialog?.Dispose();
                EnableButtons(true);
                MessageBox.Show(this, "Error verifying login details. " + lException.Message, "Error Verifying Login Details",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (lIsValid)
            {
                // write new settings
                SetLoginSettings();

                // map magic settings
                mSettings.MapMagicSettingsList.Clear();
                // Replaces the stored list with the combo's current items, so a list fetched by
                // Refresh is what gets saved.
                foreach (object lItemObj in cmb_MapMagicSettings.Items)
                    mSettings.MapMagicSettingsList.Add(lItemObj.ToString());

                if (cmb_MapMagicSettings.SelectedItem != null)
                    mSettings.MapMagicSettingsPsrAttrName = cmb_MapMagicSettings.SelectedItem.ToString();

                // The browser is stored only if its name is still a key in InstalledBrowsers.
                if (cmb_Browser.SelectedItem != null && mSettings.InstalledBrowsers.ContainsKey(cmb_Browser.SelectedItem.ToString()))
                    mSettings.BrowserExe = mSettings.InstalledBrowsers[cmb_Browser.SelectedItem.ToString()];

                // Called only after every field has been copied into mSettings.
                mSettings.WriteToRegistry();

                // Checks for a newer version before closing, because a modal version dialog needs
                // this form as its owner.
                CheckNewerVersion();

                // close any outstanding CM update dialog
                if (SendDialog.mVersionDialog != null && SendDialog.mVersionDialog.Visible)
                {
                    // Closes any visible SendDialog.mVersionDialog so it does not stay open after
                    // the settings form closes.
                    SendDialog.mVersionDialog.Close();
                    SendDialog.mVersionDialog.Dispose();
                }

                Close();
            }
            else
            {
                CheckNewerVersion();
            }
        }

        /// <summary>
        /// Uses mSettings.BaseUrl. On the success path this was just copied from the box; otherwise
        /// it holds the value from load or from the last base URL Leave. The dialog is modal and is
        /// disposed once it closes.
        /// </summary>
        private void CheckNewerVersion()
        {
            // check for newer version
            if (VersionHelper.NewerMapMagicExists(mSettings.BaseUrl, this))
            {
                VersionDialog lDialog = new VersionDialog();
                lDialog.SetWarningText(VersionDialog.Apps.Mm,
                    VersionHelper.GetVersion(), VersionHelper.mMapMagicLatestVersion,
                    VersionHelper.mMapMagicVersionLink);

                lDialog.ShowDialog(this);
                lDialog.Dispose();
            }
        }

        /// <summary>
        /// Dereferences cmb_UserGroup.SelectedItem, so both callers check for a selection first.
        /// Password and UserEncryptionKey are static members, not fields of mSettings.
        /// </summary>
        private void SetLoginSettings()
        {
            mSettings.BaseUrl = tb_BaseUrl.Text;
            mSettings.UserGroup = cmb_UserGroup.SelectedItem.ToString();
            mSettings.Login = tb_Login.Text;
            Settings.Password = tb_Password.Text;
            Settings.UserEncryptionKey = tb_UserKey.Text;
            mSettings.SavePassword = cb_SavePassword.Checked;
            mSettings.CloseExisting = cb_CloseExistingSession.Checked;
        }

        /// <summary>
        /// Fills the controls from mSettings. The settings combo is given a selection only when a
        /// stored name exists: the matching item if listed, otherwise the first item.
        /// </summary>
        private void LoadSettings()
        {
            tb_BaseUrl.Text = mSettings.BaseUrl;
            tb_Login.Text = mSettings.Login;
            tb_Password.Text = Settings.Password;
            tb_UserKey.Text = Settings.UserEncryptionKey;
            tb_UserKeyRepeat.Text = Settings.UserEncryptionKey;
            cb_SavePassword.Checked = mSettings.SavePassword;
            cb_CloseExistingSession.Checked = mSettings.CloseExisting;

            // Items are added in their stored order.
            foreach (string lMmSetItem in mSettings.MapMagicSettingsList)
                cmb_MapMagicSettings.Items.Add(lMmSetItem);

            // When the stored name is null, nothing is selected and OK will report the field as
            // missing.
            if (mSettings.MapMagicSettingsPsrAttrName != null)
            {
                if (cmb_MapMagicSettings.Items.Contains(mSettings.MapMagicSettingsPsrAttrName))
                    cmb_MapMagicSettings.SelectedIndex = cmb_MapMagicSettings.Items.IndexOf(mSettings.MapMagicSettingsPsrAttrName);
                else if (cmb_MapMagicSettings.Items.Count > 0)
                    cmb_MapMagicSettings.SelectedIndex = 0;
            }

            // Fills InstalledBrowsers with browser names mapped to executables, and the combo is
            // filled from it.
            mSettings.GetInstalledBrowsers();
            // Defaults to index 0, so if no executable matches BrowserExe the first browser is
            // chosen. If two match, the later one wins. For example, keys A and B with B matching
            // give index 1.
            int lSelectedMapping = 0;
            foreach (string lBrowserName in mSettings.InstalledBrowsers.Keys)
            {
                int lItemIndex = cmb_Browser.Items.Add(lBrowserName);
                if (mSettings.InstalledBrowsers[lBrowserName].Equals(mSettings.BrowserExe))
                    lSelectedMapping = lItemIndex;
            }

            if (cmb_Browser.Items.Count > 0)
                cmb_Browser.SelectedIndex = lSelectedMapping;
        }

        /// <summary>
        /// A PasswordChar of '\0' turns masking off.
        /// </summary>
        private void cb_ShowPasswordText_CheckedChanged(object aSender, EventArgs aE)
        {
            tb_Password.PasswordChar = cb_ShowPasswordText.Checked ? '\0' : '*';
        }

        /// <summary>
        /// Checks the group and key, saves and logs in, fetches the server's settings entries into
        /// the combo, then logs out and disposes the SendDialog.
        /// </summary>
        protected async void btn_RefreshMmSettings_Click(object aSender, EventArgs aE)
        {
            // A user group must be selected, and the key must be non-empty and match its repeat,
            // before any login is tried.
            if (cmb_UserGroup.SelectedItem == null)
            {
                MessageBox.Show(this,
                    "Please enter values for the following fields: " + Environment.NewLine + "User Group",
                    "Missing Fields",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(tb_UserKey.Text) || 
                !tb_UserKey.Text.Equals(tb_UserKeyRepeat.Text))
            {
                MessageBox.Show(this,
                    "User Keys (required) do not match. Please ensure the same key is entered in both areas.",
                    "User Keys (required) do not match",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // disable all buttons
            EnableButtons(false);

            // Writes the current fields through WriteToRegistry before logging in, so the settings
            // are saved even if the user later cancels the form. A null result means the login
            // failed or was cancelled.
            SendDialog lSendDialog = await WriteSettingsAndLogin();
            if (lSendDialog == null)
            {
                EnableButtons(true);
                return;
            }

            // The success callback may run off the UI thread, so every combo change inside it goes
            // through Invoke when InvokeRequired is true.
            await lSendDialog.GetPsrAttrListAsync(true,
                "Retrieving Map Magic Settings...",
                delegate (JObject aResultJson)
                {
                    if (cmb_MapMagicSettings.InvokeRequired)
                        cmb_MapMagicSettings.Invoke((Action)delegate () { cmb_MapMagicSettings.Items.Clear(); });
                    else
                        cmb_MapMagicSettings.Items.Clear();

                    // Parses PSRattrList, selects each ObjType element equal to
                    // Settings.MapMagicPsrAttrObjType, moves to its parent and takes that parent's
                    // Name values.
                    var lPsrArray = SendDialog.GetCmSqlObjects(aResultJson["PSRattrList"].ToString());
                    IEnumerable<string> lMmFilters =
                        from lFilterEl in (from lObj in lPsrArray.Elements("ObjType") where lObj.Value == Settings.MapMagicPsrAttrObjType select lObj.Parent).Elements("Name")
                        select lFilterEl.Value;

                    // A LINQ query is not an IList, so ToList gives a List that supports the Count
                    // and Add calls below.
                    IList<string> lMmNames = lMmFilters as IList<string> ?? lMmFilters.ToList();

                    // With no entries, the handler tries to create the default one on the server.
                    // On success the name is added locally so it is listed and selected.
                    if (lMmNames.Count == 0)
                    {
                        if (!lSendDialog.PsrAttrAdd(MapMagicSettingsDefaultName, Settings.MapMagicPsrAttrObjType, this))
                            MessageBox.Show(this, "No Map Magic Settings available, and could not create new Map Magic Settings (" + MapMagicSettingsDefaultName + ").", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                        {
                            MessageBox.Show(this,
                                "New Map Magic Settings created (name: " + MapMagicSettingsDefaultName + ") in your account, " +
                                "since none existed. Please update values in Edit Map Magic Settings dialog.",
                                "Created New Map Magic Settings", 
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

                            lMmNames.Add(MapMagicSettingsDefaultName);
                        }
                    }

                    if (lMmNames.Count > 0)
                    {
                        foreach (var lMmName in lMmNames)
                        {
                            if (cmb_MapMagicSettings.InvokeRequired)
                                cmb_MapMagicSettings.Invoke((Action)delegate () { cmb_MapMagicSettings.Items.Add(lMmName); });
                            else
                                cmb_MapMagicSettings.Items.Add(lMmName);
                        }

                        // Reselects the saved name if it is still listed, otherwise the first
                        // item.
                        if (cmb_MapMagicSettings.InvokeRequired)
                            cmb_MapMagicSettings.Invoke((Action)delegate ()
                            {
                                if (cmb_MapMagicSettings.Items.Contains(mSettings.MapMagicSettingsPsrAttrName))
                                    cmb_MapMagicSettings.SelectedIndex = cmb_MapMagicSettings.Items.IndexOf(mSettings.MapMagicSettingsPsrAttrName);
                                else if (cmb_MapMagicSettings.Items.Count > 0)
                                    cmb_MapMagicSettings.SelectedIndex = 0;
                            });
                        else if (cmb_MapMagicSettings.Items.Contains(mSettings.MapMagicSettingsPsrAttrName))
                            cmb_MapMagicSettings.SelectedIndex = cmb_MapMagicSettings.Items.IndexOf(mSettings.MapMagicSettingsPsrAttrName);
                        else if (cmb_MapMagicSettings.Items.Count > 0)
                            cmb_MapMagicSettings.SelectedIndex = 0;
                    }
                },
                delegate ()
                {
                    // The combo is cleared only in the success callback, so on failure the old
                    // items remain.
                    var lText = "Unable to retrieve Map Magic Settings.";
                    MessageBox.Show(this, lText, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                },
                this);

            // Runs after the fetch whether it succeeded or failed. Logout and disposal happen on
            // the dialog's thread.
            EnableButtons(true);
            if (lSendDialog.InvokeRequired)
                lSendDialog.Invoke((Action)delegate () { lSendDialog?.Logout(this); lSendDialog?.Dispose(); lSendDialog = null; });
            else
            {
                lSendDialog.Logout(this);
                lSendDialog.Dispose();
                lSendDialog = null;
            }
        }

        /// <summary>
        /// Copies the controls into mSettings, saves them, and logs in. It returns the logged-in
        /// SendDialog, which the caller must log out and dispose, or null after disposing it
        /// itself.
        /// </summary>
        private async Task<SendDialog> WriteSettingsAndLogin()
        {
            SetLoginSettings();

            mSettings.WriteToRegistry();

            SendDialog lSendDialog = new SendDialog();

            try
            {
                // let's get some info
                var lJsonResult = await lSendDialog.Login(true, null, this);
                // A null login result returns null without a message.
                if (lJsonResult == null)
                {
                    lSendDialog.Dispose();
                    return null;
                }

            }
            catch (Exception lException)
            {
                // On an exception the dialog is disposed and a warning with the exception message
                // is shown.
                lSendDialog.Dispose();
                MessageBox.Show(this, "Unable to login. " + lException.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            return lSendDialog;
        }

        private void btn_Cancel_Click(object aSender, EventArgs aE)
        {
            Close();
        }

        /// <summary>
        /// Fetches the groups for aBaseUrl into cmb_UserGroup, rebuilds mLoginLogoNames and
        /// mLogoUrl, and restores the saved group or else the first one.
        /// </summary>
        private async Task GetUserGroupsAsync(string aBaseUrl)
        {
            // If the server needs a newer version, a non-modal VersionDialog opens and the group
            // list and logo map are emptied. No fetch is made.
            if (VersionHelper.NeedNewerCrashMagicVersion(aBaseUrl, this.Owner))
            {
                VersionDialog lVersionBox = new VersionDialog();
                lVersionBox.SetWarningText(VersionDialog.Apps.Cm, VersionHelper.mCrashMagicCurrentVersion, new Version(VersionHelper.CrashMagicAtLeastVersion), VersionHelper.mCrashMagicVersionLink);
                if (!lVersionBox.Visible)
                    lVersionBox.Show(this.Owner);
                cmb_UserGroup.Items.Clear();
                cmb_UserGroup.Text = "";
                mLoginLogoNames.Clear();
                return;
            }

            string baseUrlAddition = aBaseUrl.EndsWith("/") ? "" : "/";
            // The five credential-related arguments are empty strings; listing groups is done with
            // only the URL and the version.
            var lCmCmds = new VelvoMex.CmRestCmds(aBaseUrl + baseUrlAddition + SendDialog.RestTag, "", "", "", "", "", VersionHelper.GetVersion());

            // look up user groups
            var lProgress = new ContactingServerDialog("Getting user groups...");
            // The progress dialog is non-modal so the await can proceed. It is closed through
            // Invoke when needed.
            lProgress.Show(this);

            var lGroupResult = await lCmCmds.ListGroupsNh();

            if (lProgress.InvokeRequired)
                lProgress.Invoke((Action)delegate () { lProgress.Close(); });
            else
                lProgress.Close();

            // Fails on a null result, a status other than Success, or any "Error" key. The message
            // then includes the status and the full JSON text.
            if (lGroupResult == null || lGroupResult.mResultStatus != VelvoMex.Internet.PdResult.Status.Success ||
                lGroupResult.mJson["Error"] != null)
            {
                string lMessage = "Unable to retrieve user groups. Ensure your have entered a valid base URL.";

                string lError = (lGroupResult != null && lGroupResult.mJson != null) ? lGroupResult.mJson.ToString() : "";

                if (lGroupResult != null)
                {
                    lMessage += string.Format(" (ResultStatus: {0})", lGroupResult.mResultStatus);
                }
                
                if (!string.IsNullOrEmpty(lError))
                    lMessage += " (" + lError + ")";

                MessageBox.Show(this, lMessage, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Clears the groups so that none from an earlier URL remain selectable.
                cmb_UserGroup.Items.Clear();
                cmb_UserGroup.Text = "";
                mLoginLogoNames.Clear();
            }
            else
            {
                cmb_UserGroup.Items.Clear();

                // Turns GroupList into Name and LoginLogo pairs; a missing element gives null.
                var lGroups =
                    SendDialog.GetCmSqlObjects(lGroupResult.mJson["GroupList"].ToString())
                        .Select(lObj => new { Name = lObj.Element("Name")?.Value, LoginLogo = lObj.Element("LoginLogo")?.Value }).ToList();

                mLoginLogoNames.Clear();
                foreach (var lGroup in lGroups)
                {
                    var lGroupName = lGroup.Name;
                    // skip hidden groups (start with "." or "_")
                    if ( lGroup.Name.StartsWith("."))
                        continue;
                    if (lGroup.Name.StartsWith("_"))
                        continue;
                    // skip hidden groups (start with "All@" and have no "." in it)
                    if (lGroup.Name.StartsWith("All@", true, CultureInfo.CurrentCulture)
                        && !lGroup.Name.Contains("."))
                        continue;

                    cmb_UserGroup.Items.Add(lGroupName);
                    // Duplicate names are all added to the combo, but only the first logo value is
                    // kept.
                    if (!mLoginLogoNames.ContainsKey(lGroupName) && !string.IsNullOrEmpty(lGroup.LoginLogo))
                        mLoginLogoNames.Add(lGroupName, lGroup.LoginLogo);
                }

                // Built from the base URL box's current text rather than aBaseUrl.
                string lUrl = tb_BaseUrl.Text;
                lUrl += lUrl.EndsWith("/") ? "" : "/";
                mLogoUrl = lUrl + Settings.CrashMagicLogoUrlEnd;

                // Restores the saved group and its logo, or else the first group.
                if (cmb_UserGroup.Items.Contains(mSettings.UserGroup))
                {
                    cmb_UserGroup.SelectedIndex = cmb_UserGroup.Items.IndexOf(mSettings.UserGroup);
                    LoadLogo(mSettings.UserGroup);
                }
                else if (cmb_UserGroup.Items.Count > 0)
                {
                    cmb_UserGroup.SelectedIndex = 0;
                    LoadLogo(cmb_UserGroup.Items[0].ToString());
                }
            }
        }

        /// <summary>
        /// PictureBox.Load fetches synchronously and throws on failure. The group's own logo is
        /// tried first, then the default, and a warning appears only if both fail.
        /// </summary>
        private void LoadLogo(string aAgencyName)
        {
            try
            {
                // try specific group logo
                pb_Logo.Load(mLogoUrl + "/" + aAgencyName + "/LoginLogo.png");
            }
            catch (Exception)
            {
                try
                {
                    // try default logo
                    pb_Logo.Load(mLogoUrl + "/PD/" + PdDefaultLogo);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, "Could not load default PD logo image.", "Warning", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Starts the fetch without awaiting it, so the handler returns while the fetch continues.
        /// </summary>
        private void btn_UserGroup_Click(object aSender, EventArgs aE)
        {
            GetUserGroupsAsync(tb_BaseUrl.Text);
        }

        /// <summary>
        /// When the URL differs from the current mSettings.BaseUrl, the user key is cleared both in
        /// Settings and in both boxes. The URL is stored right away and the groups are fetched
        /// again on every Leave, even with no change.
        /// </summary>
        private void tb_BaseUrl_Leave(object aSender, EventArgs aE)
        {
            if (!mSettings.BaseUrl.Equals(tb_BaseUrl.Text))
            {
                Settings.UserEncryptionKey = null;
                tb_UserKey.Text = tb_UserKeyRepeat.Text = "";
            }

            mSettings.BaseUrl = tb_BaseUrl.Text;
            GetUserGroupsAsync(mSettings.BaseUrl);
        }

        private void btn_Help_Click(object aSender, EventArgs aE)
        {
            // Opens the help page through Process.Start with a URL.
            System.Diagnostics.Process.Start("http://www.mapapps.example/apps?app=mapmagic&id=Map-Magic-for-ArcGIS");
        }

        /// <summary>
        /// Fills in the hosted default URL, starts a group fetch without awaiting it, and ticks the
        /// close-existing check box.
        /// </summary>
        private void btn_LoadDefaults_Click(object aSender, EventArgs aE)
        {
            tb_BaseUrl.Text = @"https://www.hostedtools.example/hosted/cmo.dll/";

            GetUserGroupsAsync(tb_BaseUrl.Text);

            cb_CloseExistingSession.Checked = true;
        }

        /// <summary>
        /// Loads the chosen group's logo. Picking a group other than the saved one clears the key,
        /// as a base URL change does.
        /// </summary>
        private void cmb_UserGroup_SelectionChangeCommitted(object aSender, EventArgs aE)
        {
            string lGroupName = cmb_UserGroup.Items[cmb_UserGroup.SelectedIndex].ToString();

            LoadLogo(lGroupName);

            if (!lGroupName.Equals(mSettings.UserGroup))
            {
                Settings.UserEncryptionKey = null;
                tb_UserKey.Text = tb_UserKeyRepeat.Text = "";
            }
        }
        
        /// <summary>
        /// Changes only mSettings.BrowserExe in memory. It is persisted the next time
        /// WriteToRegistry runs, from OK or Refresh.
        /// </summary>
        private void cmb_Browsers_SelectionChangeCommitted(object aSender, EventArgs aE)
        {
            string lBrowserName = cmb_Browser.Items[cmb_Browser.SelectedIndex].ToString();

            if (mSettings.InstalledBrowsers.ContainsKey(lBrowserName))
                mSettings.BrowserExe = mSettings.InstalledBrowsers[lBrowserName];
        }

        /// <summary>
        /// Builds an auto-login URL from the current fields, opens it on a background task, and
        /// closes the form without saving.
        /// </summary>
        private void btn_TestMagicAuto_Click(object aSender, EventArgs aE)
        {
            string lBaseUrl = tb_BaseUrl.Text;
            string baseUrlAddition = lBaseUrl.EndsWith("/") ? "" : "/";
            // string.Format turns a null selection into an empty string instead of throwing.
            string lAgency = string.Format(@"{0}", cmb_UserGroup.SelectedItem);

            // create auth object
            var lJson = new JObject
            {
                { "Password", tb_Password.Text },
                { "Timestamp", DateTime.UtcNow }
            };

            // The password and a UTC timestamp are serialized to JSON, encrypted with the static
            // Settings.UserEncryptionKey rather than the key box text, and escaped for the query
            // string.
            string lAuth = lJson.ToString();

            lAuth = PdCrypt.PdEncryptString(lAuth, Settings.UserEncryptionKey);
            lAuth = Uri.EscapeDataString(lAuth);

            String lLogin = tb_Login.Text;
            // The result has the form base/MAGICAUTO?UserGroup=g&UserLogin=l&Auth=a&Action=home,
            // where group and login are escaped.
            var lAutoLoginUrl = lBaseUrl + baseUrlAddition + "MAGICAUTO" + "?UserGroup=" + Uri.EscapeDataString(lAgency) +
                "&UserLogin=" + Uri.EscapeDataString(lLogin) + "&Auth=" + lAuth +
                "&Action=home";

            // OpenLink runs on a separate task, so the form can close straight away.
            var lOpenLinkTask = new Task(() => SendDialog.OpenLink(lBaseUrl, lAutoLoginUrl, ""));

            lOpenLinkTask.Start();

            Close();
        }

        /// <summary>
        /// Only warns; focus is not held, and OK still rejects keys that differ.
        /// </summary>
        private void tb_UserKeyRepeat_Leave(object aSender, EventArgs aE)
        {
            if (tb_UserKey.Text.Equals(tb_UserKeyRepeat.Text))
                return;

            MessageBox.Show(this,
                "User Keys do not match. Please ensure the same key is entered in both areas.",
                "Warning",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
