namespace VelvoMex.MapMagicCMO
{
    partial class SettingsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
            this.lbl_BaseUrl = new System.Windows.Forms.Label();
            this.tb_BaseUrl = new System.Windows.Forms.TextBox();
            this.lbl_UserGroup = new System.Windows.Forms.Label();
            this.tb_Login = new System.Windows.Forms.TextBox();
            this.lbl_Login = new System.Windows.Forms.Label();
            this.tb_Password = new System.Windows.Forms.TextBox();
            this.lbl_Password = new System.Windows.Forms.Label();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_ClearLogin = new System.Windows.Forms.Button();
            this.cb_CloseExistingSession = new System.Windows.Forms.CheckBox();
            this.cb_ShowPasswordText = new System.Windows.Forms.CheckBox();
            this.lbl_MMSettings = new System.Windows.Forms.Label();
            this.cmb_MapMagicSettings = new System.Windows.Forms.ComboBox();
            this.btn_MmSettings = new System.Windows.Forms.Button();
            this.cb_SavePassword = new System.Windows.Forms.CheckBox();
            this.cmb_UserGroup = new System.Windows.Forms.ComboBox();
            this.btn_UserGroup = new System.Windows.Forms.Button();
            this.btn_Help = new System.Windows.Forms.Button();
            this.lbl_PdColor = new System.Windows.Forms.Label();
            this.btn_LoadDefaults = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pb_Logo = new System.Windows.Forms.PictureBox();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.cmb_Browser = new System.Windows.Forms.ComboBox();
            this.btn_TestMagicAuto = new System.Windows.Forms.Button();
            this.tb_UserKey = new System.Windows.Forms.TextBox();
            this.tb_UserKeyRepeat = new System.Windows.Forms.TextBox();
            this.lbl_UserKey = new System.Windows.Forms.Label();
            this.lbl_UserKeyRepeat = new System.Windows.Forms.Label();
            this.pnl_LoginGroup = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).BeginInit();
            this.pnl_LoginGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_BaseUrl
            // 
            this.lbl_BaseUrl.AutoSize = true;
            this.lbl_BaseUrl.Location = new System.Drawing.Point(7, 10);
            this.lbl_BaseUrl.Name = "lbl_BaseUrl";
            this.lbl_BaseUrl.Size = new System.Drawing.Size(56, 13);
            this.lbl_BaseUrl.TabIndex = 0;
            this.lbl_BaseUrl.Text = "Base URL";
            // 
            // tb_BaseUrl
            // 
            this.tb_BaseUrl.Location = new System.Drawing.Point(74, 7);
            this.tb_BaseUrl.Name = "tb_BaseUrl";
            this.tb_BaseUrl.Size = new System.Drawing.Size(570, 20);
            this.tb_BaseUrl.TabIndex = 1;
            this.tb_BaseUrl.Leave += new System.EventHandler(this.tb_BaseUrl_Leave);
            // 
            // lbl_UserGroup
            // 
            this.lbl_UserGroup.AutoSize = true;
            this.lbl_UserGroup.Location = new System.Drawing.Point(7, 36);
            this.lbl_UserGroup.Name = "lbl_UserGroup";
            this.lbl_UserGroup.Size = new System.Drawing.Size(61, 13);
            this.lbl_UserGroup.TabIndex = 2;
            this.lbl_UserGroup.Text = "User Group";
            // 
            // tb_Login
            // 
            this.tb_Login.Location = new System.Drawing.Point(72, 9);
            this.tb_Login.Name = "tb_Login";
            this.tb_Login.Size = new System.Drawing.Size(228, 20);
            this.tb_Login.TabIndex = 3;
            // 
            // lbl_Login
            // 
            this.lbl_Login.AutoSize = true;
            this.lbl_Login.Location = new System.Drawing.Point(5, 12);
            this.lbl_Login.Name = "lbl_Login";
            this.lbl_Login.Size = new System.Drawing.Size(33, 13);
            this.lbl_Login.TabIndex = 4;
            this.lbl_Login.Text = "Login";
            // 
            // tb_Password
            // 
            this.tb_Password.Location = new System.Drawing.Point(72, 35);
            this.tb_Password.Name = "tb_Password";
            this.tb_Password.PasswordChar = '*';
            this.tb_Password.Size = new System.Drawing.Size(228, 20);
            this.tb_Password.TabIndex = 4;
            // 
            // lbl_Password
            // 
            this.lbl_Password.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lbl_Password.AutoEllipsis = true;
            this.lbl_Password.AutoSize = true;
            this.lbl_Password.Location = new System.Drawing.Point(5, 38);
            this.lbl_Password.Name = "lbl_Password";
            this.lbl_Password.Size = new System.Drawing.Size(53, 13);
            this.lbl_Password.TabIndex = 6;
            this.lbl_Password.Text = "Password";
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(388, 335);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(85, 29);
            this.btn_Ok.TabIndex = 9;
            this.btn_Ok.Text = "OK";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.Location = new System.Drawing.Point(479, 335);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(85, 29);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_ClearLogin
            // 
            this.btn_ClearLogin.Location = new System.Drawing.Point(382, 120);
            this.btn_ClearLogin.Name = "btn_ClearLogin";
            this.btn_ClearLogin.Size = new System.Drawing.Size(85, 26);
            this.btn_ClearLogin.TabIndex = 11;
            this.btn_ClearLogin.TabStop = false;
            this.btn_ClearLogin.Text = "Clear Login";
            this.btn_ClearLogin.UseVisualStyleBackColor = true;
            this.btn_ClearLogin.Click += new System.EventHandler(this.btn_ClearLogin_Click);
            // 
            // cb_CloseExistingSession
            // 
            this.cb_CloseExistingSession.AutoSize = true;
            this.cb_CloseExistingSession.Location = new System.Drawing.Point(8, 68);
            this.cb_CloseExistingSession.Name = "cb_CloseExistingSession";
            this.cb_CloseExistingSession.Size = new System.Drawing.Size(167, 17);
            this.cb_CloseExistingSession.TabIndex = 5;
            this.cb_CloseExistingSession.Text = "Always Close Existing Session";
            this.cb_CloseExistingSession.UseVisualStyleBackColor = true;
            // 
            // cb_ShowPasswordText
            // 
            this.cb_ShowPasswordText.AutoSize = true;
            this.cb_ShowPasswordText.Location = new System.Drawing.Point(306, 35);
            this.cb_ShowPasswordText.Name = "cb_ShowPasswordText";
            this.cb_ShowPasswordText.Size = new System.Drawing.Size(126, 17);
            this.cb_ShowPasswordText.TabIndex = 12;
            this.cb_ShowPasswordText.TabStop = false;
            this.cb_ShowPasswordText.Text = "Show Password Text";
            this.cb_ShowPasswordText.UseVisualStyleBackColor = true;
            this.cb_ShowPasswordText.CheckedChanged += new System.EventHandler(this.cb_ShowPasswordText_CheckedChanged);
            // 
            // lbl_MMSettings
            // 
            this.lbl_MMSettings.AutoSize = true;
            this.lbl_MMSettings.Location = new System.Drawing.Point(7, 261);
            this.lbl_MMSettings.Name = "lbl_MMSettings";
            this.lbl_MMSettings.Size = new System.Drawing.Size(101, 13);
            this.lbl_MMSettings.TabIndex = 13;
            this.lbl_MMSettings.Text = "Map Magic Settings";
            // 
            // cmb_MapMagicSettings
            // 
            this.cmb_MapMagicSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_MapMagicSettings.FormattingEnabled = true;
            this.cmb_MapMagicSettings.Location = new System.Drawing.Point(114, 258);
            this.cmb_MapMagicSettings.Name = "cmb_MapMagicSettings";
            this.cmb_MapMagicSettings.Size = new System.Drawing.Size(233, 21);
            this.cmb_MapMagicSettings.TabIndex = 7;
            // 
            // btn_MmSettings
            // 
            this.btn_MmSettings.Location = new System.Drawing.Point(353, 257);
            this.btn_MmSettings.Name = "btn_MmSettings";
            this.btn_MmSettings.Size = new System.Drawing.Size(54, 21);
            this.btn_MmSettings.TabIndex = 8;
            this.btn_MmSettings.Text = "Refresh";
            this.btn_MmSettings.UseVisualStyleBackColor = true;
            this.btn_MmSettings.Click += new System.EventHandler(this.btn_RefreshMmSettings_Click);
            // 
            // cb_SavePassword
            // 
            this.cb_SavePassword.AutoSize = true;
            this.cb_SavePassword.Location = new System.Drawing.Point(184, 68);
            this.cb_SavePassword.Name = "cb_SavePassword";
            this.cb_SavePassword.Size = new System.Drawing.Size(100, 17);
            this.cb_SavePassword.TabIndex = 6;
            this.cb_SavePassword.Text = "Save Password";
            this.cb_SavePassword.UseVisualStyleBackColor = true;
            // 
            // cmb_UserGroup
            // 
            this.cmb_UserGroup.FormattingEnabled = true;
            this.cmb_UserGroup.Location = new System.Drawing.Point(74, 33);
            this.cmb_UserGroup.Name = "cmb_UserGroup";
            this.cmb_UserGroup.Size = new System.Drawing.Size(225, 21);
            this.cmb_UserGroup.TabIndex = 2;
            this.cmb_UserGroup.SelectionChangeCommitted += new System.EventHandler(this.cmb_UserGroup_SelectionChangeCommitted);
            // 
            // btn_UserGroup
            // 
            this.btn_UserGroup.Location = new System.Drawing.Point(306, 33);
            this.btn_UserGroup.Name = "btn_UserGroup";
            this.btn_UserGroup.Size = new System.Drawing.Size(27, 20);
            this.btn_UserGroup.TabIndex = 18;
            this.btn_UserGroup.Text = "...";
            this.btn_UserGroup.UseVisualStyleBackColor = true;
            this.btn_UserGroup.Click += new System.EventHandler(this.btn_UserGroup_Click);
            // 
            // btn_Help
            // 
            this.btn_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Help.Location = new System.Drawing.Point(570, 335);
            this.btn_Help.Name = "btn_Help";
            this.btn_Help.Size = new System.Drawing.Size(85, 29);
            this.btn_Help.TabIndex = 19;
            this.btn_Help.Text = "Help...";
            this.btn_Help.UseVisualStyleBackColor = true;
            this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
            // 
            // lbl_PdColor
            // 
            this.lbl_PdColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_PdColor.BackColor = System.Drawing.Color.FromArgb(164, 0, 69);
            this.lbl_PdColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_PdColor.Location = new System.Drawing.Point(11, 322);
            this.lbl_PdColor.Name = "lbl_PdColor";
            this.lbl_PdColor.Size = new System.Drawing.Size(645, 6);
            this.lbl_PdColor.TabIndex = 20;
            // 
            // btn_LoadDefaults
            // 
            this.btn_LoadDefaults.Location = new System.Drawing.Point(551, 33);
            this.btn_LoadDefaults.Name = "btn_LoadDefaults";
            this.btn_LoadDefaults.Size = new System.Drawing.Size(93, 26);
            this.btn_LoadDefaults.TabIndex = 21;
            this.btn_LoadDefaults.Text = "Load Defaults";
            this.toolTip1.SetToolTip(this.btn_LoadDefaults, "Set URL to Crash Magic Hosted");
            this.btn_LoadDefaults.UseVisualStyleBackColor = true;
            this.btn_LoadDefaults.Click += new System.EventHandler(this.btn_LoadDefaults_Click);
            // 
            // pb_Logo
            // 
            this.pb_Logo.Location = new System.Drawing.Point(484, 75);
            this.pb_Logo.Name = "pb_Logo";
            this.pb_Logo.Size = new System.Drawing.Size(160, 160);
            this.pb_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_Logo.TabIndex = 22;
            this.pb_Logo.TabStop = false;
            // 
            // lblBrowser
            // 
            this.lblBrowser.AutoSize = true;
            this.lblBrowser.Location = new System.Drawing.Point(7, 289);
            this.lblBrowser.Name = "lblBrowser";
            this.lblBrowser.Size = new System.Drawing.Size(91, 13);
            this.lblBrowser.TabIndex = 23;
            this.lblBrowser.Text = "Preferred Browser";
            // 
            // cmb_Browser
            // 
            this.cmb_Browser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Browser.FormattingEnabled = true;
            this.cmb_Browser.Location = new System.Drawing.Point(114, 286);
            this.cmb_Browser.Name = "cmb_Browser";
            this.cmb_Browser.Size = new System.Drawing.Size(233, 21);
            this.cmb_Browser.TabIndex = 24;
            this.cmb_Browser.SelectionChangeCommitted += new System.EventHandler(this.cmb_Browsers_SelectionChangeCommitted);
            // 
            // btn_TestMagicAuto
            // 
            this.btn_TestMagicAuto.Location = new System.Drawing.Point(560, 293);
            this.btn_TestMagicAuto.Name = "btn_TestMagicAuto";
            this.btn_TestMagicAuto.Size = new System.Drawing.Size(95, 26);
            this.btn_TestMagicAuto.TabIndex = 25;
            this.btn_TestMagicAuto.TabStop = false;
            this.btn_TestMagicAuto.Text = "Test Magic Auto";
            this.btn_TestMagicAuto.UseVisualStyleBackColor = true;
            this.btn_TestMagicAuto.Click += new System.EventHandler(this.btn_TestMagicAuto_Click);
            // 
            // tb_UserKey
            // 
            this.tb_UserKey.Location = new System.Drawing.Point(112, 98);
            this.tb_UserKey.Name = "tb_UserKey";
            this.tb_UserKey.PasswordChar = '*';
            this.tb_UserKey.Size = new System.Drawing.Size(233, 20);
            this.tb_UserKey.TabIndex = 26;
            // 
            // tb_UserKeyRepeat
            // 
            this.tb_UserKeyRepeat.Location = new System.Drawing.Point(112, 124);
            this.tb_UserKeyRepeat.Name = "tb_UserKeyRepeat";
            this.tb_UserKeyRepeat.PasswordChar = '*';
            this.tb_UserKeyRepeat.Size = new System.Drawing.Size(233, 20);
            this.tb_UserKeyRepeat.TabIndex = 27;
            this.tb_UserKeyRepeat.Leave += new System.EventHandler(this.tb_UserKeyRepeat_Leave);
            // 
            // lbl_UserKey
            // 
            this.lbl_UserKey.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lbl_UserKey.AutoEllipsis = true;
            this.lbl_UserKey.AutoSize = true;
            this.lbl_UserKey.Location = new System.Drawing.Point(5, 101);
            this.lbl_UserKey.Name = "lbl_UserKey";
            this.lbl_UserKey.Size = new System.Drawing.Size(50, 13);
            this.lbl_UserKey.TabIndex = 28;
            this.lbl_UserKey.Text = "User Key";
            // 
            // lbl_UserKeyRepeat
            // 
            this.lbl_UserKeyRepeat.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lbl_UserKeyRepeat.AutoEllipsis = true;
            this.lbl_UserKeyRepeat.AutoSize = true;
            this.lbl_UserKeyRepeat.Location = new System.Drawing.Point(5, 127);
            this.lbl_UserKeyRepeat.Name = "lbl_UserKeyRepeat";
            this.lbl_UserKeyRepeat.Size = new System.Drawing.Size(89, 13);
            this.lbl_UserKeyRepeat.TabIndex = 29;
            this.lbl_UserKeyRepeat.Text = "User Key (repeat)";
            // 
            // pnl_LoginGroup
            // 
            this.pnl_LoginGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnl_LoginGroup.Controls.Add(this.lbl_UserKeyRepeat);
            this.pnl_LoginGroup.Controls.Add(this.lbl_UserKey);
            this.pnl_LoginGroup.Controls.Add(this.tb_UserKeyRepeat);
            this.pnl_LoginGroup.Controls.Add(this.tb_UserKey);
            this.pnl_LoginGroup.Controls.Add(this.cb_SavePassword);
            this.pnl_LoginGroup.Controls.Add(this.cb_ShowPasswordText);
            this.pnl_LoginGroup.Controls.Add(this.cb_CloseExistingSession);
            this.pnl_LoginGroup.Controls.Add(this.btn_ClearLogin);
            this.pnl_LoginGroup.Controls.Add(this.tb_Password);
            this.pnl_LoginGroup.Controls.Add(this.lbl_Password);
            this.pnl_LoginGroup.Controls.Add(this.tb_Login);
            this.pnl_LoginGroup.Controls.Add(this.lbl_Login);
            this.pnl_LoginGroup.Location = new System.Drawing.Point(5, 75);
            this.pnl_LoginGroup.Name = "pnl_LoginGroup";
            this.pnl_LoginGroup.Size = new System.Drawing.Size(473, 160);
            this.pnl_LoginGroup.TabIndex = 30;
            // 
            // SettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 376);
            this.Controls.Add(this.pnl_LoginGroup);
            this.Controls.Add(this.btn_TestMagicAuto);
            this.Controls.Add(this.cmb_Browser);
            this.Controls.Add(this.lblBrowser);
            this.Controls.Add(this.pb_Logo);
            this.Controls.Add(this.btn_LoadDefaults);
            this.Controls.Add(this.lbl_PdColor);
            this.Controls.Add(this.btn_Help);
            this.Controls.Add(this.btn_UserGroup);
            this.Controls.Add(this.cmb_UserGroup);
            this.Controls.Add(this.btn_MmSettings);
            this.Controls.Add(this.cmb_MapMagicSettings);
            this.Controls.Add(this.lbl_MMSettings);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.lbl_UserGroup);
            this.Controls.Add(this.tb_BaseUrl);
            this.Controls.Add(this.lbl_BaseUrl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsDialog";
            this.Text = "Map Magic - Settings";
            this.Shown += new System.EventHandler(this.Settings_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).EndInit();
            this.pnl_LoginGroup.ResumeLayout(false);
            this.pnl_LoginGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbl_BaseUrl;
        private System.Windows.Forms.TextBox tb_BaseUrl;
        private System.Windows.Forms.Label lbl_UserGroup;
        private System.Windows.Forms.TextBox tb_Login;
        private System.Windows.Forms.Label lbl_Login;
        private System.Windows.Forms.TextBox tb_Password;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_ClearLogin;
        private System.Windows.Forms.CheckBox cb_CloseExistingSession;
        private System.Windows.Forms.CheckBox cb_ShowPasswordText;
        private System.Windows.Forms.Label lbl_MMSettings;
        private System.Windows.Forms.ComboBox cmb_MapMagicSettings;
        private System.Windows.Forms.Button btn_MmSettings;
        private System.Windows.Forms.CheckBox cb_SavePassword;
        private System.Windows.Forms.ComboBox cmb_UserGroup;
        private System.Windows.Forms.Button btn_UserGroup;
        private System.Windows.Forms.Button btn_Help;
        private System.Windows.Forms.Label lbl_PdColor;
        private System.Windows.Forms.Button btn_LoadDefaults;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pb_Logo;
        private System.Windows.Forms.Label lblBrowser;
        private System.Windows.Forms.ComboBox cmb_Browser;
        private System.Windows.Forms.Button btn_TestMagicAuto;
        private System.Windows.Forms.TextBox tb_UserKey;
        private System.Windows.Forms.TextBox tb_UserKeyRepeat;
        private System.Windows.Forms.Label lbl_UserKey;
        private System.Windows.Forms.Label lbl_UserKeyRepeat;
        private System.Windows.Forms.Panel pnl_LoginGroup;
    }
}
