using System;
using System.Data;
using System.IO;
using CustomIO;
using Xunit;

namespace DraroRio.Tests
{
    public class CustomIOTests
    {
        private static DataTable Readings()
        {
            var dt = new DataTable("Readings");
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Count", typeof(int));
            dt.Columns.Add("Value", typeof(double));
            dt.Rows.Add("a", 1, 1.5);
            dt.Rows.Add("b", 2, 2.5);
            return dt;
        }

        private static string NewFolder()
        {
            return TestFolders.New("draro-custio");
        }

        // No owner form is given, so no dialog can open; the folder is passed in.
        private static string Export(CustIO io, LogFileType type, DataTable dt, FileWiteOption option = FileWiteOption.Append)
        {
            string dir = NewFolder();
            return Export(io, type, dt, ref dir, option);
        }

        private static string Export(CustIO io, LogFileType type, DataTable dt, ref string dir, FileWiteOption option)
        {
            CustIO_Result result = io.EXPORT(type, dt, "log", ref dir, option);
            Assert.True(result.Status == CustIO_STATUS.FILE_SAVED, result.ErrMsg);
            return result.Path;
        }

        [Fact]
        public void Csv_RoundTripsWithTheGivenSeparator()
        {
            var io = new CustIO(null, ";");
            string path = Export(io, LogFileType.StandardCSV, Readings());

            Assert.Equal("Name;Count;Value", File.ReadAllLines(path)[0]);
            DataTable back = io.ImportCSVFile(path);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("b", back.Rows[1]["Name"]);
            Assert.Equal("2.5", back.Rows[1]["Value"]);
        }

        [Fact]
        public void Xml_RoundTripsWithColumnTypes()
        {
            var io = new CustIO();
            string path = Export(io, LogFileType.XML, Readings());

            DataTable back = io.ImportXML(path);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal(2, back.Rows[1]["Count"]);
            Assert.Equal(2.5, back.Rows[1]["Value"]);
        }

        [Fact]
        public void Excel_RoundTripsThroughTheExcelStandIn()
        {
            var io = new CustIO();
            string path = Export(io, LogFileType.Excel, Readings());

            Assert.EndsWith(".xls", path);
            DataTable back = io.ImportExcel(path);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("b", back.Rows[1]["Name"]);
            Assert.Equal(2, back.Rows[1]["Count"]);
            Assert.Equal(2.5f, back.Rows[1]["Value"]);
        }

        [Fact]
        public void Xlsx_WritesAWorkbookAndAppendsBelowItsRows()
        {
            var io = new CustIO();
            string dir = NewFolder();
            Export(io, LogFileType.XLSX, Readings(), ref dir, FileWiteOption.Append);
            string path = Export(io, LogFileType.XLSX, Readings(), ref dir, FileWiteOption.Append);

            Assert.EndsWith(".xlsx", path);
            DataTable back = io.ImportExcel(path);
            Assert.Equal(4, back.Rows.Count);
            Assert.Equal("b", back.Rows[3]["Name"]);
            Assert.Equal(2, back.Rows[3]["Count"]);
            Assert.Equal(2.5f, back.Rows[3]["Value"]);
        }

        [Fact]
        public void Export_AppendsToAnExistingFileAndOverWriteReplacesIt()
        {
            var io = new CustIO();
            string dir = NewFolder();
            Export(io, LogFileType.StandardCSV, Readings(), ref dir, FileWiteOption.Append);
            string path = Export(io, LogFileType.StandardCSV, Readings(), ref dir, FileWiteOption.Append);
            Assert.Equal(4, io.ImportCSVFile(path).Rows.Count);

            Export(io, LogFileType.StandardCSV, Readings(), ref dir, FileWiteOption.OverWrite);
            Assert.Equal(2, io.ImportCSVFile(path).Rows.Count);
        }
    }
}
