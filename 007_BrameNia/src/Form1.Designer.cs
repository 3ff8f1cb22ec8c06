namespace BrameNia
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.uxXMLSourceFile = new System.Windows.Forms.ComboBox();
            this.uxSelectXML = new System.Windows.Forms.Button();
            this.uxXMLSourceFilePrompt = new System.Windows.Forms.Label();
            this.uxValidateXML = new System.Windows.Forms.Button();
            this.uxXSDSourceFilePrompt = new System.Windows.Forms.Label();
            this.uxXSDSourceFile = new System.Windows.Forms.ComboBox();
            this.uxSelectXSD = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.OpenXMLSourceFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.OpenXSDSourceFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.uxValidationLog = new System.Windows.Forms.RichTextBox();
            this.uxSaveLog = new System.Windows.Forms.Button();
            this.uxVelvoMexURL = new System.Windows.Forms.Label();
            this.uxSelectIgnoreErrors = new System.Windows.Forms.Button();
            this.uxIgnoreErrorsFile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.OpenIgnoreErrorsFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.uxSkipDuplicateErrors = new System.Windows.Forms.CheckBox();
            this.uxIgnoreErrorsActive = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // uxXMLSourceFile
            // 
            this.uxXMLSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxXMLSourceFile.FormattingEnabled = true;
            this.uxXMLSourceFile.Location = new System.Drawing.Point(12, 25);
            this.uxXMLSourceFile.Name = "uxXMLSourceFile";
            this.uxXMLSourceFile.Size = new System.Drawing.Size(684, 21);
            this.uxXMLSourceFile.TabIndex = 0;
            this.uxXMLSourceFile.Leave += new System.EventHandler(this.uxXMLSourceFile_Leave);
            // 
            // uxSelectXML
            // 
            this.uxSelectXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSelectXML.Location = new System.Drawing.Point(702, 23);
            this.uxSelectXML.Name = "uxSelectXML";
            this.uxSelectXML.Size = new System.Drawing.Size(46, 23);
            this.uxSelectXML.TabIndex = 1;
            this.uxSelectXML.Text = "...";
            this.uxSelectXML.UseVisualStyleBackColor = true;
            this.uxSelectXML.Click += new System.EventHandler(this.uxSelectXML_Click);
            // 
            // uxXMLSourceFilePrompt
            // 
            this.uxXMLSourceFilePrompt.AutoSize = true;
            this.uxXMLSourceFilePrompt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uxXMLSourceFilePrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uxXMLSourceFilePrompt.Location = new System.Drawing.Point(12, 9);
            this.uxXMLSourceFilePrompt.Name = "uxXMLSourceFilePrompt";
            this.uxXMLSourceFilePrompt.Size = new System.Drawing.Size(80, 13);
            this.uxXMLSourceFilePrompt.TabIndex = 2;
            this.uxXMLSourceFilePrompt.Text = "XML source file";
            this.uxXMLSourceFilePrompt.Click += new System.EventHandler(this.uxXMLSourceFilePrompt_Click);
            // 
            // uxValidateXML
            // 
            this.uxValidateXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uxValidateXML.Location = new System.Drawing.Point(672, 536);
            this.uxValidateXML.Name = "uxValidateXML";
            this.uxValidateXML.Size = new System.Drawing.Size(75, 23);
            this.uxValidateXML.TabIndex = 3;
            this.uxValidateXML.Text = "Validate XML";
            this.uxValidateXML.UseVisualStyleBackColor = true;
            this.uxValidateXML.Click += new System.EventHandler(this.uxValidateXML_Click);
            // 
            // uxXSDSourceFilePrompt
            // 
            this.uxXSDSourceFilePrompt.AutoSize = true;
            this.uxXSDSourceFilePrompt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uxXSDSourceFilePrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uxXSDSourceFilePrompt.Location = new System.Drawing.Point(12, 65);
            this.uxXSDSourceFilePrompt.Name = "uxXSDSourceFilePrompt";
            this.uxXSDSourceFilePrompt.Size = new System.Drawing.Size(80, 13);
            this.uxXSDSourceFilePrompt.TabIndex = 4;
            this.uxXSDSourceFilePrompt.Text = "XSD source file";
            this.uxXSDSourceFilePrompt.Click += new System.EventHandler(this.uxXSDSourceFilePrompt_Click);
            // 
            // uxXSDSourceFile
            // 
            this.uxXSDSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxXSDSourceFile.FormattingEnabled = true;
            this.uxXSDSourceFile.Location = new System.Drawing.Point(12, 81);
            this.uxXSDSourceFile.Name = "uxXSDSourceFile";
            this.uxXSDSourceFile.Size = new System.Drawing.Size(684, 21);
            this.uxXSDSourceFile.TabIndex = 5;
            this.uxXSDSourceFile.Leave += new System.EventHandler(this.uxXSDSourceFile_Leave);
            // 
            // uxSelectXSD
            // 
            this.uxSelectXSD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSelectXSD.Location = new System.Drawing.Point(702, 81);
            this.uxSelectXSD.Name = "uxSelectXSD";
            this.uxSelectXSD.Size = new System.Drawing.Size(46, 23);
            this.uxSelectXSD.TabIndex = 6;
            this.uxSelectXSD.Text = "...";
            this.uxSelectXSD.UseVisualStyleBackColor = true;
            this.uxSelectXSD.Click += new System.EventHandler(this.uxSelectXSD_Click);
            // 
            // OpenXMLSourceFileDialog
            // 
            this.OpenXMLSourceFileDialog.DefaultExt = "xml";
            this.OpenXMLSourceFileDialog.Filter = "XML Files|*.xml|All files|*.*";
            this.OpenXMLSourceFileDialog.Title = "Select XML file to validate";
            this.OpenXMLSourceFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenXMLSourceFileDialog_FileOk);
            // 
            // OpenXSDSourceFileDialog
            // 
            this.OpenXSDSourceFileDialog.FileName = "openFileDialog1";
            // 
            // uxValidationLog
            // 
            this.uxValidationLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxValidationLog.Location = new System.Drawing.Point(12, 171);
            this.uxValidationLog.Name = "uxValidationLog";
            this.uxValidationLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.uxValidationLog.Size = new System.Drawing.Size(735, 359);
            this.uxValidationLog.TabIndex = 8;
            this.uxValidationLog.Text = "";
            this.uxValidationLog.WordWrap = false;
            // 
            // uxSaveLog
            // 
            this.uxSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSaveLog.Location = new System.Drawing.Point(559, 536);
            this.uxSaveLog.Name = "uxSaveLog";
            this.uxSaveLog.Size = new System.Drawing.Size(75, 23);
            this.uxSaveLog.TabIndex = 9;
            this.uxSaveLog.Text = "Save log";
            this.uxSaveLog.UseVisualStyleBackColor = true;
            this.uxSaveLog.Click += new System.EventHandler(this.uxSaveLog_Click);
            // 
            // uxVelvoMexURL
            // 
            this.uxVelvoMexURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uxVelvoMexURL.AutoSize = true;
            this.uxVelvoMexURL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uxVelvoMexURL.ForeColor = System.Drawing.SystemColors.Highlight;
            this.uxVelvoMexURL.Location = new System.Drawing.Point(9, 547);
            this.uxVelvoMexURL.Name = "uxVelvoMexURL";
            this.uxVelvoMexURL.Size = new System.Drawing.Size(99, 13);
            this.uxVelvoMexURL.TabIndex = 11;
            this.uxVelvoMexURL.Text = "www.VelvoMex.example";
            this.uxVelvoMexURL.Click += new System.EventHandler(this.uxVelvoMexURL_Click);
            // 
            // uxSelectIgnoreErrors
            // 
            this.uxSelectIgnoreErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSelectIgnoreErrors.Location = new System.Drawing.Point(702, 132);
            this.uxSelectIgnoreErrors.Name = "uxSelectIgnoreErrors";
            this.uxSelectIgnoreErrors.Size = new System.Drawing.Size(46, 23);
            this.uxSelectIgnoreErrors.TabIndex = 15;
            this.uxSelectIgnoreErrors.Text = "...";
            this.uxSelectIgnoreErrors.UseVisualStyleBackColor = true;
            this.uxSelectIgnoreErrors.Click += new System.EventHandler(this.uxSelectIgnoreErrors_Click);
            // 
            // uxIgnoreErrorsFile
            // 
            this.uxIgnoreErrorsFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxIgnoreErrorsFile.FormattingEnabled = true;
            this.uxIgnoreErrorsFile.Location = new System.Drawing.Point(76, 132);
            this.uxIgnoreErrorsFile.Name = "uxIgnoreErrorsFile";
            this.uxIgnoreErrorsFile.Size = new System.Drawing.Size(620, 21);
            this.uxIgnoreErrorsFile.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(76, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Ignore errors file";
            this.label1.Click += new System.EventHandler(this.uxIgnoreErrorsFilePrompt_Click);
            // 
            // OpenIgnoreErrorsFileDialog
            // 
            this.OpenIgnoreErrorsFileDialog.DefaultExt = "txt";
            this.OpenIgnoreErrorsFileDialog.Filter = "TXT Files|*.txt|All files|*.*";
            this.OpenIgnoreErrorsFileDialog.Title = "Select ignore errors list file";
            // 
            // uxSkipDuplicateErrors
            // 
            this.uxSkipDuplicateErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uxSkipDuplicateErrors.Checked = true;
            this.uxSkipDuplicateErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.uxSkipDuplicateErrors.Location = new System.Drawing.Point(124, 536);
            this.uxSkipDuplicateErrors.Name = "uxSkipDuplicateErrors";
            this.uxSkipDuplicateErrors.Size = new System.Drawing.Size(134, 26);
            this.uxSkipDuplicateErrors.TabIndex = 16;
            this.uxSkipDuplicateErrors.Text = "Skip duplicate errors";
            this.uxSkipDuplicateErrors.UseVisualStyleBackColor = true;
            // 
            // uxIgnoreErrorsActive
            // 
            this.uxIgnoreErrorsActive.Location = new System.Drawing.Point(14, 131);
            this.uxIgnoreErrorsActive.Name = "uxIgnoreErrorsActive";
            this.uxIgnoreErrorsActive.Size = new System.Drawing.Size(56, 21);
            this.uxIgnoreErrorsActive.TabIndex = 17;
            this.uxIgnoreErrorsActive.Text = "Active";
            this.uxIgnoreErrorsActive.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(759, 566);
            this.Controls.Add(this.uxIgnoreErrorsActive);
            this.Controls.Add(this.uxSkipDuplicateErrors);
            this.Controls.Add(this.uxSelectIgnoreErrors);
            this.Controls.Add(this.uxIgnoreErrorsFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.uxVelvoMexURL);
            this.Controls.Add(this.uxSaveLog);
            this.Controls.Add(this.uxValidationLog);
            this.Controls.Add(this.uxSelectXSD);
            this.Controls.Add(this.uxXSDSourceFile);
            this.Controls.Add(this.uxXSDSourceFilePrompt);
            this.Controls.Add(this.uxValidateXML);
            this.Controls.Add(this.uxXMLSourceFilePrompt);
            this.Controls.Add(this.uxSelectXML);
            this.Controls.Add(this.uxXMLSourceFile);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Pd XSD Validate";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.CheckBox uxSkipDuplicateErrors;
        private System.Windows.Forms.CheckBox uxIgnoreErrorsActive;
        private System.Windows.Forms.OpenFileDialog OpenIgnoreErrorsFileDialog;
        private System.Windows.Forms.Button uxSelectIgnoreErrors;
        private System.Windows.Forms.ComboBox uxIgnoreErrorsFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox uxXMLSourceFile;
        private System.Windows.Forms.Button uxSelectXML;
        private System.Windows.Forms.Label uxXMLSourceFilePrompt;
        private System.Windows.Forms.Button uxValidateXML;
        private System.Windows.Forms.Label uxXSDSourceFilePrompt;
        private System.Windows.Forms.ComboBox uxXSDSourceFile;
        private System.Windows.Forms.Button uxSelectXSD;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.OpenFileDialog OpenXMLSourceFileDialog;
        private System.Windows.Forms.OpenFileDialog OpenXSDSourceFileDialog;
        private System.Windows.Forms.RichTextBox uxValidationLog;
        private System.Windows.Forms.Button uxSaveLog;
        private System.Windows.Forms.Label uxVelvoMexURL;
    }
}
