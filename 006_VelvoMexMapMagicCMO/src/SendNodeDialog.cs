namespace VelvoMex.MapMagicCMO
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Send Node Id Form.
    /// </summary>
    public partial class SendNodeDialog : SendDialog
    {
        /// <summary>
        /// Default heading text of the form.
        /// </summary>
        public const string DefaultHeadingText = "Send node id to Crash Magic";

        /// <summary>
        /// Initializes a new instance of the SendNodeDialog class.
        /// </summary>
        public SendNodeDialog()
        {
            this.InitializeComponent();

            // Replaces the heading text that the base form sets, so it must run after
            // InitializeComponent.
            this.lbl_Heading.Text = DefaultHeadingText;

            // Set Parameters.
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "FirstDate", Value = this.dt_FirstDate.Value.ToString("d") });
            // Dates use the short date pattern of the current culture, and UpdateControls parses
            // them back with DateTime.Parse under that same culture.
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "LastDate", Value = this.dt_LastDate.Value.ToString("d") });
            // The node box is still empty here, so Node starts as an empty string until SetNodeId
            // or an edit fills it.
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "Node", Value = this.tb_NodeId.Text });

            // Builds the parameter XML from the three properties just added; any later property
            // change must go through UpdateProperty to be sent.
            this.mRestParams.SetParameterXml();
        }

        /// <summary>
        /// Set the mRestParam.StudyDefinition string with the string grouped with the "Send" title.
        /// </summary>
        protected override void SetStudyDefinition()
        {
            // Each dialog reads its own study definition from the settings, so Node, XY and Case
            // Id studies stay separate.
            this.mRestParams.StudyDefinition = this.mSettings.SelectedNodeStudyDef;
        }

        /// <summary>
        /// Wired to both Leave and TextChanged, so every keystroke in the box also rewrites the
        /// Node property and the study title.
        /// </summary>
        private void tb_NodeId_Leave(object aSender, EventArgs aE)
        {
            this.UpdateProperty("Node", this.tb_NodeId.Text);
            this.SetStudyName();
        }

        private void dt_FirstDate_ValueChanged(object aSender, EventArgs aE)
        {
            // update property.
            this.mSettings.StartDate = this.dt_FirstDate.Value;
            // The picker value is stored in two places: the shared settings for the next dialog,
            // and the property sent with the request.
            this.UpdateProperty("FirstDate", this.dt_FirstDate.Value.ToString("d"));
        }

        private void dt_LastDate_ValueChanged(object aSender, EventArgs aE)
        {
            // update property.
            this.mSettings.EndDate = this.dt_LastDate.Value;
            this.UpdateProperty("LastDate", this.dt_LastDate.Value.ToString("d"));
        }


        /// <summary>
        /// Check for required parameters of Title, Node, Dates.
        /// </summary>
        /// <returns>Return false is missing required values.</returns>
        protected override bool HasRequiredParameters()
        {
            if (!base.HasRequiredParameters())
            {
                return false;
            }

            // A missing node only warns; answering Yes sends the request with an empty Node.
            if (string.IsNullOrEmpty(this.tb_NodeId.Text))
            {
                if (MessageBox.Show(this.Owner, "Missing Node Id. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set the user controls to the settings defaults.
        /// </summary>
        protected override void SetDates()
        {
            // Crash Date controls on first use.
            try
            {
                // Setting Value raises ValueChanged, which also writes the property and the
                // settings; the explicit UpdateProperty covers the case where the value did not
                // change.
                this.dt_FirstDate.Value = this.mSettings.StartDate;
                this.UpdateProperty("FirstDate", this.dt_FirstDate.Value.ToString("d"));

                // A settings date outside the picker's range throws before LastDate is set, so the
                // catch leaves LastDate at its previous value.
                this.dt_LastDate.Value = this.mSettings.EndDate;
                this.UpdateProperty("LastDate", this.dt_LastDate.Value.ToString("d"));
            }
            catch
            {
                // ignore improper date format.
            }

            // And update the properties textbox to match the user controls.
            this.tb_Advanced.Text = this.mRestParams.ToDisplayString();
        }


        /// <summary>
        /// Set the Node Id, properties, and study name.
        /// </summary>
        /// <param name="aNodeId">The node id to send.</param>
        public void SetNodeId(string aNodeId)
        {
            this.tb_NodeId.Text = aNodeId;
            this.UpdateProperty("Node", this.tb_NodeId.Text);
            this.SetStudyName();
        }


        /// <summary>
        /// Set the Title and study name.
        /// </summary>
        protected override void SetStudyName()
        {
            // The title follows the node id, for example node 1234 gives "Node 1234"; any title
            // the user typed is overwritten.
            this.tb_DataName.Text = "Node " + this.tb_NodeId.Text;
            this.mRestParams.Study = this.tb_DataName.Text;
            this.tb_Advanced.Text = this.mRestParams.ToDisplayString();
        }

        /// <summary>
        /// Set the mRestParam parameters and update user controls.
        /// </summary>
        protected override void UpdateControls()
        {
            base.UpdateControls();

            // Try populating the user controls with the properties in the selection dialog.
            try
            {
                // Dates come back from the Advanced text as strings; a value that cannot be parsed,
                // or lies outside the pickers' range, falls back to today for both dates.
                this.dt_FirstDate.Value = DateTime.Parse(this.GetPropertyValue("FirstDate"));
                this.dt_LastDate.Value = DateTime.Parse(this.GetPropertyValue("LastDate"));
            }
            catch (Exception lException) when (lException is FormatException || lException is ArgumentException)
            {
                // Did not parse correctly so we have invalid attributes.
                MessageBox.Show(this.Owner, "Date entered in Advanced editor is invalid. Please re-enter dates in the user controls.", "Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Use the defaults.
                DateTime defaultDate = DateTime.Now;
                // The short date string keeps the fallback property in the same format that the
                // pickers write.
                string defaultDateText = defaultDate.ToString("d");
                this.UpdateProperty("FirstDate", defaultDateText);
                this.UpdateProperty("LastDate", defaultDateText);
                this.dt_FirstDate.Value = defaultDate;
                this.dt_LastDate.Value = defaultDate;
            }

            // Assigning the text raises TextChanged, which also rewrites the Node property and the
            // study title.
            this.tb_NodeId.Text = this.GetPropertyValue("Node");

            this.mRestParams.SetParameterXml();
        }

        /// <summary>
        /// Enable or disable the user controls on the form.
        /// </summary>
        /// <param name="aEnable">Enable controls if true, disable if false.</param>
        protected override void EnableControls(bool aEnable)
        {
            base.EnableControls(aEnable);

            // Individual controls.
            this.tb_NodeId.Enabled = aEnable;
            this.dt_FirstDate.Enabled = aEnable;
            this.dt_LastDate.Enabled = aEnable;
        }

        /// <summary>
        /// Helper to check whether the study definition is set to the correct type.
        /// </summary>
        /// <param name="aStudyDefType">The study definition string to check.</param>
        /// <returns>Returns true if the study definition is set, otherwise false.</returns>
        protected override bool StudyDefIsSet(string aStudyDefType)
        {
            // The argument is ignored; this dialog only checks for the "Node" study type.
            return base.StudyDefIsSet("Node");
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
