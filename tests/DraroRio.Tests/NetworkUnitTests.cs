using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DraroRio.Demo;
using weldaRix;
using weldaRix.Discovery;
using weldaRix.RequestListHandling;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// Units on the network: the port server shares the connected unit with its clients, and the
    /// main window's Connect reaches an Ethernet unit (the stand-in stubs/EthernetUnit).
    /// </summary>
    public class NetworkUnitTests
    {
        /// <summary>Sends a command as a client of the unit does and gives the reply text.</summary>
        static string Ask(CommsAsyncClass com, string Cmd)
        {
            string reply = null;
            var done = new ManualResetEventSlim();
            com.ReadStr(0, 3, null, Cmd, (c, e, r) => { com.CollectData(ref reply); done.Set(); }, 0);
            Assert.True(done.Wait(5000), "no reply to " + Cmd);
            return reply;
        }

        /// <summary>Sends raw text to the port server as one packet, apart from the next.</summary>
        static void Send(TcpClient Client, string Text)
        {
            Client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes(Text), 0, Text.Length);
            Thread.Sleep(300);
        }

        /// <summary>Reads one reply, up to its CR.</summary>
        static string Reply(TcpClient Client)
        {
            Client.ReceiveTimeout = 5000;
            string reply = string.Empty;
            int b;
            while ((b = Client.GetStream().ReadByte()) >= 0 && b != 13) reply += (char)b;
            return reply;
        }

        /// <summary>Starts the program as Program.Main does, with a new licence in its own folder.</summary>
        static frmContainer StartProgram(string Licence)
        {
            var main = Program.Start(new garroLio.ValidateClient("DraroRioNetworkTest", Licence));
            main.Show();
            return main;
        }

        static void ClickConnect(frmContainer main) =>
            main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "[Connect]").PerformClick();

        /// <summary>
        /// Saved in server mode, the port server starts with the main window and shares the demo
        /// unit that Connect connects: a client's request on its port reaches the unit and gets
        /// the unit's reply, and its poll gets the unit's latest poll reply.
        /// </summary>
        [Fact]
        public void SavedPortServer_StartsWithTheProgram_AndPassesAClientsRequestsToTheUnit()
        {
            string loopback = NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback).Id;
            var old = new object[] { GeneralSettings.PSERVE, GeneralSettings.UDPPort, GeneralSettings.TcpStart, GeneralSettings.TcpEnd, GeneralSettings.NetworkAdaptorID, GeneralSettings.UnitConnection, UDPserver.UDPListeningPort, CommsCommonSettings.LogUDPComms };
            GeneralSettings.PSERVE = 1;
            GeneralSettings.UDPPort = 47410;
            GeneralSettings.TcpStart = 47420;
            GeneralSettings.TcpEnd = 47429;
            GeneralSettings.NetworkAdaptorID = loopback;
            GeneralSettings.UnitConnection = ConnectorType.Demo;
            string licence = TestFolders.New("licence");
            var main = StartProgram(licence);
            CommsInterface unit = null;
            var client = new CommsAsyncClass(new KeyValuePair<int, string>(0, "test"), ConnectorType.Ethernet, TestFolders.New("draro-client"));
            client.ConnectionObject = 3;
            System.Windows.Forms.Timer dialogs = SetupToolsTests.AnswerDialogs(new List<string>());
            try
            {
                ClickConnect(main);
                frmUnit window = null;
                LiveScanTests.WaitFor(() => (window = main.MdiChildren.OfType<frmUnit>().FirstOrDefault()) != null, 20, "unit window");
                unit = window.Unit;
                LiveScanTests.WaitFor(() => unit.UniqueName.Length > 0, 5, "unit name");

                DiscoveryData shared = UnitDiscovery.GetInstance(new UnitDiscoveryArgs(null, null, 500000, 0)).DiscoverServerUnits(loopback).Single();
                Assert.Equal(unit.UniqueName, shared.Name);
                Assert.True(client.ConnectEthernet(0, shared.Port, shared.Handle, shared.Name));
                Assert.Equal(unit.UniqueName, Ask(client, "UNAME?"));
                Assert.Equal("4.03", Ask(client, "$1VER?"));
                // Two clients' requests arrive in parts, interleaved: each gets its own reply.
                using (var first = new TcpClient("127.0.0.1", shared.Port))
                using (var second = new TcpClient("127.0.0.1", shared.Port))
                {
                    Send(first, "UNA");
                    Send(second, "UNAME?\r");
                    Send(first, "ME?\r");
                    Assert.Equal(unit.UniqueName, Reply(second));
                    Assert.Equal(unit.UniqueName, Reply(first));
                }
                // The poll image is the unit's next poll reply after the client connected.
                string poll = null;
                LiveScanTests.WaitFor(() => (poll = Ask(client, "SD?")) != null, 10, "poll image");
                Assert.Equal(12, poll.Split(' ').Length);

                // Disconnected (Ctrl+Alt+X), the unit is off the server.
                Classes.HotKeys.Test(main, new KeyEventArgs(Keys.X | Keys.Control | Keys.Alt));
                Assert.Empty(UnitDiscovery.GetInstance(new UnitDiscoveryArgs(null, null, 500000, 0)).DiscoverServerUnits(loopback));
            }
            finally
            {
                client.Disconnect(0, false);
                // Turned off on its screen: the server stops.
                var frm = new General.frmPServe(main) { MdiParent = main };
                frm.Show();
                ((RadioButton)frm.Controls.Find("radDisable", true).Single()).PerformClick();
                ((Button)frm.Controls.Find("btnClose", true).Single()).PerformClick();
                dialogs.Stop();
                if (unit != null)
                {
                    unit.DisableSD();
                    unit.ComAsync.Disconnect(unit.InterfaceID);
                }
                main.Close();
                GeneralSettings.PSERVE = (byte)old[0];
                GeneralSettings.UDPPort = (int)old[1];
                GeneralSettings.TcpStart = (int)old[2];
                GeneralSettings.TcpEnd = (int)old[3];
                GeneralSettings.NetworkAdaptorID = (string)old[4];
                GeneralSettings.UnitConnection = (ConnectorType)old[5];
                GeneralSettings.Save(false, false);
                UDPserver.UDPListeningPort = (int)old[6];
                CommsCommonSettings.LogUDPComms = (bool)old[7];
            }
        }

        /// <summary>
        /// With the Ethernet connection, Connect asks for units at the saved discovery port,
        /// connects the one that answers over TCP and opens its window; Ctrl+Alt+D starts its scan.
        /// </summary>
        [Fact]
        public void Connect_OverEthernet_OpensTheWindowOfTheUnitThatAnswersAtTheSavedPort()
        {
            var old = new object[] { GeneralSettings.UDPPort, GeneralSettings.UnitConnection, UDPserver.UDPListeningPort };
            GeneralSettings.UDPPort = 47510;
            GeneralSettings.UnitConnection = ConnectorType.Ethernet;
            string licence = TestFolders.New("licence");
            var main = StartProgram(licence);
            CommsInterface unit = null;
            try
            {
                using (new EthernetUnit.StandIn(47510, new ScanEngine(1)))
                {
                    ClickConnect(main);
                    frmUnit window = null;
                    LiveScanTests.WaitFor(() => (window = main.MdiChildren.OfType<frmUnit>().FirstOrDefault()) != null, 20, "unit window");
                    unit = window.Unit;
                    Assert.Same(DORDANOR_DeviceManeger.EthernetPort(), unit);
                    LiveScanTests.WaitFor(() => unit.UniqueName == DemoDEFS.DemoUnit[1].UnitName, 5, "unit name");

                    LiveScanTests.WaitFor(() => unit.Frame.ControlState == UnitStructures.ScanControlState.IDLE, 10, "first poll");
                    window.Activate();
                    Classes.HotKeys.Test(main, new KeyEventArgs(Keys.D | Keys.Control | Keys.Alt));
                    LiveScanTests.WaitFor(() => unit.Frame.ControlState != UnitStructures.ScanControlState.IDLE, 10, "scan started");
                    unit.DisableSD();
                    unit.ComAsync.Disconnect(unit.InterfaceID);
                }
            }
            finally
            {
                main.Close();
                GeneralSettings.UDPPort = (int)old[0];
                GeneralSettings.UnitConnection = (ConnectorType)old[1];
                GeneralSettings.Save(false, false);
                UDPserver.UDPListeningPort = (int)old[2];
            }
        }

        /// <summary>
        /// Connect connects no port where no unit answered (here the USB ports: a serial port with
        /// nothing on it).
        /// </summary>
        [Fact]
        public void Connect_LeavesAPortWhereNoUnitAnswered()
        {
            var old = GeneralSettings.UnitConnection;
            GeneralSettings.UnitConnection = ConnectorType.USB;
            string licence = TestFolders.New("licence");
            var main = StartProgram(licence);
            try
            {
                ClickConnect(main);
                ToolStripItem status = main.Controls.OfType<StatusStrip>().Single().Items[0];
                LiveScanTests.WaitFor(() => status.Text.Contains("No units found"), 120, "the search's end");
                Assert.Empty(main.MdiChildren.OfType<frmUnit>());
            }
            finally
            {
                main.Close();
                GeneralSettings.UnitConnection = old;
                GeneralSettings.Save(false, false);
            }
        }
    }
}
