/*
 * Drives the Map Magic add-in through a host form that imitates ArcMap on a UI thread of its own,
 * and checks what the add-in's dialogs show and what it stores in the registry and on the REST
 * server fixture. ArcMapHost starts that form once, in its static constructor, and tests reach the
 * form only through Get, Run and WaitFor, which run code on its thread with Invoke; private dialog
 * fields are read by reflection. A timer on that thread closes message boxes and exception boxes
 * and appends their texts to Messages, which tests clear and inspect. Most tests first save
 * settings with SaveSettings, press a toolbar button, wait for a dialog to be ready, then assert
 * on its fields and on the server's data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.StandIn;
using MapMagicForArcMap10REST.Internal;
using Microsoft.Win32;
using Newtonsoft.Json;
using VelvoMex.MapMagicCMO;
using Xunit;

namespace MapMagic.Tests
{
    /// <summary>
    /// The ArcMap stand-in host on a UI thread of its own, showing the sample map with the add-in
    /// loaded from its configuration. Message boxes are closed as they come up; their texts are
    /// kept in Messages.
    /// </summary>
    static class ArcMapHost
    {
        /// <summary>
        /// Set by the static constructor once the form's Load has fired or 30 seconds have passed,
        /// whichever comes first; it is the target of the Invoke in Get.
        /// </summary>
        public static readonly HostForm Host;
        /// <summary>
        /// Each entry is "caption: text" of a closed box, added on the UI thread under a lock on
        /// this list.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Runs the add-in's continuations on the host's thread. (Mono's
        /// WindowsFormsSynchronizationContext marshals through one control per process, made on
        /// whichever thread comes first.)
        /// </summary>
        class HostContext : SynchronizationContext
        {
            /// <summary>
            /// The form whose message loop runs the posted and sent callbacks.
            /// </summary>
            readonly Control mHost;

            public HostContext(Control aHost)
            {
                mHost = aHost;
            }

            /// <summary>
            /// Post queues the callback on the form's thread without waiting; Send blocks until it
            /// has run there. CreateCopy hands out this same instance, as it carries nothing but
            /// the form.
            /// </summary>
            public override void Post(SendOrPostCallback aCallback, object aState) => mHost.BeginInvoke(aCallback, aState);
            public override void Send(SendOrPostCallback aCallback, object aState) => mHost.Invoke(aCallback, aState);
            public override SynchronizationContext CreateCopy() => this;
        }

        static ArcMapHost()
        {
            // Signalled from the form's Load, so the constructor returns once the form exists and
            // Invoke on it can work, or after the 30-second wait below.
            var lReady = new ManualResetEvent(false);
            HostForm lHost = null;
            // With AutoInstall off, making the first control or starting Application.Run does not
            // replace the HostContext set below with a WindowsFormsSynchronizationContext.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // The thread uses locals only: the statics wait for this constructor to end.
            var lThread = new Thread(() =>
            {
                // The add-in is loaded from the configuration in the test output folder, and the
                // map from the sample file under the fixture's root.
                lHost = new HostForm(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.esriaddinx"), Path.Combine(RestServerFixture.Root, "stubs/ArcMap/sample-map.xml"));
                // Set on the UI thread itself, so awaits in the add-in's handlers resume on the
                // form's thread.
                SynchronizationContext.SetSynchronizationContext(new HostContext(lHost));
                // A Windows Forms timer ticks on this thread, also while a modal message box runs
                // its own message loop, so a box is closed while the click that showed it is still
                // running.
                var lTimer = new System.Windows.Forms.Timer { Interval = 100 };
                lTimer.Tick += (aSender, aE) => CloseMessageBoxes();
                // Both the signal and the timer start only on Load, once the form has a handle.
                lHost.Load += (aSender, aE) =>
                {
                    lReady.Set();
                    lTimer.Start();
                };
                // Blocks this thread for the life of the form; as a background thread it does not
                // keep the test process alive.
                Application.Run(lHost);
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment for its dialogs and COM calls.
            lThread.SetApartmentState(ApartmentState.STA);
            lThread.Start();
            lReady.WaitOne(TimeSpan.FromSeconds(30));
            Host = lHost;
        }

        static void CloseMessageBoxes()
        {
            // Copied into a list first because closing a form removes it from OpenForms during the
            // loop; hidden forms are skipped.
            foreach (var lForm in Application.OpenForms.Cast<Form>().Where(aForm => aForm.Visible).ToList())
            {
                // A MessageBox, or the exception box of the add-in (a plain form with its details).
                string lText = lForm.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(lForm) as string;
                // Only an instance of Form itself, not of a subclass, counts as the exception box;
                // its text boxes are joined line by line. Dialogs under test are subclasses
                // without msgbox_text, so they stay open.
                if (lText == null && lForm.GetType() == typeof(Form))
                {
                    lText = string.Join(Environment.NewLine, lForm.Controls.OfType<TextBox>().Select(aBox => aBox.Text));
                }
                // A null lText means neither kind of box, and the form is left alone.
                if (lText != null)
                {
                    lock (Messages)
                    {
                        // The caption comes first, so a box captioned "Invalid Date" is stored as
                        // "Invalid Date: Date entered ...", the form EditFirstDateOutOfRange
                        // expects.
                        Messages.Add(lForm.Text + ": " + lText);
                    }
                    lForm.Close();
                }
            }
        }

        /// <summary>
        /// Runs aFunc on the UI thread and blocks until it returns. An exception there is caught
        /// inside the delegate and rethrown on the calling thread as InvalidOperationException with
        /// the original as inner exception, so the test fails with its message.
        /// </summary>
        public static T Get<T>(Func<T> aFunc)
        {
            T lResult = default(T);
            Exception lError = null;
            Host.Invoke((Action)(() =>
            {
                try
                {
                    lResult = aFunc();
                }
                catch (Exception lE)
                {
                    lError = lE;
                }
            }));
            if (lError != null)
            {
                throw new InvalidOperationException("On the UI thread: " + lError.Message, lError);
            }
            return lResult;
        }

        /// <summary>
        /// Get with a dummy result of 0, so actions share one path for marshaling and error
        /// wrapping.
        /// </summary>
        public static void Run(Action aAction)
        {
            Get(() => { aAction(); return 0; });
        }

        /// <summary>
        /// Polls aDone on the UI thread every 50 ms, one Invoke per poll, so the form handles its
        /// other messages in between. After 30 seconds it throws, listing the collected message
        /// texts and the type and caption of each open form to show what came up instead.
        /// </summary>
        public static void WaitFor(string aWhat, Func<bool> aDone)
        {
            var lWatch = Stopwatch.StartNew();
            while (!Get(aDone))
            {
                if (lWatch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    throw new TimeoutException("Waited for " + aWhat + "; messages: " + string.Join(" | ", Messages) + "; open: " + Get(() => string.Join(" | ", Application.OpenForms.Cast<Form>().Select(aForm => aForm.GetType().Name + " " + aForm.Text))));
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Presses the toolbar button of a command (a tool's button makes it the current tool).
        /// </summary>
        public static void Press(string aCaption)
        {
            // Takes the first ToolStrip among the host's own controls and its first item with
            // exactly this text; First throws when there is none, which Get reports as
            // InvalidOperationException.
            Run(() => Host.Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().First(aItem => aItem.Text == aCaption).PerformClick());
        }

        /// <summary>
        /// Looked up again on each read, on the UI thread.
        /// </summary>
        public static MapView View => Get(() => Host.Controls.OfType<MapView>().First());

        /// <summary>
        /// The open form of the given type, or null.
        /// </summary>
        public static T Open<T>() where T : Form
        {
            // Only visible forms count, and null comes back when none is open, so it can serve as
            // a WaitFor condition.
            return Get(() => Application.OpenForms.OfType<T>().FirstOrDefault(aForm => aForm.Visible));
        }
    }

    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these tests take turns with the
    /// single host form and the saved registry settings.
    /// </summary>
    [Collection("RestServer")]
    public class AddInTests
    {
        readonly RestServerFixture mServer;

        public AddInTests(RestServerFixture aServer)
        {
            mServer = aServer;
        }

        /// <summary>
        /// Walks from the object's own type up through its base types, since GetField with
        /// NonPublic finds a private field only on the type that declares it. Throws
        /// MissingFieldException when no type has the name; the cast throws when the field holds
        /// another type.
        /// </summary>
        static T Field<T>(object aTarget, string aName)
        {
            for (var lType = aTarget.GetType(); lType != null; lType = lType.BaseType)
            {
                var lField = lType.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (lField != null)
                {
                    return (T)lField.GetValue(aTarget);
                }
            }
            throw new MissingFieldException(aTarget.GetType().Name, aName);
        }

        /// <summary>
        /// Reads the named control's Text on the UI thread.
        /// </summary>
        static string Text(Control aForm, string aName)
        {
            return ArcMapHost.Get(() => Field<Control>(aForm, aName).Text);
        }

        /// <summary>
        /// Login settings of the demo user saved as the Login Settings dialog saves them, and the
        /// Map Magic settings "Default" on the server with the given ArcGIS elements.
        /// </summary>
        void SaveSettings(params XElement[] aArcGis)
        {
            ArcMapHost.Run(() =>
            {
                // Password and UserEncryptionKey are set on Settings as statics, not on the
                // instance, before WriteToRegistry.
                var lSettings = new Settings { BaseUrl = mServer.BaseUrl, UserGroup = "DEMO", Login = "demo", SavePassword = true, CloseExisting = true, MapMagicSettingsPsrAttrName = "Default", MapMagicSettingsList = new List<string> { "Default" } };
                Settings.Password = "demo-pass";
                Settings.UserEncryptionKey = "demo-key";
                lSettings.WriteToRegistry();
            });
            // The Map Magic settings themselves are kept on the server, as the PSR attribute
            // "Default" of kind mapmagicsettings.
            var lRest = mServer.DemoClient();
            // The add's result is not checked; the modify below must return no Error for the test
            // to go on.
            lRest.PsrAttrAdd("", "", "", "", "Default", "mapmagicsettings", "");
            // With no arguments the ArcGIS element is empty, so the settings name no layers and no
            // study definitions.
            var lXml = new XElement("pdroot", new XElement("MapMagicSettings", new XElement("ArcGIS", aArcGis)));
            Assert.Null(lRest.PsrAttrXmlModify("", "", "", "", "Default", "mapmagicsettings", lXml.ToString()).Result.mJson["Error"]);
            lRest.Logout();
        }

        /// <summary>
        /// Each field is "element=value", split on '='. Example: Layer("QueryLayers",
        /// "Safety/Crashes", "CaseIdField=CASE_ID") gives
        /// &lt;QueryLayers&gt;&lt;Layer&gt;&lt;Name&gt;Safety/Crashes&lt;/Name&gt;&lt;CaseIdField&gt;CASE_ID&lt;/CaseIdField&gt;&lt;/Layer&gt;&lt;/QueryLayers&gt;.
        /// </summary>
        static XElement Layer(string aLayers, string aName, params string[] aFields)
        {
            return new XElement(aLayers, new XElement("Layer", new XElement("Name", aName), aFields.Select(aField => aField.Split('=')).Select(aPair => new XElement(aPair[0], aPair[1]))));
        }

        /// <summary>
        /// Waits until the Send dialog of the type has logged in and loaded (its buttons enabled).
        /// </summary>
        static T ReadySendDialog<T>() where T : SendDialog
        {
            // A dialog counts as ready when visible with btn_CreateReport enabled; the Field read
            // runs inside WaitFor's call on the UI thread.
            ArcMapHost.WaitFor(typeof(T).Name, () => Application.OpenForms.OfType<T>().Any(aForm => aForm.Visible && Field<Button>(aForm, "btn_CreateReport").Enabled));
            return ArcMapHost.Open<T>();
        }

        static void Close(Form aForm)
        {
            ArcMapHost.Run(() => aForm.Close());
        }

        /// <summary>
        /// Sets FirstDate in the Advanced editor of a Send dialog to a date before the pickers'
        /// range: the dialog warns and both dates fall back to today.
        /// </summary>
        static void EditFirstDateOutOfRange(SendDialog aDialog)
        {
            // Cleared so that the assertion below sees only the warning from this edit.
            lock (ArcMapHost.Messages)
            {
                ArcMapHost.Messages.Clear();
            }
            ArcMapHost.Run(() =>
            {
                Field<CheckBox>(aDialog, "cb_Advanced").Checked = true;
                // After the first click tb_Advanced holds the dialog's parameters as JSON, read
                // here as RestParams; the second click applies the edited text.
                var lEdit = Field<Button>(aDialog, "btn_EditAdvanced");
                lEdit.PerformClick();
                var lText = Field<TextBox>(aDialog, "tb_Advanced");
                var lParams = JsonConvert.DeserializeObject<RestParams>(lText.Text);
                // 1 January 1700, in the current culture's short date format, lies before
                // DateTimePicker.MinDate of 1 January 1753.
                lParams.Properties.First(aProperty => aProperty.Name == "FirstDate").Value = new DateTime(1700, 1, 1).ToString("d");
                lText.Text = JsonConvert.SerializeObject(lParams);
                lEdit.PerformClick();
            });
            // The warning box was shown and closed by the timer inside the click, so it is already
            // recorded when Run returns.
            Assert.Equal(new[] { "Invalid Date: Date entered in Advanced editor is invalid. Please re-enter dates in the user controls." }, ArcMapHost.Messages);
            // Only the date part is compared, as the picker falls back to today.
            Assert.Equal(DateTime.Today, ArcMapHost.Get(() => Field<DateTimePicker>(aDialog, "dt_FirstDate").Value.Date));
        }

        [Fact]
        public void LoginSettingsVerifyTheLoginAndSaveIt()
        {
            ArcMapHost.Run(() =>
            {
                Registry.CurrentUser.DeleteSubKeyTree(Settings.MapMagicCmoKeyName, false);
                new Settings { BaseUrl = "http://127.0.0.1:1/hosted/cmo.dll/" }.WriteToRegistry();
                // Clears the statics so nothing from an earlier test supplies a password or key.
                Settings.Password = Settings.UserEncryptionKey = null;
                // A closed dialog is made anew, with the saved settings.
                ((Form)typeof(AddInStartupObject).Assembly.GetType("MapMagicForArcMap10REST.MmGlobal").GetField("mSettingsDialog").GetValue(null)).Dispose();
            });
            ArcMapHost.Press("Login Settings");
            // Opening the dialog tries that URL and reports the failure in a message box.
            ArcMapHost.WaitFor("no user groups at a wrong URL", () => ArcMapHost.Messages.Any(aText => aText.Contains("Unable to retrieve user groups")));
            var lDialog = ArcMapHost.Open<SettingsDialog>();
            ArcMapHost.Run(() =>
            {
                // The key and its repeat match, but no user group is chosen, so asking for the Map
                // Magic settings gives a "Missing Fields" box ending in "User Group".
                Field<TextBox>(lDialog, "tb_UserKey").Text = Field<TextBox>(lDialog, "tb_UserKeyRepeat").Text = "demo-key";
                Field<Button>(lDialog, "btn_MmSettings").PerformClick();
            });
            ArcMapHost.WaitFor("the missing user group", () => ArcMapHost.Messages.Any(aText => aText.StartsWith("Missing Fields: ") && aText.EndsWith("User Group")));

            ArcMapHost.Run(() =>
            {
                Field<TextBox>(lDialog, "tb_BaseUrl").Text = mServer.BaseUrl;
                // Setting Text does not move focus, so Leave never fires; the dialog's Leave
                // handler for the URL is invoked directly so the user groups of the new URL are
                // loaded.
                typeof(SettingsDialog).GetMethod("tb_BaseUrl_Leave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lDialog, new object[] { null, EventArgs.Empty });
            });
            var lGroups = Field<ComboBox>(lDialog, "cmb_UserGroup");
            ArcMapHost.WaitFor("the user groups", () => lGroups.Items.Count > 0);
            // The fixture's user groups, in the order the server lists them.
            Assert.Equal(new[] { "DEMO", "CITY" }, ArcMapHost.Get(() => lGroups.Items.Cast<string>().ToArray()));
            ArcMapHost.Run(() =>
            {
                lGroups.SelectedItem = "DEMO";
                Field<TextBox>(lDialog, "tb_Login").Text = "demo";
                Field<TextBox>(lDialog, "tb_Password").Text = "demo-pass";
                Field<TextBox>(lDialog, "tb_UserKey").Text = Field<TextBox>(lDialog, "tb_UserKeyRepeat").Text = "demo-key";
                Field<CheckBox>(lDialog, "cb_CloseExistingSession").Checked = true;
                Field<CheckBox>(lDialog, "cb_SavePassword").Checked = true;
                // With each field filled, the click fetches the names of the Map Magic settings
                // from the server.
                Field<Button>(lDialog, "btn_MmSettings").PerformClick();
            });
            var lMmSettings = Field<ComboBox>(lDialog, "cmb_MapMagicSettings");
            // Ready once a name is selected and OK is enabled.
            ArcMapHost.WaitFor("the Map Magic settings names", () => lMmSettings.SelectedItem != null && Field<Button>(lDialog, "btn_Ok").Enabled);
            Assert.Contains("Default", ArcMapHost.Get(() => lMmSettings.Items.Cast<string>().ToList()));
            // Whichever name the dialog preselects is the one that must be saved.
            string lChosen = ArcMapHost.Get(() => lMmSettings.SelectedItem.ToString());

            ArcMapHost.Run(() => Field<Button>(lDialog, "btn_Ok").PerformClick());
            ArcMapHost.WaitFor("the dialog to close", () => lDialog.IsDisposed);
            ArcMapHost.Run(() =>
            {
                // Statics are cleared first, so the password and key asserted below can only come
                // from what new Settings() reads back from the registry.
                Settings.Password = Settings.UserEncryptionKey = null;
                var lSaved = new Settings();
                Assert.Equal(new[] { mServer.BaseUrl, "DEMO", "demo", "demo-pass", "demo-key", lChosen },
                    new[] { lSaved.BaseUrl, lSaved.UserGroup, lSaved.Login, Settings.Password, Settings.UserEncryptionKey, lSaved.MapMagicSettingsPsrAttrName });
                Assert.True(lSaved.CloseExisting);
            });
        }

        [Fact]
        public void MapMagicSettingsListTheMapsLayersAndSaveTheChosenOnes()
        {
            SaveSettings();
            ArcMapHost.Press("Map Magic Settings");
            // Ready once OK is enabled and the node study definition list has been filled from the
            // server.
            ArcMapHost.WaitFor("EditMmSettingsDialog", () => Application.OpenForms.OfType<EditMmSettingsDialog>().Any(aForm => aForm.Visible && Field<Button>(aForm, "btn_Ok").Enabled && Field<ComboBox>(aForm, "cmb_NodeStudyDef").Items.Count > 0));
            var lDialog = ArcMapHost.Open<EditMmSettingsDialog>();
            ArcMapHost.Run(() =>
            {
                var lCrashRows = Field<DataGridView>(lDialog, "dgv_CrashLayers").Rows.Cast<DataGridViewRow>().ToList();
                // Column 1 holds the layer names, in the sample map's order.
                Assert.Equal(new[] { "Safety/Crashes", "Safety/Nodes", "Safety/Old crashes", "Streets" }, lCrashRows.Select(aRow => aRow.Cells[1].Value));
                // Column 2 of the first row offers the fields of Safety/Crashes after an empty
                // entry.
                Assert.Equal(new[] { "", "CASE_ID", "CRASH_DATE", "SEVERITY" }, ((DataGridViewComboBoxCell)lCrashRows[0].Cells[2]).Items.Cast<string>());
                lCrashRows[0].Cells[0].Value = true;
                // Row 3 is Streets, as in the crash grid; columns 3 and 4 take the street name and
                // postfix fields, and the prefix is left unset.
                var lStreets = Field<DataGridView>(lDialog, "dgv_CenterLayers").Rows[3];
                lStreets.Cells[0].Value = true;
                lStreets.Cells[3].Value = "NAME";
                lStreets.Cells[4].Value = "POSTFIX";
                // Row 1 is Safety/Nodes.
                Field<DataGridView>(lDialog, "dgv_NodeLayers").Rows[1].Cells[0].Value = true;
                Field<ComboBox>(lDialog, "cmb_XyStudyDef").SelectedItem = "Map rectangle";
                // "Case ids" is expected as the preselected case id study definition.
                Assert.Equal("Case ids", Field<ComboBox>(lDialog, "cmb_CaseIdStudyDef").Text);
                Field<Button>(lDialog, "btn_Ok").PerformClick();
            });
            ArcMapHost.WaitFor("the dialog to close", () => lDialog.IsDisposed);

            var lRest = mServer.DemoClient();
            // Reads back what OK stored on the server.
            var lArcGis = XDocument.Parse(lRest.LoadPsrAttrXml("Default", "mapmagicsettings").mJson["PSRattrXML"].ToString()).Descendants("ArcGIS").Single();
            lRest.Logout();
            // The expected CaseIdField here and NodeIdField below come from the dialog, as the
            // test sets neither cell.
            Assert.Equal("<QueryLayers><Layer><Name>Safety/Crashes</Name><CaseIdField>CASE_ID</CaseIdField></Layer></QueryLayers>", lArcGis.Element("QueryLayers").ToString(SaveOptions.DisableFormatting));
            // The prefix left unset is saved as an empty PrefixNameField element.
            Assert.Equal("<CenterlineLayers><Layer><Name>Streets</Name><StreetNameField>NAME</StreetNameField><PrefixNameField /><PostfixNameField>POSTFIX</PostfixNameField></Layer></CenterlineLayers>", lArcGis.Element("CenterlineLayers").ToString(SaveOptions.DisableFormatting));
            Assert.Equal("<NodeLayers><Layer><Name>Safety/Nodes</Name><NodeIdField>NODE_ID</NodeIdField></Layer></NodeLayers>", lArcGis.Element("NodeLayers").ToString(SaveOptions.DisableFormatting));
            // The elements after the three layer lists hold the study definitions in this order;
            // of these the test chose only "Map rectangle".
            Assert.Equal(new[] { "Case ids", "Map rectangle", "Intersection", "Node" }, lArcGis.Elements().Skip(3).Select(aEl => aEl.Value));
        }

        [Fact]
        public async Task SendSelectionCreatesTheStudyWithTheSelectedCaseIdsThenItsPdfs()
        {
            // Both query layers use CASE_ID as their case id field.
            SaveSettings(Layer("QueryLayers", "Safety/Crashes", "CaseIdField=CASE_ID"), Layer("QueryLayers", "Safety/Old crashes", "CaseIdField=CASE_ID"), new XElement("CaseIdStudyDefinition", "Case ids"));
            // A new study name each run keeps the server's data for it apart from earlier runs.
            string lStudy = "Selection " + Guid.NewGuid().ToString("N");
            var lRest = mServer.DemoClient();
            // User settings for the dialog: the study name, and the reports as "kind:name" entries
            // separated by commas.
            lRest.SetSettingString("MapMagic", "SelectedStudy", lStudy);
            lRest.SetSettingString("MapMagic", "SelectedReports", "chart:Severity,crosstab:Time of day vs Day of week");
            lRest.Logout();

            ArcMapHost.Press("Send Selection");
            var lDialog = ReadySendDialog<SendSelectionDialog>();
            // Case ids of the selected features, one per line with CRLF.
            Assert.Equal("1001\r\n1002\r\n1004", Text(lDialog, "tb_CrashIds"));
            ArcMapHost.Run(() => Field<Button>(lDialog, "btn_CreateReport").PerformClick());
            // Asserted right after the click without waiting, so the success box must have been
            // shown and closed within it.
            Assert.Contains("Success: Created 2 report(s) in Crash Magic.", ArcMapHost.Messages);

            lRest = mServer.DemoClient();
            // A header line followed by one case id per line; the empty pieces between CR and LF
            // are dropped.
            Assert.Equal(new[] { "CaseId", "1001", "1002", "1004" }, lRest.StudyExportData("MagicAuto", lStudy, "CaseId").mJson["QueryOutput"].ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Null((await lRest.ReportPrintPdf("MagicAuto", lStudy, "Severity", "chart", "Default.chart")).mJson["Error"]);
            // A report name the study lacks gives an Error.
            Assert.NotNull((await lRest.ReportPrintPdf("MagicAuto", lStudy, "Other", "chart", "Default.chart")).mJson["Error"]);
            lRest.Logout();

            // The dialog's session was ended above: it logs in again for the PDFs.
            ArcMapHost.Run(() => Field<Button>(lDialog, "btn_CreatePdf").PerformClick());
            ArcMapHost.WaitFor("the PDF links", () => ArcMapHost.Open<DisplayPdfLinksDialog>() != null);
            // Maps "name (kind)" display names to PDF links, in the order of SelectedReports.
            var lLinks = Field<Dictionary<string, string>>(ArcMapHost.Open<DisplayPdfLinksDialog>(), "mReportNameToPdfUrlDictionary");
            Assert.Equal(new[] { "Severity (chart)", "Time of day vs Day of week (crosstab)" }, lLinks.Keys);
            foreach (string lLink in lLinks.Values)
            {
                // Each PDF must name its 3 records (1001, 1002, 1004); PDF syntax escapes
                // parentheses inside a string with a backslash, hence "\(" in the expected text.
                string lPdf = new WebClient().DownloadString(lLink);
                Assert.StartsWith("%PDF", lPdf);
                Assert.Contains("(3 crash record\\(s\\))", lPdf);
            }
            Close(ArcMapHost.Open<DisplayPdfLinksDialog>());
            Close(lDialog);
        }

        [Fact]
        public void SendNodeGivesTheDialogTheSelectedNode()
        {
            SaveSettings(Layer("NodeLayers", "Safety/Nodes", "NodeIdField=NODE_ID"), new XElement("NodeStudyDefinition", "Node"));
            ArcMapHost.Press("Send Node");
            var lDialog = ReadySendDialog<SendNodeDialog>();
            // N101 is the selected node's id; the data name prefixes it with "Node ".
            Assert.Equal(new[] { "N101", "Node N101" }, new[] { Text(lDialog, "tb_NodeId"), Text(lDialog, "tb_DataName") });

            EditFirstDateOutOfRange(lDialog);
            // Text the Advanced editor rejects is not read back when the view is hidden.
            ArcMapHost.Run(() =>
            {
                // A second round in the editor with "{" fails to parse and gives an "Invalid Data"
                // box.
                Field<Button>(lDialog, "btn_EditAdvanced").PerformClick();
                Field<TextBox>(lDialog, "tb_Advanced").Text = "{";
                Field<Button>(lDialog, "btn_EditAdvanced").PerformClick();
                // Unchecking hides the editor; tb_DataName must keep its value rather than take
                // one from the rejected text.
                Field<CheckBox>(lDialog, "cb_Advanced").Checked = false;
            });
            Assert.StartsWith("Invalid Data: ", ArcMapHost.Messages.Last());
            Assert.Equal("Node N101", Text(lDialog, "tb_DataName"));
            Close(lDialog);
        }

        /// <summary>
        /// Calls the protected OnMouseDown or OnMouseUp of the map view by reflection, as a
        /// left-button press or release at client pixel (aX, aY), with no real input.
        /// </summary>
        static void Mouse(string aEvent, int aX, int aY)
        {
            typeof(Control).GetMethod("OnMouse" + aEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ArcMapHost.View, new object[] { new MouseEventArgs(MouseButtons.Left, 1, aX, aY, 0) });
        }

        [Fact]
        public void SendRectangleGivesTheDialogTheDraggedRectangle()
        {
            SaveSettings(new XElement("XyRectStudyDefinition", "Map rectangle"));
            ArcMapHost.Press("Send Rectangle");
            ArcMapHost.Run(() =>
            {
                // The button is released while the tool tracks the rectangle.
                ArcMapHost.View.BeginInvoke((Action)(() => Mouse("Up", 300, 200)));
                // Down runs now, and Up, only queued by BeginInvoke, is handled after it, so the
                // drag goes from (100, 50) to (300, 200).
                Mouse("Down", 100, 50);
            });
            var lDialog = ReadySendDialog<SendRectDialog>();
            var lFrom = ArcMapHost.Get(() => ArcMapHost.View.ToMapPoint(100, 50));
            var lTo = ArcMapHost.Get(() => ArcMapHost.View.ToMapPoint(300, 200));
            // Pixel y grows downward, so the press at y 50 gives the larger map Y: Ymin comes from
            // (300, 200) and Ymax from (100, 50), while X rises left to right. Values are compared
            // as their ToString text.
            Assert.Equal(new[] { lFrom.X, lTo.Y, lTo.X, lFrom.Y }.Select(aValue => aValue.ToString()), new[] { "tb_Xmin", "tb_Ymin", "tb_Xmax", "tb_Ymax" }.Select(aBox => Text(lDialog, aBox)));
            EditFirstDateOutOfRange(lDialog);
            Close(lDialog);
        }

        [Fact]
        public void SendStreetsGivesTheDialogTheStreetsOfTheClickedIntersection()
        {
            SaveSettings(Layer("CenterlineLayers", "Streets", "StreetNameField=NAME", "PrefixNameField=PREFIX", "PostfixNameField=POSTFIX"), new XElement("IntersectionStudyDefinition", "Intersection"));
            ArcMapHost.Press("Send Streets");
            var lSize = ArcMapHost.Get(() => ArcMapHost.View.ClientSize);
            // MAIN ST & 1ST AVE at 3141200, 1696100 on the sample map (extent 3140000 1695000 3147000 1700000).
            ArcMapHost.Run(() => Mouse("Down", lSize.Width * 1200 / 7000, lSize.Height * 3900 / 5000));
            var lDialog = ReadySendDialog<SendStreetsDialog>();
            Assert.Equal(new[] { "MAIN ST", "1ST AVE", "MAIN ST & 1ST AVE" }, new[] { "tb_Street", "tb_Cross", "tb_DataName" }.Select(aBox => Text(lDialog, aBox)));
            EditFirstDateOutOfRange(lDialog);

            // Closing saves the study name with the user's settings on the server.
            Close(lDialog);
            var lRest = mServer.DemoClient();
            // The saved study name is the dialog's data name.
            Assert.Equal("MAIN ST & 1ST AVE", lRest.GetSettingString("MapMagic", "SelectedStudy").mJson["Value"].ToString());
            lRest.Logout();
        }

        [Fact]
        public void CommandsReportWhatTheyCannotFindOnTheMap()
        {
            // CASEID is not among the fields of Safety/Crashes (CASE_ID, CRASH_DATE, SEVERITY), so
            // Send Selection fails with the exception box.
            SaveSettings(Layer("QueryLayers", "Safety/Crashes", "CaseIdField=CASEID"), new XElement("CaseIdStudyDefinition", "Case ids"));
            lock (ArcMapHost.Messages)
            {
                ArcMapHost.Messages.Clear();
            }
            ArcMapHost.Press("Send Selection");
            // The indexes used below hold as long as each command adds one message in turn.
            ArcMapHost.WaitFor("the exception box", () => ArcMapHost.Messages.Count > 0);
            // The exception box's caption comes first and its detail text last.
            Assert.EndsWith("Send selections: Case Id Field not found", ArcMapHost.Messages[0]);
            Assert.StartsWith("Map Magic Exception: Process layer(s) failed", ArcMapHost.Messages[0]);

            // These settings name no node layer.
            ArcMapHost.Press("Send Node");
            ArcMapHost.WaitFor("the node warning", () => ArcMapHost.Messages.Count > 1);
            Assert.StartsWith("Unable to Determine Node: ", ArcMapHost.Messages[1]);

            ArcMapHost.Press("Send Streets");
            // A click at pixel (5, 5), where the test expects no intersection.
            ArcMapHost.Run(() => Mouse("Down", 5, 5));
            ArcMapHost.WaitFor("the intersection warning", () => ArcMapHost.Messages.Count > 2);
            Assert.StartsWith("Unable to Determine Intersection: ", ArcMapHost.Messages[2]);
        }

        [Fact]
        public void StartupObjectKeepsOneHostManagerAndFindsHooksByType()
        {
            var lHost = ArcMapHost.Host;
            // GetHook is private and generic, so it is called through reflection with the hook
            // type as type argument.
            var lGetHook = typeof(AddInStartupObject).GetMethod("GetHook", BindingFlags.Static | BindingFlags.NonPublic);
            var lManager = AddInStartupObject.GetThis();
            var lOther = new AddInStartupObject();
            // A second instance's Load returns false, twice in a row, and GetThis keeps the first
            // manager.
            Assert.False(lOther.Load("second hook"));
            Assert.False(lOther.Load("second hook"));
            Assert.Same(lManager, AddInStartupObject.GetThis());
            // That hook is still kept: GetHook finds the string by its type, and the host as
            // IMxApplication.
            Assert.Equal("second hook", lGetHook.MakeGenericMethod(typeof(string)).Invoke(null, null));
            Assert.Same(lHost, lGetHook.MakeGenericMethod(typeof(IMxApplication)).Invoke(null, null));

            // Unload drops the hooks; loading the host again returns true and the string hook is
            // gone, leaving the manager with only the host for the other tests.
            lManager.Unload();
            Assert.Null(lGetHook.MakeGenericMethod(typeof(IMxApplication)).Invoke(null, null));
            Assert.True(lManager.Load(lHost));
            Assert.Null(lGetHook.MakeGenericMethod(typeof(string)).Invoke(null, null));
        }
    }
}
