using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DraroRio.Logging;
using DraroRio.Reports.CommsReports;
using Xunit;

namespace DraroRio.Tests
{
    public class CommsReportTests
    {
        /// <summary>Writes one day's comms log of a unit through the program's CommsLogger.</summary>
        private static string WriteLog(string Folder, string Unit)
        {
            var logger = new CommsLogger(Folder, "Comms");
            logger.Filename = Unit;
            logger.Record("TX: ?V\r\nRX: 4.03\r\n");
            logger.CompleteLog();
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
            string folder = Path.Combine(Path.GetTempPath(), "DraroRioComms-" + Guid.NewGuid().ToString("N"));
            string oldPath = GeneralSettings.CommsLogPath;
            var main = new frmContainer();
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
                GeneralSettings.CommsLogPath = folder;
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
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
