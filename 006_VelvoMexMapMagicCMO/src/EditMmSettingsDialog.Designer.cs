using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelvoMex.MapMagicCMO {
	public partial class EditMmSettingsDialog : Form {
		private IContainer components;

		private ComboBox cmb_CaseIdStudyDef;

		private Label lbl_CaseIdStudyDef;

		private Label label1;

		private ComboBox cmb_XyStudyDef;

		private Button btn_Ok;

		private Button btn_Cancel;

		private DataGridView dgv_CrashLayers;

		private Label lbl_MapMagicSettingsName;

		private Button btn_Help;

		private Label lbl_PdColor;

		private DataGridViewCheckBoxColumn Select;

		private DataGridViewTextBoxColumn LayerName;

		private DataGridViewComboBoxColumn CaseIdField;

		private Label lbl_CrashLayers;

		private Label lbl_CenterlineLayers;

		private DataGridView dgv_CenterLayers;

		private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

		private DataGridViewComboBoxColumn dgv_cmb_PrefixField;

		private DataGridViewComboBoxColumn dgv_cmb_StreetNameField;

		private DataGridViewComboBoxColumn dgv_cmb_PostfixField;
		private ComboBox cmb_IntersectionStudyDef;
		private Label lbl_IntStudyDef;
		private Label lbl_NodeLayers;
		private DataGridView dgv_NodeLayers;
		private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewComboBoxColumn NodeId;
		private ComboBox cmb_NodeStudyDef;
		private Label lbl_NodeStudyDef;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMmSettingsDialog));
			this.cmb_CaseIdStudyDef = new System.Windows.Forms.ComboBox();
			this.lbl_CaseIdStudyDef = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmb_XyStudyDef = new System.Windows.Forms.ComboBox();
			this.btn_Ok = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.dgv_CrashLayers = new System.Windows.Forms.DataGridView();
			this.Select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.LayerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CaseIdField = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.lbl_MapMagicSettingsName = new System.Windows.Forms.Label();
			this.btn_Help = new System.Windows.Forms.Button();
			this.lbl_PdColor = new System.Windows.Forms.Label();
			this.lbl_CrashLayers = new System.Windows.Forms.Label();
			this.lbl_CenterlineLayers = new System.Windows.Forms.Label();
			this.dgv_CenterLayers = new System.Windows.Forms.DataGridView();
			this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgv_cmb_PrefixField = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgv_cmb_StreetNameField = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgv_cmb_PostfixField = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.cmb_IntersectionStudyDef = new System.Windows.Forms.ComboBox();
			this.lbl_IntStudyDef = new System.Windows.Forms.Label();
			this.lbl_NodeLayers = new System.Windows.Forms.Label();
			this.dgv_NodeLayers = new System.Windows.Forms.DataGridView();
			this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NodeId = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.cmb_NodeStudyDef = new System.Windows.Forms.ComboBox();
			this.lbl_NodeStudyDef = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dgv_CrashLayers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_CenterLayers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_NodeLayers)).BeginInit();
			this.SuspendLayout();
			// 
			// cmb_CaseIdStudyDef
			// 
			this.cmb_CaseIdStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmb_CaseIdStudyDef.FormattingEnabled = true;
			this.cmb_CaseIdStudyDef.Location = new System.Drawing.Point(170, 571);
			this.cmb_CaseIdStudyDef.Name = "cmb_CaseIdStudyDef";
			this.cmb_CaseIdStudyDef.Size = new System.Drawing.Size(176, 21);
			this.cmb_CaseIdStudyDef.TabIndex = 0;
			// 
			// lbl_CaseIdStudyDef
			// 
			this.lbl_CaseIdStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lbl_CaseIdStudyDef.AutoSize = true;
			this.lbl_CaseIdStudyDef.Location = new System.Drawing.Point(12, 574);
			this.lbl_CaseIdStudyDef.Name = "lbl_CaseIdStudyDef";
			this.lbl_CaseIdStudyDef.Size = new System.Drawing.Size(120, 13);
			this.lbl_CaseIdStudyDef.TabIndex = 1;
			this.lbl_CaseIdStudyDef.Text = "Case Id Study Definition";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 601);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(150, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "XY Rectangle Study Definition";
			// 
			// cmb_XyStudyDef
			// 
			this.cmb_XyStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmb_XyStudyDef.FormattingEnabled = true;
			this.cmb_XyStudyDef.Location = new System.Drawing.Point(170, 598);
			this.cmb_XyStudyDef.Name = "cmb_XyStudyDef";
			this.cmb_XyStudyDef.Size = new System.Drawing.Size(176, 21);
			this.cmb_XyStudyDef.TabIndex = 3;
			// 
			// btn_Ok
			// 
			this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_Ok.Location = new System.Drawing.Point(451, 706);
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.Size = new System.Drawing.Size(84, 26);
			this.btn_Ok.TabIndex = 4;
			this.btn_Ok.Text = "OK";
			this.btn_Ok.UseVisualStyleBackColor = true;
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Cancel.Location = new System.Drawing.Point(541, 706);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(84, 26);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Text = "Cancel";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// dgv_CrashLayers
			// 
			this.dgv_CrashLayers.AllowUserToAddRows = false;
			this.dgv_CrashLayers.AllowUserToDeleteRows = false;
			this.dgv_CrashLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgv_CrashLayers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgv_CrashLayers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgv_CrashLayers.BackgroundColor = System.Drawing.SystemColors.ControlLight;
			this.dgv_CrashLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgv_CrashLayers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_CrashLayers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Select,
            this.LayerName,
            this.CaseIdField});
			this.dgv_CrashLayers.Location = new System.Drawing.Point(12, 52);
			this.dgv_CrashLayers.Name = "dgv_CrashLayers";
			this.dgv_CrashLayers.RowHeadersVisible = false;
			this.dgv_CrashLayers.Size = new System.Drawing.Size(700, 145);
			this.dgv_CrashLayers.TabIndex = 6;
			this.dgv_CrashLayers.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEnter);
			this.dgv_CrashLayers.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CrashLayers_CellValidating);
			this.dgv_CrashLayers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_CrashLayers_CurrentCellDirtyStateChanged);
			this.dgv_CrashLayers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_EditingControlShowing);
			// 
			// Select
			// 
			this.Select.HeaderText = "Select";
			this.Select.Name = "Select";
			this.Select.Width = 43;
			// 
			// LayerName
			// 
			this.LayerName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.LayerName.HeaderText = "Layer";
			this.LayerName.Name = "LayerName";
			this.LayerName.ReadOnly = true;
			this.LayerName.Width = 58;
			// 
			// CaseIdField
			// 
			this.CaseIdField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.CaseIdField.HeaderText = "Case Id Field";
			this.CaseIdField.MinimumWidth = 70;
			this.CaseIdField.Name = "CaseIdField";
			this.CaseIdField.Width = 74;
			// 
			// lbl_MapMagicSettingsName
			// 
			this.lbl_MapMagicSettingsName.AutoSize = true;
			this.lbl_MapMagicSettingsName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_MapMagicSettingsName.Location = new System.Drawing.Point(12, 8);
			this.lbl_MapMagicSettingsName.Name = "lbl_MapMagicSettingsName";
			this.lbl_MapMagicSettingsName.Size = new System.Drawing.Size(46, 17);
			this.lbl_MapMagicSettingsName.TabIndex = 7;
			this.lbl_MapMagicSettingsName.Text = "label2";
			// 
			// btn_Help
			// 
			this.btn_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Help.Location = new System.Drawing.Point(631, 706);
			this.btn_Help.Name = "btn_Help";
			this.btn_Help.Size = new System.Drawing.Size(84, 26);
			this.btn_Help.TabIndex = 8;
			this.btn_Help.Text = "Help...";
			this.btn_Help.UseVisualStyleBackColor = true;
			this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
			// 
			// lbl_PdColor
			// 
			this.lbl_PdColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_PdColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(0)))), ((int)(((byte)(69)))));
			this.lbl_PdColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_PdColor.Location = new System.Drawing.Point(15, 693);
			this.lbl_PdColor.Name = "lbl_PdColor";
			this.lbl_PdColor.Size = new System.Drawing.Size(700, 6);
			this.lbl_PdColor.TabIndex = 21;
			// 
			// lbl_CrashLayers
			// 
			this.lbl_CrashLayers.AutoSize = true;
			this.lbl_CrashLayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_CrashLayers.Location = new System.Drawing.Point(12, 36);
			this.lbl_CrashLayers.Name = "lbl_CrashLayers";
			this.lbl_CrashLayers.Size = new System.Drawing.Size(229, 13);
			this.lbl_CrashLayers.TabIndex = 22;
			this.lbl_CrashLayers.Text = "Select Crash Layers and Case Id Fields";
			// 
			// lbl_CenterlineLayers
			// 
			this.lbl_CenterlineLayers.AutoSize = true;
			this.lbl_CenterlineLayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_CenterlineLayers.Location = new System.Drawing.Point(12, 212);
			this.lbl_CenterlineLayers.Name = "lbl_CenterlineLayers";
			this.lbl_CenterlineLayers.Size = new System.Drawing.Size(281, 13);
			this.lbl_CenterlineLayers.TabIndex = 24;
			this.lbl_CenterlineLayers.Text = "Select Centerline Layers and Street Name Fields";
			// 
			// dgv_CenterLayers
			// 
			this.dgv_CenterLayers.AllowUserToAddRows = false;
			this.dgv_CenterLayers.AllowUserToDeleteRows = false;
			this.dgv_CenterLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgv_CenterLayers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgv_CenterLayers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgv_CenterLayers.BackgroundColor = System.Drawing.SystemColors.ControlLight;
			this.dgv_CenterLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgv_CenterLayers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_CenterLayers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn1,
            this.dgv_cmb_PrefixField,
            this.dgv_cmb_StreetNameField,
            this.dgv_cmb_PostfixField});
			this.dgv_CenterLayers.Location = new System.Drawing.Point(12, 228);
			this.dgv_CenterLayers.Name = "dgv_CenterLayers";
			this.dgv_CenterLayers.RowHeadersVisible = false;
			this.dgv_CenterLayers.Size = new System.Drawing.Size(700, 145);
			this.dgv_CenterLayers.TabIndex = 23;
			this.dgv_CenterLayers.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEnter);
			this.dgv_CenterLayers.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CenterLayers_CellValidating);
			this.dgv_CenterLayers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_CenterLayers_CurrentCellDirtyStateChanged);
			this.dgv_CenterLayers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_EditingControlShowing);
			// 
			// dataGridViewCheckBoxColumn1
			// 
			this.dataGridViewCheckBoxColumn1.HeaderText = "Select";
			this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			this.dataGridViewCheckBoxColumn1.Width = 43;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn1.HeaderText = "Layer";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.Width = 58;
			// 
			// dgv_cmb_PrefixField
			// 
			this.dgv_cmb_PrefixField.HeaderText = "Street Prefix Field";
			this.dgv_cmb_PrefixField.MinimumWidth = 100;
			this.dgv_cmb_PrefixField.Name = "dgv_cmb_PrefixField";
			// 
			// dgv_cmb_StreetNameField
			// 
			this.dgv_cmb_StreetNameField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dgv_cmb_StreetNameField.HeaderText = "Street Name Field";
			this.dgv_cmb_StreetNameField.MinimumWidth = 100;
			this.dgv_cmb_StreetNameField.Name = "dgv_cmb_StreetNameField";
			// 
			// dgv_cmb_PostfixField
			// 
			this.dgv_cmb_PostfixField.HeaderText = "Street Postfix Field";
			this.dgv_cmb_PostfixField.MinimumWidth = 100;
			this.dgv_cmb_PostfixField.Name = "dgv_cmb_PostfixField";
			// 
			// cmb_IntersectionStudyDef
			// 
			this.cmb_IntersectionStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmb_IntersectionStudyDef.FormattingEnabled = true;
			this.cmb_IntersectionStudyDef.Location = new System.Drawing.Point(170, 625);
			this.cmb_IntersectionStudyDef.Name = "cmb_IntersectionStudyDef";
			this.cmb_IntersectionStudyDef.Size = new System.Drawing.Size(176, 21);
			this.cmb_IntersectionStudyDef.TabIndex = 26;
			// 
			// lbl_IntStudyDef
			// 
			this.lbl_IntStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lbl_IntStudyDef.AutoSize = true;
			this.lbl_IntStudyDef.Location = new System.Drawing.Point(12, 628);
			this.lbl_IntStudyDef.Name = "lbl_IntStudyDef";
			this.lbl_IntStudyDef.Size = new System.Drawing.Size(139, 13);
			this.lbl_IntStudyDef.TabIndex = 25;
			this.lbl_IntStudyDef.Text = "Intersection Study Definition";
			// 
			// lbl_NodeLayers
			// 
			this.lbl_NodeLayers.AutoSize = true;
			this.lbl_NodeLayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_NodeLayers.Location = new System.Drawing.Point(12, 389);
			this.lbl_NodeLayers.Name = "lbl_NodeLayers";
			this.lbl_NodeLayers.Size = new System.Drawing.Size(229, 13);
			this.lbl_NodeLayers.TabIndex = 28;
			this.lbl_NodeLayers.Text = "Select Node Layers and Node Id Fields";
			// 
			// dgv_NodeLayers
			// 
			this.dgv_NodeLayers.AllowUserToAddRows = false;
			this.dgv_NodeLayers.AllowUserToDeleteRows = false;
			this.dgv_NodeLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgv_NodeLayers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgv_NodeLayers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgv_NodeLayers.BackgroundColor = System.Drawing.SystemColors.ControlLight;
			this.dgv_NodeLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgv_NodeLayers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_NodeLayers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn2,
            this.NodeId});
			this.dgv_NodeLayers.Location = new System.Drawing.Point(12, 405);
			this.dgv_NodeLayers.Name = "dgv_NodeLayers";
			this.dgv_NodeLayers.RowHeadersVisible = false;
			this.dgv_NodeLayers.Size = new System.Drawing.Size(700, 145);
			this.dgv_NodeLayers.TabIndex = 27;
			this.dgv_NodeLayers.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEnter);
			this.dgv_NodeLayers.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CenterLayers_CellValidating);
			this.dgv_NodeLayers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_CenterLayers_CurrentCellDirtyStateChanged);
			this.dgv_NodeLayers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_EditingControlShowing);
			// 
			// dataGridViewCheckBoxColumn2
			// 
			this.dataGridViewCheckBoxColumn2.HeaderText = "Select";
			this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
			this.dataGridViewCheckBoxColumn2.Width = 43;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn2.HeaderText = "Layer";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			this.dataGridViewTextBoxColumn2.Width = 58;
			// 
			// NodeId
			// 
			this.NodeId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.NodeId.HeaderText = "Node Id";
			this.NodeId.MaxDropDownItems = 100;
			this.NodeId.Name = "NodeId";
			this.NodeId.Width = 51;
			// 
			// cmb_NodeStudyDef
			// 
			this.cmb_NodeStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmb_NodeStudyDef.FormattingEnabled = true;
			this.cmb_NodeStudyDef.Location = new System.Drawing.Point(170, 652);
			this.cmb_NodeStudyDef.Name = "cmb_NodeStudyDef";
			this.cmb_NodeStudyDef.Size = new System.Drawing.Size(176, 21);
			this.cmb_NodeStudyDef.TabIndex = 30;
			// 
			// lbl_NodeStudyDef
			// 
			this.lbl_NodeStudyDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lbl_NodeStudyDef.AutoSize = true;
			this.lbl_NodeStudyDef.Location = new System.Drawing.Point(12, 655);
			this.lbl_NodeStudyDef.Name = "lbl_NodeStudyDef";
			this.lbl_NodeStudyDef.Size = new System.Drawing.Size(110, 13);
			this.lbl_NodeStudyDef.TabIndex = 29;
			this.lbl_NodeStudyDef.Text = "Node Study Definition";
			// 
			// EditMmSettingsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(727, 744);
			this.Controls.Add(this.cmb_NodeStudyDef);
			this.Controls.Add(this.lbl_NodeStudyDef);
			this.Controls.Add(this.lbl_NodeLayers);
			this.Controls.Add(this.dgv_NodeLayers);
			this.Controls.Add(this.cmb_IntersectionStudyDef);
			this.Controls.Add(this.lbl_IntStudyDef);
			this.Controls.Add(this.lbl_CenterlineLayers);
			this.Controls.Add(this.dgv_CenterLayers);
			this.Controls.Add(this.lbl_CrashLayers);
			this.Controls.Add(this.lbl_PdColor);
			this.Controls.Add(this.btn_Help);
			this.Controls.Add(this.lbl_MapMagicSettingsName);
			this.Controls.Add(this.dgv_CrashLayers);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Controls.Add(this.cmb_XyStudyDef);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lbl_CaseIdStudyDef);
			this.Controls.Add(this.cmb_CaseIdStudyDef);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "EditMmSettingsDialog";
			this.Text = "Map Magic - Edit Map Magic Settings";
			this.Shown += new System.EventHandler(this.EditMmSettingsDialog_Shown);
			((System.ComponentModel.ISupportInitialize)(this.dgv_CrashLayers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_CenterLayers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_NodeLayers)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
