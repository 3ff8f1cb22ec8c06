namespace VelvoMex.MapMagicCMO
{
    partial class SendStreetsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbl_Thru;
        private System.Windows.Forms.Label lbl_DateRange;
        private System.Windows.Forms.DateTimePicker dt_LastDate;
        private System.Windows.Forms.DateTimePicker dt_FirstDate;
        private System.Windows.Forms.TextBox tb_Cross;
        private System.Windows.Forms.Label lbl_Cross;
        private System.Windows.Forms.TextBox tb_Street;
        private System.Windows.Forms.Label lbl_Street;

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
            this.tb_Cross = new System.Windows.Forms.TextBox();
            this.lbl_Cross = new System.Windows.Forms.Label();
            this.tb_Street = new System.Windows.Forms.TextBox();
            this.lbl_Street = new System.Windows.Forms.Label();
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
            this.pnl_CrashData.Controls.Add(this.tb_Cross);
            this.pnl_CrashData.Controls.Add(this.lbl_Cross);
            this.pnl_CrashData.Controls.Add(this.tb_Street);
            this.pnl_CrashData.Controls.Add(this.lbl_Street);
            // 
            // lbl_Thru
            // 
            this.lbl_Thru.AutoSize = true;
            this.lbl_Thru.Location = new System.Drawing.Point(17, 156);
            this.lbl_Thru.Name = "lbl_Thru";
            this.lbl_Thru.Size = new System.Drawing.Size(25, 13);
            this.lbl_Thru.TabIndex = 20;
            this.lbl_Thru.Text = "thru";
            // 
            // lbl_DateRange
            // 
            this.lbl_DateRange.AutoSize = true;
            this.lbl_DateRange.Location = new System.Drawing.Point(8, 114);
            this.lbl_DateRange.Name = "lbl_DateRange";
            this.lbl_DateRange.Size = new System.Drawing.Size(68, 13);
            this.lbl_DateRange.TabIndex = 19;
            this.lbl_DateRange.Text = "Date Range:";
            // 
            // dt_LastDate
            // 
            this.dt_LastDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_LastDate.Location = new System.Drawing.Point(11, 173);
            this.dt_LastDate.Name = "dt_LastDate";
            this.dt_LastDate.Size = new System.Drawing.Size(100, 20);
            this.dt_LastDate.TabIndex = 18;
            this.dt_LastDate.ValueChanged += new System.EventHandler(this.dt_LastDate_ValueChanged);
            // 
            // dt_FirstDate
            // 
            this.dt_FirstDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_FirstDate.Location = new System.Drawing.Point(11, 133);
            this.dt_FirstDate.Name = "dt_FirstDate";
            this.dt_FirstDate.Size = new System.Drawing.Size(100, 20);
            this.dt_FirstDate.TabIndex = 17;
            this.dt_FirstDate.ValueChanged += new System.EventHandler(this.dt_FirstDate_ValueChanged);
            // 
            // tb_Cross
            // 
            this.tb_Cross.Location = new System.Drawing.Point(49, 36);
            this.tb_Cross.Name = "tb_Cross";
            this.tb_Cross.Size = new System.Drawing.Size(170, 20);
            this.tb_Cross.TabIndex = 16;
            this.tb_Cross.Leave += new System.EventHandler(this.tb_Cross_Leave);
            // 
            // lbl_Cross
            // 
            this.lbl_Cross.AutoSize = true;
            this.lbl_Cross.Location = new System.Drawing.Point(8, 39);
            this.lbl_Cross.Name = "lbl_Cross";
            this.lbl_Cross.Size = new System.Drawing.Size(33, 13);
            this.lbl_Cross.TabIndex = 15;
            this.lbl_Cross.Text = "Cross";
            // 
            // tb_Street
            // 
            this.tb_Street.Location = new System.Drawing.Point(49, 10);
            this.tb_Street.Name = "tb_Street";
            this.tb_Street.Size = new System.Drawing.Size(170, 20);
            this.tb_Street.TabIndex = 14;
            this.tb_Street.Leave += new System.EventHandler(this.tb_Street_Leave);
            // 
            // lbl_Street
            // 
            this.lbl_Street.AutoSize = true;
            this.lbl_Street.Location = new System.Drawing.Point(8, 13);
            this.lbl_Street.Name = "lbl_Street";
            this.lbl_Street.Size = new System.Drawing.Size(35, 13);
            this.lbl_Street.TabIndex = 13;
            this.lbl_Street.Text = "Street";
            // 
            // SendStreetsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 582);
            this.Name = "SendStreetsDialog";
            this.Text = "Map Magic - Send Streets";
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
    }
}
