using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using weldaRix;

namespace DraroRio
{
    /// <summary>
    /// Factory page of the sensor's automatic gain control (opened from frmFactory): the AGC state
    /// (GSTATE?), the fixed gain (FGAIN, entered on the keypad within the sensor's limits) and the
    /// AGC curve (FILTER_OBJ, in volts).
    /// </summary>
    public class frmAGC : ThreadSafeForm
    {
        /// <summary>Points of the AGC curve (CommsInterface.FilterTrace).</summary>
        private const int TRACE_POINTS = 85;

        frmContainer mn;
        frmSubContainer sb;
        CommsInterface CommsUnit;
        UnitStructures.SensorClass Sensor;

        private Label labTitle;
        private Label labStatus;
        private Label labFixedGain;
        private Chart chtTrace;

        public frmAGC(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            CommsUnit = ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            Dock = DockStyle.Fill;
        }

        private void InitializeComponent()
        {
            labTitle = new Label { Text = "Automatic Gain Control", Location = new Point(20, 20), Size = new Size(600, 30) };
            labStatus = new Label { Location = new Point(260, 80), Size = new Size(200, 20) };
            labFixedGain = new Label { Location = new Point(260, 110), Size = new Size(200, 20), ForeColor = Color.DodgerBlue, Cursor = Cursors.Hand };
            labFixedGain.Click += labFixedGain_Click;

            chtTrace = new Chart { Location = new Point(40, 150), Size = new Size(560, 280) };
            ChartArea area = new ChartArea { Name = "AGC" };
            area.AxisX.Minimum = 0;
            area.AxisX.Maximum = TRACE_POINTS - 1;
            area.AxisY.Minimum = 0;
            area.AxisY.Maximum = 5;
            chtTrace.ChartAreas.Add(area);
            chtTrace.Series.Add(new Series { Name = "AGC", ChartArea = "AGC", ChartType = SeriesChartType.Line, Color = Color.DodgerBlue });

            Controls.Add(labTitle);
            Controls.Add(new Label { Text = "AGC status", Location = new Point(40, 80), Size = new Size(200, 20) });
            Controls.Add(labStatus);
            Controls.Add(new Label { Text = "Fixed gain", Location = new Point(40, 110), Size = new Size(200, 20) });
            Controls.Add(labFixedGain);
            Controls.Add(chtTrace);

            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 440);
            Text = "AGC";
            Name = "frmAGC";
            Activated += frmAGC_Activated;
            Load += frmAGC_Load;
        }

        private void frmAGC_Activated(object sender, EventArgs e)
        {
            sb.SetPageTitle(Language.Translate("AGC"));
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(true);
        }

        private void frmAGC_Load(object sender, EventArgs e)
        {
            CommsUnit.GetAGCstatus(this, UpdateScreen);
            CommsUnit.GetFixedGainLimits();
            CommsUnit.GetFixedGain(this, UpdateScreen);
            CommsUnit.GetAGCTrace(this, UpdateScreen);
        }

        private void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => UpdateScreen(intCount, ErrCode, Response))) return;
            labStatus.Text = Sensor.AGCstatus;
            labFixedGain.Text = Sensor.FixedGain.ToString("F2", CommsUnit.curCulture);
            DataPointCollection Points = chtTrace.Series["AGC"].Points;
            Points.Clear();
            for (int i = 0; i < CommsUnit.FilterTrace.Length; i++)
                Points.AddXY(i, CommsUnit.FilterTrace[i]);
        }

        /// <summary>
        /// The fixed gain is entered on the keypad, within the limits the sensor gave.
        /// </summary>
        private void labFixedGain_Click(object sender, EventArgs e)
        {
            frmKeyPad frmKeypad = new frmKeyPad(mn, sb, 15, 10, Sensor.FixedGainLimits.Min, Sensor.FixedGainLimits.Max, "F2",
                ReturnSetFixedGain, Sensor.FixedGain, Language.Translate("Fixed gain"), "");
            sb.ShowNextForm(frmKeypad, false);
        }

        private void ReturnSetFixedGain(float fltVal, string strVal)
        {
            CommsUnit.SetFixedGain(fltVal, this, UpdateScreen, 0, true);
        }
    }
}
