using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DraroRio.Demo;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.Discovery;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// The unit's tools opened from the main window's menu: the firmware upload (frmBooter) and
    /// the port server (frmPServe), each against the demo unit.
    /// </summary>
    public class SetupToolsTests
    {
        /// <summary>
        /// While the test runs: answers file dialogs with File, and message boxes with OK (Yes for
        /// a question); records the message boxes' texts.
        /// </summary>
        internal static Timer AnswerDialogs(List<string> Texts, string File = null)
        {
            // Mono's file dialog opens in the desktop folder and refuses any name while that is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        string text = field == null ? f.Text : (string)field.GetValue(f);
                        Texts.Add(text);
                        f.BeginInvoke((Action)f.Controls.OfType<Button>().First(b => b.Text == (text.EndsWith("?") ? "Yes" : "OK")).PerformClick);
                    }
                    else if (f.GetType().Name == "DialogForm" && f.Visible)
                    {
                        // Mono's file dialog: type the name and press Open.
                        object dlg = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        FieldInfo Member(string name) => typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                        ((ComboBox)Member("fileNameComboBox").GetValue(dlg)).Text = File;
                        // Pressed after this tick returns, so a message box the dialog shows is answered too.
                        f.BeginInvoke((Action)((Button)Member("openSaveButton").GetValue(dlg)).PerformClick);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        private static CommsInterface ConnectDemo()
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = DemoDEFS.DemoUnit[0].UnitName, Engine = new ScanEngine(0) }));
            return unit;
        }

        private static void WaitFor(Func<bool> Done, int Seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(Seconds);
            while (!Done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void Booter_UploadsAnS19File_ThroughTheDemoUnitsBootLoader()
        {
            string file = TestFolders.New("DraroRioBoot") + ".s19";
            File.WriteAllText(file, string.Join("\r\n",
                "S00F000068656C6C6F202020202000003C",
                "S11F00007C0802A6900100049421FFF07C6C1B787C8C23783C6000003863000026",
                "S11F001C4BFFFFE5398000007D83637880010014382100107C0803A64E800020E9",
                "S111003848656C6C6F20776F726C642E0A0042",
                "S5030003F9",
                "S9030000FC") + "\r\n");
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer();
            main.Show();
            var texts = new List<string>();
            Timer dialogs = AnswerDialogs(texts, file);
            try
            {
                var frm = new frmBooter(main, unit) { MdiParent = main };
                frm.Show();
                Assert.Equal(file, frm.Controls.Find("labInfo", true).Single().Text);

                var program = (Button)frm.Controls.Find("btnProgram", true).Single();
                program.PerformClick();
                WaitFor(() => texts.Contains("Loading Complete"), 30);

                // The unit ran its program (VER? no boot loader's), was restarted into the boot
                // loader, erased in two messages and took every record.
                string log = frm.Controls.Find("richTextBox1", true).Single().Text;
                Assert.Contains("Resetting", log);
                Assert.Contains("Connected bl 1.02", log);
                Assert.Contains("Erase Complete", log);
                Assert.Contains("Programming Complete", log);
                WaitFor(() => program.Enabled, 5);
            }
            finally
            {
                dialogs.Stop();
                main.Close();
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
                File.Delete(file);
            }
        }

        [Fact]
        public void CtrlAltA_ListsTheReferencedAssemblies_OnceEachTime()
        {
            var main = new frmContainer();
            main.Show();
            var shown = new List<string[]>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (frmAssemblies f in Application.OpenForms.OfType<frmAssemblies>().Where(f => f.Visible).ToList())
                {
                    shown.Add(f.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray());
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                Classes.HotKeys.Test(main, new KeyEventArgs(Keys.A | Keys.Control | Keys.Alt));
                Classes.HotKeys.Test(main, new KeyEventArgs(Keys.A | Keys.Control | Keys.Alt));
                Assert.Equal(2, shown.Count);
                Assert.Equal("Referenced assemblies:", shown[0][0]);
                Assert.Contains(shown[0], l => l.StartsWith("Name=System.Windows.Forms, Version=4.0.0.0"));
                Assert.Equal(shown[0], shown[1]);
            }
            finally
            {
                timer.Stop();
                main.Close();
            }
        }

        [Fact]
        public void PortServer_StartedFromItsSettings_SharesTheUnitOnLoopback_AndStopsWhenTurnedOff()
        {
            string loopback = NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback).Id;
            var old = new object[] { GeneralSettings.PSERVE, GeneralSettings.UDPPort, GeneralSettings.TcpStart, GeneralSettings.TcpEnd, GeneralSettings.NetworkAdaptorID, UDPserver.UDPListeningPort };
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer();
            main.Show();
            var texts = new List<string>();
            Timer dialogs = AnswerDialogs(texts);
            var discovery = UnitDiscovery.GetInstance(new UnitDiscoveryArgs(null, null, 500000, 0));
            try
            {
                WaitFor(() => unit.UniqueName.Length > 0, 5);
                GeneralSettings.PSERVE = 0;
                GeneralSettings.UDPPort = 47310;
                GeneralSettings.TcpStart = 47320;
                GeneralSettings.TcpEnd = 47329;
                GeneralSettings.NetworkAdaptorID = loopback;

                // Turned on and closed: the server starts as the settings say.
                var frm = new General.frmPServe(main) { MdiParent = main };
                frm.Show();
                ((RadioButton)frm.Controls.Find("radServer", true).Single()).PerformClick();
                // A start raised above the unchanged end is refused on close, and nothing is saved.
                var txtStart = (TextBox)frm.Controls.Find("txtTcpStart", true).Single();
                MethodInfo validate = frm.GetType().GetMethod("txtTcpStart_Validating", BindingFlags.NonPublic | BindingFlags.Instance);
                txtStart.Text = "47330";
                validate.Invoke(frm, new object[] { txtStart, new System.ComponentModel.CancelEventArgs() });
                ((Button)frm.Controls.Find("btnClose", true).Single()).PerformClick();
                Assert.Contains(texts, t => t.Contains("Invalid TCP port range!"));
                Assert.Equal(0, GeneralSettings.PSERVE);
                txtStart.Text = "47320";
                validate.Invoke(frm, new object[] { txtStart, new System.ComponentModel.CancelEventArgs() });
                ((Button)frm.Controls.Find("btnClose", true).Single()).PerformClick();
                Assert.Equal(1, GeneralSettings.PSERVE);

                // A client's "PSCSRV" query on the UDP port lists the unit at this machine's
                // address and a port of the range, where it is listening.
                Assert.Equal(47310, UDPserver.UDPListeningPort);
                DiscoveryData shared = discovery.DiscoverServerUnits(loopback).Single(u => u.Name == unit.UniqueName);
                Assert.Equal("127.0.0.1", shared.Handle);
                Assert.InRange(shared.Port, 47320, 47329);
                using (var client = new TcpClient())
                {
                    client.Connect("127.0.0.1", shared.Port);
                    Assert.True(client.Connected);
                }

                // Turned off: nothing answers.
                frm = new General.frmPServe(main) { MdiParent = main };
                frm.Show();
                ((RadioButton)frm.Controls.Find("radDisable", true).Single()).PerformClick();
                ((Button)frm.Controls.Find("btnClose", true).Single()).PerformClick();
                Assert.Empty(discovery.DiscoverServerUnits(loopback));
            }
            finally
            {
                dialogs.Stop();
                main.Close();
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
                GeneralSettings.PSERVE = (byte)old[0];
                GeneralSettings.UDPPort = (int)old[1];
                GeneralSettings.TcpStart = (int)old[2];
                GeneralSettings.TcpEnd = (int)old[3];
                GeneralSettings.NetworkAdaptorID = (string)old[4];
                GeneralSettings.Save(false, false);
                UDPserver.UDPListeningPort = (int)old[5];
            }
        }
    }
}
