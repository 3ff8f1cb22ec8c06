// Stand-in for Microsoft.SqlServer.MessageBox.ExceptionMessageBox, which can't be had here: a
// small dialog with the caption as title, the text as headline and, below it, the messages of the
// exception and its inner exceptions.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
    public class ExceptionMessageBox
    {
        readonly Exception mException;

        public string Caption { get; set; }
        public string Text { get; set; }

        public ExceptionMessageBox(Exception aException)
        {
            mException = aException;
        }

        /// <summary>
        /// The headline followed by each exception's message, outermost first.
        /// </summary>
        public string GetMessageText()
        {
            string lText = Text ?? "";
            for (Exception lE = mException; lE != null; lE = lE.InnerException)
            {
                lText += Environment.NewLine + lE.Message;
            }
            return lText;
        }

        public DialogResult Show(IWin32Window aOwner)
        {
            using (var lForm = new Form { Text = Caption, ClientSize = new Size(480, 240), StartPosition = FormStartPosition.CenterParent })
            {
                var lDetails = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = GetMessageText() };
                var lOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                lForm.Controls.Add(lDetails);
                lForm.Controls.Add(lOk);
                lForm.AcceptButton = lOk;
                return lForm.ShowDialog(aOwner);
            }
        }
    }
}
