using System;
using System.Linq;
using System.IO.Compression;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Timers;
using Newtonsoft.Json;
using VelvoMex.Encryption;
using VelvoMex.Internet;
using System.Security.Cryptography;


namespace VelvoMex.MapMagicCMO
{
    public partial class SendStreetsDialog : SendDialog
    {
        /// <summary>
        /// Shown in lbl_Heading by the constructor; it does not change when the street names are
        /// filled in.
        /// </summary>
        public const string DefaultHeadingText = "Send street intersection to Crash Magic";

        /// <summary>
        /// Constructor for the SendStreetsDialog.
        /// </summary>
        public SendStreetsDialog()
        {
            // InitializeComponent must run first, because the date pickers and text boxes read
            // below are created there.
            InitializeComponent();

            lbl_Heading.Text = DefaultHeadingText;

            // The four property names must match the keys later passed to UpdateProperty and
            // GetPropertyValue. A mismatch means edits never reach the REST parameters.
            mRestParams.Properties.Add(new RestParams.Property() { Name = "FirstDate", Value = dt_FirstDate.Value.ToString("d") });
            mRestParams.Properties.Add(new RestParams.Property() { Name = "LastDate", Value = dt_LastDate.Value.ToString("d") });
            mRestParams.Properties.Add(new RestParams.Property() { Name = "PrimaryStreet", Value = tb_Street.Text });
            mRestParams.Properties.Add(new RestParams.Property() { Name = "CrossStreet", Value = tb_Cross.Text });
            // Rebuilds the parameter XML once all four properties exist. At this point the street
            // values are still the empty designer text.
            mRestParams.SetParameterXml();
        }

        /// <summary>
        /// Routine that sets the StudyDefinition based upon the users selection.
        /// </summary>
        protected override void SetStudyDefinition()
        {
            // Intersection studies always use the intersection definition, whatever other
            // definitions the settings hold.
            mRestParams.StudyDefinition = mSettings.SelectedIntersectionStudyDef;
        }

        /// <summary>
        /// Event handler when user leaves the Street textbox control.
        /// Updates the Rest parameter list and creates a study name based upon a
        /// combination of the intersection street names.
        /// </summary>
        /// <param name="aSender">Sender of the event</param>
        /// <param name="aE">Passed event arguments</param>
        private void tb_Street_Leave(object aSender, EventArgs aE)
        {
            // The property is updated before SetStudyName, which copies mRestParams into the
            // Advanced box and needs the new street value.
            UpdateProperty("PrimaryStreet", tb_Street.Text);
            SetStudyName();
        }

        /// <summary>
        /// Event handler when the user leaves the Cross textbox control.
        /// Updates the Rest parameter list and creates a study name based upon a
        /// combination of the intersection street names.
        /// </summary>
        /// <param name="aSender">Sender of the event</param>
        /// <param name="aE">Passed event arguments</param>
        private void tb_Cross_Leave(object aSender, EventArgs aE)
        {
            UpdateProperty("CrossStreet", tb_Cross.Text);
            SetStudyName();
        }

        /// <summary>
        /// Event handler when the user changes the value of the dt_FirstDate
        /// control. Updates the settings and the Rest parameters.
        /// </summary>
        /// <param name="aSender">Sender of the event</param>
        /// <param name="aE">Passed event arguments</param>
        private void dt_FirstDate_ValueChanged(object aSender, EventArgs aE)
        {
            // Setting StartDate here means the chosen date is kept in the shared settings as well
            // as in the REST parameters.
            mSettings.StartDate = dt_FirstDate.Value;
            // The short date format "d" follows the current culture. UpdateControls parses it back
            // with DateTime.Parse under the same culture.
            UpdateProperty("FirstDate", dt_FirstDate.Value.ToString("d"));
        }

        /// <summary>
        /// Event handler when the user changes the value of the dt_LastDate
        /// control. Updates the settings and the Rest parameters.
        /// </summary>
        /// <param name="aSender">Sender of the event</param>
        /// <param name="aE">Passed event arguments</param>
        private void dt_LastDate_ValueChanged(object aSender, EventArgs aE)
        {
            mSettings.EndDate = dt_LastDate.Value;
            UpdateProperty("LastDate", dt_LastDate.Value.ToString("d"));
        }

