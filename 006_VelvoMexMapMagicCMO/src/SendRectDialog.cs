namespace VelvoMex.MapMagicCMO
{
    using System;
    using System.Windows.Forms;
    using System.Globalization;

    /// <summary>
    /// Send Map Rectangle Form.
    /// </summary>
    public partial class SendRectDialog : SendDialog
    {
        /// <summary>
        /// Default heading text of the form.
        /// </summary>
        public const string DefaultHeadingText = "Send rectangle coordinates to Crash Magic";

        /// <summary>
        /// Initializes a new instance of the SendRectDialog class.
        /// </summary>
        public SendRectDialog()
        {
            this.InitializeComponent();

            // Replaces the heading text that the base form sets, so it must run after
            // InitializeComponent.
            this.lbl_Heading.Text = DefaultHeadingText;

            // Set Parameters.
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "FirstDate", Value = this.dt_FirstDate.Value.ToString("d") });
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "LastDate", Value = this.dt_LastDate.Value.ToString("d") });
            // The four coordinate boxes are empty at this point, so the XY properties start as
            // empty strings until SetXyValues or an edit fills them.
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "XMin", Value = this.tb_Xmin.Text });
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "YMin", Value = this.tb_Ymin.Text });
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "XMax", Value = this.tb_Xmax.Text });
            this.mRestParams.Properties.Add(new RestParams.Property { Name = "YMax", Value = this.tb_Ymax.Text });

            // Builds the parameter XML from the six properties just added; later edits reach it
            // only through UpdateProperty.
            this.mRestParams.SetParameterXml();
        }


        /// <summary>
        /// Set the bounding box coordinates.
        /// </summary>
        /// <param name="aYmin">Bounding box minimum Y coordinate.</param>
        /// <param name="aXmin">Bounding box minimum X coordinate.</param>
        /// <param name="aYmax">Bounding box maximum Y coordinate.</param>
        /// <param name="aXmax">Bounding box maximum X coordinate.</param>
        public void SetXyValues(double aYmin, double aXmin, double aYmax, double aXmax)
        {
            // The parameters come in Y-before-X order but are written to the matching X and Y
            // boxes; callers must pass them as Ymin, Xmin, Ymax, Xmax.
            this.tb_Xmin.Text = aXmin.ToString(CultureInfo.CurrentCulture);
            this.tb_Ymin.Text = aYmin.ToString(CultureInfo.CurrentCulture);
            this.tb_Xmax.Text = aXmax.ToString(CultureInfo.CurrentCulture);
            this.tb_Ymax.Text = aYmax.ToString(CultureInfo.CurrentCulture);

            // update properties.
            this.UpdateProperty("XMin", this.tb_Xmin.Text);
            this.UpdateProperty("YMin", this.tb_Ymin.Text);
            this.UpdateProperty("XMax", this.tb_Xmax.Text);
            this.UpdateProperty("YMax", this.tb_Ymax.Text);
        }

        /// <summary>
        /// Set the mRestParam.StudyDefinition string with the string grouped with the "Send" title.
        /// </summary>
        protected override void SetStudyDefinition()
        {
            this.mRestParams.StudyDefinition = this.mSettings.SelectedXyStudyDef;
        }

        private void dt_FirstDate_ValueChanged(object aSender, EventArgs aE)
        {
            // update settings and property.
            this.mSettings.StartDate = this.dt_FirstDate.Value;
            this.UpdateProperty("FirstDate", this.dt_FirstDate.Value.ToString("d"));
        }

        private void dt_LastDate_ValueChanged(object aSender, EventArgs aE)
        {
            // update settings and property.
            this.mSettings.EndDate = this.dt_LastDate.Value;
            this.UpdateProperty("LastDate", this.dt_LastDate.Value.ToString("d"));
        }

        /// <summary>
        /// Coordinates are stored as the raw text on leaving the box; they are only checked as
        /// numbers when they are read back in UpdateControls.
        /// </summary>
        private void tb_Xmin_Leave(object aSender, EventArgs aE)
        {
            this.UpdateProperty("XMin", this.tb_Xmin.Text);
        }

        private void tb_Ymin_Leave(object aSender, EventArgs aE)
        {
            this.UpdateProperty("YMin", this.tb_Ymin.Text);
        }

        private void tb_Xmax_Leave(object aSender, EventArgs aE)
        {
            this.UpdateProperty("XMax", this.tb_Xmax.Text);
        }

        private void tb_Ymax_Leave(object aSender, EventArgs aE)
        {
            this.UpdateProperty("YMax", this.tb_Ymax.Text);
        }

        /// <summary>
        /// Set the user controls to the Settings defaults.
        /// </summary>
        protected override void SetDates()
        {
            // Crash Date controls on first use.
            try
            {
                // A settings date outside the picker's range throws here, and the catch keeps
                // whatever the pickers already held.
                this.dt_FirstDate.Value = this.mSettings.StartDate;
                this.UpdateProperty("FirstDate", this.dt_FirstDate.Value.ToString("d"));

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
        /// Check for required parameters of Title, XY boundaries, Dates.
        /// </summary>
        /// <returns>Return false is missing required values.</returns>
        protected override bool HasRequiredParameters()
        {
            if (!base.HasRequiredParameters())
            {
                return false;
            }

            // Check the map clip region four text boxes.
            if (string.IsNullOrEmpty(this.tb_Xmin.Text) || string.IsNullOrEmpty(this.tb_Ymin.Text) || string.IsNullOrEmpty(this.tb_Xmax.Text) || string.IsNullOrEmpty(this.tb_Ymax.Text))
            {
                if (MessageBox.Show(this.Owner, "Missing XY data. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;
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

            try
            {
                // Parsing and formatting both use the current culture, so a decimal comma in one
                // culture reads back correctly only under that same culture.
                double xMin = double.Parse(this.GetPropertyValue("XMin"));
                this.tb_Xmin.Text = xMin.ToString(CultureInfo.CurrentCulture);

                double xMax = double.Parse(this.GetPropertyValue("XMax"));
                this.tb_Xmax.Text = xMax.ToString(CultureInfo.CurrentCulture);

                double yMin = double.Parse(this.GetPropertyValue("YMin"));
                this.tb_Ymin.Text = yMin.ToString(CultureInfo.CurrentCulture);

                double yMax = double.Parse(this.GetPropertyValue("YMax"));
                this.tb_Ymax.Text = yMax.ToString(CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                // Did not parse correctly so we have invalid attributes.
                MessageBox.Show(this.Owner, "X or Y Coordinates entered in Advanced editor are invalid. Please re-enter coordinates in user controls.", "Invalid Coordininates", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Use the defaults.
                string zeroText = 0.0.ToString(CultureInfo.CurrentCulture);
                this.UpdateProperty("XMin", zeroText);
                this.UpdateProperty("XMax", zeroText);
                this.UpdateProperty("YMin", zeroText);
                this.UpdateProperty("YMax", zeroText);
                this.tb_Xmin.Text = this.tb_Xmax.Text = this.tb_Ymin.Text = this.tb_Ymax.Text = zeroText;
            }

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
            this.tb_Xmin.Enabled = aEnable;
            this.tb_Xmax.Enabled = aEnable;
            this.tb_Ymin.Enabled = aEnable;
            this.tb_Ymax.Enabled = aEnable;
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
            // The argument is ignored; this dialog only checks for the "XY Rectangle" study type.
            return base.StudyDefIsSet("XY Rectangle");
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
