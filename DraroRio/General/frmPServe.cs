using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WaitWindow;
using weldaRix;

namespace DraroRio.General
{
    public partial class frmPServe : Form
    {
        private frmContainer mn;
        bool blChanged = new bool();
        byte pServe;                                    // Page variable
        int PageTcpStart;                               // TCP start range
        int PageTcpEnd;                                 // TCP end range
        private static UDPserver PortServer;            // Running port server, or null
        private static bool Serving;                    // Server mode started: units are shared as they connect

        public frmPServe(frmContainer Parent)
        {
            InitializeComponent();
            mn = Parent;
        }

        private void frmPServe_Load(object sender, EventArgs e)
        {
            LoadValues();
        }

        private void LoadValues()
        {
            pServe = GeneralSettings.PSERVE;
            switch (pServe)
            {
                case 0:
                    SetChk(radDisable);
                    break;
                case 2:
                    SetChk(radClient);
                    break;
                case 1:
                // Unknown stored values are shown as server, but pServe keeps the raw value until
                // a radio button is clicked.
                default:
                    SetChk(radServer);
                    break;
            }

            txtUDP.Text = GeneralSettings.UDPPort.ToString();
            txtTcpStart.Text = GeneralSettings.TcpStart.ToString();
            txtTcpEnd.Text = GeneralSettings.TcpEnd.ToString();
            chkLogDiscovery.Checked = GeneralSettings.LogUDP;
            PageTcpStart = GeneralSettings.TcpStart;
            PageTcpEnd = GeneralSettings.TcpEnd;

            UpdateNetworkAdaptorsList();
        }

        private void UpdateNetworkAdaptorsList()
        {
            cmbNetworkAdaptor.DataSource = null;
            // The handler is removed while the list is rebound, because binding would otherwise
            // fire it and overwrite the saved adaptor ID with whatever item comes first.
            cmbNetworkAdaptor.SelectedIndexChanged -= cmbNetworkAdaptor_SelectedIndexChanged;
            cmbNetworkAdaptor.DataSource = weldaRix.CommFun.NetworkAdaptors();
            cmbNetworkAdaptor.DisplayMember = "Value";
            cmbNetworkAdaptor.ValueMember = "Key";
            cmbNetworkAdaptor.SelectedIndex = -1;
            cmbNetworkAdaptor.SelectedIndexChanged += cmbNetworkAdaptor_SelectedIndexChanged;
            // This runs after the handler is attached, so a match raises the event and writes the
            // same ID back. The fallback to item 0 below also saves that adaptor as the setting.
            SeletKeyIndex(GeneralSettings.NetworkAdaptorID);
            if (cmbNetworkAdaptor.SelectedItem == null && cmbNetworkAdaptor.Items.Count > 0)
            {
                //networkAdaptor not in list, default to first
                cmbNetworkAdaptor.SelectedIndex = 0;
            }
        }

