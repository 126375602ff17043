using System;
using System.Drawing;
using System.Windows.Forms;
using weldaRix;

namespace DraroRio
{
    /// <summary>
    /// Second diagnostics page (right arrow of frmDiagnostics2): the sensor's temperatures, cooler
    /// drive, gain, motor speed, supply voltages and maximum signal, read when the page opens.
    /// </summary>
    public class frmDiagnostics3 : ThreadSafeForm
    {
        frmContainer mn;
        frmSubContainer sb;
        CommsInterface CommsUnit;
        UnitStructures.SensorClass Sensor;

        private static readonly string[] Names =
        {
            "Internal temperature", "Cooler temperature", "Cooler drive", "Gain", "Motor RPM",
            "+5V", "+15V", "-15V", "Max signal"
        };

        private Label labTitle;
        private Label[] labValues = new Label[Names.Length];

        public frmDiagnostics3(frmContainer Grandparent, frmSubContainer parent)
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
            labTitle = new Label { Text = "Diagnostics", Location = new Point(20, 20), Size = new Size(600, 30) };
            Controls.Add(labTitle);
            for (int i = 0; i < Names.Length; i++)
            {
                Controls.Add(new Label { Text = Names[i], Location = new Point(40, 80 + 30 * i), Size = new Size(200, 20) });
                labValues[i] = new Label { Name = "labValue" + i, Location = new Point(260, 80 + 30 * i), Size = new Size(200, 20) };
                Controls.Add(labValues[i]);
            }

            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 400);
            Text = "Diagnostics";
            Name = "frmDiagnostics3";
            Activated += frmDiagnostics3_Activated;
            Load += frmDiagnostics3_Load;
        }

        private void frmDiagnostics3_Activated(object sender, EventArgs e)
        {
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(true);
        }

        private void frmDiagnostics3_Load(object sender, EventArgs e)
        {
            CommsUnit.GetFakeBoardTemp(this, UpdateScreen);
            CommsUnit.GetCoolerTemp(this, UpdateScreen);
            CommsUnit.GetCoolerDrive(this, UpdateScreen);
            CommsUnit.GetFilterGain(this, UpdateScreen);
            CommsUnit.GetRPM(this, UpdateScreen);
            CommsUnit.GetPSU(this, UpdateScreen);
        }

        private void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => UpdateScreen(intCount, ErrCode, Response))) return;
            float[] Values =
            {
                CommsUnit.FakeBoardTemp, CommsUnit.CoolerTemp, CommsUnit.CoolerDrive, CommsUnit.FilterGain, Sensor.MotorRPM,
                CommsUnit.VCC, CommsUnit.VP, CommsUnit.VN, CommsUnit.MaxSignal
            };
            for (int i = 0; i < Values.Length; i++)
                labValues[i].Text = Values[i].ToString("F2", CommsUnit.curCulture);
        }
    }
}
