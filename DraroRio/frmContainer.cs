using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DraroRio.Classes;

namespace DraroRio
{
    /// <summary>
    /// The main window: an MDI container with a menu of the screens that no other screen opens,
    /// and a status line for the screens' messages.
    /// </summary>
    public class frmContainer : ThreadSafeForm
    {
        /// <summary>Level of the port server's status, shown in its own slot.</summary>
        private const byte PSERVE_STATUS = 7;

        private MenuStrip mnuMain;
        private StatusStrip stsMain;
        private ToolStripStatusLabel labStatus;
        private ToolStripStatusLabel labPServe;

        /// <summary>
        /// The licence and the users; Program creates it before the window opens.
        /// </summary>
        public garroLio.ValidateClient vClient;

        /// <summary>
        /// The level (LicenseDefs PERM_) of the user whose password was last accepted.
        /// </summary>
        public int Privilege { get { return vClient.SelectedUser.PasswordPriv; } }

        public frmContainer()
        {
            mnuMain = new MenuStrip { LayoutStyle = ToolStripLayoutStyle.Flow };
            labStatus = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            labPServe = new ToolStripStatusLabel();
            stsMain = new StatusStrip();
            stsMain.Items.Add(labStatus);
            stsMain.Items.Add(labPServe);
            Controls.Add(stsMain);
            Controls.Add(mnuMain);
            MainMenuStrip = mnuMain;
            IsMdiContainer = true;
            KeyPreview = true;
            Text = Application.ProductName;
            ClientSize = new Size(1024, 700);
            StartPosition = FormStartPosition.CenterScreen;
            KeyDown += HotKeys.Test;
            Load += (s, e) => SoftwareUpdates.Check(false);
            Load += (s, e) => General.frmPServe.StartSaved(this);
            mnuMain.Items.Add("Roll Reports", null, (s, e) => new Reports.FrameReports.frmScanReports(this) { MdiParent = this }.Show());
            mnuMain.Items.Add("Constants", null, (s, e) => ShowUnitScreen((m, sb) => new frmConstants(m, sb)));
            mnuMain.Items.Add("Diagnostics", null, (s, e) => ShowUnitScreen((m, sb) => new frmDiagnostics2(m, sb)));
            mnuMain.Items.Add("Factory", null, (s, e) => ShowUnitScreen((m, sb) => new frmFactory(m, sb)));
            mnuMain.Items.Add(Language.Translate("Analog"), null, (s, e) => ShowUnitScreen((m, sb) => new frmAnalog(m, sb)));
            mnuMain.Items.Add(Language.Translate("Cal Parameters"), null, (s, e) => ShowUnitScreen((m, sb) => new frmEditCal(m, sb, ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex).Sensor.CalIndex)));
            mnuMain.Items.Add("Comms Logs", null, (s, e) => new Reports.CommsReports.frmCommsReport(this) { MdiParent = this }.Show());
            mnuMain.Items.Add("Firmware Upload", null, (s, e) => new frmBooter(this, ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex) ?? DORDANOR_DeviceManeger.SerialPort()) { MdiParent = this }.Show());
            mnuMain.Items.Add("Port Server", null, (s, e) => new General.frmPServe(this) { MdiParent = this }.Show());
            mnuMain.Items.Add(Language.Translate("Connect"), null, (s, e) => ConnectUnits.Rescan(this));

            HotKeys.AddMethod(HotKeyMethod.SelectNextControl, SelectNextControl);
            HotKeys.AddMethod(HotKeyMethod.ToggleChinesemode, o => SetCulture.ToggleCultureChinese());
            HotKeys.AddMethod(HotKeyMethod.ShowLicenseReport, o => ShowLicenseReport());
            HotKeys.AddMethod(HotKeyMethod.ShowAssembliesList, o => Assemblies.DisplayList());
            HotKeys.AddMethod(HotKeyMethod.ToggleDemoMode, o => (ActiveMdiChild as frmUnit)?.Unit.ToggleDemoScan());
            HotKeys.AddMethod(HotKeyMethod.DemoWebBreak, o => (ActiveMdiChild as frmUnit)?.Unit.ToggleDemoWebBreak());
            HotKeys.AddMethod(HotKeyMethod.DemoWebSplice, o => (ActiveMdiChild as frmUnit)?.Unit.ToggleDemoSplice());
            HotKeys.AddMethod(HotKeyMethod.ToggleRollReport, o => (ActiveMdiChild as frmUnit)?.ToggleRollLogging());
            HotKeys.AddMethod(HotKeyMethod.ToggleVerboseMode, o => { GeneralSettings.VerboseMode = !GeneralSettings.VerboseMode; GeneralSettings.Save(false, false); });
            HotKeys.AddMethod(HotKeyMethod.ShowCommsTrace, o => { Form f = MdiChildren.OfType<frmCommsTrace>().FirstOrDefault() ?? new frmCommsTrace(this); f.Show(); f.Activate(); });
            HotKeys.AddMethod(HotKeyMethod.CloseAllConnections, o => CloseAllConnections());
            // No file holds what these show or do: they do nothing.
            foreach (HotKeyMethod hk in new[] { HotKeyMethod.ShowPeeker, HotKeyMethod.ToggleUnitMenu, HotKeyMethod.ToggleTimeDisplay, HotKeyMethod.ToggleToolsMenu, HotKeyMethod.ChangeToLite })
                HotKeys.AddMethod(hk, o => { });

