namespace VelvoMex.MapMagicCMO
{
    partial class SendRectDialog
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
            this.lbl_Xmin = new System.Windows.Forms.Label();
            this.tb_Xmin = new System.Windows.Forms.TextBox();
            this.tb_Ymin = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_Xmax = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_Ymax = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dt_FirstDate = new System.Windows.Forms.DateTimePicker();
            this.dt_LastDate = new System.Windows.Forms.DateTimePicker();
            this.lbl_DateRange = new System.Windows.Forms.Label();
            this.lbl_Thru = new System.Windows.Forms.Label();
            this.pnl_CrashData.SuspendLayout();
            this.pnl_RestParams.SuspendLayout();
            this.pnl_Advanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_LoggedInAs
            // 
            this.lbl_LoggedInAs.Size = new System.Drawing.Size(73, 13);
            this.lbl_LoggedInAs.Text = "Logged In As:";
            // 
            // pnl_CrashData
            // 
            this.pnl_CrashData.Controls.Add(this.lbl_Thru);
            this.pnl_CrashData.Controls.Add(this.lbl_DateRange);
            this.pnl_CrashData.Controls.Add(this.dt_LastDate);
            this.pnl_CrashData.Controls.Add(this.dt_FirstDate);
            this.pnl_CrashData.Controls.Add(this.tb_Ymax);
            this.pnl_CrashData.Controls.Add(this.label6);
            this.pnl_CrashData.Controls.Add(this.tb_Xmax);
            this.pnl_CrashData.Controls.Add(this.label5);
            this.pnl_CrashData.Controls.Add(this.tb_Ymin);
            this.pnl_CrashData.Controls.Add(this.label4);
            this.pnl_CrashData.Controls.Add(this.tb_Xmin);
            this.pnl_CrashData.Controls.Add(this.lbl_Xmin);
            // 
            // lbl_Xmin
            // 
            this.lbl_Xmin.AutoSize = true;
            this.lbl_Xmin.Location = new System.Drawing.Point(11, 21);
            this.lbl_Xmin.Name = "lbl_Xmin";
            this.lbl_Xmin.Size = new System.Drawing.Size(31, 13);
            this.lbl_Xmin.TabIndex = 0;
            this.lbl_Xmin.Text = "XMin";
            // 
            // tb_Xmin
            // 
            this.tb_Xmin.Location = new System.Drawing.Point(48, 18);
            this.tb_Xmin.Name = "tb_Xmin";
            this.tb_Xmin.Size = new System.Drawing.Size(174, 20);
            this.tb_Xmin.TabIndex = 1;
            this.tb_Xmin.Leave += new System.EventHandler(this.tb_Xmin_Leave);
            // 
            // tb_Ymin
            // 
            this.tb_Ymin.Location = new System.Drawing.Point(48, 44);
            this.tb_Ymin.Name = "tb_Ymin";
            this.tb_Ymin.Size = new System.Drawing.Size(174, 20);
            this.tb_Ymin.TabIndex = 3;
            this.tb_Ymin.Leave += new System.EventHandler(this.tb_Ymin_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "YMin";
            // 
            // tb_Xmax
            // 
            this.tb_Xmax.Location = new System.Drawing.Point(48, 70);
            this.tb_Xmax.Name = "tb_Xmax";
            this.tb_Xmax.Size = new System.Drawing.Size(174, 20);
            this.tb_Xmax.TabIndex = 5;
            this.tb_Xmax.Leave += new System.EventHandler(this.tb_Xmax_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 73);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "XMax";
            // 
            // tb_Ymax
            // 
            this.tb_Ymax.Location = new System.Drawing.Point(48, 96);
            this.tb_Ymax.Name = "tb_Ymax";
            this.tb_Ymax.Size = new System.Drawing.Size(174, 20);
            this.tb_Ymax.TabIndex = 7;
            this.tb_Ymax.Leave += new System.EventHandler(this.tb_Ymax_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "YMax";
            // 
            // dt_FirstDate
            // 
            this.dt_FirstDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_FirstDate.Location = new System.Drawing.Point(14, 141);
            this.dt_FirstDate.Name = "dt_FirstDate";
            this.dt_FirstDate.Size = new System.Drawing.Size(100, 20);
            this.dt_FirstDate.TabIndex = 9;
            this.dt_FirstDate.ValueChanged += new System.EventHandler(this.dt_FirstDate_ValueChanged);
            // 
            // dt_LastDate
            // 
            this.dt_LastDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_LastDate.Location = new System.Drawing.Point(14, 181);
            this.dt_LastDate.Name = "dt_LastDate";
            this.dt_LastDate.Size = new System.Drawing.Size(100, 20);
            this.dt_LastDate.TabIndex = 10;
            this.dt_LastDate.ValueChanged += new System.EventHandler(this.dt_LastDate_ValueChanged);
            // 
            // lbl_DateRange
            // 
            this.lbl_DateRange.AutoSize = true;
            this.lbl_DateRange.Location = new System.Drawing.Point(11, 122);
            this.lbl_DateRange.Name = "lbl_DateRange";
            this.lbl_DateRange.Size = new System.Drawing.Size(68, 13);
            this.lbl_DateRange.TabIndex = 11;
            this.lbl_DateRange.Text = "Date Range:";
            // 
            // lbl_Thru
            // 
            this.lbl_Thru.AutoSize = true;
            this.lbl_Thru.Location = new System.Drawing.Point(20, 164);
            this.lbl_Thru.Name = "lbl_Thru";
            this.lbl_Thru.Size = new System.Drawing.Size(25, 13);
            this.lbl_Thru.TabIndex = 12;
            this.lbl_Thru.Text = "thru";
            // 
            // SendRectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(762, 542);
            this.Name = "SendRectDialog";
            this.Text = "Map Magic - Send Rectangle";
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

        private System.Windows.Forms.TextBox tb_Ymax;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tb_Xmax;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_Ymin;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_Xmin;
        private System.Windows.Forms.Label lbl_Xmin;
        private System.Windows.Forms.Label lbl_Thru;
        private System.Windows.Forms.Label lbl_DateRange;
        private System.Windows.Forms.DateTimePicker dt_LastDate;
        private System.Windows.Forms.DateTimePicker dt_FirstDate;
    }
}
