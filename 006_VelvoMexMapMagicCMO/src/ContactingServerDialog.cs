using System.Windows.Forms;

namespace VelvoMex.MapMagicCMO
{
    public class ContactingServerDialog : Form
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lbl_ContactingServer;

        /// <summary>
        /// The given text replaces the designer default "Contacting the server..." shown in the
        /// label.
        /// </summary>
        public ContactingServerDialog(string aActionPerformed)
        {
            InitializeComponent();
            lbl_ContactingServer.Text = aActionPerformed;
            // Centers on the owner form when shown, once the owner is set and the default start
            // position has been applied.
            Load += (aSender, aE) => CenterToParent();
        }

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
                new System.ComponentModel.ComponentResourceManager(typeof(ContactingServerDialog));
            this.lbl_ContactingServer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_ContactingServer
            // 
            this.lbl_ContactingServer.AutoSize = true;
            this.lbl_ContactingServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ContactingServer.Location = new System.Drawing.Point(15, 18);
            this.lbl_ContactingServer.Name = "lbl_ContactingServer";
            this.lbl_ContactingServer.Size = new System.Drawing.Size(202, 24);
            this.lbl_ContactingServer.TabIndex = 0;
            this.lbl_ContactingServer.Text = "Contacting the server...";
            // 
            // ContactingServerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(438, 61);
            this.Controls.Add(this.lbl_ContactingServer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ContactingServerDialog";
            this.Text = "Map Magic - Contacting Server";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
