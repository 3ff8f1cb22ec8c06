/*
 * Checks report-string parsing and parameter serialisation in RestParams, and the round trip of
 * the filter, report and intersection selection dialogs. The private members of the dialogs are
 * reached by reflection, through Call for methods and GetField for controls. Each dialog is filled
 * from input strings or lists, changed the way a user would change it, and read back as the string
 * or list the caller receives.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VelvoMex.MapMagicCMO;
using Xunit;

namespace MapMagic.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Three templates of different object types; "Pins, all" carries a comma so that the
        /// escaped form in report strings is exercised.
        /// </summary>
        const string TemplatesXml = "<CmSqlObjects>" +
            "<CmSqlObject><Name>Severity</Name><ObjType>chart.template</ObjType></CmSqlObject>" +
            "<CmSqlObject><Name>Pins, all</Name><ObjType>pinmap.template</ObjType></CmSqlObject>" +
            "<CmSqlObject><Name>Page</Name><ObjType>layout.template</ObjType></CmSqlObject>" +
            "</CmSqlObjects>";

        /// <summary>
        /// The method is looked up by name across public and non-public instance members; an
        /// overloaded name would make GetMethod throw AmbiguousMatchException.
        /// </summary>
        static object Call(object aTarget, string aMethod, params object[] aArgs)
        {
            return aTarget.GetType().GetMethod(aMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(aTarget, aArgs);
        }

        [Fact]
        public void ParseReportStringKeepsOnlyTypeNamePairsAndSetsLayouts()
        {
            var lParams = new RestParams();
            // Only type:name pairs survive: "a:b:c" and the empty entry after the final comma are
            // dropped, the chart gets the Default.chart layout and the layout entry sets the
            // layout to Page.
            lParams.ParseReportString("chart.template:Severity,layout.template:Page,a:b:c,");
            Assert.Equal(2, lParams.Reports.Count);
            Assert.Equal("Default.chart", lParams.Reports[0].Layout);
            Assert.Equal("Severity", lParams.Reports[0].Template);
            Assert.Equal("Page", lParams.Reports[1].Layout);
        }

        [Fact]
        public void ParameterXmlHoldsEachPropertyAsNameValue()
        {
            var lParams = new RestParams();
            lParams.Properties.Add(new RestParams.Property { Name = "FirstDate", Value = "01/01/2024" });
            // With no filter set, the display text must show Filter as Clear and leave out
            // CidCsvList.
            string lDisplay = lParams.ToDisplayString();
            Assert.StartsWith("<Properties>", lParams.PropertiesXml);
            Assert.Contains("<Properties><Name>FirstDate</Name><Value>01/01/2024</Value></Properties>", lParams.PropertiesXml);
            Assert.Contains("\"Filter\": \"Clear\"", lDisplay);
            Assert.DoesNotContain("CidCsvList", lDisplay);
        }

        [Fact]
        public void SelectFilterClearIsExclusiveAndRoundTrips()
        {
            using (var lDialog = new SelectFilterDialog())
            {
                // Trace: Night and Wet start checked; checking Clear (item 0) unchecks them and
                // leaves "Clear", then checking Wet (item 2) unchecks Clear and leaves only "Wet".
                Call(lDialog, "SetFilters", new List<string> { "Clear", "Night", "Wet" }, "Night,Wet");
                Assert.Equal("Night,Wet", Call(lDialog, "GetFilters"));
                var lList = (CheckedListBox)typeof(SelectFilterDialog).GetField("cbl_FilterList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lDialog);
                lList.SetItemChecked(0, true);
                Assert.Equal("Clear", Call(lDialog, "GetFilters"));
                lList.SetItemChecked(2, true);
                Assert.Equal("Wet", Call(lDialog, "GetFilters"));
            }
        }

        [Fact]
        public void SelectReportRoundTripsTheSelectedString()
        {
            using (var lDialog = new SelectReportDialog())
            {
                // Short type prefixes are matched against the templates' full ObjType values, "\,"
                // is an escaped comma inside a name, and "chart:Other" matches no template and is
                // dropped from the selection and from the rebuilt string.
                lDialog.SetReports(TemplatesXml, "pinmap:Pins\\, all,layout:Page,chart:Other");
                var lTags = lDialog.GetSelectedReports().Select(aItem => (SelectReportDialog.TemplateTag)aItem.Tag).ToList();
                Assert.Equal(new[] { "Pins, all", "Page" }, lTags.Select(aTag => aTag.Name));
                Assert.Equal("pinmap.template", lTags[0].ObjType);
                Assert.Equal("pinmap:Pins\\, all,layout:Page", lDialog.GetSelectedReportsString());
            }
        }

        [Fact]
        public void SelectIntersectionListsOnlyFullPairs()
        {
            using (var lDialog = new SelectIntersectionDialog())
            {
                // Only two-item entries with both streets filled are listed, joined with " & ".
                lDialog.SetIntersectionList(new List<List<string>> { new List<string> { "MAIN ST", "1ST AVE" }, new List<string> { "MAIN ST", "" }, new List<string> { "A", "B", "C" } });
                var lList = (ListBox)typeof(SelectIntersectionDialog).GetField("lb_IntersectionList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lDialog);
                Assert.Equal(new object[] { "MAIN ST & 1ST AVE" }, lList.Items.Cast<object>());
                // OK with nothing selected keeps the dialog open.
                lDialog.Show();
                ((Button)typeof(SelectIntersectionDialog).GetField("btn_Ok", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lDialog)).PerformClick();
                Assert.Equal(DialogResult.None, lDialog.DialogResult);
                Assert.True(lDialog.Visible);
                // Once an item is selected, the pair comes back as its two separate street names.
                lList.SelectedIndex = 0;
                Assert.Equal(new[] { "MAIN ST", "1ST AVE" }, lDialog.GetSelectedIntersection());
            }
        }
    }
}
