using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DraroRio.ChartManager;
using DraroRio.Database;
using DraroRio.Reports.FrameReports;
using DraroRio.Reports.General;
using DraroRio.SensorCode.SensorModes;
using DraroRio.UnitStructures;

namespace DraroRio
{
    /// <summary>
    /// The live window of one connected unit, a child of the main window. Chart 1 shows the profile
    /// of the unit's last scan of its first channel by zones, chart 2 the trend of the scans'
    /// averages; both take the alarm and alert limits of the unit's recipe (ScanAlarms; read again
    /// whenever the unit's settings change) for their alarm lines and colours. The strip under the
    /// charts shows where the frame is. Each scan the unit completes is read (profile and average)
    /// and, while roll logging is on (ToggleRollLogging, Ctrl+Alt+R), logged by ScanLogReport. The
    /// sensor's measurement mode (its output mode) takes a sample with Sample. While the window is
    /// open the sensor's diagnostics are logged (SensorDiagnostics).
    /// </summary>
    public class frmUnit : ThreadSafeForm
    {
        private const byte CHANNEL = 0;
        private const byte PROFILE_CHART = 0;
        private const byte TREND_CHART = 1;
        private const int TREND_SAMPLES = 20;

        public readonly CommsInterface Unit;
        public readonly ChartManagerClass Charts;
        public readonly ScanAlarms Alarms = new ScanAlarms(3);
        public readonly ScanLogReport RollLog;
        public absModeBase SensorMode { get; private set; }

        private readonly frmContainer Main;
        private readonly Chart chtScan;
        private readonly Label labStatus;
        private readonly Label labMode;
        private int ProfileZones;
        private Diagnostics.SensorDiagnostics Diags;

        public frmUnit(frmContainer main, CommsInterface unit)
        {
            Main = main;
            Unit = unit;
            MdiParent = main;
            Text = unit.Connection.Address;
            ClientSize = new Size(900, 600);
            WindowState = FormWindowState.Maximized;

            chtScan = new Chart { Dock = DockStyle.Fill, BackColor = Color.Black, ForeColor = Color.White };
            for (int i = 1; i <= 5; i++)
                chtScan.ChartAreas.Add(new ChartArea { Name = "ChartArea" + i, BackColor = Color.FromArgb(24, 24, 24) });
            chtScan.ChartAreas[3].Visible = false;
            chtScan.ChartAreas[4].Position.Y = 94;
            chtScan.ChartAreas[4].Position.Height = 6;
            chtScan.ChartAreas[4].AxisX.CustomLabels.Add(new CustomLabel());
            chtScan.ChartAreas[4].AxisX.CustomLabels.Add(new CustomLabel());

            labStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            labMode = new Label { Dock = DockStyle.Right, Width = 320, TextAlign = ContentAlignment.MiddleRight };
            Button btnSample = new Button { Dock = DockStyle.Right, Width = 90, Text = Language.Translate("Sample"), ForeColor = Color.Black, BackColor = SystemColors.Control };
            btnSample.Click += (s, e) => { if (SensorMode != null) SensorMode.Initialise(); };
            Panel pnlTop = new Panel { Dock = DockStyle.Top, Height = 30, BackColor = Color.Black, ForeColor = Color.White };
            pnlTop.Controls.Add(labStatus);
            pnlTop.Controls.Add(labMode);
            pnlTop.Controls.Add(btnSample);
            Controls.Add(chtScan);
            Controls.Add(pnlTop);

            // Tracker 2: the frame's position as a green line in the strip.
            Charts = new ChartManagerClass(unit.Connection.Address, chtScan, 2, 3);
            Charts.ChartsEnabled = 3;
            Charts.ChartLayout = 3;
            Charts.SetChartType(PROFILE_CHART, ChartDisplayTypes.ProfileWithZones);
            Charts.SetChartType(TREND_CHART, ChartDisplayTypes.TrendWithTime);
            Charts.SetTitle(PROFILE_CHART, Language.Translate("Profile"));
            Charts.SetTitle(TREND_CHART, Language.Translate("Trend"));
            Charts.SetAxisX(TREND_CHART, TREND_SAMPLES, TREND_SAMPLES);
            Charts.SetIndicators(Language.Translate("Motor"), Language.Translate("Idler"));
            // ScanAlarms' own limits until the unit's are read.
            Charts.SetAxisY(PROFILE_CHART, Alarms, true);
            Charts.SetAxisY(TREND_CHART, Alarms, true);

            Unit.Connection.DB_ID = UnitRow();
            RollLog = new ScanLogReport(this, Application.CompanyName, Main.UpdateStatusMsg, Unit.Connection.DB_ID, Unit.Connection.Address);

            Load += (s, e) =>
            {
                Unit.PollResponse += PollResponse;
                Unit.ScanCompleted += ScanCompleted;
                Unit.StoredSettingsChanged += ReadLimits;
                Unit.ReadFrameLength();
                ReadLimits();
                Unit.GetSensorMode(null, SensorModeRead);
                Diags = new Diagnostics.SensorDiagnostics(this, Unit);
                Diags.Open();
            };
            FormClosed += (s, e) =>
            {
                Unit.PollResponse -= PollResponse;
                Unit.ScanCompleted -= ScanCompleted;
                Unit.StoredSettingsChanged -= ReadLimits;
                RollLog.Enabled = false;
                Diags.Close();
                if (SensorMode != null) SensorMode.Dispose();
            };
        }

