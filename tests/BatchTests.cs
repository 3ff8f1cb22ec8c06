using System;
using cmRestBatch;
using Xunit;

namespace MapMagic.Tests
{
    public class BatchTests
    {
        internal static int RunMain(params string[] aArgs)
        {
            return (int)typeof(BatchAction).Assembly.EntryPoint.Invoke(null, new object[] { aArgs });
        }

        [Fact]
        public void MainReturnsOneOnBadArguments()
        {
            Assert.Equal(1, RunMain());
            Assert.Equal(1, RunMain("http://127.0.0.1:1/", "no-such-file.csv"));
        }

        [Fact]
        public void ExportStudyToTableReadsOverwriteFlagInAnyCase()
        {
            string[] lRow = { "ExportStudyToTable", "g", "u", "p", "", "Proj", "Study", "Fields", "Conn", "Table", "TRUE" };
            Assert.True(new BatchActionExportStudyToTable(lRow).OverwriteTable);
            lRow[10] = "yes";
            Assert.Throws<FormatException>(() => new BatchActionExportStudyToTable(lRow));
        }
    }
}
