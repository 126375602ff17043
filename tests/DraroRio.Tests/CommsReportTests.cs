using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DraroRio.Reports.CommsReports;
using weldaRix;
using weldaRix.ConnectionHandling;
using Xunit;

namespace DraroRio.Tests
{
    public class CommsReportTests
    {
        /// <summary>
        /// Logs a demo unit's comms as the program does with the port server's logging on: the unit
        /// connects (its requests are logged) and disconnects (the log is written).
        /// </summary>
        private static string WriteLog(string Folder, string Unit)
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            weldaRix.CommsCommonSettings.LogUDPComms = true;
            try
            {
                Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = Unit, Engine = new Demo.ScanEngine(1) }));
            }
            finally
            {
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
                weldaRix.CommsCommonSettings.LogUDPComms = false;
            }
            string file = Path.Combine(Folder, "Comms_" + Unit + "_" + DateTime.Today.ToString("dd_MM_yyyy") + ".txt");
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!File.Exists(file))
            {
                Assert.True(DateTime.Now < end, "timed out");
                System.Threading.Thread.Sleep(20);
            }
            return file;
        }

        [Fact]
        public void CommsReport_ListsTheCommsLogs_AndDeletesTheSelectedOne()
        {
            string folder = TestFolders.New("DraroRioComms");
            string oldPath = GeneralSettings.CommsLogPath;
            GeneralSettings.CommsLogPath = folder;
            var main = Program.Start(ReportsTests.NewClient());
            main.Show();
            var texts = new List<string>();
            var boxes = new Timer { Interval = 50 };
            boxes.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    string text = field == null ? f.Text : (string)field.GetValue(f);
                    texts.Add(text);
                    f.Controls.OfType<Button>().First(b => b.Text == (text.EndsWith("Y/N?") ? "Yes" : "OK")).PerformClick();
                }
            };
            boxes.Start();
            try
            {
                string unit1 = WriteLog(folder, "Unit 1");
                string unit2 = WriteLog(folder, "Unit 2");
                var frm = new frmCommsReport(main) { MdiParent = main };
                frm.Show();
                Application.DoEvents();
                var grid = (DataGridView)frm.Controls.Find("dgvComms", true).Single();
                Assert.Equal(new[] { "Unit 1", "Unit 2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["UnitName"].Value.ToString()).OrderBy(u => u));

                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["UnitName"].Value.ToString() == "Unit 1").Selected = true;
                ((Button)frm.Controls.Find("btnDelete", true).Single()).PerformClick();

                Assert.Equal(new[] { "Delete Comms data. Y/N?", "1 files deleted" }, texts);
                Assert.False(File.Exists(unit1));
                Assert.True(File.Exists(unit2));
                Assert.Equal("Unit 2", grid.Rows.Cast<DataGridViewRow>().Single().Cells["UnitName"].Value);
            }
            finally
            {
                boxes.Stop();
                main.Close();
                GeneralSettings.CommsLogPath = oldPath;
                GeneralSettings.Save(false);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
