using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace DraroRio.Tests
{
    public class ExportDataTests
    {
        [Fact]
        public void ExportExcel_WritesAWorkbookThatOpensAgain()
        {
            var dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            dt.Rows.Add("a", "1.5");
            dt.Rows.Add("b", "2.5");
            string dir = TestFolders.New("draro-export");
            string path = dir;

            Assert.True(ExportData.Export.ExportExcel(dt, "sheet", ref path, "Readings"));
            Assert.True(ExportData.Export.ExportExcel(dt, "sheet", ref path));

            var app = new Microsoft.Office.Interop.Excel.Application();
            var book = app.Workbooks.Open(Path.Combine(dir, "sheet.xls"));
            var used = book.ActiveSheet.UsedRange;
            Assert.Equal(5, used.Rows.Count);
            Assert.Equal("Readings", book.ActiveSheet.Name);
            Assert.Equal("b", (string)used.Cells[5, 1].Value2);
        }

        [Fact]
        public void ExportCsv_AppendsToAnExistingFileAndImportsBack()
        {
            string dir = TestFolders.New("draro-csv");
            for (int i = 0; i < 2; i++)
            {
                var dt = new DataTable();
                dt.Columns.Add("Name");
                dt.Columns.Add("Value");
                dt.Rows.Add("a" + i, "1,5 \"mm\"");
                dt.Rows.Add("b" + i, null);
                string path = dir;
                Assert.True(ExportData.Export.ExportCsv(dt, "report", ref path));
            }

            DataTable back = ExportData.Export.ImportCSVFile(Path.Combine(dir, "report.csv"));
            Directory.Delete(dir, true);
            Assert.Equal(new[] { "Name", "Value" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName });
            Assert.Equal(4, back.Rows.Count);
            Assert.Equal("b1", back.Rows[3]["Name"]);
            Assert.Equal("1,5 \"mm\"", back.Rows[2]["Value"]);
            Assert.Equal(System.DBNull.Value, back.Rows[3]["Value"]);
        }

        [Fact]
        public void SaveDataTable_LoadsBackIntoATableAndCopies()
        {
            var dt = new DataTable("Readings");
            dt.Columns.Add("X", typeof(double));
            dt.Rows.Add(1.25);
            string dir = TestFolders.New("draro-xml");
            Assert.True(ExportData.Export.SaveDataTable(dt, dir, "cal.xml"));

            var loaded = new DataTable();
            Assert.True(ExportData.Export.LoadDataTable(ref loaded, Path.Combine(dir, "cal.xml")));
            Directory.Delete(dir, true);
            var copy = loaded.Clone();
            Assert.True(ExportData.Export.CopyTable(loaded, ref copy));
            Assert.Equal(1.25, (double)Assert.Single(copy.Rows.Cast<DataRow>())["X"]);
        }
    }
}
