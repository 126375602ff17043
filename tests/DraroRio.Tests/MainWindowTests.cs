using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraroRio.Classes;
using weldaRix;
using weldaRix.ConnectionHandling;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// The main window's hot keys and menu items with and without a unit, from the program's start.
    /// </summary>
    public class MainWindowTests
    {
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Starts the program, connects the demo unit from the menu and runs Test with its window;
        /// the logs go to a folder of their own, removed afterwards.
        /// </summary>
        static void WithDemoUnit(Action<frmContainer, frmUnit> Test)
        {
            string oldLogPath = GeneralSettings.LogPath();
            ConnectorType oldConnection = GeneralSettings.UnitConnection;
            string folder = TestFolders.New("draro-main");
            Directory.CreateDirectory(folder);
            GeneralSettings.LogPath(string.Empty, false, folder);
            GeneralSettings.UnitConnection = ConnectorType.Demo;
            var main = Program.Start(ReportsTests.NewClient());
            main.Show();
            try
            {
                main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "[Connect]").PerformClick();
                frmUnit window = null;
                LiveScanTests.WaitFor(() => (window = main.MdiChildren.OfType<frmUnit>().FirstOrDefault()) != null, 20, "unit window");
                Test(main, window);
            }
            finally
            {
                main.Close();
                CommsInterface unit = DORDANOR_DeviceManeger.DemoPort();
                if (unit.Connected) unit.Disconnect();
                GeneralSettings.LogPath(string.Empty, false, oldLogPath);
                GeneralSettings.UnitConnection = oldConnection;
                GeneralSettings.Save(false, false);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Ctrl+T shows the demo unit's requests and replies as they come; Ctrl+Alt+X closes its
        /// window and disconnects it, so no screen or port server takes it any more.
        /// </summary>
        [Fact]
        public void CtrlT_TracesTheUnitsComms_CtrlAltX_DisconnectsIt()
        {
            WithDemoUnit((main, window) =>
            {
                HotKeys.Test(main, new KeyEventArgs(Keys.T | Keys.Control));
                ListBox trace = (ListBox)Field(main.MdiChildren.OfType<frmCommsTrace>().Single(), "lstTrace");
                LiveScanTests.WaitFor(() => trace.Items.Cast<string>().Any(l => l.EndsWith(":Tx:SD?")) && trace.Items.Cast<string>().Any(l => l.Contains(":Rx:")), 20, "traced requests and replies");

                HotKeys.Test(main, new KeyEventArgs(Keys.X | Keys.Control | Keys.Alt));
                Assert.True(window.IsDisposed);
                Assert.False(window.Unit.Connected);
                Assert.Equal(0, ConnectedUnits.Items.Count);
            });
        }

        /// <summary>
        /// With no unit connected, a screen that works on the unit does not open: the status line
        /// says why.
        /// </summary>
        [Fact]
        public void UnitScreenFromTheMenu_WithNoUnitConnected_SaysSoOnTheStatusLine()
        {
            Assert.NotEqual(true, ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex)?.Connected);
            var main = new frmContainer { vClient = ReportsTests.NewClient() };
            main.Show();
            try
            {
                main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Constants").PerformClick();
                Application.DoEvents();
                Assert.Empty(main.OwnedForms);
                Assert.Equal("[No unit connected]", main.Controls.OfType<StatusStrip>().Single().Items[0].Text);
            }
            finally { main.Close(); }
        }

        /// <summary>
        /// The unit's window logs the sensor's diagnostics every DiagsDataRecordInterval seconds
        /// and saves them to the log folder every DiagsFileSaveInterval seconds and when it
        /// closes: each save adds its rows, so the file keeps the first save's rows, header once.
        /// </summary>
        [Fact]
        public void UnitWindow_LogsTheSensorsDiagnosticsWhileOpen()
        {
            string address = DemoDEFS.DemoUnit[0].UnitName;
            float oldInterval = GeneralSettings.DiagsDataRecordInterval(address, -1), oldSave = GeneralSettings.DiagsFileSaveInterval(address, -1);
            GeneralSettings.DiagsDataRecordInterval(address, 1);
            GeneralSettings.DiagsFileSaveInterval(address, 3);
            try
            {
                WithDemoUnit((main, window) =>
                {
                    object logDiags = Field(Field(window, "Diags"), "LogDiags");
                    var log = (System.Data.DataTable)Field(logDiags, "LogSource");
                    object tableLock = Field(logDiags, "TableLock");
                    string file = null;
                    LiveScanTests.WaitFor(() => (file = Directory.GetFiles(GeneralSettings.LogPath(), "*_Diagnostics_*.CSV").SingleOrDefault()) != null
                                                && File.ReadAllLines(file).Length > 1, 20, "the first save");
                    // A timer save writes the file and then marks its rows, under the table's lock:
                    // under that lock, an unsaved row is not in the file read with it.
                    string[] first = null;
                    LiveScanTests.WaitFor(() => { lock (tableLock) { first = File.ReadAllLines(file); return log.Select("Saved = false").Length > 0; } }, 20, "a row after the first save");
                    window.Close();
                    string[] lines = File.ReadAllLines(file);
                    Assert.Single(lines, l => l.StartsWith("Date"));
                    Assert.Equal(first, lines.Take(first.Length));
                    Assert.True(lines.Length > first.Length, "the closing save's rows are missing");
                });
            }
            finally
            {
                GeneralSettings.DiagsDataRecordInterval(address, oldInterval);
                GeneralSettings.DiagsFileSaveInterval(address, oldSave);
                GeneralSettings.Save(false, false);
            }
        }
    }
}
