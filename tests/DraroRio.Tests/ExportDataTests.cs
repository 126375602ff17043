using System.Data;
using System.IO;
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
            string dir = Path.Combine(Path.GetTempPath(), "draro-export-" + System.Guid.NewGuid().ToString("N"));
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
    }
}
