namespace VelvoMex.MapMagicCMO
{
    partial class SendSelectionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendSelectionDialog));
            this.tb_CrashIds = new System.Windows.Forms.TextBox();
            this.lbl_StudyDef = new System.Windows.Forms.Label();
            this.pnl_CrashData.SuspendLayout();
            this.pnl_RestParams.SuspendLayout();
            this.pnl_Advanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_LoggedInAs
            // 
            this.lbl_LoggedInAs.Size = new System.Drawing.Size(151, 13);
            this.lbl_LoggedInAs.Text = "Logged In As: XY@AGENCY/demo";
            // 
            // pnl_CrashData
            // 
            this.pnl_CrashData.Controls.Add(this.lbl_StudyDef);
            this.pnl_CrashData.Controls.Add(this.tb_CrashIds);
            // 
            // tb_Reports
            // 
            this.tb_Reports.Text = "chart:Severity,list:CaseId,pinmap:Pin Map,crosstab:Time of day vs Day of week";
            // 
            // tb_DataName
            // 
            this.tb_DataName.Text = "Test 3";
            // 
            // tb_Advanced
            // 
            this.tb_Advanced.Text = resources.GetString("tb_Advanced.Text");
            // 
            // cmb_Project
            // 
            this.cmb_Project.Items.AddRange(new object[] {
            MagicAutoProjectName,
            "Main",
            "My New Project"});
            // 
            // tb_CrashIds
            // 
            this.tb_CrashIds.AcceptsReturn = true;
            this.tb_CrashIds.Location = new System.Drawing.Point(0, 0);
            this.tb_CrashIds.Multiline = true;
            this.tb_CrashIds.Name = "tb_CrashIds";
            this.tb_CrashIds.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_CrashIds.Size = new System.Drawing.Size(236, 358);
            this.tb_CrashIds.TabIndex = 0;
            this.tb_CrashIds.Leave += new System.EventHandler(this.tb_CrashIds_Leave);
            // 
            // lbl_StudyDef
            // 
            this.lbl_StudyDef.AutoSize = true;
            this.lbl_StudyDef.Location = new System.Drawing.Point(3, 365);
            this.lbl_StudyDef.Name = "lbl_StudyDef";
            this.lbl_StudyDef.Size = new System.Drawing.Size(81, 13);
            this.lbl_StudyDef.TabIndex = 3;
            this.lbl_StudyDef.Text = "Study Definition";
            // 
            // SendSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 518);
            this.Name = "SendSelectionDialog";
            this.Text = "Map Magic - Send Selection";
            this.pnl_CrashData.ResumeLayout(false);
            this.pnl_CrashData.PerformLayout();
            this.pnl_RestParams.ResumeLayout(false);
            this.pnl_RestParams.PerformLayout();
            this.pnl_Advanced.ResumeLayout(false);
            this.pnl_Advanced.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tb_CrashIds;
        private System.Windows.Forms.Label lbl_StudyDef;
    }
}