        /// <summary>
        /// Virtual routine to perform checks if required parameters have
        /// been set.
        /// </summary>
        /// <returns>True if the required parameters are set or the user chose to continue</returns>
        protected override bool HasRequiredParameters()
        {
            // Base checks come first, so a failing base check never shows the street prompt.
            if (!base.HasRequiredParameters())
            {
                return false;
            }

            // Empty streets do not block sending on their own. The user may answer Yes and send
            // without them.
            if (string.IsNullOrEmpty(tb_Street.Text) || string.IsNullOrEmpty(tb_Cross.Text))
            {
                return MessageBox.Show(Owner, "Missing street data. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            return true;
        }

        /// <summary>
        /// Sets the dt_FirstDate, dt_LastDate controls on the dialog from
        /// the settings and updates the Rest parameters.
        /// </summary>
        protected override void SetDates()
        {
            // Assigning a DateTimePicker value outside its MinDate and MaxDate throws. The empty
            // catch then leaves the remaining dates and properties unchanged.
            try
            {
                // Setting Value also raises ValueChanged, which updates the property as well. The
                // explicit UpdateProperty still applies when the value is unchanged and no event
                // fires.
                dt_FirstDate.Value = mSettings.StartDate;
                UpdateProperty("FirstDate", dt_FirstDate.Value.ToString("d"));
                dt_LastDate.Value = mSettings.EndDate;
                UpdateProperty("LastDate", dt_LastDate.Value.ToString("d"));
            }
            catch
            {}
            // Runs even after a failed date assignment, so the Advanced box always shows the
            // current parameters.
            tb_Advanced.Text = mRestParams.ToDisplayString();
        }

        /// <summary>
        /// Routine that sets the tb_Street, tb_Cross and the Rest parameters.
        /// </summary>
        /// <param name="aStreet">Street to set</param>
        /// <param name="aCross">Cross street to set</param>
        public void SetStreetNames(string aStreet, string aCross)
        {
            tb_Street.Text = aStreet;
            UpdateProperty("PrimaryStreet", tb_Street.Text);
            tb_Cross.Text = aCross;
            UpdateProperty("CrossStreet", tb_Cross.Text);
            SetStudyName();
        }

        /// <summary>
        /// Routine to set the user friendly Study name that appears in the studies list.
        /// </summary>
        protected override void SetStudyName()
        {
            // The name is only built when both streets are present. Otherwise tb_DataName and
            // Study keep their previous values.
            if (tb_Street.Text != "" && tb_Cross.Text != "")
            {
                // Example: "6th St" and "Canyon Bl" give "6th St & Canyon Bl".
                tb_DataName.Text = tb_Street.Text + " & " + tb_Cross.Text;
                mRestParams.Study = tb_DataName.Text;
                tb_Advanced.Text = mRestParams.ToDisplayString();
            }

        }

        /// <summary>
        /// Routine that updates all of the controls on the dialog based upon the
        /// value of the Rest Parameters and the Advanced textbox.
        /// </summary>
        protected override void UpdateControls()
        {
            // The base runs first, presumably to load the Advanced text into the parameters that
            // GetPropertyValue reads.
            base.UpdateControls();
            try
            {
                // Dates typed in the Advanced editor must parse under the current culture and lie
                // in the pickers' range.
                dt_FirstDate.Value = DateTime.Parse(GetPropertyValue("FirstDate"));
                dt_LastDate.Value = DateTime.Parse(GetPropertyValue("LastDate"));
            }
            catch (Exception lException) when (lException is FormatException || lException is ArgumentException)
            {
                MessageBox.Show(Owner, "Date entered in Advanced editor is invalid. Please re-enter dates in the user controls.",
                    "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // On a bad date, both dates reset to today, so the range becomes a single day and
                // the properties and pickers agree.
                var now = DateTime.Now;
                var nowText = now.ToString("d");
                UpdateProperty("FirstDate", nowText);
                UpdateProperty("LastDate", nowText);
                dt_FirstDate.Value = now;
                dt_LastDate.Value = now;
            }

            // Writing these text boxes does not raise Leave, so the study name is not rebuilt
            // here.
            tb_Street.Text = GetPropertyValue("PrimaryStreet");
            tb_Cross.Text = GetPropertyValue("CrossStreet");
            // Regenerates the XML after the Advanced edits have been applied to the controls.
            mRestParams.SetParameterXml();
        }

        /// <summary>
        /// Routine to enable/disable controls on the dialog.
        /// Used typically during actions like creating studies and PDFs.
        /// </summary>
        /// <param name="aEnable">True to enable the controls, false to disable them</param>
        protected override void EnableControls(bool aEnable)
        {
            // The base call handles the shared controls. This override adds only the street and
            // date inputs.
            base.EnableControls(aEnable);	// call the base to enable the controls in the base class
            tb_Street.Enabled = aEnable;
            tb_Cross.Enabled = aEnable;
            dt_FirstDate.Enabled = aEnable;
            dt_LastDate.Enabled = aEnable;
        }

        /// <summary>
        /// Routine that checks to see if the intersection study definition has been set.
        /// </summary>
        /// <param name="aStudyDefType">Not used; the intersection definition is always checked</param>
        /// <returns>True if a Study definition exists</returns>
        protected override bool StudyDefIsSet(String aStudyDefType)
        {
            // The argument is ignored, and the intersection definition type is always checked.
            return base.StudyDefIsSet("Intersection");
        }

        /// <summary>
        /// TEST routine that creates a PDF based upon input from the user
        /// </summary>
        public async void DEBUG_CreatePdf()
        {
            // A login is needed before study creation. A null result or an "Error" entry in the
            // JSON both count as failure.
            var jret = await Login(false, new SettingsDialog(), Owner);
            if ((jret?.mResultStatus != PdResult.Status.Success) || (jret.mJson["Error"] != null))
            {
                MessageBox.Show(Owner, "Login error. Please check Login Settings.");
                return;
            }

            mRestParams.Project = MagicAutoProjectName;
            // SetStreetNames already calls SetStudyName, so the next call repeats it with no
            // change.
            SetStreetNames("6th St", "Canyon Bl");
            SetStudyName();
            // The definition is chosen before SetStudyDefinition, which copies it into
            // mRestParams.
            mSettings.SelectedIntersectionStudyDef = "Intersection";
            SetStudyDefinition();
            mSettings.StartDate = new DateTime(2010, 6, 1);
            mSettings.EndDate = new DateTime(2018, 6, 1);
            // SetDates moves the new settings dates into the pickers and properties.
            SetDates();
            mRestParams.Reports = new List<RestParams.ReportInfo>
            {
	            new RestParams.ReportInfo() { Layout = "Default.diagram", ObjType = "diagram.template", Report = "Four way intersection", Template = "Four way intersection" },
	            new RestParams.ReportInfo() { Layout = "Default.list", ObjType = "list.template", Report = "CaseId", Template = "CaseId" },
	            new RestParams.ReportInfo() { Layout = "Default.list", ObjType = "list.template", Report = "TRANS test", Template = "TRANS test" },
	            new RestParams.ReportInfo() { Layout = "Default.diagram", ObjType = "diagram.template", Report = "Milepost corridor E to W", Template = "Milepost corridor E to W" },
	            new RestParams.ReportInfo() { Layout = "Default.chart", ObjType = "chart.template", Report = "Day of week", Template = "Day of week" },
	            new RestParams.ReportInfo() { Layout = "Default.chart", ObjType = "chart.template", Report = "Severity", Template = "Severity" },
	            new RestParams.ReportInfo() { Layout = "Default.locationlist", ObjType = "locationlist.template", Report = "Intersection location list", Template = "Intersection location list" },
	            new RestParams.ReportInfo() { Layout = "Default.crosstab", ObjType = "crosstab.template", Report = "Time of day vs Day of week", Template = "Time of day vs Day of week" },
	            new RestParams.ReportInfo() { Layout = "Default.crosstab", ObjType = "crosstab.template", Report = "Time of day vs Severity", Template = "Time of day vs Severity" }
            };

            if (!CreateStudyAndReports())
            {
                MessageBox.Show(Owner, "Error creating Study and Reports.");
                Logout(Owner);
                return;
            }

            // Keys take the form "Report (type)", with ".template" removed. Example: "Severity
            // (chart)".
            mPdfReports.Clear();
            foreach (var r in mRestParams.Reports)
            {
	            // Add throws if two reports give the same key.
	            mPdfReports.Add(r.Report + " (" + r.ObjType.Replace(".template", "") + ")", "");
            }
            // All PDFs are requested at once, and the logout waits until every one has completed.
            await Task.WhenAll(
	            from lReport in mRestParams.Reports
	            select CreatePdf(lReport.Report ?? "", lReport.ObjType, lReport.Layout));

            // After a failed login there is no session; a failed study creation logs out above.
            Logout(Owner);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components to it. The null check
            // covers that case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
