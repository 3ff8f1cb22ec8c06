/*
 * Drives the XML validation form through reflection: it fills the private file boxes and check
 * boxes as a user would, calls the Validate click handler directly and reads back the log text.
 * Sample XML, schema and ignore files are resolved from a samples folder three levels above the
 * test output directory. The tests check counts in the log for clean, invalid, ignore-filtered and
 * duplicate-skipping runs, and the messages for missing files.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrameNia;
using Xunit;

namespace MapMagic.Tests
{
    public class BrameNiaTests
    {
        /// <summary>
        /// Resolved once from the test output directory; it only points at real files when the test
        /// binaries sit three levels below the solution folder.
        /// </summary>
        static readonly string mSamples = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../007_BrameNia/samples"));

        /// <summary>
        /// GetField returns null for a misspelt name, so a renamed control shows up here as a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(Form1 aForm, string aName)
        {
            return (T)typeof(Form1).GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(aForm);
        }

        /// <summary>
        /// Fills the form's boxes as a user would, then clicks Validate and returns the log.
        /// </summary>
        static string Validate(string aXml, string aXsd = "dr3447-schema.xsd", string aIgnoreFile = null, bool aSkipDuplicates = false)
        {
            using (var lForm = new Form1())
            {
                Field<ComboBox>(lForm, "uxXMLSourceFile").Text = Path.Combine(mSamples, aXml);
                Field<ComboBox>(lForm, "uxXSDSourceFile").Text = Path.Combine(mSamples, aXsd);
                // With no ignore file the path box is left empty and the ignore option unchecked,
                // so the ignore list plays no part.
                Field<ComboBox>(lForm, "uxIgnoreErrorsFile").Text = aIgnoreFile == null ? "" : Path.Combine(mSamples, aIgnoreFile);
                Field<CheckBox>(lForm, "uxIgnoreErrorsActive").Checked = aIgnoreFile != null;
                Field<CheckBox>(lForm, "uxSkipDuplicateErrors").Checked = aSkipDuplicates;
                // The handler runs synchronously on the test thread with a null sender; any
                // exception it throws reaches the test wrapped in TargetInvocationException.
                typeof(Form1).GetMethod("uxValidateXML_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lForm, new object[] { null, EventArgs.Empty });
                // The log is read inside the using block, before the form and its controls are
                // disposed.
                return Field<RichTextBox>(lForm, "uxValidationLog").Text;
            }
        }

        [Fact]
        public void ValidFilePassesWithNoErrors()
        {
            string lLog = Validate("valid.xml");
            Assert.Contains("Processing complete.", lLog);
            Assert.Contains("Error count: 0", lLog);
        }

        [Fact]
        public void InvalidFileListsEachError()
        {
            string lLog = Validate("invalid.xml");
            Assert.Contains("ERROR: ", lLog);
            Assert.Contains("Error count: 5", lLog);
            Assert.Contains("Duplicate count: 0", lLog);
        }

        [Fact]
        public void IgnoreListDropsMatchingMessagesAndSkipsComments()
        {
            // Ignoring one of invalid.xml's five errors gives 4 errors and 1 ignored; the log
            // echoes each ignore entry as "- text" but must not echo the comment entry.
            string lLog = Validate("invalid.xml", aIgnoreFile: "IgnoreErrors.txt");
            Assert.Contains("- CrashDate", lLog);
            Assert.DoesNotContain("- ; One", lLog);
            Assert.Contains("Error count: 4", lLog);
            Assert.Contains("Ignored count: 1", lLog);
        }

        [Fact]
        public void SkipDuplicatesCountsRepeatedMessages()
        {
            // Skipping duplicates turns the same five errors into 4 counted and 1 duplicate.
            string lLog = Validate("invalid.xml", aSkipDuplicates: true);
            Assert.Contains("Error count: 4", lLog);
            Assert.Contains("Duplicate count: 1", lLog);
        }

        [Fact]
        public void FilePromptWithNoFileOpensNothing()
        {
            using (var lForm = new Form1())
            {
                // The test passes as long as clicking the prompt with no file chosen throws
                // nothing.
                typeof(Form1).GetMethod("uxXMLSourceFilePrompt_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lForm, new object[] { null, EventArgs.Empty });
            }
        }

        [Fact]
        public void MissingFilesFailProcessing()
        {
            // Both missing inputs are reported before processing is declared failed.
            string lLog = Validate("none.xml", "none.xsd");
            Assert.Contains("Error: XML source file not found.", lLog);
            Assert.Contains("Error: XSD schema file not found.", lLog);
            Assert.Contains("Processing failed.", lLog);
        }
    }
}
