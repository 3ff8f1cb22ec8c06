/*
 * Validates an XML file against an XSD schema and shows the result as a colored log in a window.
 * The validate handler reads the three file boxes, loads an optional list of message fragments to
 * ignore, and reads the XML through a schema-validating reader whose events all go to one handler.
 * That handler filters ignored and repeated messages, writes the rest to the log and counts them
 * in fields the validate handler resets at the start of each run. WriteToValidationLog is the one
 * path by which text reaches the log. ShellExecFile opens files or a link for the prompt labels
 * and after saving the log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace BrameNia
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the icon loaded from resources there
            // with the icon Windows associates with the running executable file.
            this.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Counts messages written to the log on one run, whatever their severity; reset by the
        /// validate handler before each run.
        /// </summary>
        Int32 mErrorCount;
        /// <summary>
        /// Counts messages dropped because an earlier logged message matched them; stays zero while
        /// the skip-duplicates box is unchecked.
        /// </summary>
        Int32 mDuplicateCount;
        /// <summary>
        /// Counts messages dropped because they contain an entry of the ignore list.
        /// </summary>
        Int32 mIgnoredCount;


        private void Form1_Load(object sender, EventArgs e)
        {
            // Must run before the user picks anything, since it fills the combo boxes and selects
            // their first entries.
            PrepareFileSelections();

            toolTip1.SetToolTip(uxSelectXML, "Select an XML file to validate");
            toolTip1.SetToolTip(uxSelectXSD,"Select an XSD file to validate with");
            toolTip1.SetToolTip(uxXMLSourceFile, "XML file to validate");
            toolTip1.SetToolTip(uxXSDSourceFile, "XSD file to validate with");
            toolTip1.SetToolTip(uxXMLSourceFilePrompt, "Click to open XML file");
            toolTip1.SetToolTip(uxXSDSourceFilePrompt, "Click to open XSD file");

            uxXMLSourceFilePrompt.Cursor = Cursors.Hand;
            uxXSDSourceFilePrompt.Cursor = Cursors.Hand;
        }

        private void PrepareFileSelections()
        {
            // Candidate defaults live under the machine-wide application data folder; they are
            // offered only if they exist on this machine.
            string lRootFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\VelvoMex\BrameNia";

            uxXMLSourceFile.Items.Add(lRootFolder + @"\XML\test.xml");
            uxXSDSourceFile.Items.Add(lRootFolder + @"\Schemas\CO\DR3447\dr3447-schema.xsd");
            uxXSDSourceFile.Items.Add(@"V:\Configs\CrashMagic\USA\CO\_MetaData\20180220_DR3447\dr3447-schema.xsd");
            uxIgnoreErrorsFile.Items.Add(lRootFolder + @"\XML\IgnoreErrors.txt");

            // Walks backwards so that RemoveAt does not shift entries not yet checked: with items
            // A and B where B is missing, index 1 is removed first and index 0 is still checked
            // next.
            for (Int32 lIndex = uxXMLSourceFile.Items.Count - 1; lIndex >= 0; lIndex--)
            {
                if (!File.Exists(uxXMLSourceFile.Items[lIndex].ToString()))
                {
                    uxXMLSourceFile.Items.RemoveAt(lIndex);
                }
            }

            for (Int32 lIndex = uxXSDSourceFile.Items.Count - 1; lIndex >= 0; lIndex--)
            {
                if (!File.Exists(uxXSDSourceFile.Items[lIndex].ToString()))
                {
                    uxXSDSourceFile.Items.RemoveAt(lIndex);
                }
            }
            for (Int32 lIndex = uxIgnoreErrorsFile.Items.Count - 1; lIndex >= 0; lIndex--)
            {
                if (!File.Exists(uxIgnoreErrorsFile.Items[lIndex].ToString()))
                {
                    uxIgnoreErrorsFile.Items.RemoveAt(lIndex);
                }
            }

            // Only the XML and XSD boxes get a default selection; the ignore-errors box keeps any
            // surviving entry in its list but starts empty.
            if (uxXMLSourceFile.Items.Count > 0)
            {
                uxXMLSourceFile.SelectedIndex = 0;
            }

            if (uxXSDSourceFile.Items.Count > 0)
            {
                uxXSDSourceFile.SelectedIndex = 0;
            }
        }

        private void ClearLog()
        {
            uxValidationLog.Clear();
        }

        /// <summary>
        /// Called by the validating reader for each schema message. The ignore test runs first, so
        /// an ignored message is neither counted as a duplicate nor remembered for later duplicate
        /// checks.
        /// </summary>
        private void SettingsValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Substring match: an ignore entry "attribute is not declared" drops every message
            // containing that text, whatever else it says.
            if (mIgnoreErrorLines.Any((string ignore) => e.Message.Contains(ignore)))
            {
                mIgnoredCount++;
                return;
            }
            if (uxSkipDuplicateErrors.Checked)
            {
                // A message counts as a duplicate when it contains any message already logged in
                // this run, so a longer message that embeds an earlier one is also dropped. The
                // checkbox is read per message, not once per run.
                if (mDuplicateErrorLines.Any((string logged) => e.Message.Contains(logged)))
                {
                    mDuplicateCount++;
                    return;
                }
                else
                {
                    // Only the first of a run of equal messages is remembered and logged; later
                    // equal ones fall into the duplicate branch above.
                    mDuplicateErrorLines.Add(e.Message);
                }
            }
            // The two line feeds leave a blank line after each message so that long messages stay
            // apart in the unwrapped log.
            switch (e.Severity)
            {
                case System.Xml.Schema.XmlSeverityType.Error:
                    WriteToValidationLog("ERROR: " + e.Message, Color.Red, 2);
                    mErrorCount++;
                    break;
                case System.Xml.Schema.XmlSeverityType.Warning:
                    WriteToValidationLog("WARNING: " + e.Message, Color.DarkGoldenrod, 2);
                    mErrorCount++;
                    break;
                default:
                    WriteToValidationLog("INFO: " + e.Message, Color.LightPink, 2);
                    mErrorCount++;
                    break;
            }
        }

        /// <summary>
        /// Filled from the ignore file at the start of each validation run and read by the event
        /// handler; empty when ignoring is not active.
        /// </summary>
        List<string> mIgnoreErrorLines = new List<string>();
        /// <summary>
        /// Messages logged in the current run, used for the duplicate check; cleared at the start
        /// of each run.
        /// </summary>
        List<string> mDuplicateErrorLines = new List<string>();

        private void uxValidateXML_Click(object sender, EventArgs e)
        {
            // Counters and lists are reset here, so each run's totals and duplicate memory start
            // fresh.
            mErrorCount = 0;
            mDuplicateCount = 0;
            mIgnoredCount = 0;

            uxValidationLog.Clear();
            mIgnoreErrorLines.Clear();
            mDuplicateErrorLines.Clear();

            // The box Text is used rather than the selected item, so a path typed or pasted by
            // hand is validated as well.
            WriteToValidationLog("Input XML: " + uxXMLSourceFile.Text, Color.Black);
            WriteToValidationLog("Input XSD: " + uxXSDSourceFile.Text, Color.Black);
            WriteToValidationLog("IgnoreErrors: " + uxIgnoreErrorsFile.Text, Color.Black);

            // The list is loaded only when the Active box is checked and the file exists;
            // otherwise nothing is ignored even if a file is named.
            if (uxIgnoreErrorsActive.Checked && File.Exists(uxIgnoreErrorsFile.Text))
            {
                WriteToValidationLog("Ignore errors list:", Color.Black);

                // Each line is trimmed, blank lines are dropped and lines starting with a
                // semicolon are comments: "  ; note " trims to "; note" and is skipped, while "
                // invalid child element " becomes "invalid child element".
                IEnumerable<string> lLines =
                    File.ReadAllLines(uxIgnoreErrorsFile.Text)
                    .Select((string line) => line.Trim())
                    .Where((string line) => !String.IsNullOrEmpty(line))
                    .Where((string line) => !line.StartsWith(";"));

                mIgnoreErrorLines.AddRange(lLines);

                // Echoing the list into the log records which filters shaped the counts.
                foreach (string line in mIgnoreErrorLines)
                {
                    WriteToValidationLog("- " + line, Color.DarkSlateGray);
                }
            
            }
            else
            {
                WriteToValidationLog("Ignore errors not active", Color.Black);
            }

            WriteToValidationLog("----------------------------------------------------------", Color.Black);

            if (System.IO.File.Exists(uxXMLSourceFile.Text)
                && System.IO.File.Exists(uxXSDSourceFile.Text))
            {
                XmlReaderSettings lSettings = new XmlReaderSettings();
                // A schema that does not load, such as one of another target namespace, is logged
                // and nothing is validated.
                try
                {
                    // The schema is registered under a fixed target namespace.
                    lSettings.Schemas.Add("http://drives.colorado.gov/dr3447a", uxXSDSourceFile.Text);
                }
                catch (Exception ex) when (ex is XmlSchemaException || ex is XmlException)
                {
                    WriteToValidationLog("EXCEPTION: " + ex.Message, Color.Magenta, 2);
                    WriteToValidationLog("Processing failed.", Color.Red);
                    return;
                }
                lSettings.ValidationType = ValidationType.Schema;
                // Without this flag warnings are not passed to the handler, so the WARNING branch
                // there would never be reached.
                lSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // With a handler attached, validation problems are reported to it instead of being
                // thrown, so reading continues past each invalid node.
                lSettings.ValidationEventHandler += new ValidationEventHandler(SettingsValidationEventHandler);

                using (XmlReader lXmlReader = XmlReader.Create(uxXMLSourceFile.Text, lSettings))
                {
                    WriteToValidationLog("Processing started.", Color.Black);

                    try
                    {
                        // The loop body is empty because reading each node is what drives
                        // validation; the handler does the reporting.
                        while (lXmlReader.Read())
                        {

                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here, such as a well-formedness error in the XML, stops
                        // reading at that point; messages reported before it keep their counts,
                        // and "Processing complete." is still written below.
                        WriteToValidationLog("EXCEPTION: " + ex.Message, Color.Magenta, 2);
                    }
                    
                }
                WriteToValidationLog("Processing complete.", Color.Black);
            }
            else
            {
                // Each missing file gets its own line, so both are reported when neither exists.
                if (!System.IO.File.Exists(uxXMLSourceFile.Text))
                {
                    WriteToValidationLog("Error: XML source file not found.", Color.Red);
                }
                if (!System.IO.File.Exists(uxXSDSourceFile.Text))
                {
                    WriteToValidationLog("Error: XSD schema file not found.", Color.Red);
                }

                WriteToValidationLog("Processing failed.", Color.Red);
            }

            // The counts are printed even when a file is missing; in that case they stay zero.
            WriteToValidationLog(String.Format("Error count: {0}", mErrorCount), Color.Black);
            WriteToValidationLog(String.Format("Duplicate count: {0}", mDuplicateCount), Color.Black);
            WriteToValidationLog(String.Format("Ignored count: {0}", mIgnoredCount), Color.Black);
        }

        /// <summary>
        /// Appends one line to the log in the given color. The selection is moved to the end with
        /// zero length so the color applies only to the text appended next; a null text appends
        /// nothing but the line feeds. With aLineFeeds of 2 a message is followed by one blank
        /// line.
        /// </summary>
        private void WriteToValidationLog(string aText, Color aColor, int aLineFeeds = 1)
        {
            var lOldColor = uxValidationLog.ForeColor;

            try
            {
                this.uxValidationLog.SelectionStart = uxValidationLog.TextLength;
                this.uxValidationLog.SelectionLength = 0;

                this.uxValidationLog.SelectionColor = aColor;
                this.uxValidationLog.AppendText(aText ?? "");

                for (int i = 0; i < aLineFeeds; ++i)
                {
                    this.uxValidationLog.AppendText(Environment.NewLine);
                }
            }
            finally
            {
                // Restores the previous color so text added later by other means does not inherit
                // the last message color.
                this.uxValidationLog.ForeColor = lOldColor;
                this.uxValidationLog.SelectionColor = lOldColor;
            }
        }


        /// <summary>
        /// Opens a file or link with its associated program. A Win32Exception falls back to
        /// starting a text editor by executable name; when that fails too, a message says so. An
        /// empty file name opens nothing.
        /// </summary>
        private void ShellExecFile(string aFileName)
        {
            if (string.IsNullOrEmpty(aFileName))
            {
                return;
            }
            try
            {
                // This first Process is disposed before the fallback starts, so the fallback
                // creates its own.
                using (Process lProcess = new Process())
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        lProcess.StartInfo.FileName = aFileName;
                        // Shell execution lets a document open in its associated program and a web
                        // address open in the default browser.
                        lProcess.StartInfo.UseShellExecute = true;
                        lProcess.Start();
                    }
                    finally
                    {
                        // The finally resets the wait cursor even when Start throws, before the
                        // catch below runs.
                        Cursor.Current = Cursors.Default;
                    }
                }

            }
            catch (Win32Exception)
            {
                // Only a Win32Exception, for example when no program is associated with the file,
                // leads here; other exceptions are not caught.
                using (Process lProcess = new Process())
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        lProcess.StartInfo.FileName = "notepad++.exe";
                        // The path is wrapped in double quotes so a path with spaces reaches the
                        // editor as one argument.
                        lProcess.StartInfo.Arguments = "\"" + aFileName + "\"";
                        lProcess.Start();
                    }
                    catch (Win32Exception ex)
                    {
                        MessageBox.Show(this, "Unable to open " + aFileName + ": " + ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                
            }
        }

        private void uxXMLSourceFilePrompt_Click(object sender, EventArgs e)
        {
            ShellExecFile(uxXMLSourceFile.Text);
        }

        private void uxXSDSourceFilePrompt_Click(object sender, EventArgs e)
        {
            ShellExecFile(uxXSDSourceFile.Text);
        }

        private void uxIgnoreErrorsFilePrompt_Click(object sender, EventArgs e)
        {
            ShellExecFile(uxIgnoreErrorsFile.Text);
        }

        /// <summary>
        /// Strips double quotes when the box loses focus, so a pasted "C:\a b\x.xml" becomes C:\a
        /// b\x.xml and the File.Exists checks during validation can find it.
        /// </summary>
        private void uxXMLSourceFile_Leave(object sender, EventArgs e)
        {
            uxXMLSourceFile.Text = uxXMLSourceFile.Text.Replace("\"", "");
        }

        /// <summary>
        /// Starts the picker where the box points: an existing file opens its folder with the file
        /// preselected, an existing folder opens that folder, and anything else opens the user's
        /// Documents folder. The box changes only when the dialog returns OK; cancelling keeps the
        /// old text.
        /// </summary>
        private void uxSelectXML_Click(object sender, EventArgs e)
        {
            String lInitialFolder;
            String lInitialFileName;

            if (File.Exists(uxXMLSourceFile.Text))
            {
                lInitialFolder = Path.GetDirectoryName(uxXMLSourceFile.Text);
                lInitialFileName = Path.GetFileName(uxXMLSourceFile.Text);
            }
            else
            {
                if (Directory.Exists(uxXMLSourceFile.Text))
                {
                    lInitialFolder = uxXMLSourceFile.Text;
                }
                else
                {
                    lInitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                lInitialFileName = "";
            }
            OpenXMLSourceFileDialog.InitialDirectory = lInitialFolder;
            OpenXMLSourceFileDialog.FileName = lInitialFileName;

            if (OpenXMLSourceFileDialog.ShowDialog() == DialogResult.OK)
            {
                uxXMLSourceFile.Text = OpenXMLSourceFileDialog.FileName;
            }
        }

        private void OpenXMLSourceFileDialog_FileOk(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Same starting-folder rules as the XML picker, applied to the XSD box and its dialog.
        /// </summary>
        private void uxSelectXSD_Click(object sender, EventArgs e)
        {
            String lInitialFolder;
            String lInitialFileName;

            if (File.Exists(uxXSDSourceFile.Text))
            {
                lInitialFolder = Path.GetDirectoryName(uxXSDSourceFile.Text);
                lInitialFileName = Path.GetFileName(uxXSDSourceFile.Text);
            }
            else
            {
                lInitialFileName = "";
                if (Directory.Exists(uxXSDSourceFile.Text))
                {
                    lInitialFolder = uxXSDSourceFile.Text;
                }
                else
                {
                    lInitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }

            OpenXSDSourceFileDialog.InitialDirectory = lInitialFolder;
            OpenXSDSourceFileDialog.FileName = lInitialFileName;

            if (OpenXSDSourceFileDialog.ShowDialog() == DialogResult.OK)
            {
                uxXSDSourceFile.Text = OpenXSDSourceFileDialog.FileName;
            }
        }

        /// <summary>
        /// Saves the log with its colors and then opens the saved file with its associated program.
        /// </summary>
        private void uxSaveLog_Click(object sender, EventArgs e)
        {
            SaveFileDialog lDialog = new SaveFileDialog();

            lDialog.Title = "Save log to RTF file";
            lDialog.Filter = "RTF files|*.rtf";
            lDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (lDialog.ShowDialog() == DialogResult.OK)
            {
                // SaveFile with only a path writes rich text format, which keeps the per-message
                // colors.
                uxValidationLog.SaveFile(lDialog.FileName);

                ShellExecFile(lDialog.FileName);
            }
        }

        /// <summary>
        /// Same quote stripping as for the XML box, so pasted quoted paths pass the existence
        /// checks.
        /// </summary>
        private void uxXSDSourceFile_Leave(object sender, EventArgs e)
        {
            uxXSDSourceFile.Text = uxXSDSourceFile.Text.Replace("\"", "");
        }

        private void uxVelvoMexURL_Click(object sender, EventArgs e)
        {
            // Opens a fixed web address through the shell, so it appears in the default browser.
            ShellExecFile("https://www.velvomex.example/othersoftware/");
        }

        private void uxSkipBlankValueErrors_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same starting-folder rules as the XML picker, applied to the ignore-errors box and its
        /// dialog.
        /// </summary>
        private void uxSelectIgnoreErrors_Click(object sender, EventArgs e)
        {
            String lInitialFolder;
            String lInitialFileName;

            if (File.Exists(uxIgnoreErrorsFile.Text))
            {
                lInitialFolder = Path.GetDirectoryName(uxIgnoreErrorsFile.Text);
                lInitialFileName = Path.GetFileName(uxIgnoreErrorsFile.Text);
            }
            else
            {
                lInitialFileName = "";
                if (Directory.Exists(uxIgnoreErrorsFile.Text))
                {
                    lInitialFolder = uxIgnoreErrorsFile.Text;
                }
                else
                {
                    lInitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }

            OpenIgnoreErrorsFileDialog.InitialDirectory = lInitialFolder;
            OpenIgnoreErrorsFileDialog.FileName = lInitialFileName;

            if (OpenIgnoreErrorsFileDialog.ShowDialog() == DialogResult.OK)
            {
                uxIgnoreErrorsFile.Text = OpenIgnoreErrorsFileDialog.FileName;
            }
        }
    }
}
