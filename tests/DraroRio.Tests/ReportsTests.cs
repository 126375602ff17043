using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CustomIO;
using DraroRio.Database;
using DraroRio.Reports.FrameReports;
using DraroRio.Reports.General;
using SqLiteInterface;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// A database of its own, made by the program's start-up call, in the folder the report screens
    /// read (Application.CompanyName as the program's code sees it: its own assembly's company). The
    /// screens take no folder, so the database name is unique instead. A frame unit (type 3) is registered in it, and log files go to a folder of their own.
    /// The settings are put back afterwards.
    /// </summary>
    public class ReportsFixture : IDisposable
    {
        public const long UnitID = 5;
        public readonly string Company = typeof(frmContainer).Assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
        public readonly string LogFolder = TestFolders.New("DraroRioReports");
        private readonly string OldDatabaseName = GeneralSettings.DatabaseName;
        private readonly string OldLogPath = GeneralSettings.LogPath();
        private readonly string DatabaseFile;

        public ReportsFixture()
        {
            GeneralSettings.DatabaseName = "ReportsTest-" + Guid.NewGuid().ToString("N") + ".db3";
            Directory.CreateDirectory(LogFolder);
            GeneralSettings.LogPath(string.Empty, false, LogFolder);
            var StartUp = new DatabaseLite(Company, "Program", DbSchema.UpdateSchema);
            DatabaseFile = StartUp.GetDataTable("PRAGMA database_list;").Rows[0]["file"].ToString();
            using (var conn = new SQLiteConnection(Schema.GetConnectionString(DatabaseFile)))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand("INSERT INTO tblUnit (UnitID, UnitType, UnitName) VALUES (@u, 3, @n);", conn))
                {
                    cmd.Parameters.AddWithValue("@u", UnitID);
                    cmd.Parameters.AddWithValue("@n", "Frame 1");
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            GeneralSettings.DatabaseName = OldDatabaseName;
            GeneralSettings.LogPath(string.Empty, false, OldLogPath);
            GeneralSettings.Save(false, false);
            SQLiteConnection.ClearAllPools();
            File.Delete(DatabaseFile);
            Directory.Delete(LogFolder, true);
        }
    }

    public class ReportsTests : IClassFixture<ReportsFixture>
    {
        private readonly ReportsFixture fx;
        private readonly List<string> Messages = new List<string>();

        public ReportsTests(ReportsFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Logs a roll as the unit window does: roll info, then three scans of channel 0 with three
        /// zones each. Returns the logger.
        /// </summary>
        private ScanLogReport LogRoll(string Recipe)
        {
            var log = new ScanLogReport(null, fx.Company, (msg, level) => { lock (Messages) Messages.Add(msg); }, ReportsFixture.UnitID, "127.0.0.1");
            Assert.Equal(ScanLogReport.ErrorCode.OK, log.AddRollInfo(new RollReportArgs(Recipe, "", 2, new[] { "Moisture", "Weight" }, "Frame 1", "Drive", "Operator")));
            for (int scan = 0; scan < 3; scan++)
            {
                log.Addreading(new RollReportReadingArgs(0, 0, 8f + scan / 10f, 10, 0, 9.5f, 6.5f, 9, 7, 8,
                    (100 + scan).ToString(), "m", 0, 3, new object[] { 7.9f, 8.0f, 8.1f + scan / 10f }, 2));
            }
            return log;
        }

        /// <summary>Runs the message loop until the condition holds (or fails after 20 s).</summary>
        internal static void WaitFor(Func<bool> Condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Selects the roll in Roll Reports, opens its holder (T) with the button named View,
        /// presses the holder's Save and gives the status it then shows.
        /// </summary>
        private string SaveFromHolder<T>(frmContainer main, long roll, string View) where T : Form
        {
            var frm = OpenScanReports(main);
            var tree = Find<TreeView>(frm, "trvReport");
            tree.SelectedNode = tree.Nodes.Find(roll.ToString(), true).Single();
            string status = null;
            using (new Modal<T>(f =>
            {
                if (status == null)
                {
                    status = string.Empty;
                    Find<Button>(f, "btnSave").PerformClick();
                }
                status = f.Controls.OfType<Label>().Single().Text;
                return status.Length > 0;
            }))
            {
                Find<Button>(frm, View).PerformClick();
            }
            return status;
        }

        /// <summary>
        /// While a modal window runs, acts on every form of type T that opens: Act gets the form and
        /// returns true once it is done with it (the form is then closed).
        /// </summary>
        private sealed class Modal<T> : IDisposable where T : Form
        {
            private readonly Timer timer = new Timer { Interval = 50 };

            public Modal(Func<T, bool> Act)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (T f in Application.OpenForms.OfType<T>().ToList())
                        if (f.Visible && Act(f))
                            f.Close();
                };
                timer.Start();
            }

            public void Dispose() { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>Answers message boxes with the button named by Answer; records their texts.</summary>
        private static Timer AnswerMessageBoxes(List<string> Texts, Func<string, string> Answer)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    string text = field == null ? f.Text : (string)field.GetValue(f);
                    Texts.Add(text);
                    f.Controls.OfType<Button>().First(b => b.Text == Answer(text)).PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static garroLio.ValidateClient NewClient() =>
            new garroLio.ValidateClient("DraroRioReportsTest", TestFolders.New("licence"));

        private frmScanReports OpenScanReports(frmContainer main)
        {
            var frm = new frmScanReports(main) { MdiParent = main };
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void LoggedRoll_IsStoredWithItsReadingsAndZones_AndTheNextRollTakesTheNextIndex()
        {
            long first = LogRoll("Paper 80").RollID;
            long second = LogRoll("Paper 80").RollID;

            ReportInfo report = new Queries(fx.Company, "Test").GetReportData(first);
            Assert.True(report.Header.Valid);
            DataRow roll = report.Data.Tables["RollStats"].Rows[0];
            // Titles are numbered by the unit's file index: the next roll takes the next number.
            int index = int.Parse(roll["ReportTitle"].ToString().Substring("Paper 80 - ".Length));
            Assert.Equal("Paper 80", roll["Product"]);
            Assert.Equal("Frame 1", roll["UnitName"]);
            Assert.Equal("102 (m)", roll["Length"]);
            DataRow stats = report.Data.Tables["ChannelStats1"].Rows[0];
            Assert.Equal(3L, stats["NoOfScans"]);
            Assert.Equal(8.1, Convert.ToDouble(stats["AvgReading"]), 3);
            Assert.Equal("Moisture", report.Data.Tables["Trend1"].Rows[0]["ChannelName"]);
            double[] profile = report.Data.Tables["Profile1"].Rows.Cast<DataRow>().Select(r => Math.Round(Convert.ToDouble(r["ZoneAverage"]), 2)).ToArray();
            Assert.Equal(new[] { 7.9, 8.0, 8.2 }, profile);

            DataRow next = new Queries(fx.Company, "Test").GetReportData(second).Data.Tables["RollStats"].Rows[0];
            Assert.Equal("Paper 80 - " + (index + 1), next["ReportTitle"]);
            Assert.Equal("ReelNo 2", next["ReelNo"]);
        }

        [Fact]
        public void ScanReports_ListsTheLoggedRollUnderItsCustomerUnitAndDate()
        {
            long roll = LogRoll("Film 30").RollID;
            var main = new frmContainer { vClient = NewClient() };
            main.Show();
            try
            {
                var frm = OpenScanReports(main);
                TreeNode node = Find<TreeView>(frm, "trvReport").Nodes.Find(roll.ToString(), true).Single();
                Assert.StartsWith("Film 30 - ", node.Text);
                Assert.Equal(DateTime.Today.ToShortDateString(), node.Parent.Text);
                Assert.Equal("Frame 1", node.Parent.Parent.Text);
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData(LogFileType.StandardCSV, ".csv")]
        [InlineData(LogFileType.XLSX, ".xlsx")]
        public void RawData_OfASelectedRoll_IsSavedInTheSettingsFormat(LogFileType Format, string Extension)
        {
            long roll = LogRoll("Foil " + Format).RollID;
            LogFileType oldFormat = GeneralSettings.RawDataFileFormat;
            GeneralSettings.RawDataFileFormat = Format;
            var main = new frmContainer { vClient = NewClient() };
            main.Show();
            try
            {
                string status = SaveFromHolder<frmRawDataHolder>(main, roll, "btnViewRawData");

                string file = Directory.GetFiles(fx.LogFolder, "Foil " + Format + "*").Single();
                Assert.EndsWith("_Moisture_RawData" + Extension, file);
                Assert.Contains(Path.GetFileName(file), status);
                DataTable back = Format == LogFileType.XLSX ? new CustIO().ImportExcel(file) : new CustIO().ImportCSVFile(file);
                Assert.Equal(3, back.Rows.Count);
                Assert.Equal("Frame 1", back.Rows[0]["[Location]"].ToString());
                Assert.Equal(new[] { "8.1", "8.2", "8.3" }, back.Rows.Cast<DataRow>()
                    .Select(r => Convert.ToString(r["[Zone]_3"], System.Globalization.CultureInfo.InvariantCulture)).OrderBy(v => v));
            }
            finally
            {
                GeneralSettings.RawDataFileFormat = oldFormat;
                main.Close();
            }
        }

        [Fact]
        public void ViewedReport_IsSavedToItsFileInTheLogFolder()
        {
            long roll = LogRoll("Card 200").RollID;
            var main = new frmContainer { vClient = NewClient() };
            main.Show();
            try
            {
                string status = SaveFromHolder<frmReportHolder>(main, roll, "btnViewReport");

                string pdf = Directory.GetFiles(fx.LogFolder, "Card 200 - *").Single();
                Assert.EndsWith(".pdf", pdf);
                Assert.Contains(Path.GetFileName(pdf), status);
                string text = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(pdf));
                Assert.StartsWith("%PDF-", text);
                Assert.Contains("(" + Path.GetFileNameWithoutExtension(pdf) + ")", text);
                Assert.Contains("(Moisture)", text);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void Delete_OfTheSelectedRoll_RemovesItFromTheDatabaseAndTheList()
        {
            long roll = LogRoll("Delete me").RollID;
            var engineer = NewClient();
            Assert.True(engineer.ValidatePassword("4444"));
            var main = new frmContainer { vClient = engineer };
            main.Show();
            var texts = new List<string>();
            Timer boxes = AnswerMessageBoxes(texts, text => text.EndsWith("[Y/N?]") ? "Yes" : "OK");
            try
            {
                var frm = OpenScanReports(main);
                var tree = Find<TreeView>(frm, "trvReport");
                tree.SelectedNode = tree.Nodes.Find(roll.ToString(), true).Single();

                Find<Button>(frm, "btnDelete").PerformClick();

                Assert.Equal(2, texts.Count);
                Assert.Contains("Scans deleted:] 3", texts[1]);
                Assert.Empty(tree.Nodes.Find(roll.ToString(), true));
                Assert.False(new Queries(fx.Company, "Test").GetReportData(roll).Header.Valid);
            }
            finally
            {
                boxes.Stop();
                main.Close();
            }
        }
    }
}
