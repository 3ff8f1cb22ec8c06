/*
 * Fills a checked list from the server's templates and converts ticks to and from the selection
 * string. SetReports ticks each template whose entry occurs in the given string;
 * GetSelectedReportsString rebuilds the string from ticked items, so entries for templates no
 * longer listed are dropped.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// Lists the report templates of the server with the already selected ones ticked. The
    /// selection string has the form SendDialog.UpdateControls writes: "type:name,type:name",
    /// the type without ".template" and commas in names escaped as "\,".
    /// </summary>
    public class SelectReportDialog : Form
    {
        public class TemplateTag
        {
            public string Name { get; set; }
            public string ObjType { get; set; }
        }

        IContainer components;
        Label label1;
        Button btn_Cancel;
        Button btn_Ok;
        ListView lv_ReportList;
        Label lbl_PdColor;

        public SelectReportDialog()
        {
            InitializeComponent();
        }

        static string ToSelectionEntry(TemplateTag aTag)
        {
            // A template named "A,B" of type "Chart.template" gives the entry "Chart:A\,B".
            return aTag.ObjType.Replace(".template", "") + ":" + aTag.Name.Replace(",", "\\,");
        }

        public void SetReports(string aTemplatesXml, string aSelectedReports)
        {
            // Splits only on commas with no backslash before them: "Chart:A\,B,Pie:C" gives
            // "Chart:A\,B" and "Pie:C". A null string becomes one empty entry that matches
            // nothing.
            var lSelected = Regex.Split(aSelectedReports ?? "", @"(?<!\\),");
            foreach (var lSqlObject in SendDialog.GetCmSqlObjects(aTemplatesXml))
            {
                var lTag = new TemplateTag { Name = (string)lSqlObject.Element("Name"), ObjType = (string)lSqlObject.Element("ObjType") };
                var lItem = new ListViewItem(lTag.Name + " (" + lTag.ObjType.Replace(".template", "") + ")") { Tag = lTag };
                // A tick needs an exact, case-sensitive match of the whole entry.
                lItem.Checked = lSelected.Contains(ToSelectionEntry(lTag));
                lv_ReportList.Items.Add(lItem);
            }
        }

        public List<ListViewItem> GetSelectedReports()
        {
            return lv_ReportList.Items.Cast<ListViewItem>().Where(aItem => aItem.Checked).ToList();
        }

        public string GetSelectedReportsString()
        {
            return string.Join(",", GetSelectedReports().Select(aItem => ToSelectionEntry((TemplateTag)aItem.Tag)));
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(aDisposing);
        }

        void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SelectReportDialog));
            label1 = new Label();
            btn_Cancel = new Button();
            btn_Ok = new Button();
            lv_ReportList = new ListView();
            lbl_PdColor = new Label();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(142, 13);
            label1.TabIndex = 2;
            label1.Text = "Select from available reports:";
            // 
            // btn_Cancel
            // 
            btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(247, 465);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(89, 26);
            btn_Cancel.TabIndex = 8;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.DialogResult = DialogResult.OK;
            btn_Ok.Location = new Point(152, 465);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(89, 26);
            btn_Ok.TabIndex = 7;
            btn_Ok.Text = "OK";
            btn_Ok.UseVisualStyleBackColor = true;
            // 
            // lv_ReportList
            // 
            lv_ReportList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lv_ReportList.CheckBoxes = true;
            lv_ReportList.Location = new Point(12, 30);
            lv_ReportList.Name = "lv_ReportList";
            lv_ReportList.Size = new Size(324, 406);
            lv_ReportList.TabIndex = 9;
            lv_ReportList.View = View.List;
            // 
            // lbl_PdColor
            // 
            lbl_PdColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbl_PdColor.BackColor = Color.FromArgb(164, 0, 69);
            lbl_PdColor.BorderStyle = BorderStyle.Fixed3D;
            lbl_PdColor.Location = new Point(12, 447);
            lbl_PdColor.Name = "lbl_PdColor";
            lbl_PdColor.Size = new Size(324, 6);
            lbl_PdColor.TabIndex = 12;
            // 
            // SelectReportDialog
            // 
            AcceptButton = btn_Ok;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new Size(348, 503);
            Controls.Add(lbl_PdColor);
            Controls.Add(lv_ReportList);
            Controls.Add(btn_Cancel);
            Controls.Add(btn_Ok);
            Controls.Add(label1);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "SelectReportDialog";
            Text = "Map Magic - Select Report(s)";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
