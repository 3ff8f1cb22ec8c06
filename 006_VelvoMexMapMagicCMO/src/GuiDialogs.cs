/*
 * Three Windows Forms dialogs collect user input and expose it through getter methods that read
 * the controls' current state. LoginDialog returns the typed login, the password and two checkbox
 * flags. SelectFilterDialog loads filter names and a comma-separated selection, keeps a "Clear"
 * item exclusive of the others, and returns the checked names joined by commas.
 * SelectIntersectionDialog shows each pair of names as "A & B" and splits the chosen entry back
 * into two names. Each constructor builds its controls through InitializeComponent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace VelvoMex.MapMagicCMO
{
    /// <summary>
    /// There are no Click handlers here: OK and Cancel close the dialog only through the
    /// DialogResult set on each button.
    /// </summary>
    public class LoginDialog : Form
    {
        IContainer components;
        TextBox tb_Password;
        Label label3;
        TextBox tb_Login;
        Label label2;
        CheckBox cb_SaveLogin;
        Button btn_Cancel;
        Button btn_Ok;
        CheckBox cb_CloseExistingSession;

        public LoginDialog()
        {
            InitializeComponent();
        }

        public bool GetSaveLogin()
        {
            return cb_SaveLogin.Checked;
        }
        public bool CloseExistingSession()
        {
            return cb_CloseExistingSession.Checked;
        }

        public string GetLogin()
        {
            return tb_Login.Text;
        }

        public string GetPassword()
        {
            // PasswordChar masks only the display, so the password comes back as plain text.
            return tb_Password.Text;
        }
        /// <summary>
        /// The designer container is disposed only on explicit disposal, before the base form
        /// releases its controls.
        /// </summary>
        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing && (components != null))
                components.Dispose();

            base.Dispose(aDisposing);
        }

        void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LoginDialog));
            tb_Password = new TextBox();
            label3 = new Label();
            tb_Login = new TextBox();
            label2 = new Label();
            cb_SaveLogin = new CheckBox();
            btn_Cancel = new Button();
            btn_Ok = new Button();
            cb_CloseExistingSession = new CheckBox();
            SuspendLayout();
            // 
            // tb_Password
            // 
            tb_Password.Location = new Point(79, 32);
            tb_Password.Name = "tb_Password";
            tb_Password.PasswordChar = '*';
            tb_Password.Size = new Size(228, 20);
            tb_Password.TabIndex = 11;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 35);
            label3.Name = "label3";
            label3.Size = new Size(53, 13);
            label3.TabIndex = 10;
            label3.Text = "Password";
            // 
            // tb_Login
            // 
            tb_Login.Location = new Point(79, 6);
            tb_Login.Name = "tb_Login";
            tb_Login.Size = new Size(228, 20);
            tb_Login.TabIndex = 9;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 9);
            label2.Name = "label2";
            label2.Size = new Size(33, 13);
            label2.TabIndex = 8;
            label2.Text = "Login";
            // 
            // cb_SaveLogin
            // 
            cb_SaveLogin.AutoSize = true;
            cb_SaveLogin.Location = new Point(15, 58);
            cb_SaveLogin.Name = "cb_SaveLogin";
            cb_SaveLogin.Size = new Size(106, 17);
            cb_SaveLogin.TabIndex = 12;
            cb_SaveLogin.Text = "Remember Login";
            cb_SaveLogin.UseVisualStyleBackColor = true;
            // 
            // btn_Cancel
            // 
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(106, 89);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(85, 29);
            btn_Cancel.TabIndex = 14;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            btn_Ok.DialogResult = DialogResult.OK;
            btn_Ok.Location = new Point(15, 89);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(85, 29);
            btn_Ok.TabIndex = 13;
            btn_Ok.Text = "OK";
            btn_Ok.UseVisualStyleBackColor = true;
            // 
            // cb_CloseExistingSession
            // 
            cb_CloseExistingSession.AutoSize = true;
            cb_CloseExistingSession.Location = new Point(127, 58);
            cb_CloseExistingSession.Name = "cb_CloseExistingSession";
            cb_CloseExistingSession.Size = new Size(131, 17);
            cb_CloseExistingSession.TabIndex = 15;
            cb_CloseExistingSession.Text = "Close Existing Session";
            cb_CloseExistingSession.UseVisualStyleBackColor = true;
            // 
            // LoginDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(319, 130);
            Controls.Add(cb_CloseExistingSession);
            Controls.Add(btn_Cancel);
            Controls.Add(btn_Ok);
            Controls.Add(cb_SaveLogin);
            Controls.Add(tb_Password);
            Controls.Add(label3);
            Controls.Add(tb_Login);
            Controls.Add(label2);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "LoginDialog";
            Text = "Map Magic - Login";
            ResumeLayout(false);
            PerformLayout();

        }
    }

    public class SelectFilterDialog : Form
    {
        IContainer components;
        Label label1;
        Button btn_ClearList;
        Button btn_Cancel;
        Button btn_Ok;
        CheckedListBox cbl_FilterList;
        Label lbl_PdColor;

        public SelectFilterDialog()
        {
            InitializeComponent();
            // With this set, one click toggles a check box instead of first selecting the row.
            cbl_FilterList.CheckOnClick = true;
        }

        internal void SetFilters(IEnumerable<string> aFilterNames, string aSelectedFilters)
        {
            // An IList is reused as is, so the sequence is enumerated only once; its items are
            // then copied into the object array that AddRange takes.
            var filterNames = aFilterNames as IList<string> ?? aFilterNames.ToList();
            var items = new object[filterNames.Count];
            int i = 0;
            foreach (var item in filterNames)
            {
                items[i++] = item;
            }
            cbl_FilterList.Items.AddRange(items);

            // Matching is exact and case-sensitive with no trimming, so "Roads, Rivers" leaves "
            // Rivers" unmatched. Each SetItemChecked call raises ItemCheck, so for "Clear,Roads"
            // the item that comes later in list order stays checked.
            var selectedFilters = aSelectedFilters.Split(',').ToList();
            for (int index = 0; index < cbl_FilterList.Items.Count; index++)
                foreach (var filter in selectedFilters)
                    if (cbl_FilterList.Items[index].ToString() == filter)
                        cbl_FilterList.SetItemChecked(index, true);
        }

        internal string GetFilters()
        {
            var filters = new List<string>();

            foreach (object item in cbl_FilterList.CheckedItems)
                filters.Add(item.ToString());

            // Returns an empty string when nothing is checked.
            return string.Join(",", filters);
        }

        void btn_ClearList_Click(object aSender, System.EventArgs aE)
        {
            // Each call raises ItemCheck. Unchecking an ordinary item only unchecks "Clear" again,
            // so every item ends up unchecked.
            for (int index = 0; index < cbl_FilterList.Items.Count; index++)
                cbl_FilterList.SetItemCheckState(index, CheckState.Unchecked);
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so aE.NewValue gives the pending state.
        /// Checking "Clear" unchecks every other item. Any change to another item unchecks "Clear".
        /// The nested SetItemCheckState calls re-enter this handler.
        /// </summary>
        void CblFilterList_ItemCheck(object aSender, ItemCheckEventArgs aE)
        {
            if (cbl_FilterList.Items[aE.Index].ToString().Equals("Clear"))
            {
                if(aE.NewValue == CheckState.Checked)
                    for (int index = 0; index < cbl_FilterList.Items.Count; index++)
                    {
                        if(index != aE.Index)
                            cbl_FilterList.SetItemCheckState(index, CheckState.Unchecked);
                    }
            }
            else
            {
                for (int index = 0; index < cbl_FilterList.Items.Count; index++)
                {
                    if (cbl_FilterList.Items[index].ToString().Equals("Clear"))
                        cbl_FilterList.SetItemCheckState(index, CheckState.Unchecked);
                }
            }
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
            var resources = new ComponentResourceManager(typeof(SelectFilterDialog));
            label1 = new Label();
            btn_ClearList = new Button();
            btn_Cancel = new Button();
            btn_Ok = new Button();
            cbl_FilterList = new CheckedListBox();
            lbl_PdColor = new Label();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(135, 13);
            label1.TabIndex = 2;
            label1.Text = "Select from available filters:";
            // 
            // btn_ClearList
            // 
            btn_ClearList.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_ClearList.Location = new Point(273, 9);
            btn_ClearList.Name = "btn_ClearList";
            btn_ClearList.Size = new Size(63, 27);
            btn_ClearList.TabIndex = 6;
            btn_ClearList.Text = "Clear List";
            btn_ClearList.UseVisualStyleBackColor = false;
            btn_ClearList.Click += new System.EventHandler(btn_ClearList_Click);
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
            // cbl_FilterList
            // 
            cbl_FilterList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            cbl_FilterList.FormattingEnabled = true;
            cbl_FilterList.Location = new Point(12, 42);
            cbl_FilterList.Name = "cbl_FilterList";
            cbl_FilterList.Size = new Size(324, 394);
            cbl_FilterList.TabIndex = 9;
            cbl_FilterList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(CblFilterList_ItemCheck);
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
            // SelectFilterDialog
            // 
            AcceptButton = btn_Ok;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new Size(348, 503);
            Controls.Add(lbl_PdColor);
            Controls.Add(this.cbl_FilterList);
            Controls.Add(btn_Cancel);
            Controls.Add(btn_Ok);
            Controls.Add(btn_ClearList);
            Controls.Add(label1);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "SelectFilterDialog";
            Text = "Map Magic - Select Filter(s)";
            ResumeLayout(false);
            PerformLayout();

        }
    }

    public class SelectIntersectionDialog : Form
    {
        IContainer components;
        ListBox lb_IntersectionList;
        Button btn_Ok;
        Label lbl_Select;
        Button btn_Cancel;

        public SelectIntersectionDialog()
        {
            InitializeComponent();
        }

        public void SetIntersectionList(List<List<string>> aIntersections)
        {
            foreach (var intersection in aIntersections)
            {
                // Entries without exactly two non-empty names are skipped, so list positions can
                // differ from input positions.
                if(intersection.Count == 2
                    && !string.IsNullOrEmpty(intersection[0])
                    && !string.IsNullOrEmpty(intersection[1]))
                    lb_IntersectionList.Items.Add(intersection[0] + " & " + intersection[1]);
            }
        }

        public List<string> GetSelectedIntersection()
        {
            // Relies on the selected text having the "A & B" form built by SetIntersectionList;
            // OK is accepted only with an intersection selected.
            var intersection = lb_IntersectionList.Text.Split('&');
            return new List<string>()
            {
                intersection[0].Trim(),
                intersection[1].Trim()
            };
        }

        void btn_Ok_Click(object aSender, System.EventArgs aE)
        {
            // OK needs a selected intersection: without one the dialog stays open.
            if (lb_IntersectionList.SelectedIndex < 0)
            {
                // The button has already set DialogResult.OK before Click runs. Resetting it to
                // None stops a modal dialog from closing.
                DialogResult = DialogResult.None;
                return;
            }
            Close();
        }

        void btn_Cancel_Click(object aSender, System.EventArgs aE)
        {
            Close();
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
            var resources = new ComponentResourceManager(typeof(SelectIntersectionDialog));
            lb_IntersectionList = new ListBox();
            btn_Ok = new Button();
            lbl_Select = new Label();
            btn_Cancel = new Button();
            SuspendLayout();
            // 
            // lb_IntersectionList
            // 
            lb_IntersectionList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lb_IntersectionList.FormattingEnabled = true;
            lb_IntersectionList.Location = new Point(12, 30);
            lb_IntersectionList.Name = "lb_IntersectionList";
            lb_IntersectionList.Size = new Size(308, 303);
            lb_IntersectionList.TabIndex = 0;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.DialogResult = DialogResult.OK;
            btn_Ok.Location = new Point(125, 340);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(94, 28);
            btn_Ok.TabIndex = 1;
            btn_Ok.Text = "OK";
            btn_Ok.UseVisualStyleBackColor = true;
            btn_Ok.Click += new System.EventHandler(btn_Ok_Click);
            // 
            // lbl_Select
            // 
            lbl_Select.AutoSize = true;
            lbl_Select.Location = new Point(9, 9);
            lbl_Select.Name = "lbl_Select";
            lbl_Select.Size = new Size(228, 13);
            lbl_Select.TabIndex = 2;
            lbl_Select.Text = "Multiple intersections found. Please select one.";
            // 
            // btn_Cancel
            // 
            btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(225, 340);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(94, 28);
            btn_Cancel.TabIndex = 3;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;
            btn_Cancel.Click += new System.EventHandler(btn_Cancel_Click);
            // 
            // SelectIntersectionDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(332, 380);
            Controls.Add(btn_Cancel);
            Controls.Add(lbl_Select);
            Controls.Add(btn_Ok);
            Controls.Add(lb_IntersectionList);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "SelectIntersectionDialog";
            Text = "Select Intersection";
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
