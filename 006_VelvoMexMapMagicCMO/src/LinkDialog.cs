/*
 * A small warning form with a message and one link. SetWarningText fills the title, the message
 * and a link label whose whole text is the link; clicking it passes the URL to the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// A warning with a link to its help page.
    /// </summary>
    public class LinkDialog : Form
    {
        IContainer components;
        Label lbl_Warning;
        LinkLabel lnk_Update;
        Button btn_Ok;
        Label lbl_PdColor;

        public LinkDialog()
        {
            InitializeComponent();
        }

        public void SetWarningText(string aTitle, string aText, string aHelpUrl)
        {
            Text = aTitle;
            lbl_Warning.Text = aText;
            lnk_Update.Text = aHelpUrl;
            lnk_Update.Links.Clear();
            // The link covers the entire label text; a null URL gives a zero-length link.
            lnk_Update.Links.Add(0, aHelpUrl?.Length ?? 0, aHelpUrl);
        }

        void lnk_Update_LinkClicked(object aSender, LinkLabelLinkClickedEventArgs aE)
        {
            // Process.Start opens the URL with the system's default handler.
            Process.Start(aE.Link.LinkData.ToString());
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(aDisposing);
        }

        /// <summary>
        /// OK is both the accept and cancel button, so Enter and Esc each close the form.
        /// </summary>
        void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LinkDialog));
            lbl_Warning = new Label();
            lnk_Update = new LinkLabel();
            btn_Ok = new Button();
            lbl_PdColor = new Label();
            SuspendLayout();
            // 
            // lbl_Warning
            // 
            lbl_Warning.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbl_Warning.Location = new Point(12, 12);
            lbl_Warning.Name = "lbl_Warning";
            lbl_Warning.Size = new Size(396, 60);
            lbl_Warning.TabIndex = 0;
            // 
            // lnk_Update
            // 
            lnk_Update.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lnk_Update.Location = new Point(12, 76);
            lnk_Update.Name = "lnk_Update";
            lnk_Update.Size = new Size(396, 32);
            lnk_Update.TabIndex = 1;
            lnk_Update.LinkClicked += new LinkLabelLinkClickedEventHandler(lnk_Update_LinkClicked);
            // 
            // lbl_PdColor
            // 
            lbl_PdColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbl_PdColor.BackColor = Color.FromArgb(164, 0, 69);
            lbl_PdColor.BorderStyle = BorderStyle.Fixed3D;
            lbl_PdColor.Location = new Point(12, 114);
            lbl_PdColor.Name = "lbl_PdColor";
            lbl_PdColor.Size = new Size(396, 6);
            lbl_PdColor.TabIndex = 3;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.DialogResult = DialogResult.OK;
            btn_Ok.Location = new Point(319, 128);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(89, 26);
            btn_Ok.TabIndex = 2;
            btn_Ok.Text = "OK";
            btn_Ok.UseVisualStyleBackColor = true;
            // 
            // LinkDialog
            // 
            AcceptButton = btn_Ok;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Ok;
            ClientSize = new Size(420, 166);
            Controls.Add(lbl_PdColor);
            Controls.Add(btn_Ok);
            Controls.Add(lnk_Update);
            Controls.Add(lbl_Warning);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "LinkDialog";
            Text = "Map Magic - Warning";
            ResumeLayout(false);
        }
    }
}
