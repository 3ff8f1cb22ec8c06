/*
 * A Windows Forms dialog that logs in to a REST server, loads saved selections and settings XML,
 * lets the user pick a project, data name, reports and filters, and then creates a study and its
 * reports on the server. After that it either stops, collects PDF output names, or opens a browser
 * on an auto-login URL. A live session is marked by a non-empty mHandle, and mCmRestCmds carries
 * the same handle for the actual requests. Every server call after login goes through MakeRestCall
 * or MakeRestCallAsync. These first check the session, then store the reply in mJsonResult and run
 * a success or failure callback. Settings.mFailedLogin is a static tri-state flag: null before any
 * attempt, true after a failure, false after a success. The handlers read this flag to decide
 * whether to continue, prompt again or close the form.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoMex.Internet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using SHDocVw;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Drawing;


namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// Base dialog with protected virtual hooks (StudyDefIsSet, HasRequiredParameters,
    /// UpdateControls, SetStudyName, EnableControls, SetStudyDefinition, SetDates) that derived
    /// dialogs can override; the base versions of the last three do nothing.
    /// </summary>
    public class SendDialog : Form
    {
        /// <summary>
        /// Path segment appended to the base URL to form mRestUrl; for example, a base of "X" gives
        /// "X/REST/4.0/" and a base of "X/" gives the same result, because the separator is added
        /// only when needed.
        /// </summary>
        public const string RestTag = "REST/4.0/";

        /// <summary>
        /// Static, so all SendDialog instances share one value, and whichever instance last ran the
        /// constructor or Login decides it.
        /// </summary>
        protected static string mRestUrl;

        public const string LoggedInAs = "Logged In As: ";

        /// <summary>
        /// Fallback project name: GetProjects always adds it to the project list and selects it
        /// when the saved project does not match any item.
        /// </summary>
        public const string MagicAutoProjectName = "MagicAuto";

        protected string mUserGroup;
        protected string mLogin;
        /// <summary>
        /// Session handle from the last successful login; an empty or null value means "not logged
        /// in", and Logout, WriteToUserSettings, CreatePdf and the public attribute methods return
        /// early in that case.
        /// </summary>
        protected string mHandle;

        /// <summary>
        /// Reply from the most recent MakeRestCall or MakeRestCallAsync; the failure callbacks read
        /// it to build their messages because the callback signature passes no result.
        /// </summary>
        protected VelvoMex.Internet.PdJsonResult mJsonResult;

        /// <summary>
        /// The parameter set sent to the server; the controls, the Advanced JSON editor and the
        /// saved user settings are all copied into and out of this one object.
        /// </summary>
        protected RestParams mRestParams;
        /// <summary>
        /// Maps "report (type)" keys to a PDF output file name or an error text;
        /// btn_CreatePdf_Click fills it and DisplayPdfLinks shows it.
        /// </summary>
        protected Dictionary<string, string> mPdfReports;

        protected Settings mSettings;

        /// <summary>
        /// Created only in Login, just before any handle can be set, so a non-empty mHandle implies
        /// this field is not null.
        /// </summary>
        protected CmRestCmds mCmRestCmds;

        /// <summary>
        /// Static, so one version-warning window is shared by all dialogs; Login creates it again
        /// only after it has been disposed.
        /// </summary>
        public static VersionDialog mVersionDialog;

        private System.ComponentModel.IContainer components = null;
        protected Label lbl_Heading;
        protected Label lbl_LoggedInAs;
        protected Panel pnl_CrashData;
        protected Panel pnl_RestParams;
        protected Button btn_CreatePdf;
        protected Button btn_CreateReport;
        protected Button btn_CreateAndLaunch;

        protected Label label2;
        protected Label label1;
        protected Button btn_SelectReports;
        protected TextBox tb_Reports;
        protected TextBox tb_DataName;
        protected Panel pnl_Advanced;
        protected CheckBox cb_Advanced;
        protected TextBox tb_Advanced;
        protected Button btn_EditAdvanced;
        protected Button btn_SelectFilters;
        protected TextBox tb_Filters;
        protected Label lbl_Filters;
        protected ComboBox cmb_Project;
        protected Label lbl_Project;
        private Label lbl_VersionInfo;
        private Button btn_Help;
        private Label lbl_PdColor;

        /// <summary>
        /// The REST URL is built here from the registry settings, and Login builds it again from
        /// any newer settings. The Advanced panel starts hidden. Checked is already false after
        /// InitializeComponent, so setting it raises no CheckedChanged event and does not parse the
        /// empty editor text.
        /// </summary>
        public SendDialog()
        {
            InitializeComponent();
            mRestParams = new RestParams();
            mSettings = new Settings();
            mPdfReports = new Dictionary<string, string>();
            mSettings.LoadFromRegistry();
            mUserGroup = mSettings.UserGroup;
            var lHostSeparator = mSettings.BaseUrl.EndsWith("/") ? "" : "/";
            mRestUrl = mSettings.BaseUrl + lHostSeparator + RestTag;
            mRestParams.UserGroup = mUserGroup;
            pnl_Advanced.Visible = false;
            cb_Advanced.Checked = false;
            return;
        }

        /// <summary>
        /// Refreshes only mSettings; mRestUrl, mUserGroup and mLogin keep their old values until
        /// the next Login rebuilds them.
        /// </summary>
        public void UpdateSettings()
        {
            mSettings.LoadFromRegistry();
            return;
        }

        /// <summary>
        /// Runs when the form is first shown. The buttons stay disabled while the dialog logs in if
        /// there is no handle, checks that the settings attribute name is configured, loads saved
        /// selections, loads the settings XML, checks the study definition, fills the project list
        /// and sets the study name. Any failure path has already shown its message and closed the
        /// form, so the handler just returns and leaves the buttons disabled.
        /// </summary>
        protected async void SendDialog_Shown(object aSender, EventArgs aE)
        {
            EnableButtons(false);
            if (string.IsNullOrEmpty(mHandle))
            {
                await Login(true, new SettingsDialog(), this.Owner);
            }
            // Login sets the flag to true on every failure path, and it has already closed the
            // form, so nothing further may run.
            if (Settings.mFailedLogin.HasValue && Settings.mFailedLogin.Value)
            {
                return;
            }
            if (string.IsNullOrEmpty(mSettings.MapMagicSettingsPsrAttrName))
            {
                MessageBox.Show(this.Owner, "Map Magic Settings name not set. Please visit Settings to set Map Magic Settings name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logout(this.Owner);
                Close();
                return;
            }
            // Saved selections are loaded before the project list is filled. The SelectedIndex set
            // inside LoadFromUserSettings then finds no items, and GetProjects later restores the
            // selection from mSettings.SelectedProject.
            LoadFromUserSettings();
            // LoadFromMapMagicSettings is async void, so this call does not wait for it to finish
            // before the next line runs.
            LoadFromMapMagicSettings(Owner);
            if(!StudyDefIsSet(""))
            {
                return;
            }
            GetProjects();
            SetStudyName();
            // The label shows an upgrade notice only when VersionHelper reports a newer add-in on
            // the server; otherwise it is cleared.
            lbl_VersionInfo.Text = VersionHelper.NewerMapMagicExists(mSettings.BaseUrl, Owner) ? "A new version of the Map Magic Add-in is available at http://www.vendor.example/mapmagic." : "";
            EnableButtons(true);
            return;
        }

        /// <summary>
        /// Fails when mRestParams.StudyDefinition is empty. In that case it shows an error naming
        /// the given type, logs out and closes the form. The base caller passes an empty type, so
        /// the message then reads "Study Definition () not set".
        /// </summary>
        protected virtual bool StudyDefIsSet(string aStudyDefType)
        {
            if (string.IsNullOrEmpty(mRestParams.StudyDefinition))
            {
                MessageBox.Show(this.Owner, "Study Definition (" + aStudyDefType + ") not set. Please visit Map Magic Settings dialog to set study definition.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logout(this.Owner);
                Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used to test the credentials and settings name typed into a settings form. The values
        /// are written into mSettings and the static Password, existing sessions are force-closed,
        /// and the dialog logs in. It then looks for an attribute of type MapMagicPsrAttrObjType
        /// whose name equals aMmSettingsName, and always logs out before returning. A failed login
        /// returns that login result, which may be null. Otherwise the result is Success, or Error
        /// with an "Error" key of "Map Magic Settings" when no such attribute exists.
        /// </summary>
        protected internal async Task<VelvoMex.Internet.PdJsonResult> VerifyLoginAndSettings(string aUrl, string aGroup, string aLogin, string aPassword, string aMmSettingsName, Form aOwner)
        {
            mSettings.BaseUrl = aUrl;
            mSettings.UserGroup = aGroup;
            mSettings.Login = aLogin;
            Settings.Password = aPassword;
            mSettings.CloseExisting = true;
            // aVerifyLogin is false, so Login skips the empty-password check and the settings
            // dialog and goes straight to the server.
            var lLogin = await Login(false, null, aOwner);
            if (lLogin == null || lLogin.mResultStatus != PdResult.Status.Success || lLogin.mJson["Error"] != null)
            {
                return lLogin;
            }
            bool lHasRequestedMmSettings = false;
            
            await GetPsrAttrListAsync(true, "Retrieving Map Magic Settings...", (JObject aResultJson) =>
            {
                // Keeps only the CmSqlObject elements whose ObjType equals the settings type, then
                // takes their Name values. For example, objects typed "a" and "b" named "S1" and
                // "S2" with only "b" matching give just "S2".
                var lAttrs = GetCmSqlObjects(aResultJson["PSRattrList"].ToString()).Elements("ObjType").Where(lObj => lObj.Value == Settings.MapMagicPsrAttrObjType).Select(lObj => lObj.Parent).Elements("Name").Select(lFilterEl => lFilterEl.Value);
                foreach (string lAttr in lAttrs)
                {
                    if (lAttr.Equals(aMmSettingsName))
                    {
                        lHasRequestedMmSettings = true;
                    }
                }
            }, () =>
            {
                var lMsg = "Unable to retrieve Map Magic Settings.";
                if (mJsonResult?.mJson != null)
                {
                    lMsg += Environment.NewLine + string.Format("REST Error: {0}", mJsonResult.mJson);
                }
                MessageBox.Show(aOwner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }, Owner);
            // Logs out even when the settings attribute was found, so this method never leaves a
            // session open for the caller.
            Logout(this.Owner);
            var lResult = new PdJsonResult(PdResult.Status.Success, new JObject());
            if (!lHasRequestedMmSettings)
            {
                lResult.mResultStatus = PdResult.Status.Error;
                lResult.mJson.Add("Error", "Map Magic Settings");
            }
            return lResult;
        }

        /// <summary>
        /// Checks in order: server version, password (only when aVerifyLogin is true), the
        /// close-existing choice, the user encryption key, the optional close of old sessions, and
        /// finally the login itself. Every failure shows a message, closes this form and sets
        /// Settings.mFailedLogin to true. Most failures return null; the close-session failure
        /// returns its own result. On success the handle is copied into mHandle, mCmRestCmds and
        /// mRestParams, the header label is updated, and the flag becomes false.
        /// </summary>
        protected internal async Task<VelvoMex.Internet.PdJsonResult> Login(bool aVerifyLogin, SettingsDialog aSettingsDialog, IWin32Window aOwner)
        {
            // A server that needs a newer client stops the login before any credentials are used;
            // the shared warning window is shown only if it is not already visible.
            if (VersionHelper.NeedNewerCrashMagicVersion(mSettings.BaseUrl, aOwner))
            {
                if (mVersionDialog == null || mVersionDialog.IsDisposed)
                {
                    mVersionDialog = new VersionDialog();
                    mVersionDialog.SetWarningText(VersionDialog.Apps.Cm, VersionHelper.mCrashMagicCurrentVersion, new Version(VersionHelper.CrashMagicAtLeastVersion), VersionHelper.mCrashMagicVersionLink);
                }
                if(!mVersionDialog.Visible)
                {
                    mVersionDialog.Show(aOwner);
                }
                Close();
                Settings.mFailedLogin = true;
                return null;
            }

            // An empty password with verification on opens the settings dialog once, but only when
            // no login has been tried yet (flag null). Afterwards the login continues only if
            // something set the flag to false, such as a successful check from that dialog. A flag
            // that is still null or true ends the attempt here.
            if (aVerifyLogin && string.IsNullOrEmpty(Settings.Password))
            {
                if (!Settings.mFailedLogin.HasValue)
                {
                    if(aSettingsDialog != null)
                    {
                        aSettingsDialog.ShowDialog(aOwner);
                        aSettingsDialog.Dispose();
                        aSettingsDialog = null;
                    }
                }
                if (!Settings.mFailedLogin.HasValue || Settings.mFailedLogin.Value)
                {
                    string lSettingsMsg = "Unable to login. Please visit Settings and enter correct login information." + Environment.NewLine;
                    MessageBox.Show(aOwner, lSettingsMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                    Settings.mFailedLogin = true;
                    return null;
                }
            }
            mLogin = mSettings.Login;
            mUserGroup = mSettings.UserGroup;
            // Rebuilds the URL in case the settings changed since construction; same separator
            // rule as in the constructor.
            var lHostSeparator = mSettings.BaseUrl.EndsWith("/") ? "" : "/";
            mRestUrl = mSettings.BaseUrl + lHostSeparator + RestTag;
            // When CloseExisting is off, the user is still asked once per login; answering Yes
            // closes old sessions for this attempt only and leaves mSettings unchanged.
            bool lCloseExisting = mSettings.CloseExisting;
            if (!lCloseExisting && MessageBox.Show(aOwner, "Close any existing Crash Magic session?", "Close session?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                lCloseExisting = true;
            }
            // Shows whether the key is null or just empty; either case stops the login before
            // mCmRestCmds is created.
            if(string.IsNullOrEmpty(Settings.UserEncryptionKey))
            {
                var lKeyNull = Settings.UserEncryptionKey == null ? "null" : "empty";
                var lSettingsMsg = "User key is " + lKeyNull + ". Please ensure user key is configured in Map Magic settings.";
                MessageBox.Show(aOwner, lSettingsMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Settings.mFailedLogin = true;
                Close();
                return null;
            }
            mCmRestCmds = new CmRestCmds(mRestUrl, mUserGroup, mLogin, VelvoMex.MapMagicCMO.Settings.Password, Settings.UserEncryptionKey, "", VersionHelper.GetVersion());
            if (lCloseExisting)
            {
                ContactingServerDialog lProg = new ContactingServerDialog("Closing any existing session...");
                lProg.Show(aOwner);
                // CheckLoginNhAsync(true) asks the server to end other sessions for this user; a
                // progress window stays up for the duration of the call.
                var lCloseNhResult = await mCmRestCmds.CheckLoginNhAsync(true);
                // After the await the code may be on another thread, so the progress window is
                // closed through Invoke when required and directly otherwise. The same pattern
                // follows LoginAsync below.
                if (lProg.InvokeRequired)
                {
                    lProg.Invoke(new Action(() =>
                    {
                        lProg.Close();
                        lProg.Dispose();
                    }));
                }
                else
                {
                    lProg.Close();
                    lProg.Dispose();
                }
                // A null result, a non-success status or an "Error" key all count as failure. An
                // Error status adds the "server not found" hint, and an error text from the server
                // is appended when present.
                if (lCloseNhResult == null || lCloseNhResult.mResultStatus != PdResult.Status.Success || lCloseNhResult.mJson["Error"] != null)
                {
                    var lMsg = "Unable to close existing session";
                    if (lCloseNhResult?.mJson["Error"] != null)
                    {
                        lMsg += string.Format(": {0}", lCloseNhResult.mJson["Error"]);
                    }
                    if (lCloseNhResult != null && lCloseNhResult.mResultStatus == PdResult.Status.Error)
                    {
                        lMsg += ": Server not found or unavailable. Check the URL and try again.";
                    }
                    MessageBox.Show(aOwner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Settings.mFailedLogin = true;
                    Close();
                    return lCloseNhResult;
                }
            }
            ContactingServerDialog lProgress = new ContactingServerDialog("Logging in...");
            lProgress.Show(aOwner);
            var lLogin = await mCmRestCmds.LoginAsync();
            if (lProgress.InvokeRequired)
            {
                lProgress.Invoke(new Action(() =>
                {
                    lProgress.Close();
                    lProgress.Dispose();
                }));
            }
            else
            {
                lProgress.Close();
                lProgress.Dispose();
            }
            // Success needs all three: a result object, Success status and no "Error" key. The
            // "Handle" value is then read without a null check.
            if (lLogin != null && lLogin.mResultStatus == PdResult.Status.Success && lLogin.mJson["Error"] == null)
            {
                mHandle = lLogin.mJson["Handle"].ToString();
                mCmRestCmds.mHandle = mHandle;
                lbl_LoggedInAs.Text = LoggedInAs + "\"" + mUserGroup + "/" + mLogin + "\"";
                mRestParams.Handle = mHandle;
                mRestParams.UserLogin = mLogin;
                Settings.mFailedLogin = false;
                return lLogin;
            }
            else
            {
                // The server error text is appended after a ": " on the next line, and the "server
                // not found" hint is added when the status is Error.
                string lMsg = "Unable to login. Close any active sessions, or try again with option to close existing session." + Environment.NewLine;
                if (lLogin?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", lLogin.mJson["Error"]);
                }
                if(lLogin != null && lLogin.mResultStatus == PdResult.Status.Error)
                {
                    lMsg += "Server not found or unavailable. Check the URL and try again.";
                }
                MessageBox.Show(aOwner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Settings.mFailedLogin = true;
                Close();
                return null;
            }
        }

        /// <summary>
        /// Saves the current selections to the server before logging out, because
        /// WriteToUserSettings does nothing once mHandle is empty.
        /// </summary>
        protected void SendDialog_FormClosing(object aSender, EventArgs aE)
        {
            WriteToUserSettings();
            Logout(this.Owner);
            return;
        }

        /// <summary>
        /// Does nothing without a handle. The handle is cleared only when the server confirms the
        /// logout. After a failed logout a warning with the status and any error is shown, and the
        /// handle stays set, so a later call (for example on closing) tries again.
        /// </summary>
        protected internal void Logout(Form aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                return;
            }
            var lResult = mCmRestCmds.Logout();
            if (lResult.mResultStatus != PdResult.Status.Success || lResult.mJson["Error"] != null)
            {
                var lMsg = "Unable to logout.";
                lMsg += string.Format(" (ResultStatus: {0})", lResult.mResultStatus);
                if (lResult.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", lResult.mJson["Error"]);
                }
                MessageBox.Show(aOwner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                mHandle = "";
            }
            return;
        }

        /// <summary>
        /// Always returns "JSON".
        /// </summary>
        protected string GetFormat()
        {
            return "JSON";
        }

        /// <summary>
        /// Shared wrapper for asynchronous server calls. It first checks the session, which may
        /// re-login. It then shows a progress window with aDescription without an owner, awaits the
        /// command and stores the reply in mJsonResult, closes the window, and runs
        /// aSuccessAction(mJson) or aFailAction. It returns false only when the session could not
        /// be confirmed. A failed request still returns true, so callers that need the outcome set
        /// a flag inside aFailAction.
        /// </summary>
        protected async Task<bool> MakeRestCallAsync(Func<Task<PdJsonResult>> aRestCmd, string aDescription, Action<JObject> aSuccessAction, Action aFailAction)
        {
            if (!SessionIsActive())
            {
                // Clearing the handle in all three places makes later calls see "not logged in"
                // and turns the closing Logout into a no-op.
                mHandle = mCmRestCmds.mHandle = mRestParams.Handle = "";
                Settings.mFailedLogin = true;
                Close();
                return false;
            }
            // Reset before the call so that a failure callback running during the await cannot
            // read the previous reply.
            mJsonResult = null;
            var lProgress = new ContactingServerDialog(aDescription);
            lProgress.Show();
            var lResult = await aRestCmd.Invoke();
            mJsonResult = lResult;
            if (lProgress.InvokeRequired)
            {
                lProgress.Invoke(new Action(() => { lProgress.Close(); }));
            }
            else
            {
                lProgress.Close();
            }
            // A null reply, a non-Success status and an "Error" key all go to aFailAction.
            if (mJsonResult != null && mJsonResult.mResultStatus == PdResult.Status.Success && mJsonResult.mJson["Error"] == null)
            {
                aSuccessAction(mJsonResult.mJson);
            }
            else
            {
                aFailAction();
            }
            return true;
        }

        /// <summary>
        /// Synchronous twin of MakeRestCallAsync with the same session check and callback rules,
        /// but with no progress window; it blocks the UI thread for the duration of the request.
        /// </summary>
        protected bool MakeRestCall(Func<PdJsonResult> aRestCmd, Action<JObject> aSuccessAction, Action aFailAction)
        {
            if(!SessionIsActive())
            {
                mHandle = mCmRestCmds.mHandle = mRestParams.Handle = "";
                Settings.mFailedLogin = true;
                Close();
                return false;
            }
            var lResult = aRestCmd();
            mJsonResult = lResult;
            if (mJsonResult != null && mJsonResult.mResultStatus == PdResult.Status.Success && mJsonResult.mJson["Error"] == null)
            {
                aSuccessAction(mJsonResult.mJson);
            }
            else
            {
                aFailAction();
            }
            return true;
        }

        /// <summary>
        /// Confirms that the current handle is still valid, and re-logs in when the server reports
        /// "Session handle not found". Returns true for a valid handle or a successful re-login.
        /// Every other path falls through to one error box with the collected status and error
        /// details and returns false. Each request here is synchronous.
        /// </summary>
        private bool SessionIsActive()
        {
            var lNeedReLogin = false;
            var lCheckCurResult = mCmRestCmds.CheckLogin(false);
            var lErrMsg = "";
            if (lCheckCurResult != null && lCheckCurResult.mResultStatus == PdResult.Status.Success)
            {
                if (lCheckCurResult.mJson["Error"] == null)
                {
                    return true;
                }
                else if(lCheckCurResult.mJson["Error"].ToString().Contains("Session handle not found"))
                {
                    // CheckLoginNh is passed the CloseExisting setting. Its "Found" flag is taken
                    // as true when missing, and a failed call skips straight to the final error
                    // box.
                    var lCloseNhResult = mCmRestCmds.CheckLoginNh(mSettings.CloseExisting);
                    if(lCloseNhResult != null && lCloseNhResult.mResultStatus == PdResult.Status.Success && lCloseNhResult.mJson["Error"] == null)
                    {
                        // The user is asked only when a session was found and CloseExisting is
                        // off. If no session was found, or CloseExisting is on, the dialog goes
                        // straight to the re-login below.
                        if ((lCloseNhResult.mJson["Found"]?.ToObject<bool>() ?? true) && mSettings.CloseExisting == false)
                        {
                            if(MessageBox.Show(Owner, "Previous session was ended, likely by logging into an interactive Crash Magic session. Would you like to log in again to continue? (This will log you out of any other existing sessions.)", "Session Ended", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                return false;
                            }
                            else
                            {
                                // After a Yes, other sessions are force-closed; if that fails,
                                // lNeedReLogin blocks the re-login and the details go into the
                                // error text.
                                var lCloseNh2Result = mCmRestCmds.CheckLoginNh(true);
                                if (lCloseNh2Result == null || lCloseNh2Result.mResultStatus != PdResult.Status.Success || lCloseNh2Result.mJson["Error"] != null) {
                                    lNeedReLogin = true;
                                    if (lCloseNh2Result != null)
                                    {
                                        lErrMsg += string.Format(" (CloseExisting ResultStatus: {0})", lCloseNh2Result.mResultStatus);
                                    }
                                    if (lCloseNh2Result?.mJson["Error"] != null)
                                    {
                                        lErrMsg += string.Format(" (CloseExisting Error: {0})", lCloseNh2Result.mJson["Error"]);
                                    }
                                }
                            }
                        }
                        if (!lNeedReLogin)
                        {
                            ContactingServerDialog lReLoginProgress = new ContactingServerDialog("Session ended. Re-logging in...");
                            lReLoginProgress.Show(Owner);
                            // Synchronous login with the credentials mCmRestCmds already holds; on
                            // success the new handle is copied to the same places Login uses.
                            var lReLoginResult = mCmRestCmds.Login();
                            lReLoginProgress.Close();
                            lReLoginProgress.Dispose();
                            if (lReLoginResult != null && lReLoginResult.mResultStatus == PdResult.Status.Success && lReLoginResult.mJson["Error"] == null)
                            {
                                mHandle = lReLoginResult.mJson["Handle"].ToString();
                                mCmRestCmds.mHandle = mHandle;
                                lbl_LoggedInAs.Text = LoggedInAs + "\"" + mUserGroup + "/" + mLogin + "\"";
                                mRestParams.Handle = mHandle;
                                mRestParams.UserLogin = mLogin;
                                Settings.mFailedLogin = false;
                                return true;
                            }
                            else
                            {
                                if (lReLoginResult != null)
                                {
                                    lErrMsg += string.Format(" (ReLogin ResultStatus: {0})", lReLoginResult.mResultStatus);
                                }
                                if (lReLoginResult?.mJson["Error"] != null)
                                {
                                    lErrMsg += string.Format(" (ReLogin Error: {0})", lReLoginResult.mJson["Error"]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    lErrMsg += string.Format(" (Login ResultStatus: {0})", lCheckCurResult.mResultStatus);
                    if (lCheckCurResult.mJson["Error"] != null)
                    {
                        lErrMsg += string.Format(" (Login Error: {0})", lCheckCurResult.mJson["Error"]);
                    }
                }
            }
            else
            {
                if (lCheckCurResult != null)
                {
                    lErrMsg += string.Format(" (CheckLogin ResultStatus: {0})", lCheckCurResult.mResultStatus);
                }
                if (lCheckCurResult?.mJson["Error"] != null)
                {
                    lErrMsg += string.Format(" (CheckLogin Error: {0})", lCheckCurResult.mJson["Error"]);
                }
            }
            MessageBox.Show(Owner, "Error attempting to log in again after prior session was closed. Please try again." + lErrMsg, "Unable to Verify Session", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Showing the panel writes the current parameters into the editor as display text. Hiding
        /// it parses the editor text back into mRestParams, so edits made there replace the
        /// parameters without going through the Done button.
        /// </summary>
        private void cb_Advanced_CheckedChanged(object aSender, EventArgs aE)
        {
            pnl_Advanced.Visible = cb_Advanced.Checked;
            if(pnl_Advanced.Visible)
            {
                tb_Advanced.Text = mRestParams.ToDisplayString();
            }
            else
            {
                mRestParams = JsonConvert.DeserializeObject<RestParams>(tb_Advanced.Text);
            }
            return;
        }

        /// <summary>
        /// MakeRestCallAsync is not awaited, so this handler returns straight away and the report
        /// picker opens from the success callback once the template list arrives.
        /// </summary>
        protected void btn_SelectReports_Click(object aSender, EventArgs aE)
        {
            SelectReportDialog lSelectReportDialog = new SelectReportDialog();
            Func<Task<PdJsonResult>> lGetTemplates = async () => { return await mCmRestCmds.ListReportTemplates(true); };
            // Unlike the filter picker, this passes the full template list to the dialog without
            // filtering by object type.
            MakeRestCallAsync(lGetTemplates, "Retrieving reports...", (JObject aResultJson) =>
            {
                lSelectReportDialog.SetReports(mJsonResult.mJson["PSRattrList"].ToString(), tb_Reports.Text);
                if (lSelectReportDialog.ShowDialog() == DialogResult.OK)
                {
                    var lReports = lSelectReportDialog.GetSelectedReports();
                    tb_Reports.Text = lSelectReportDialog.GetSelectedReportsString();
                    // The report list is rebuilt from the chosen rows only; a cancelled dialog
                    // leaves both the text box and mRestParams.Reports unchanged.
                    mRestParams.Reports.Clear();
                    foreach (var lReport in lReports)
                    {
                        RestParams.ReportInfo lInfo = new RestParams.ReportInfo();
                        lInfo.Report = ((SelectReportDialog.TemplateTag)lReport.Tag).Name;
                        lInfo.ObjType = ((SelectReportDialog.TemplateTag)lReport.Tag).ObjType;
                        lInfo.Template = ((SelectReportDialog.TemplateTag)lReport.Tag).Name;
                        // Layout choice: an object type containing "layout" uses the template name
                        // itself as the layout. Any other type uses "Default." plus the type
                        // without ".template", so "summary.template" gives "Default.summary".
                        if (lInfo.ObjType.Contains("layout"))
                        {
                            lInfo.Layout = lInfo.Template;
                        }
                        else
                        {
                            lInfo.Layout = "Default." + lInfo.ObjType.Replace(".template", "");
                        }
                        mRestParams.Reports.Add(lInfo);
                    }
                    tb_Advanced.Text = mRestParams.ToDisplayString();
                }
                return;
            }, () => {
                var lMsg = "Unable to retrieve reports.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
            return;
        }

        /// <summary>
        /// The button toggles between "Edit" and "Done" through its own caption. "Edit" disables
        /// every other button and control so that only the editor and this button can change the
        /// parameters. "Done" re-enables them, parses the text and calls UpdateControls to show the
        /// result.
        /// </summary>
        private void btn_EditAdvanced_Click(object aSender, EventArgs aE)
        {
            if(btn_EditAdvanced.Text.Equals("Edit"))
            {
                EnableButtons(false);
                EnableControls(false);
                // EnableButtons(false) also disabled this button, so it is turned back on here;
                // otherwise "Done" could never be clicked.
                btn_EditAdvanced.Enabled = true;
                tb_Advanced.Enabled = true;
                tb_Advanced.ReadOnly = false;
                btn_EditAdvanced.Text = "Done";
                tb_Advanced.Text = mRestParams.ToDisplayString();
                return;
            }
            else
            {
                EnableButtons(true);
                EnableControls(true);
                tb_Advanced.Enabled = true;
                tb_Advanced.ReadOnly = true;
                btn_EditAdvanced.Text = "Edit";
                try
                {
                    // On a parse error, or an empty text, the old mRestParams is kept and shown
                    // again in the editor, and UpdateControls below redraws the controls from it.
                    mRestParams = JsonConvert.DeserializeObject<RestParams>(tb_Advanced.Text) ?? throw new JsonSerializationException("No data entered.");
                }
                catch(Exception aException) when (aException is JsonReaderException || aException is JsonSerializationException)
                {
                    MessageBox.Show(Owner, "Invalid data entered in Advanced editor. No changes will be saved. Please check and re-enter data.", "Invalid Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tb_Advanced.Text = mRestParams.ToDisplayString();
                }
                // Runs after both a successful and a failed parse, so the controls always match
                // whatever mRestParams now holds.
                UpdateControls();
            }
            return;
        }

        /// <summary>
        /// Copies the typed data name into the study parameter whenever the text box loses focus,
        /// then refreshes the editor text.
        /// </summary>
        protected void tb_DataName_LostFocus(object aSender, EventArgs aE)
        {
            mRestParams.Study = tb_DataName.Text;
            tb_Advanced.Text = mRestParams.ToDisplayString();
            return;
        }

        /// <summary>
        /// Same asynchronous pattern as the report picker. Only attributes whose ObjType is
        /// "filter.template" are offered, and the chosen string is copied into both tb_Filters and
        /// mRestParams.Filter.
        /// </summary>
        private void btn_SelectFilters_Click(object aSender, EventArgs aE)
        {
            SelectFilterDialog lSelectFilterDialog = new SelectFilterDialog();
            Func<Task<PdJsonResult>> lPsrAttrList = async () => { return await mCmRestCmds.ListPsrAttrs(true); };
            MakeRestCallAsync(lPsrAttrList, "Retrieving filters...", (JObject aResultJson) =>
            {
                var lAttrs = GetCmSqlObjects(mJsonResult.mJson["PSRattrList"].ToString()).Elements("ObjType").Where(lObj => lObj.Value == "filter.template").Select(lObj => lObj.Parent).Elements("Name").Select(lFilterEl => lFilterEl.Value);
                lSelectFilterDialog.SetFilters(lAttrs, tb_Filters.Text);
                if (lSelectFilterDialog.ShowDialog() == DialogResult.OK)
                {
                    tb_Filters.Text = lSelectFilterDialog.GetFilters();
                    mRestParams.Filter = tb_Filters.Text;
                    tb_Advanced.Text = mRestParams.ToDisplayString();
                }
                return;
            }, () =>
            {
                var lMsg = "Unable to retrieve filters.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
            return;
        }

        /// <summary>
        /// Runs synchronously on the UI thread, so the disabled buttons only matter for any events
        /// handled while the server calls are running.
        /// </summary>
        protected void btn_CreateReport_Click(object aSender, EventArgs aE)
        {
            EnableButtons(false);
            CreateStudyAndReports();
            EnableButtons(true);
            return;
        }

        /// <summary>
        /// Associates mRestParams.CidCsvList with the current project and study. The &amp;&amp; is
        /// evaluated after MakeRestCall returns, so it sees the flag set by the failure callback.
        /// True therefore means the session was valid and the server reported no error.
        /// </summary>
        private bool AssociateCidList()
        {
            bool lCidListAssociated = true;
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.AssociateCidList(mRestParams.Project, mRestParams.Study, mRestParams.CidCsvList); }, SuccessAction, () =>
            {
                var lMsg = "Unable to associate cid list.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lCidListAssociated = false;
            }) && lCidListAssociated;
            return lSuccess;
        }

        /// <summary>
        /// Makes sure the project exists first, then fills empty Filter and Categories with the
        /// defaults "Clear" and "None" before StudyAdd. If the reply carries a "Study" value, it
        /// replaces mRestParams.Study, so later report calls use the name the server returned. The
        /// success flag follows the same pattern as AssociateCidList.
        /// </summary>
        protected bool CreateStudy()
        {
            if (!CheckCreateProject())
            {
                return false;
            }
            bool lStudyCreated = true;
            if (string.IsNullOrEmpty(mRestParams.Filter))
            {
                mRestParams.Filter = "Clear";
            }
            if (string.IsNullOrEmpty(mRestParams.Categories))
            {
                mRestParams.Categories = "None";
            }
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.StudyAdd(mRestParams.Project, mRestParams.Study, mRestParams.ObjType, mRestParams.PropertiesXml, mRestParams.StudyDefinition, mRestParams.Filter, mRestParams.Categories, mRestParams.UseExisting); }, (JObject aResultJson) => { if (aResultJson["Study"] != null) { mRestParams.Study = aResultJson["Study"].ToString(); }; }, () =>
            {
                var lMsg = "Unable to create study.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lStudyCreated = false;
            }) && lStudyCreated;
            return lSuccess;
        }

        /// <summary>
        /// Fills the project combo box from the ProjectList XML, skipping objects with no Name
        /// element. It then tries the saved project, makes sure MagicAutoProjectName is listed,
        /// selects it when nothing else is selected, and copies the selection into
        /// mRestParams.Project. For example, a saved "P9" absent from ["P1"] leaves no selection,
        /// so the list becomes ["P1","MagicAuto"] with "MagicAuto" selected.
        /// </summary>
        protected bool GetProjects()
        {
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.ListProjects(); }, (JObject aResultJson) => {
                cmb_Project.Items.Clear();
                var lProjEls = GetCmSqlObjects(mJsonResult.mJson["ProjectList"].ToString());
                foreach (var lProj in lProjEls)
                {
                    string lProjName = lProj.Element("Name")?.Value;
                    if (lProjName != null)
                    {
                        cmb_Project.Items.Add(lProjName);
                    }
                }
                if(mSettings.SelectedProject != null)
                {
                    cmb_Project.Text = mSettings.SelectedProject;
                }
                if (!cmb_Project.Items.Contains(MagicAutoProjectName)) {
                    cmb_Project.Items.Add(MagicAutoProjectName);
                }
                if (cmb_Project.SelectedItem == null)
                {
                    cmb_Project.SelectedIndex = cmb_Project.Items.IndexOf(MagicAutoProjectName);
                }
                mRestParams.Project = cmb_Project.SelectedItem?.ToString() ?? "";
                tb_Advanced.Text = mRestParams.ToDisplayString();
                return;
            }, () => {
                // A failure without an "Error" key shows no message at all; the method's return
                // value still reflects only the session check.
                var lMsg = "Unable to get list of projects.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                    MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            });
            return lSuccess;
        }

        /// <summary>
        /// Accepts either a listed item or free text typed into the combo box. It stores the value
        /// as the selected project in both mSettings and mRestParams; leaving an empty, unselected
        /// box changes nothing.
        /// </summary>
        protected void cmb_Project_Leave(object aSender, EventArgs aE)
        {

            if(cmb_Project.SelectedItem != null || !string.IsNullOrEmpty(cmb_Project.Text))
            {
                mSettings.SelectedProject = cmb_Project.SelectedItem?.ToString() ?? cmb_Project.Text;
                mRestParams.Project = mSettings.SelectedProject;
                tb_Advanced.Text = mRestParams.ToDisplayString();
            }
            return;
        }

        /// <summary>
        /// Calls ProjectAdd for mRestParams.Project; true only when the session is valid and the
        /// server reports no error.
        /// </summary>
        protected bool CheckCreateProject()
        {
            bool lProjectExists = true;
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.ProjectAdd(mRestParams.Project, true); }, SuccessAction, () =>
            {
                var lMsg = "Unable to get or create project.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lProjectExists = false;
            }) && lProjectExists;
            return lSuccess;
        }

        /// <summary>
        /// Applies the same Filter and Categories defaults as CreateStudy, then sends StudyUpdate
        /// for the current project and study; true only on a clean reply.
        /// </summary>
        protected bool UpdateStudy()
        {
            bool lStudyUpdated = true;
            if (string.IsNullOrEmpty(mRestParams.Filter))
            {
                mRestParams.Filter = "Clear";
            }
            if (string.IsNullOrEmpty(mRestParams.Categories))
            {
                mRestParams.Categories = "None";
            }
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.StudyUpdate(mRestParams.Project, mRestParams.Study, mRestParams.PropertiesXml, mRestParams.StudyDefinition, mRestParams.Filter, mRestParams.Categories); }, SuccessAction, () =>
            {

                var lMsg = "Unable to update study.";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lStudyUpdated = false;
            }) && lStudyUpdated;
            return lSuccess;
        }

        /// <summary>
        /// Adds one report to the current study; the object type is sent without ".template", while
        /// the error message shows the type as given.
        /// </summary>
        protected bool CreateReport(string aName, string aObjType, string aTemplate)
        {
            bool lSuccess = true;
            var lResult = MakeRestCall(() => { return mCmRestCmds.ReportAdd(mRestParams.Project, mRestParams.Study, aName, aObjType.Replace(".template", ""), aTemplate); }, SuccessAction, () =>
            {
                var lMsg = "Unable to create report " + aName + "(" + aObjType + ":" + aTemplate + ").";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lSuccess = false;
            }) && lSuccess;
            return lResult;
        }

        /// <summary>
        /// No-op success callback for calls whose reply content is not needed.
        /// </summary>
        protected void SuccessAction(JObject aResultJson)
        {
            return;
        }

        /// <summary>
        /// Requests a PDF of one report and records the outcome in mPdfReports under "name (type)",
        /// for example "R1 (summary)" for a report "R1" of type "summary.template". A success
        /// stores OutputFileName, or "" when the reply has none. A failure stores an error text and
        /// shows a warning. Nothing happens without a handle.
        /// </summary>
        protected async Task CreatePdf(string aName, string aObjType, string aLayout)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                return;
            }
            Func<Task<PdJsonResult>> lReportPrintPdf = async () => { return await mCmRestCmds.ReportPrintPdf(mRestParams.Project, mRestParams.Study, aName, aObjType.Replace(".template", ""), aLayout); };
            await MakeRestCallAsync(lReportPrintPdf, "Creating PDF(s)...", (JObject aResultJson) =>
            {
                string lOutputStr = "";
                if (mJsonResult?.mJson["OutputFileName"] != null)
                {
                    lOutputStr = mJsonResult?.mJson["OutputFileName"].ToString();
                }
                mPdfReports[aName + " (" + aObjType.Replace(".template", "") + ")"] = lOutputStr;
                return;
            }, () =>
            {
                var lMsg = "Unable to create PDF of " + aName + "(" + aObjType.Replace(".template", "") + ").";
                if (mJsonResult?.mJson["Error"] != null)
                {
                    lMsg += string.Format(": {0}", mJsonResult.mJson["Error"]);
                }
                MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                mPdfReports[aName + " (" + aObjType.Replace(".template", "") + ")"] = "ERROR. Unable to create PDF report.";
            });
            return;
        }

        /// <summary>
        /// Runs the steps in this order: required fields, study creation, CID list (only when
        /// CidCsvList is not null), then every report. A failure in an earlier step stops the chain
        /// and returns false. A failed report only shows its own warning and is not counted. The
        /// result is true even when no report succeeded; the success box appears only when at least
        /// one did.
        /// </summary>
        protected bool CreateStudyAndReports()
        {
            if (!HasRequiredParameters())
            {
                return false;
            }
            if (!CreateStudy())
            {
                return false;
            }
            if (mRestParams.CidCsvList != null)
            {
                if (!AssociateCidList())
                {
                    return false;
                }
            }
            int lNumReportsCreated = 0;
            foreach (RestParams.ReportInfo lReportInfo in mRestParams.Reports)
            {
                if (CreateReport(lReportInfo.Report, lReportInfo.ObjType, lReportInfo.Template))
                {
                    ++lNumReportsCreated;
                }
            }
            if(lNumReportsCreated > 0)
            {
                MessageBox.Show(Owner, string.Format("Created {0} report(s) in Crash Magic.", lNumReportsCreated), "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return true;
        }

        /// <summary>
        /// The base check requires only a non-empty study name; derived dialogs may require more.
        /// </summary>
        protected virtual bool HasRequiredParameters()
        {
            if (string.IsNullOrEmpty(mRestParams.Study))
            {
                MessageBox.Show(Owner, "Please provide name for data.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies mRestParams back into the visible controls. Reports become "type:name" pairs
        /// joined by commas, with commas inside a name escaped as "\,". For example,
        /// "summary.template"/"A,B" and "list.template"/"C" give "summary:A\,B,list:C".
        /// </summary>
        protected virtual void UpdateControls()
        {
            cmb_Project.Text = mRestParams.Project;
            tb_DataName.Text = mRestParams.Study;
            var lList = mRestParams.Reports.Select((RestParams.ReportInfo aReport) => { return aReport.ObjType.Replace(".template", "") + ":" + aReport.Report.Replace(",", "\\,"); }).ToList();
            var lReportStr = string.Join(",", lList);
            tb_Reports.Text = lReportStr;
            tb_Filters.Text = mRestParams.Filter;
            return;
        }

        protected virtual void SetStudyName()
        {
            return;
        }

        /// <summary>
        /// Covers the input controls; EnableButtons covers the action buttons, and
        /// btn_EditAdvanced_Click uses both.
        /// </summary>
        protected virtual void EnableControls(bool aEnable)
        {
            cmb_Project.Enabled = aEnable;
            tb_DataName.Enabled = aEnable;
            btn_SelectReports.Enabled = aEnable;
            btn_SelectFilters.Enabled = aEnable;
            cb_Advanced.Enabled = aEnable;
            return;
        }

        /// <summary>
        /// Creates the study and reports first and leaves when that fails. It then seeds
        /// mPdfReports with an empty entry for every report, so the links dialog lists each one.
        /// All PDF requests start together and are awaited as a group before the dialog opens.
        /// </summary>
        protected async void btn_CreatePdf_Click(object aSender, EventArgs aE)
        {
            EnableButtons(false);
            if (!CreateStudyAndReports())
            {
                EnableButtons(true);
                return;
            }
            mPdfReports.Clear();
            foreach (RestParams.ReportInfo lReportInfo in mRestParams.Reports)
            {
                // Dictionary.Add throws ArgumentException if two reports share the same name and
                // type, because they map to the same key.
                mPdfReports.Add(lReportInfo.Report + " (" + lReportInfo.ObjType.Replace(".template", "") + ")", "");
            }
            // A null report name is passed on as "" here, while the seeded key above uses the name
            // as it is.
            await Task.WhenAll(mRestParams.Reports.Select(lReport => CreatePdf(lReport.Report ?? "", lReport.ObjType, lReport.Layout)).ToArray());
            EnableButtons(true);
            DisplayPdfLinks();
            return;
        }

        /// <summary>
        /// Opens a non-modal links dialog titled with the study name, owned by this form, showing
        /// the name-to-file pairs gathered in mPdfReports.
        /// </summary>
        protected void DisplayPdfLinks()
        {
            DisplayPdfLinksDialog lPdfLinksDialog = new DisplayPdfLinksDialog();
            lPdfLinksDialog.Text = DisplayPdfLinksDialog.DefaultTitle + mRestParams.Study;
            lPdfLinksDialog.SetPdfReportNames(mPdfReports);
            lPdfLinksDialog.Show(this);
            return;
        }


        /// <summary>
        /// Creates the study and reports, saves the selections, and builds an auto-login URL for
        /// the browser. It then closes the form; the browser is opened on a thread-pool task so
        /// that closing does not wait for it.
        /// </summary>
        protected void btn_CreateAndLaunch_Click(object aSender, EventArgs aE)
        {
            EnableButtons(false);
            if (!CreateStudyAndReports())
            {
                EnableButtons(true);
                return;
            }
            // Must run before mHandle is cleared below, because WriteToUserSettings does nothing
            // once the handle is empty.
            WriteToUserSettings();
            // The password and the current UTC time are packed into JSON, encrypted with the user
            // key, and escaped for use as a query value.
            var lPasswordJson = JObject.FromObject(new { Password = Settings.Password, ExpirationDate = DateTime.UtcNow });
            var lEncryptedPassword = VelvoMex.Encryption.PdCrypt.PdEncryptString(lPasswordJson.ToString(), Settings.UserEncryptionKey);
            var lAuth = Uri.EscapeDataString(lEncryptedPassword);
            // Clearing the handle makes the Logout in FormClosing return early, so the server
            // session is left open.
            mHandle = "";
            var lHostSeparator = mSettings.BaseUrl.EndsWith("/") ? "" : "/";
            string lAutoLoginUrl = mSettings.BaseUrl + lHostSeparator + "MAGICAUTO" + "?UserGroup=" + Uri.EscapeDataString(mSettings.UserGroup) + "&UserLogin=" + Uri.EscapeDataString(mLogin) + "&Auth=" + lAuth + "&Action=goto" + "&project=" + Uri.EscapeDataString(mRestParams.Project) + "&study=" + Uri.EscapeDataString(mRestParams.Study);
            // Only the first report is added to the URL, with its object type passed exactly as
            // stored.
            if (mRestParams.Reports.Count >= 1)
            {
                var lReportName = mRestParams.Reports[0].Report;
                lAutoLoginUrl += "&report=" + Uri.EscapeDataString(lReportName) + "&reporttype=" + Uri.EscapeDataString(mRestParams.Reports[0].ObjType);
            }
            var lBrowserExe = mSettings.BrowserExe;
            Task.Run(() =>
            {
                OpenLink(mSettings.BaseUrl, lAutoLoginUrl, lBrowserExe);
            });
            Close();
        }


        /// <summary>
        /// Logs in with verification when there is no handle, and returns "" if that fails.
        /// Otherwise it reads the settings attribute XML through LoadPsrAttrXml. The settings
        /// dialog passed in is disposed on both paths.
        /// </summary>
        public async Task<string> GetMapMagicSettingsXmlAsync(SettingsDialog aSettingsDialog, IWin32Window aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                var lLogin = await Login(true, aSettingsDialog, aOwner);
                if (lLogin == null || lLogin.mResultStatus != PdResult.Status.Success || lLogin.mJson["Error"] != null)
                {
                    if(aSettingsDialog != null)
                    {
                        aSettingsDialog.Dispose();
                        aSettingsDialog = null;
                    }
                    return "";
                }
            }
            var lMmSettingsXml = LoadPsrAttrXml(mSettings.MapMagicSettingsPsrAttrName, Settings.MapMagicPsrAttrObjType, Owner);
            if (aSettingsDialog != null)
            {
                aSettingsDialog.Dispose();
                aSettingsDialog = null;
            }
            return lMmSettingsXml;
        }

        /// <summary>
        /// Returns the projection of the XY study definition, logging in first when there is no
        /// handle. A failed login, a failed call, a missing "Projection" value or the value "None"
        /// all give "".
        /// </summary>
        public async Task<string> GetCoordinateMetadata(SettingsDialog aSettingsDialog, IWin32Window aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                var lLogin = await Login(true, aSettingsDialog, aOwner);
                if (lLogin == null || lLogin.mResultStatus != PdResult.Status.Success || lLogin.mJson["Error"] != null)
                {
                    return "";
                }
            }
            var lProjection = "";
            // LoadFromMapMagicSettings is async void, so the study definition it sets may not be
            // filled in yet when the request below is built.
            if (mSettings.SelectedXyStudyDef == null)
            {
                LoadFromMapMagicSettings(aOwner);
            }
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.CoordinateMetadata(mSettings.SelectedXyStudyDef, "studydefinition"); }, (JObject aJson) => { if (aJson["Projection"] != null && aJson["Projection"].ToString() != "None") { lProjection = aJson["Projection"].ToString(); } else { lProjection = ""; } }, () => { lProjection = ""; });
            return lProjection;
        }

        /// <summary>
        /// Returns null without a handle, "" when the session check or the request fails or the
        /// reply has no "PSRattrXML", and the XML text otherwise.
        /// </summary>
        public string LoadPsrAttrXml(string aPsrAttr, string aObjType, Form aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                MessageBox.Show(aOwner, "Not logged in (no handle). Please ensure you're logged in before performing this operation.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            string lXmlStr = "";
            var lSuccess = MakeRestCall(() => { return mCmRestCmds.LoadPsrAttrXml(aPsrAttr, aObjType); }, (JObject aJson) => { lXmlStr = aJson["PSRattrXML"]?.ToString() ?? ""; }, () => { lXmlStr = ""; });
            if (!lSuccess)
            {
                return "";
            }
            return lXmlStr;
        }

        /// <summary>
        /// Thin asynchronous wrapper that needs a handle; aIncludeShared is passed straight to
        /// ListPsrAttrs, and the caller's callbacks receive the reply.
        /// </summary>
        public async Task GetPsrAttrListAsync(bool aIncludeShared, string aDescription, Action<JObject> aSuccessAction, Action aFailAction, Form aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                MessageBox.Show(aOwner, "Not logged in (no handle). Please ensure you're logged in before performing this operation.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Func<Task<PdJsonResult>> lListPsrAttrs = async () => { return await mCmRestCmds.ListPsrAttrs(aIncludeShared); };
            await MakeRestCallAsync(lListPsrAttrs, aDescription, aSuccessAction, aFailAction);
        }

        /// <summary>
        /// Writes attribute XML for the given project, study and report through PsrAttrXmlModify;
        /// on failure the whole server reply is shown, not just its "Error" value.
        /// </summary>
        public async Task WritePsrAttrXmlAsync(string aProject, string aStudy, object aReportName, string aReportType, string aPsrAttrName, string aObjType, string aXml, string aDescription, Form aOwner)
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                MessageBox.Show(aOwner, "Not logged in (no handle). Please ensure you're logged in before performing this operation.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Func<Task<PdJsonResult>> lPsrAttrXmlModify = async () => { return await mCmRestCmds.PsrAttrXmlModify(aProject, aStudy, aReportName, aReportType, aPsrAttrName, aObjType, aXml); };
            await MakeRestCallAsync(lPsrAttrXmlModify, aDescription, (JObject aResult) => { return; }, () => {
                var lMsg = "Unable to write attribute XML (PSR Attr).";
                if (mJsonResult?.mJson != null)
                {
                    lMsg += Environment.NewLine + string.Format("REST Result: {0}", mJsonResult.mJson);
                }
                MessageBox.Show(aOwner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        /// <summary>
        /// Adds an attribute with the given name and type, passing empty strings for the other
        /// arguments; true only with a handle, a valid session and a clean reply.
        /// </summary>
        public bool PsrAttrAdd(string aPsrAttrName, string aObjType, Form aOwner)
        {
            var lResultOk = true;
            if (string.IsNullOrEmpty(mHandle))
            {
                MessageBox.Show(aOwner, "Not logged in (no handle). Please ensure you're logged in before performing this operation.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return MakeRestCall(() => { return mCmRestCmds.PsrAttrAdd("", "", "", "", aPsrAttrName, aObjType, ""); }, SuccessAction, () => { lResultOk = false; }) && lResultOk;
        }

        /// <summary>
        /// Loads the settings XML and reads four study definitions from the children of the nested
        /// section under MapMagicSettings; a missing element leaves the matching setting null. It
        /// then calls the SetStudyDefinition hook and refreshes the editor text. Empty or null XML
        /// leaves every setting unchanged.
        /// </summary>
        public async void LoadFromMapMagicSettings(IWin32Window aOwner)
        {
            string lMapMagicSettingsXmlStr = await GetMapMagicSettingsXmlAsync(null, aOwner);
            if (!string.IsNullOrEmpty(lMapMagicSettingsXmlStr))
            {
                var lMmSettingsEls = XDocument.Parse(lMapMagicSettingsXmlStr).Descendants("MapMagicSettings").Descendants("ArcGIS").Elements().ToList();
                if (lMmSettingsEls.Any()) {
                    mSettings.SelectedCaseIdStudyDef = lMmSettingsEls.FirstOrDefault(a => a.Name == "CaseIdStudyDefinition")?.Value;
                    mSettings.SelectedXyStudyDef = lMmSettingsEls.FirstOrDefault(a => a.Name == "XyRectStudyDefinition")?.Value;
                    mSettings.SelectedIntersectionStudyDef = lMmSettingsEls.FirstOrDefault(a => a?.Name == "IntersectionStudyDefinition")?.Value;
                    mSettings.SelectedNodeStudyDef = lMmSettingsEls.FirstOrDefault(a => a?.Name == "NodeStudyDefinition")?.Value;
                    SetStudyDefinition();
                    tb_Advanced.Text = mRestParams.ToDisplayString();
                }
            }
            return;
        }

        protected virtual void SetStudyDefinition()
        {
            return;
        }

        protected virtual void SetDates()
        {
            return;
        }

        /// <summary>
        /// Replaces a property by name: only the first match is removed (Remove does nothing when
        /// Find returns null), and the new value is appended at the end. SetParameterXml then
        /// refreshes the XML form of the properties.
        /// </summary>
        protected void UpdateProperty(string aParamName, string aParamValue)
        {
            mRestParams.Properties.Remove(mRestParams.Properties.Find(delegate (RestParams.Property aProp) { return aProp.Name == aParamName; }));
            mRestParams.Properties.Add(new RestParams.Property() { Name = aParamName, Value = aParamValue });
            mRestParams.SetParameterXml();
            return;
        }

        /// <summary>
        /// Returns the first property with this name, or "" when there is none or its value is
        /// null.
        /// </summary>
        protected string GetPropertyValue(string aParamName)
        {
            string lRetVal = mRestParams.Properties.Find(delegate (RestParams.Property aProp) { return aProp.Name == aParamName; })?.Value;
            return lRetVal ?? "";
        }

        /// <summary>
        /// Reads six saved selections from the server in a fixed order and stops at the first
        /// failure. After a failure none of the values is applied, even those already read.
        /// Unreadable or empty dates fall back to DateTime.Now, and the SetDates hook runs last.
        /// </summary>
        protected void LoadFromUserSettings()
        {
            var lSettingNames = new Dictionary<string, string>(){
                { "SelectedProject", ""},
                { "SelectedStudy", ""},
                { "SelectedReports", ""},
                { "StartDate", "" } ,
                { "EndDate", ""},
                { "SelectedFilters", ""}
            };
            // Iterates over a copy of the keys so that the success callback can assign into
            // lSettingNames without changing the collection being enumerated.
            var lSettingNameKeys = new List<string>(lSettingNames.Keys);
            bool lSuccess = true;
            foreach(string lSettingName in lSettingNameKeys)
            {
                if (!lSuccess)
                {
                    break;
                }
                lSuccess = MakeRestCall(() => { return mCmRestCmds.GetSettingString(Settings.MapMagicSettingsCategory, lSettingName); }, (JObject aResult) => { lSettingNames[lSettingName] = mJsonResult.mJson["Value"].ToString(); }, () => { MessageBox.Show(Owner, string.Format("Unable to load setting: {0}", mJsonResult.mJson), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning); lSuccess = false; }) && lSuccess;
            }
            if (!lSuccess)
            {
                return;
            }
            mSettings.SelectedProject = lSettingNames["SelectedProject"] ?? "";
            mSettings.SelectedStudy = lSettingNames["SelectedStudy"] ?? "";
            mSettings.SelectedReports = lSettingNames["SelectedReports"] ?? "";
            mSettings.SelectedFilters = lSettingNames["SelectedFilters"] ?? "";
            mSettings.StartDate = DateTime.TryParse(lSettingNames["StartDate"], out DateTime lStartDate) ? lStartDate : DateTime.Now;
            mSettings.EndDate = DateTime.TryParse(lSettingNames["EndDate"], out DateTime lEndDate) ? lEndDate : DateTime.Now;
            mRestParams.Study = mSettings.SelectedStudy ?? "";
            tb_DataName.Text = mRestParams.Study;
            mRestParams.Project = mSettings.SelectedProject ?? "";
            // IndexOf returns -1 for an unlisted project, and setting SelectedIndex to -1 clears
            // the selection.
            cmb_Project.SelectedIndex = cmb_Project.Items.IndexOf(mRestParams.Project);
            mRestParams.ParseReportString(mSettings.SelectedReports ?? "");
            tb_Reports.Text = mSettings.SelectedReports ?? "";
            mRestParams.Filter = mSettings.SelectedFilters ?? "";
            tb_Filters.Text = mSettings.SelectedFilters ?? "";
            SetDates();
            return;
        }

        /// <summary>
        /// Saves the six selections to the server under MapMagicSettingsCategory and stops at the
        /// first failed write. Dates are written with the "d" short-date pattern of the current
        /// culture, which DateTime.TryParse in LoadFromUserSettings reads back under the same
        /// culture. Nothing is saved without a handle.
        /// </summary>
        protected void WriteToUserSettings()
        {
            if (string.IsNullOrEmpty(mHandle))
            {
                return;
            }
            mSettings.SelectedReports = tb_Reports.Text;
            mSettings.SelectedProject = mRestParams.Project;
            mSettings.SelectedStudy = mRestParams.Study;
            mSettings.SelectedFilters = mRestParams.Filter;
            var lSettingNames = new Dictionary<string, string>(){
                { "SelectedProject", mSettings.SelectedProject },
                { "SelectedStudy", mSettings.SelectedStudy },
                { "SelectedReports", mSettings.SelectedReports },
                { "SelectedFilters", mSettings.SelectedFilters },
                { "StartDate", mSettings.StartDate.ToString("d") } ,
                { "EndDate", mSettings.EndDate.ToString("d")}
            };
            var lSettingNameKeys = new List<string>(lSettingNames.Keys);
            bool lSuccess = true;
            foreach (string lSettingName in lSettingNameKeys)
            {
                if (!lSuccess)
                {
                    break;
                }
                lSuccess = MakeRestCall(() => { return mCmRestCmds.SetSettingString(Settings.MapMagicSettingsCategory, lSettingName, lSettingNames[lSettingName]); }, (JObject aResult) => { }, () =>
                {
                    var lMsg = "Unable to write setting.";
                    if (mJsonResult?.mJson != null)
                    {
                        lMsg += Environment.NewLine + "REST Error: " + mJsonResult.mJson;
                    }
                    MessageBox.Show(Owner, lMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    lSuccess = false;
                }) && lSuccess;
            }
        }

        /// <summary>
        /// Chooses how to open the URL from the configured browser path. An empty path starts the
        /// URL itself, a path containing "microsoft-edge" uses that URI scheme, and any path
        /// without "IExplore.exe" runs that program with the URL as argument. For IExplore.exe it
        /// first tries to reuse an open window.
        /// </summary>
        public static void OpenLink(string aCrashMagicBaseUrl, string aFileName, string aBrowserExe)
        {
            if (string.IsNullOrEmpty(aBrowserExe))
            {
                Process.Start(aFileName);
            }
            else if(aBrowserExe.IndexOf("microsoft-edge", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Process.Start("microsoft-edge:" + aFileName);
            }
            else if (aBrowserExe.IndexOf("IExplore.exe", StringComparison.OrdinalIgnoreCase) < 0)
            {
                Process.Start(aBrowserExe, aFileName);
            }
            else
            {
                var lIeOpenCalled = false;
                var lStart = DateTime.Now;
                // Walks the shell's open windows and picks the first one whose location starts
                // with the base URL, ignoring case, and navigates it there.
                foreach (InternetExplorer ie in new ShellWindowsClass())
                {
                    if (ie.LocationURL.ToLower().StartsWith(aCrashMagicBaseUrl.ToLower()))
                    {
                        // Retries Navigate2, calling Stop after each exception, while the Seconds
                        // part of the elapsed time is below 3; the timer starts once for all
                        // windows.
                        do
                        {
                            try
                            {
                                ie.Navigate2(aFileName);
                                lIeOpenCalled = true;
                            }
                            catch (Exception)
                            {
                                ie.Stop();
                            }
                        }
                        while (!lIeOpenCalled && ((DateTime.Now - lStart).Seconds < 3));
                        if (lIeOpenCalled)
                        {
                            return;
                        }
                    }
                }
                // Reached when no matching window exists or none accepted the navigation; starts a
                // new IExplore.exe process with the URL.
                Process.Start("IExplore.exe", aFileName);
            }
        }

        /// <summary>
        /// Parses the XML text and returns every CmSqlObject element below a CmSqlObjects element.
        /// XDocument.Parse throws XmlException on malformed text, which the callers do not catch.
        /// </summary>
        public static IEnumerable<XElement> GetCmSqlObjects(string aXmlToParse)
        {
            IEnumerable<XElement> lSqlObjects =
            from el in
                XDocument.Parse(aXmlToParse)
                .Descendants("CmSqlObjects")
                .Descendants("CmSqlObject")
            select el;
            return lSqlObjects;
        }

        public string GetMapMagicPsrAttrName()
        {
            return mSettings.MapMagicSettingsPsrAttrName;
        }

        private void btn_Help_Click(object aSender, EventArgs aE)
        {
            Process.Start("http://www.vendor.example/apps?app=mapmagic&id=Map-Magic-for-ArcGIS");
            return;
        }

        /// <summary>
        /// Toggles the six action and picker buttons together; the input controls are handled
        /// separately by EnableControls.
        /// </summary>
        private void EnableButtons(bool aEnable)
        {
            btn_CreateReport.Enabled = aEnable;
            btn_CreateAndLaunch.Enabled = aEnable;
            btn_CreatePdf.Enabled = aEnable;
            btn_EditAdvanced.Enabled = aEnable;
            btn_SelectFilters.Enabled = aEnable;
            btn_SelectReports.Enabled = aEnable;
        }

        /// <summary>
        /// Standard Form cleanup: the designer container is disposed only on an explicit Dispose,
        /// then the base class disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size layout (minimum and maximum size are equal) and wires the events.
        /// Shown starts the login sequence and FormClosing saves the selections and logs out. The
        /// Leave and LostFocus events copy the project and data name into mRestParams, and the
        /// buttons map to the click handlers above.
        /// </summary>
        protected void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendDialog));
            lbl_Heading = new Label();
            lbl_LoggedInAs = new Label();
            pnl_CrashData = new Panel();
            pnl_RestParams = new Panel();
            cmb_Project = new ComboBox();
            lbl_Project = new Label();
            btn_SelectFilters = new Button();
            tb_Filters = new TextBox();
            lbl_Filters = new Label();
            pnl_Advanced = new Panel();
            btn_EditAdvanced = new Button();
            tb_Advanced = new TextBox();
            cb_Advanced = new CheckBox();
            btn_SelectReports = new Button();
            tb_Reports = new TextBox();
            tb_DataName = new TextBox();
            label2 = new Label();
            label1 = new Label();
            btn_CreatePdf = new Button();
            btn_CreateReport = new Button();
            btn_CreateAndLaunch = new Button();
            lbl_VersionInfo = new Label();
            btn_Help = new Button();
            lbl_PdColor = new Label();
            pnl_RestParams.SuspendLayout();
            pnl_Advanced.SuspendLayout();
            SuspendLayout();
            // 
            // lbl_Heading
            // 
            lbl_Heading.AutoSize = true;
            lbl_Heading.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbl_Heading.Location = new Point(12, 9);
            lbl_Heading.Name = "lbl_Heading";
            lbl_Heading.Size = new Size(82, 24);
            lbl_Heading.TabIndex = 2;
            lbl_Heading.Text = "Heading";
            // 
            // lbl_LoggedInAs
            // 
            lbl_LoggedInAs.AutoSize = true;
            lbl_LoggedInAs.Location = new Point(475, 17);
            lbl_LoggedInAs.Name = "lbl_LoggedInAs";
            lbl_LoggedInAs.Size = new Size(76, 13);
            lbl_LoggedInAs.TabIndex = 3;
            lbl_LoggedInAs.Text = LoggedInAs;
            // 
            // pnl_CrashData
            // 
            pnl_CrashData.Location = new Point(12, 44);
            pnl_CrashData.Name = "pnl_CrashData";
            pnl_CrashData.Size = new Size(236, 410);
            pnl_CrashData.TabIndex = 4;
            // 
            // pnl_RestParams
            // 
            pnl_RestParams.Controls.Add(cmb_Project);
            pnl_RestParams.Controls.Add(lbl_Project);
            pnl_RestParams.Controls.Add(btn_SelectFilters);
            pnl_RestParams.Controls.Add(tb_Filters);
            pnl_RestParams.Controls.Add(lbl_Filters);
            pnl_RestParams.Controls.Add(pnl_Advanced);
            pnl_RestParams.Controls.Add(cb_Advanced);
            pnl_RestParams.Controls.Add(btn_SelectReports);
            pnl_RestParams.Controls.Add(tb_Reports);
            pnl_RestParams.Controls.Add(tb_DataName);
            pnl_RestParams.Controls.Add(label2);
            pnl_RestParams.Controls.Add(label1);
            pnl_RestParams.Location = new Point(254, 44);
            pnl_RestParams.Name = "pnl_RestParams";
            pnl_RestParams.Size = new Size(496, 410);
            pnl_RestParams.TabIndex = 5;
            // 
            // cmb_Project
            // 
            cmb_Project.FormattingEnabled = true;
            cmb_Project.Location = new Point(107, 7);
            cmb_Project.Name = "cmb_Project";
            cmb_Project.Size = new Size(337, 21);
            cmb_Project.TabIndex = 11;
            cmb_Project.Leave += cmb_Project_Leave;
            // 
            // lbl_Project
            // 
            lbl_Project.AutoSize = true;
            lbl_Project.Location = new Point(14, 10);
            lbl_Project.Name = "lbl_Project";
            lbl_Project.Size = new Size(43, 13);
            lbl_Project.TabIndex = 10;
            lbl_Project.Text = "Project:";
            // 
            // btn_SelectFilters
            // 
            btn_SelectFilters.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btn_SelectFilters.Location = new Point(449, 101);
            btn_SelectFilters.Name = "btn_SelectFilters";
            btn_SelectFilters.Size = new Size(31, 20);
            btn_SelectFilters.TabIndex = 9;
            btn_SelectFilters.Text = "...";
            btn_SelectFilters.UseVisualStyleBackColor = true;
            btn_SelectFilters.Click += btn_SelectFilters_Click;
            // 
            // tb_Filters
            // 
            tb_Filters.Location = new Point(107, 101);
            tb_Filters.Name = "tb_Filters";
            tb_Filters.ReadOnly = true;
            tb_Filters.Size = new Size(337, 20);
            tb_Filters.TabIndex = 8;
            // 
            // lbl_Filters
            // 
            lbl_Filters.AutoSize = true;
            lbl_Filters.Location = new Point(14, 104);
            lbl_Filters.Name = "lbl_Filters";
            lbl_Filters.Size = new Size(76, 13);
            lbl_Filters.TabIndex = 7;
            lbl_Filters.Text = "Select Filter(s):";
            // 
            // pnl_Advanced
            // 
            pnl_Advanced.Controls.Add(btn_EditAdvanced);
            pnl_Advanced.Controls.Add(tb_Advanced);
            pnl_Advanced.Location = new Point(17, 164);
            pnl_Advanced.Name = "pnl_Advanced";
            pnl_Advanced.Size = new Size(463, 243);
            pnl_Advanced.TabIndex = 6;
            // 
            // btn_EditAdvanced
            // 
            btn_EditAdvanced.Location = new Point(365, 0);
            btn_EditAdvanced.Name = "btn_EditAdvanced";
            btn_EditAdvanced.Size = new Size(98, 24);
            btn_EditAdvanced.TabIndex = 1;
            btn_EditAdvanced.Text = "Edit";
            btn_EditAdvanced.UseVisualStyleBackColor = true;
            btn_EditAdvanced.Click += btn_EditAdvanced_Click;
            // 
            // tb_Advanced
            // 
            tb_Advanced.AcceptsReturn = true;
            tb_Advanced.Location = new Point(0, 30);
            tb_Advanced.Multiline = true;
            tb_Advanced.Name = "tb_Advanced";
            tb_Advanced.ReadOnly = true;
            tb_Advanced.ScrollBars = ScrollBars.Both;
            tb_Advanced.Size = new Size(463, 213);
            tb_Advanced.TabIndex = 0;
            // 
            // cb_Advanced
            // 
            cb_Advanced.AutoSize = true;
            cb_Advanced.Location = new Point(17, 144);
            cb_Advanced.Name = "cb_Advanced";
            cb_Advanced.Size = new Size(75, 17);
            cb_Advanced.TabIndex = 5;
            cb_Advanced.Text = "Advanced";
            cb_Advanced.UseVisualStyleBackColor = true;
            cb_Advanced.CheckedChanged += cb_Advanced_CheckedChanged;
            // 
            // btn_SelectReports
            // 
            btn_SelectReports.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btn_SelectReports.Location = new Point(450, 69);
            btn_SelectReports.Name = "btn_SelectReports";
            btn_SelectReports.Size = new Size(31, 20);
            btn_SelectReports.TabIndex = 4;
            btn_SelectReports.Text = "...";
            btn_SelectReports.UseVisualStyleBackColor = true;
            btn_SelectReports.Click += btn_SelectReports_Click;
            // 
            // tb_Reports
            // 
            tb_Reports.Location = new Point(107, 70);
            tb_Reports.Name = "tb_Reports";
            tb_Reports.ReadOnly = true;
            tb_Reports.Size = new Size(337, 20);
            tb_Reports.TabIndex = 3;
            // 
            // tb_DataName
            // 
            tb_DataName.Location = new Point(107, 37);
            tb_DataName.Name = "tb_DataName";
            tb_DataName.Size = new Size(337, 20);
            tb_DataName.TabIndex = 2;
            tb_DataName.LostFocus += tb_DataName_LostFocus;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(14, 73);
            label2.Name = "label2";
            label2.Size = new Size(86, 13);
            label2.TabIndex = 1;
            label2.Text = "Select Report(s):";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(14, 40);
            label1.Name = "label1";
            label1.Size = new Size(87, 13);
            label1.TabIndex = 0;
            label1.Text = "Name This Data:";
            // 
            // btn_CreatePdf
            // 
            btn_CreatePdf.Location = new Point(483, 542);
            btn_CreatePdf.Name = "btn_CreatePdf";
            btn_CreatePdf.Size = new Size(267, 28);
            btn_CreatePdf.TabIndex = 6;
            btn_CreatePdf.Text = "Create Report(s) and Get PDF(s)";
            btn_CreatePdf.UseVisualStyleBackColor = true;
            btn_CreatePdf.Click += btn_CreatePdf_Click;
            // 
            // btn_CreateReport
            // 
            btn_CreateReport.Location = new Point(483, 509);
            btn_CreateReport.Name = "btn_CreateReport";
            btn_CreateReport.Size = new Size(267, 27);
            btn_CreateReport.TabIndex = 7;
            btn_CreateReport.Text = "Just Create Report(s)";
            btn_CreateReport.UseVisualStyleBackColor = true;
            btn_CreateReport.Click += btn_CreateReport_Click;
            // 
            // btn_CreateAndLaunch
            // 
            btn_CreateAndLaunch.Location = new Point(483, 474);
            btn_CreateAndLaunch.Name = "btn_CreateAndLaunch";
            btn_CreateAndLaunch.Size = new Size(267, 29);
            btn_CreateAndLaunch.TabIndex = 8;
            btn_CreateAndLaunch.Text = "Create Report(s) and Launch Crash Magic";
            btn_CreateAndLaunch.UseVisualStyleBackColor = true;
            btn_CreateAndLaunch.Click += btn_CreateAndLaunch_Click;
            // 
            // lbl_VersionInfo
            // 
            lbl_VersionInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            lbl_VersionInfo.ForeColor = Color.Red;
            lbl_VersionInfo.Location = new Point(12, 474);
            lbl_VersionInfo.Name = "lbl_VersionInfo";
            lbl_VersionInfo.Size = new Size(219, 39);
            lbl_VersionInfo.TabIndex = 9;
            // 
            // btn_Help
            // 
            btn_Help.Location = new Point(12, 542);
            btn_Help.Name = "btn_Help";
            btn_Help.Size = new Size(96, 28);
            btn_Help.TabIndex = 10;
            btn_Help.Text = "Help...";
            btn_Help.UseVisualStyleBackColor = true;
            btn_Help.Click += btn_Help_Click;
            // 
            // lbl_PdColor
            // 
            lbl_PdColor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbl_PdColor.BackColor = Color.FromArgb(164, 0, 69);
            lbl_PdColor.BorderStyle = BorderStyle.Fixed3D;
            lbl_PdColor.Location = new Point(12, 461);
            lbl_PdColor.Name = "lbl_PdColor";
            lbl_PdColor.Size = new Size(738, 6);
            lbl_PdColor.TabIndex = 11;
            // 
            // SendDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(762, 582);
            Controls.Add(lbl_PdColor);
            Controls.Add(btn_Help);
            Controls.Add(lbl_VersionInfo);
            Controls.Add(btn_CreateAndLaunch);
            Controls.Add(btn_CreateReport);
            Controls.Add(btn_CreatePdf);
            Controls.Add(pnl_RestParams);
            Controls.Add(pnl_CrashData);
            Controls.Add(lbl_LoggedInAs);
            Controls.Add(lbl_Heading);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximumSize = new Size(778, 621);
            MinimumSize = new Size(778, 621);
            Name = "SendDialog";
            Text = "Map Magic - SendDialog";
            FormClosing += SendDialog_FormClosing;
            Shown += SendDialog_Shown;
            pnl_RestParams.ResumeLayout(false);
            pnl_RestParams.PerformLayout();
            pnl_Advanced.ResumeLayout(false);
            pnl_Advanced.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
