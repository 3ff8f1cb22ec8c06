namespace VelvoMex.MapMagicCMO
{
    partial class SendNodeDialog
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
            this.lbl_Thru = new System.Windows.Forms.Label();
            this.lbl_DateRange = new System.Windows.Forms.Label();
            this.dt_LastDate = new System.Windows.Forms.DateTimePicker();
            this.dt_FirstDate = new System.Windows.Forms.DateTimePicker();
            this.tb_NodeId = new System.Windows.Forms.TextBox();
            this.lbl_NodeId = new System.Windows.Forms.Label();
            this.pnl_CrashData.SuspendLayout();
            this.pnl_RestParams.SuspendLayout();
            this.pnl_Advanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_CrashData
            // 
            this.pnl_CrashData.Controls.Add(this.lbl_Thru);
            this.pnl_CrashData.Controls.Add(this.lbl_DateRange);
            this.pnl_CrashData.Controls.Add(this.dt_LastDate);
            this.pnl_CrashData.Controls.Add(this.dt_FirstDate);
            this.pnl_CrashData.Controls.Add(this.tb_NodeId);
            this.pnl_CrashData.Controls.Add(this.lbl_NodeId);
            // 
            // lbl_Thru
            // 
            this.lbl_Thru.AutoSize = true;
            this.lbl_Thru.Location = new System.Drawing.Point(17, 156);
            this.lbl_Thru.Name = "lbl_Thru";
            this.lbl_Thru.Size = new System.Drawing.Size(25, 13);
            this.lbl_Thru.TabIndex = 26;
            this.lbl_Thru.Text = "thru";
            // 
            // lbl_DateRange
            // 
            this.lbl_DateRange.AutoSize = true;
            this.lbl_DateRange.Location = new System.Drawing.Point(8, 114);
            this.lbl_DateRange.Name = "lbl_DateRange";
            this.lbl_DateRange.Size = new System.Drawing.Size(68, 13);
            this.lbl_DateRange.TabIndex = 25;
            this.lbl_DateRange.Text = "Date Range:";
            // 
            // dt_LastDate
            // 
            this.dt_LastDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_LastDate.Location = new System.Drawing.Point(11, 173);
            this.dt_LastDate.Name = "dt_LastDate";
            this.dt_LastDate.Size = new System.Drawing.Size(100, 20);
            this.dt_LastDate.TabIndex = 24;
            this.dt_LastDate.ValueChanged += new System.EventHandler(this.dt_LastDate_ValueChanged);
            // 
            // dt_FirstDate
            // 
            this.dt_FirstDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_FirstDate.Location = new System.Drawing.Point(11, 133);
            this.dt_FirstDate.Name = "dt_FirstDate";
            this.dt_FirstDate.Size = new System.Drawing.Size(100, 20);
            this.dt_FirstDate.TabIndex = 23;
            this.dt_FirstDate.ValueChanged += new System.EventHandler(this.dt_FirstDate_ValueChanged);
            // 
            // tb_NodeId
            // 
            this.tb_NodeId.Location = new System.Drawing.Point(59, 10);
            this.tb_NodeId.Name = "tb_NodeId";
            this.tb_NodeId.Size = new System.Drawing.Size(160, 20);
            this.tb_NodeId.TabIndex = 22;
            this.tb_NodeId.Leave += new System.EventHandler(this.tb_NodeId_Leave);
            this.tb_NodeId.TextChanged += new System.EventHandler(this.tb_NodeId_Leave);
            // 
            // lbl_NodeId
            // 
            this.lbl_NodeId.AutoSize = true;
            this.lbl_NodeId.Location = new System.Drawing.Point(8, 13);
            this.lbl_NodeId.Name = "lbl_NodeId";
            this.lbl_NodeId.Size = new System.Drawing.Size(45, 13);
            this.lbl_NodeId.TabIndex = 21;
            this.lbl_NodeId.Text = "Node Id";
            // 
            // SendNodeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 582);
            this.Name = "SendNodeDialog";
            this.Text = "Map Magic - Send Node";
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

        private System.Windows.Forms.Label lbl_Thru;
        private System.Windows.Forms.Label lbl_DateRange;
        private System.Windows.Forms.DateTimePicker dt_LastDate;
        private System.Windows.Forms.DateTimePicker dt_FirstDate;
        private System.Windows.Forms.TextBox tb_NodeId;
        private System.Windows.Forms.Label lbl_NodeId;
    }
}