            // The password keypad selects the user (and so the privilege the screens check).
            mnuMain.Items.Add(Language.Translate("Password"), null, (s, e) => ShowSetupScreen((m, sb) => new frmKeyPad(m, sb, ReturnMethod: (v, t) => UpdateStatusMsg("~" + vClient.SelectedUser.Username, 0))));
            mnuMain.Items.Add(Language.Translate("Edit Password"), null, (s, e) => { using (var f = new garroLio.frmEditPassword(vClient)) f.ShowDialog(this); });
            mnuMain.Items.Add("Engineering", null, (s, e) => ShowUnitScreen((m, sb) => new frmEngineering2(m, sb)));
        }

        /// <summary>
        /// Shows a message on the status line; thread safe. A leading '~' marks a notice; level
        /// MsgLevel.Error shows in red, level 7 is the port server's status.
        /// </summary>
        public void UpdateStatusMsg(string msg, byte level)
        {
            if (!OnSameThread(() => UpdateStatusMsg(msg, level))) return;
            if (level == PSERVE_STATUS)
            {
                labPServe.Text = msg.TrimStart('~');
                return;
            }
            bool blNotice = msg.StartsWith("~");
            labStatus.Text = blNotice ? msg.Substring(1) : msg;
            labStatus.ForeColor = (level == MsgLevel.Error && !blNotice) ? Color.Red : SystemColors.ControlText;
        }

        /// <summary>
        /// Opens a setup screen, built by Create for this window and a new setup window, as the
        /// first page of that setup window.
        /// </summary>
        public frmSubContainer ShowSetupScreen(Func<frmContainer, frmSubContainer, Form> Create)
        {
            frmSubContainer sb = new frmSubContainer();
            sb.Owner = this;
            sb.Show();
            sb.ShowNextForm(Create(this, sb), false);
            return sb;
        }

        /// <summary>
        /// Opens a setup screen that works on the active unit; with no unit connected the status
        /// line says so instead.
        /// </summary>
        private void ShowUnitScreen(Func<frmContainer, frmSubContainer, Form> Create)
        {
            CommsInterface Unit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            if (Unit == null || !Unit.Connected) UpdateStatusMsg(Language.Translate("No unit connected"), MsgLevel.Error);
            else ShowSetupScreen(Create);
        }

        /// <summary>
        /// Closes every unit's window, takes each unit off the port server and disconnects it (Ctrl+Alt+X).
        /// </summary>
        private void CloseAllConnections()
        {
            foreach (frmUnit Window in MdiChildren.OfType<frmUnit>()) Window.Close();
            for (int i = ConnectedUnits.Items.Count - 1; i >= 0; i--)
            {
                General.frmPServe.UnshareUnit(ConnectedUnits.Items.Index(i));
                ConnectedUnits.Items.Index(i).Disconnect();
            }
            UpdateStatusMsg("~" + Language.Translate("All units disconnected"), 0);
        }

        /// <summary>
        /// The licence report of the start's licence check (garroLio.ErrorCodes.Report()).
        /// </summary>
        private void ShowLicenseReport()
        {
            var lines = garroLio.ErrorCodes.Report().Rows.Cast<DataRow>().Select(dr => dr["Field"] + ": " + dr["Value"]);
            MessageBox.Show(this, string.Join(Environment.NewLine, lines), Language.Translate("License"));
        }

        /// <summary>
        /// Return moves to the next control of the form (or of the main window's active screen).
        /// </summary>
        private void SelectNextControl(object sender)
        {
            Form f = (Form)sender;
            Form Active = f.ActiveMdiChild ?? f;
            Active.SelectNextControl(Active.ActiveControl, true, true, true, true);
        }
    }
}
