namespace VelvoMex.MapMagicCMO
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Send Case Id Form.
    /// parameters for Title, the text box (showing selected case ids), and study def (set in base class).
    /// </summary>
    public partial class SendSelectionDialog : SendDialog
    {
        /// <summary>
        /// Default heading text of the form.
        /// </summary>
        public const string DefaultHeadingText = "Send list of case numbers to Crash Magic";

        /// <summary>
        /// Prefix of the study definition label.
        /// </summary>
        public const string DefaultStudyDefText = "Study Definition: ";

        /// <summary>
        /// Initializes a new instance of the SendSelectionDialog class.
        /// </summary>
        public SendSelectionDialog()
        {
            this.InitializeComponent();

            this.lbl_Heading.Text = DefaultHeadingText;

            // Set CID CSV List.
            string[] lines = this.tb_CrashIds.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            this.mRestParams.CidCsvList = string.Join(",", lines);

            // And update the properties textbox to match the user controls.
            this.tb_Advanced.Text = this.mRestParams.ToDisplayString();
            // Case ids travel in CidCsvList, so the property XML holds only an empty Study
            // element.
            this.mRestParams.PropertiesXml = "<pdroot><Study/></pdroot>";

            this.lbl_StudyDef.Text = DefaultStudyDefText;
        }


        /// <summary>
        /// Set the mRestParam.StudyDefinition string with the string grouped with the "Send" title.
        /// Sets the text box of read only string to the current Case Id definition.
        /// </summary>
        protected override void SetStudyDefinition()
        {
            this.mRestParams.StudyDefinition = this.mSettings.SelectedCaseIdStudyDef;
            // The label repeats the definition that will be sent so the user can see it; it cannot
            // be edited here.
            this.lbl_StudyDef.Text = DefaultStudyDefText + this.mSettings.SelectedCaseIdStudyDef;
        }

        /// <summary>
        /// The id list is rebuilt only when focus leaves the box, so typing alone does not update
        /// the Advanced view.
        /// </summary>
        private void tb_CrashIds_Leave(object aSender, EventArgs aE)
        {
            string[] lines = this.tb_CrashIds.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            this.mRestParams.CidCsvList = string.Join(",", lines);
            this.tb_Advanced.Text = this.mRestParams.ToDisplayString();
        }

        /// <summary>
        /// Set the Case Ids of the selected cases.
        /// </summary>
        /// <param name="aCaseIds">The string list of case ids to include in the selection parameter.</param>
        public void SetCaseIds(List<string> aCaseIds)
        {
            // The box uses CRLF breaks so the Leave handler, which splits on Environment.NewLine,
            // gives back the same list on Windows.
            this.tb_CrashIds.Text = string.Join("\r\n", aCaseIds);
            this.mRestParams.CidCsvList = string.Join(",", aCaseIds);
        }

        /// <summary>
        /// Check for required parameters of Title, Case Ids.
        /// </summary>
        /// <returns>Return false is missing required values.</returns>
        protected override bool HasRequiredParameters()
        {
            if (!base.HasRequiredParameters())
            {
                return false;
            }

            // A missing list only warns; answering Yes sends the request with no case ids.
            if (string.IsNullOrEmpty(this.tb_CrashIds.Text))
            {
                if (MessageBox.Show(this.Owner, "Missing Case Id data. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set the mRestParam parameters and update user controls. Show the case ids.
        /// </summary>
        protected override void UpdateControls()
        {
            base.UpdateControls();

            // Show the case ids.
            this.tb_CrashIds.Text = string.Join(Environment.NewLine, this.mRestParams.CidCsvList.Split(','));

            // Study def read only display.
            this.lbl_StudyDef.Text = DefaultStudyDefText + this.mRestParams.StudyDefinition;
        }

        /// <summary>
        /// Enable or disable the user controls on the form.
        /// </summary>
        /// <param name="aEnable">Enable controls if true, disable if false.</param>
        protected override void EnableControls(bool aEnable)
        {
            base.EnableControls(aEnable);

            // Individual controls
            this.tb_CrashIds.Enabled = aEnable;
        }

        /// <summary>
        /// Helper to check whether the study definition is set to the correct type.
        /// </summary>
        /// <param name="aStudyDefType">The study definition string to check.</param>
        /// <returns>Returns true if the study definition is set, otherwise false.</returns>
        protected override bool StudyDefIsSet(string aStudyDefType)
        {
            return base.StudyDefIsSet("Case Id");
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