        /// <summary>
        /// Starts a new roll of the unit's scans in the roll log, or ends the one being logged.
        /// </summary>
        public void ToggleRollLogging()
        {
            if (!RollLog.Enabled)
            {
                int Recipe = Unit.Frame.RecipeIndex;
                string RecipeName = string.IsNullOrEmpty(Unit.Frame.Recipe[Recipe].Name) ? Language.Translate("Recipe") + " " + Recipe : Unit.Frame.Recipe[Recipe].Name;
                string ChannelName = string.IsNullOrEmpty(Unit.Sensor.Constituent[CHANNEL].Name) ? Language.Translate("Channel") + " " + (CHANNEL + 1) : Unit.Sensor.Constituent[CHANNEL].Name;
                RollLog.Enabled = RollLog.AddRollInfo(new RollReportArgs(RecipeName, string.Empty, Recipe, new[] { ChannelName }, Text,
                                                                         Language.Translate("Motor"), Language.Translate("Idler"))) == ScanLogReport.ErrorCode.OK;
            }
            else
            {
                RollLog.Enabled = false;
            }
            Main.UpdateStatusMsg("~" + Text + ": " + (RollLog.Enabled ? Language.Translate("Roll logging on") : Language.Translate("Roll logging off")), 0);
        }

        /// <summary>
        /// The unit's row in tblUnit (a frame, type 3, found by its address; added when missing):
        /// the unit its rolls are logged under.
        /// </summary>
        private int UnitRow()
        {
            DatabaseLite DB = new DatabaseLite(Application.CompanyName, "frmUnit");
            string Find = string.Format("SELECT {0} FROM {1} WHERE {2} = @p0 AND {3} = 3;", DbSchema.tblUnit.UnitID.Name, DbSchema.tblUnit.TableName,
                                        DbSchema.tblUnit.UnitConnection.Name, DbSchema.tblUnit.UnitType.Name);
            object ID = DB.ExecuteScalarWithValues(Find, Unit.Connection.Address);
            if (ID == null)
            {
                DB.ExecuteScalarWithValues(string.Format("INSERT INTO {1} ({0}, {2}, {3}, {4}, {5}) SELECT IFNULL(MAX({0}), 0) + 1, @p0, 3, @p0, 1 FROM {1};",
                                                         DbSchema.tblUnit.UnitID.Name, DbSchema.tblUnit.TableName, DbSchema.tblUnit.UnitConnection.Name,
                                                         DbSchema.tblUnit.UnitType.Name, DbSchema.tblUnit.UnitName.Name, DbSchema.tblUnit.FileNameIndex.Name),
                                           Unit.Connection.Address);
                ID = DB.ExecuteScalarWithValues(Find, Unit.Connection.Address);
            }
            return Convert.ToInt32(ID);
        }

        /// <summary>
        /// The unit's state and the frame's position (about once a second).
        /// </summary>
        private void PollResponse(object sender, EventArgs e)
        {
            if (!OnSameThread(() => PollResponse(sender, e))) return;
            DisplayDataClass Display = Unit.Frame.DisplayData;
            labStatus.Text = Unit.Scan_MODE + "  " + Unit.Scan_STATUS + "  " + Language.Translate("Position") + " " + Display.Position.ToString("F0", CultureInfo.CurrentCulture);
            // FrameLength (unlike the raw value) stays when the frame's display data is reset at home.
            if (Display.FrameLength > 0)
                Charts.SetMovementIndicator(Charts.IndicatorMin + (Charts.IndicatorMax - Charts.IndicatorMin) * Display.Position / Display.FrameLength);
        }