        private void cmbNetworkAdaptor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbNetworkAdaptor.SelectedValue != null)
            {
                string key = cmbNetworkAdaptor.SelectedValue.ToString();
                GeneralSettings.NetworkAdaptorID = key;
            }
        }

        private void SeletKeyIndex(string key)
        {
            foreach (KeyValuePair<string, string> item in cmbNetworkAdaptor.Items)
            {
                if (item.Key == key)
                {
                    cmbNetworkAdaptor.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the given mode button, and through its CheckedChanged handler enables or
        /// disables the matching groups.
        /// </summary>
        private void SetChk(RadioButton rad)
        {
            // Setting Checked only when it is not already set keeps the CheckedChanged handler
            // from running a second time.
            if (!rad.Checked)
                rad.Checked = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing with no recorded change skips both the range check and the save. The adaptor
            // choice and the UDP port are already written to settings as they change.
            if (blChanged)
            {
                if (ValidTcpRange() == false)
                {
                    MessageBox.Show(Language.Translate("Invalid TCP port range!"));
                    return;
                }
                GeneralSettings.PSERVE = pServe;
                GeneralSettings.Save(true, true);
                StopPortServer();
                if (radServer.Checked)
                    StartPortServer(mn);
                else
                    mn.UpdateStatusMsg("", 7);
            }
            Close();
        }

        /// <summary>
        /// The saved port server at the program's start (the main window's Load): in server mode
        /// (PSERVE 1) it starts as closing this screen starts it.
        /// </summary>
        public static void StartSaved(frmContainer Main)
        {
            if (GeneralSettings.PSERVE == 1) StartPortServer(Main);
        }

        /// <summary>
        /// Starts the port server as the settings say: discovery ("PSCSRV") answers on the UDP
        /// port, and each connected unit is shared on a port of the TCP range, advertised with the
        /// network adaptor's address; a unit that connects later is shared then (ShareUnit).
        /// </summary>
        private static void StartPortServer(frmContainer mn)
        {
            Serving = true;
            CommsCommonSettings.LogUDPComms = GeneralSettings.LogUDP;
            for (int i = 0; i < ConnectedUnits.Items.Count; i++)
                ShareUnit(ConnectedUnits.Items.Index(i), ConnectedUnits.Items.Index(i).UniqueName, mn);
            mn.UpdateStatusMsg("~[P:" + GeneralSettings.UDPPort + "]", 7);     // Update peer serve status
        }

        /// <summary>
        /// Shares a connected unit while the port server runs: a client's request goes to the unit
        /// as it came and the unit's reply back to that client; each poll reply of the unit is the
        /// clients' poll image. Name is the unit's name that discovery gives.
        /// </summary>
        public static void ShareUnit(CommsInterface unit, string Name, frmContainer mn)
        {
            if (!Serving || !unit.Connected) return;
            string strIP = unit.Connection.Address;
            UDPserver server = PortServer = UDPserver.Instance(strIP, Name, unit.ConnectionType.ToString(), GeneralSettings.UDPPort, GeneralSettings.NetworkAdaptorID,
                                            new CommDEF.TCPrange(GeneralSettings.TcpStart, GeneralSettings.TcpEnd), GeneralSettings.CommsLogPath);
            // A frame is polled with "SD?" (DeviceType.USBdev), a sensor with its binary poll.
            byte bytConObj = unit.ConnectionObject == CommsCommonSettings.SENSOR ? CommsCommonSettings.SENSOR : (byte)DeviceType.USBdev;
            TCP_Server ts = new TCP_Server(new TCPServerArgs(new KeyValuePair<int, string>(0, Application.ProductVersion), strIP, bytConObj,
                (data, num, client, id, type) => unit.PassThrough(data, type, reply => server.SendTcpMessage(id, reply, client)), GeneralSettings.CommsLogPath));
            if (server.AddTcpServer(strIP, ts))
            {
                server.CreatTcpListener(strIP, server.GetPort(strIP));
                server.AdvertisePort(strIP);
                unit.PollRead = ts.Pollinterface;
            }
            if (!string.IsNullOrEmpty(UDPserver.Errors)) mn.UpdateStatusMsg(UDPserver.Errors, MsgLevel.Error);
        }

        /// <summary>
        /// Stops sharing the units; the discovery server closes with the last of them.
        /// </summary>
        private static void StopPortServer()
        {
            Serving = false;
            if (PortServer == null) return;
            for (int i = 0; i < ConnectedUnits.Items.Count; i++)
                UnshareUnit(ConnectedUnits.Items.Index(i));
            PortServer = null;
        }

        /// <summary>
        /// Takes a unit off the port server (the server stops, or the unit is disconnected): its
        /// poll replies no longer go to the clients and its address is delisted.
        /// </summary>
        public static void UnshareUnit(CommsInterface unit)
        {
            unit.PollRead = null;
            PortServer?.DeListPort(unit.Connection.Address);
        }

        private void txtUDP_Validating(object sender, CancelEventArgs e)
        {
            // Any integer is accepted here. The UDP port gets no range check before it is saved.
            int Temp = 0;
            if (int.TryParse(txtUDP.Text, out Temp))
            {
                if (GeneralSettings.UDPPort != Temp)
                {
                    GeneralSettings.UDPPort = Temp;
                    blChanged = true;
                }
            }
            else
                txtUDP.Text = GeneralSettings.UDPPort.ToString();  // Restore original value
        }

        private void txtTcpStart_Validating(object sender, CancelEventArgs e)
        {
            // TryParse writes straight into the page field and leaves 0 on failure. That 0 is kept
            // while the text box is restored, so the range check later rejects it.
            if (int.TryParse(txtTcpStart.Text, out PageTcpStart))
            {
                blChanged = true;
            }
            else
                txtTcpStart.Text = GeneralSettings.TcpStart.ToString();
        }

        private void txtTcpEnd_Validating(object sender, CancelEventArgs e)
        {
            if (int.TryParse(txtTcpEnd.Text, out PageTcpEnd))
            {
                blChanged = true;
            }
            else
                txtTcpEnd.Text = GeneralSettings.TcpEnd.ToString();
        }

        private void radServer_Click(object sender, EventArgs e)
        {
            // Click can fire on an already-checked button. Comparing with pServe marks the page
            // changed only when the mode really differs.
            if (radServer.Checked == true && pServe != 1)
            {
                blChanged = true;
                pServe = 1;     // Server
            }
        }

        private void radClient_Click(object sender, EventArgs e)
        {
            if (radClient.Checked == true && pServe != 2)
            {
                blChanged = true;
                pServe = 2;     // Client
            }
        }

        private void radDisable_Click(object sender, EventArgs e)
        {
            if (radDisable.Checked == true && pServe != 0)
            {
                blChanged = true;
                pServe = 0;     // Disable
            }
        }

        private bool ValidTcpRange()
        {
            // Starts at 2 and loses one per rejected bound, so the range passes only when both
            // changed bounds are accepted. An unchanged start is not checked again; the end is
            // checked whenever it changed or no longer lies above the start.
            int Pass = 2;
            // Only server mode uses the TCP range, so off and client mode always pass without
            // touching the saved range.
            if (pServe != 1)
            {
                return (true);
            }

            if (PageTcpStart != GeneralSettings.TcpStart)
            {
                // The start bound is written to settings as soon as it passes. If the end bound
                // then fails, the new start stays saved even though the dialog reports an error.
                if (PageTcpStart > 0)
                    GeneralSettings.TcpStart = PageTcpStart;
                else
                    Pass--;
            }

            if (PageTcpEnd != GeneralSettings.TcpEnd || PageTcpEnd <= PageTcpStart)
            {
                // The end must be strictly above the page start. Example: start 5000 with end 5000
                // fails, but end 5001 passes.
                if (PageTcpEnd > PageTcpStart)
                    GeneralSettings.TcpEnd = PageTcpEnd;
                else
                    Pass--;
            }
            return (Pass == 2);
        }

        private void radDisable_CheckedChanged(object sender, EventArgs e)
        {
            if (radDisable.Checked)
            {
                grpUDP.Enabled = false;
                grpTCP.Enabled = false;
                chkLogDiscovery.Enabled = false;
                // The status-bar slot 7 is cleared right away, before anything is saved. Only
                // server mode puts the port back, and that happens on close.
                mn.UpdateStatusMsg(string.Empty, 7);   // Update peer help status    
            }
        }

        private void radClient_CheckedChanged(object sender, EventArgs e)
        {
            if (radClient.Checked)
            {
                grpUDP.Enabled = true;
                grpTCP.Enabled = false;
                chkLogDiscovery.Enabled = false;
                mn.UpdateStatusMsg(string.Empty, 7);   // Update peer help status    
            }
        }

        private void radServer_CheckedChanged(object sender, EventArgs e)
        {
            if (radServer.Checked)
            {
                grpUDP.Enabled = true;
                grpTCP.Enabled = true;
                chkLogDiscovery.Enabled = true;
            }
        }

        private void chkLogDiscovery_Click(object sender, EventArgs e)
        {
            if (GeneralSettings.LogUDP != chkLogDiscovery.Checked)
            {
                GeneralSettings.LogUDP = chkLogDiscovery.Checked;
                blChanged = true;
            }
        }
    }
}
