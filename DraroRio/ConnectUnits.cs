using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoDiscover;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.Discovery;

namespace DraroRio
{
    /// <summary>
    /// Finds the units of the connection type in the settings (GeneralSettings.UnitConnection:
    /// the demo units, Ethernet units and port servers answering at
    /// CommsCommonSettings.DiscoveryAddress, USB or RS485 serial units) through AutoDiscover's
    /// RescanClass, then connects the first unit that answered through DORDANOR_DeviceManeger (one unit per
    /// connection type) and opens its unit window in the main window (and shares it while the port
    /// server runs). A unit already connected gets its window back.
    /// </summary>
    public static class ConnectUnits
    {
        private static IRescanClass RescanUnits;
        private static frmContainer Main;

        public static void Rescan(frmContainer main)
        {
            Main = main;
            if (RescanUnits == null)
            {
                RescanUnits = RescanFactory.GetInstance(new KeyValuePair<int, string>(0, Application.ProductVersion), 0, GeneralSettings.CommPortName, GeneralSettings.BaudRate, DemoDEFS.DemoList, CommsCommonSettings.CommsFilePath);
                RescanUnits.PreScanEvent += ConnectionType => RescanUnits.Discover(string.Empty);
                RescanUnits.DiscoveryComplete += DiscoveryComplete;
            }
            CommsCommonSettings.UnitConnection = GeneralSettings.UnitConnection;
            // Discovery asks at the saved port server's UDP port (the Ethernet units answer there too).
            UDPserver.UDPListeningPort = GeneralSettings.UDPPort;
            RescanUnits.ConnectionType = CommsCommonSettings.UnitConnection;
            Main.UpdateStatusMsg("~" + Language.Translate("Searching for units") + " (" + RescanUnits.ConnectionType + ")", 0);
            RescanUnits.Scan();
        }

        /// <summary>
        /// Runs on the discovery's thread: the rest goes to the main window's thread. Only a unit
        /// that answered is connected: AutoDiscoverClass names a port it could not open
        /// "[unavailable]" and one where nothing answered "[Unknown]".
        /// </summary>
        private static void DiscoveryComplete(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            DiscoveryData Found = RescanUnits.DiscoveredUnits == null ? null : RescanUnits.DiscoveredUnits.FirstOrDefault(u => u.Name != "[unavailable]" && u.Name != "[Unknown]");
            Main.BeginInvoke((MethodInvoker)(() => Connect(Found)));
        }

        private static void Connect(DiscoveryData Found)
        {
            if (Found == null)
            {
                Main.UpdateStatusMsg(Language.Translate("No units found"), MsgLevel.Error);
                return;
            }
            CommsInitialiserArgs Args = new CommsInitialiserArgs { CommsType = CommsCommonSettings.UnitConnection, Description = Found.Name };
            CommsInterface Unit;
            switch (CommsCommonSettings.UnitConnection)
            {
                case ConnectorType.Demo:
                    Unit = DORDANOR_DeviceManeger.DemoPort();
                    Args.Engine = new Demo.ScanEngine(int.Parse(Found.Handle));
                    break;
                case ConnectorType.Ethernet:
                case ConnectorType.PSRV:
                    // A port server shares its units over TCP at the address and port it gives.
                    Unit = DORDANOR_DeviceManeger.EthernetPort();
                    Args.CommsType = ConnectorType.Ethernet;
                    Args.IpAddress = Found.Handle;
                    Args.PortNumber = Found.Port;
                    break;
                case ConnectorType.USB:
                    Unit = DORDANOR_DeviceManeger.UsbPort();
                    Args.PortName = Found.Handle;
                    Args.BaudRate = GeneralSettings.BaudRate;
                    break;
                default:
                    // RS485: the unit's bus address on the serial port.
                    Unit = DORDANOR_DeviceManeger.SerialPort();
                    Unit.RS485_ID = sbyte.Parse(Found.Handle);
                    Args.PortName = GeneralSettings.CommPortName;
                    Args.BaudRate = GeneralSettings.BaudRate;
                    break;
            }

            frmUnit Window = Main.MdiChildren.OfType<frmUnit>().FirstOrDefault(f => f.Unit == Unit);
            if (!Unit.Connected)
            {
                if (Window != null) Window.Close();
                Window = null;
                if (!Unit.Connect(Args)) return;
                General.frmPServe.ShareUnit(Unit, Found.Name, Main);
            }
            if (Window == null) Window = new frmUnit(Main, Unit);
            Window.Show();
            Window.Activate();
            Main.UpdateStatusMsg("~" + Language.Translate("Connected") + ": " + Found.Name, 0);
        }
    }
}
