using System;
using System.Data;
using System.IO;
using Microsoft.Reporting.WinForms;
using CustomIO;
using DraroRio.Database;
using DraroRio.Reports.General;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Puts one roll's report data (Queries.GetReportData) into a LocalReport with the roll report
    /// definition (RollReport.rdlc), and saves it rendered. The prefix (the frame name, when logs
    /// carry it) starts the report's file name.
    /// </summary>
    public class RollReportDisplay
    {
        public const string REPORT_DEFINITION = "DraroRio.Reports.FrameReports.RollReport.rdlc";

        private long RollID;
        private LocalReport Report;
        private string Prefix;

        public RollReportDisplay(long RollID, LocalReport Report, string Prefix)
        {
            this.RollID = RollID;
            this.Report = Report;
            this.Prefix = Prefix ?? string.Empty;
            ReportFileName = string.Empty;
        }

        /// <summary>
        /// The file name (no extension) of the loaded roll: prefix and report title, characters
        /// that a file name can't hold replaced by "_".
        /// </summary>
        public string ReportFileName { get; private set; }

        /// <summary>
        /// Reads the roll from the database in DatabaseFolder; every table the definition names is
        /// supplied, empty where the roll has none (a static report has one channel).
        /// </summary>
        public void LoadReport(string DatabaseFolder)
        {
            ReportInfo Info = new Queries(DatabaseFolder, "RollReportDisplay").GetReportData(RollID);

            Report.ReportEmbeddedResource = REPORT_DEFINITION;
            Report.DataSources.Clear();
            foreach (TableName Table in Enum.GetValues(typeof(TableName)))
            {
                string Name = TableNames.Get(Table);
                DataTable dt = Info.Data.Tables.Contains(Name) ? Info.Data.Tables[Name] : new DataTable(Name);
                Report.DataSources.Add(new ReportDataSource(Name, dt));
            }

            string Title = RollID.ToString();
            if (Info.Data.Tables.Contains(TableNames.Get(TableName.RollStats)))
            {
                Title = Info.Data.Tables[TableNames.Get(TableName.RollStats)].Rows[0]["ReportTitle"].ToString();
            }
            ReportFileName = string.Join("_", (Prefix + Title).Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Renders the report in the format SaveFormatNames gives for FileType and writes it to
        /// the folder; returns the file's full path.
        /// </summary>
        public string Save(string FolderPath, LogFileType FileType)
        {
            SaveFormatNames Format = new SaveFormatNames(FileType);
            string FilePath = Path.Combine(FolderPath, ReportFileName + Format.Extension);
            File.WriteAllBytes(FilePath, Report.Render(Format.Type));
            return FilePath;
        }

        public void SavePDF(string FilePath)
        {
            File.WriteAllBytes(FilePath, Report.Render("PDF"));
        }
    }
}
