/*
 * Lists report names that map to PDF links and opens the links the user picks. SetPdfReportNames
 * fills the list view and keeps the name-to-link dictionary, and every event handler later looks
 * links up in it by item text. When the dialog is shown, the first item is selected. Picking an
 * item whose link contains "ERROR" shows a warning, and the Display button opens only the selected
 * links without "ERROR". Entries marked "ERROR" are drawn in red and are never opened.
 */
using System.Windows.Forms;
using System.Windows;
using System.Diagnostics;
using System.Collections.Generic;



namespace VelvoMex.MapMagicCMO
{
    public class DisplayPdfLinksDialog : Form
    {
        public DisplayPdfLinksDialog()
        {
            InitializeComponent();
            // Starting with an empty dictionary means lookups in the handlers find nothing, rather
            // than fail on null, if no names have been set yet.
            mReportNameToPdfUrlDictionary = new Dictionary<string, string>();
        }
        #region Private members.
        private System.ComponentModel.IContainer components;
        Dictionary<string, string> mReportNameToPdfUrlDictionary = null;

        public const string DefaultTitle = "Map Magic - PDF Reports: ";

        /// <summary>
        ///     Selects the first report once the dialog is shown.
        /// </summary>
        /// <param name="aSender"></param>
        /// <param name="aE"></param>
        protected async void DisplayPdfLinksDialog_Shown(object aSender, System.EventArgs aE)
        {
            this.lv_Reports.HideSelection = false;

            if (this.lv_Reports.Items.Count > 0)
            {
                // This selection raises ItemSelectionChanged, so if the first report's link
                // contains "ERROR", the warning appears as soon as the dialog opens.
                this.lv_Reports.Items[0].Selected = true;
                this.lv_Reports.Select();
            }
        }

        #endregion
        #region Public methods.
        /// <summary>
        ///     Sets the default PDF list.
        /// </summary>
        /// <param name="aReports"></param>
        public void SetPdfReportNames(Dictionary<string, string> aReports)
        {
            // The caller's dictionary reference is kept as is. Items are appended, so a second
            // call adds the names to the list view again.
            mReportNameToPdfUrlDictionary = aReports;

            foreach (KeyValuePair<string, string> kvp in aReports)
            {
                string displayMapMagicReportName = kvp.Key;

                ListViewItem newListViewItem = lv_Reports.Items.Add(displayMapMagicReportName);

                // The match is a case-sensitive substring test, so any link text containing
                // "ERROR" anywhere counts as a failed report.
                if (kvp.Value.Contains("ERROR"))
                    newListViewItem.ForeColor = System.Drawing.Color.Red;


            }

        }

        #endregion

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DisplayPdfLinksDialog));
            this.btn_Display = new System.Windows.Forms.Button();
            this.lv_Reports = new System.Windows.Forms.ListView();
            this.lbl_SelectReports = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_Display
            // 
            this.btn_Display.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Display.Location = new System.Drawing.Point(338, 319);
            this.btn_Display.Name = "btn_Display";
            this.btn_Display.Size = new System.Drawing.Size(172, 33);
            this.btn_Display.TabIndex = 1;
            this.btn_Display.Text = "Display Selected PDF(s)";
            this.btn_Display.UseVisualStyleBackColor = true;
            this.btn_Display.Click += new System.EventHandler(this.btn_Display_Click);
            // 
            // lv_Reports
            // 
            this.lv_Reports.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_Reports.Location = new System.Drawing.Point(12, 29);
            this.lv_Reports.Name = "lv_Reports";
            this.lv_Reports.Size = new System.Drawing.Size(498, 284);
            this.lv_Reports.TabIndex = 2;
            this.lv_Reports.UseCompatibleStateImageBehavior = false;
            this.lv_Reports.View = System.Windows.Forms.View.List;
            this.lv_Reports.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.LvReports_ItemSelectionChanged);
            // 
            // lbl_SelectReports
            // 
            this.lbl_SelectReports.AutoSize = true;
            this.lbl_SelectReports.Location = new System.Drawing.Point(9, 9);
            this.lbl_SelectReports.Name = "lbl_SelectReports";
            this.lbl_SelectReports.Size = new System.Drawing.Size(131, 13);
            this.lbl_SelectReports.TabIndex = 3;
            this.lbl_SelectReports.Text = "Select one or more reports";
            // 
            // DisplayPdfLinksDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 358);
            this.Controls.Add(this.lbl_SelectReports);
            this.Controls.Add(this.lv_Reports);
            this.Controls.Add(this.btn_Display);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DisplayPdfLinksDialog";
            this.Text = DefaultTitle;
            this.Shown += new System.EventHandler(this.DisplayPdfLinksDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private void btn_Display_Click(object aSender, System.EventArgs aE)
        {

            foreach (int idx in lv_Reports.SelectedIndices)
            {
                // The item text is the dictionary key, because SetPdfReportNames added each key as
                // the item text.
                string reportName = lv_Reports.Items[idx].Text;

                if (mReportNameToPdfUrlDictionary.ContainsKey(reportName))
                {
                    string pdfLink = mReportNameToPdfUrlDictionary[reportName];

                    // Links marked "ERROR" are skipped without a message here, because the warning
                    // was already given when the item was selected.
                    if (!pdfLink.Contains("ERROR"))
                        System.Diagnostics.Process.Start(pdfLink);
                }
            }
        }


        private void LvReports_ItemSelectionChanged(object aSender, ListViewItemSelectionChangedEventArgs aE)
        {
            if (!aE.IsSelected)
                return;

            // We're only interested in the selected changed events.
            if (!mReportNameToPdfUrlDictionary.ContainsKey(aE.Item.Text))
                return;

            string pdfName = aE.Item.Text;
            string pdfUrl = mReportNameToPdfUrlDictionary[aE.Item.Text];

            // The warning is raised again every time such an item becomes selected, including
            // through multi-selection.
            if (pdfUrl.Contains("ERROR"))
            {
                MessageBox.Show(Owner, "Unable to display PDF " + pdfName + ".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        private Button btn_Display;
        private ListView lv_Reports;
        private Label lbl_SelectReports;
    }
}