        /// <summary>
        /// A scan has ended: its profile and average are read from the unit.
        /// </summary>
        private void ScanCompleted(object sender, DataRecordEventArgs e)
        {
            Unit.GetScanProfile(CHANNEL, null, ProfileRead);
        }

        private void ProfileRead(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => ProfileRead(intCount, ErrCode, Response))) return;
            object[] Zones = Unit.Frame.ZoneDataArray[CHANNEL];
            if (ErrCode != 0 || Zones.Length == 0) return;
            if (Zones.Length != ProfileZones)
            {
                ProfileZones = Zones.Length;
                Charts.SetAxisX(PROFILE_CHART, ProfileZones, ProfileZones);
            }
            float Average = (float)Unit.Frame.ChannelAvgArr[CHANNEL][0];
            Charts.Plot(PROFILE_CHART, Zones, ProfileZones);
            Charts.Plot(TREND_CHART, Average, TREND_SAMPLES);
            Charts.UpdateDisplay();

            if (RollLog.Enabled)
            {
                ChannelClass Limits = Unit.Frame.Recipe[Unit.Frame.RecipeIndex].Channel[CHANNEL];
                RollLog.Addreading(new RollReportReadingArgs(CHANNEL, 0, Average, Limits.Range.Hi, Limits.Range.Lo, Limits.Alarm.Hi, Limits.Alarm.Lo,
                                                             Limits.Alert.Hi, Limits.Alert.Lo, Limits.Target, NoOfZones: Zones.Length, ZoneValues: Zones));
            }
        }

        /// <summary>
        /// Reads the channel's range, alarm and alert limits and target of the unit's recipe.
        /// </summary>
        private void ReadLimits()
        {
            int Recipe = Unit.Frame.RecipeIndex;
            Unit.GetScanRange(1, Recipe, CHANNEL);
            Unit.GetScanRange(0, Recipe, CHANNEL);
            Unit.GetScanAlarm(1, Recipe, CHANNEL);
            Unit.GetScanAlarm(0, Recipe, CHANNEL);
            Unit.GetScanAlert(1, Recipe, CHANNEL);
            Unit.GetScanAlert(0, Recipe, CHANNEL);
            Unit.GetScanTarget(Recipe, CHANNEL, null, LimitsRead);
        }

        /// <summary>
        /// Both charts show the channel, each with its own alarms (ScanAlarms holds them by chart).
        /// </summary>
        private void LimitsRead(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => LimitsRead(intCount, ErrCode, Response))) return;
            ChannelClass Limits = Unit.Frame.Recipe[Unit.Frame.RecipeIndex].Channel[CHANNEL];
            Alarms.SetAlarms(PROFILE_CHART, Limits);
            Alarms.SetAlarms(TREND_CHART, Limits);
            Charts.SetAxisY(PROFILE_CHART, Alarms, true);
            Charts.SetAxisY(TREND_CHART, Alarms, true);
            Charts.UpdateDisplay();
        }

        /// <summary>
        /// The sensor's output mode is known: its measurement mode follows the sensor from now on.
        /// </summary>
        private void SensorModeRead(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => SensorModeRead(intCount, ErrCode, Response)) || IsDisposed) return;
            switch ((Modes)Unit.Sensor.OutputMode)
            {
                case Modes.SAMPLER:
                    SensorMode = new SamplerMode(Unit, SampleComplete, ShowModeStatus);
                    break;
                case Modes.BENCH:
                    SensorMode = new BenchMode(Unit, SampleComplete, ShowModeStatus);
                    break;
                case Modes.RTA:
                    SensorMode = new RTA_Mode(Unit, SampleComplete, ShowModeStatus);
                    break;
                default:
                    SensorMode = new OnlineMode(Unit, SampleComplete, ShowModeStatus);
                    break;
            }
            labMode.Text = Unit.GetSensorModeName();
        }

        private void ShowModeStatus(string Message, Color TextColour)
        {
            if (!OnSameThread(() => ShowModeStatus(Message, TextColour))) return;
            labMode.Text = Unit.GetSensorModeName() + " " + Message;
            labMode.ForeColor = TextColour == Color.Black ? Color.White : TextColour;
        }

        private void SampleComplete(int ErrCode)
        {
            if (!OnSameThread(() => SampleComplete(ErrCode))) return;
            if (ErrCode == 0)
                labMode.Text += " " + Unit.Sensor.Constituent[CHANNEL].Average.ToString("F2", CultureInfo.CurrentCulture);
        }
    }
}
