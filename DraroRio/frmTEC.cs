using System;
using System.Drawing;
using System.Windows.Forms;
using weldaRix;

namespace DraroRio
{
    /// <summary>
    /// Factory page of the sensor's thermoelectric cooler (opened from frmFactory): the cooler's
    /// temperature (TEMP?) and drive (COOL?), read when the page opens.
    /// </summary>
    public class frmTEC : ThreadSafeForm
    {
        frmContainer mn;
        frmSubContainer sb;
        CommsInterface CommsUnit;

        private Label labTitle;
        private Label labCoolerTemp;
        private Label labCoolerDrive;

        public frmTEC(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            CommsUnit = ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex);
            Dock = DockStyle.Fill;
        }

        private void InitializeComponent()
        {
            labTitle = new Label { Text = "Thermoelectric Cooler", Location = new Point(20, 20), Size = new Size(600, 30) };
            labCoolerTemp = new Label { Location = new Point(260, 80), Size = new Size(200, 20) };
            labCoolerDrive = new Label { Location = new Point(260, 110), Size = new Size(200, 20) };

            Controls.Add(labTitle);
            Controls.Add(new Label { Text = "Cooler temperature", Location = new Point(40, 80), Size = new Size(200, 20) });
            Controls.Add(labCoolerTemp);
            Controls.Add(new Label { Text = "Cooler drive", Location = new Point(40, 110), Size = new Size(200, 20) });
            Controls.Add(labCoolerDrive);

            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 400);
            Text = "TEC";
            Name = "frmTEC";
            Activated += frmTEC_Activated;
            Load += frmTEC_Load;
        }

        private void frmTEC_Activated(object sender, EventArgs e)
        {
            sb.SetPageTitle(Language.Translate("TEC"));
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(true);
        }

        private void frmTEC_Load(object sender, EventArgs e)
        {
            CommsUnit.GetCoolerTemp(this, UpdateScreen);
            CommsUnit.GetCoolerDrive(this, UpdateScreen);
        }

        private void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (!OnSameThread(() => UpdateScreen(intCount, ErrCode, Response))) return;
            labCoolerTemp.Text = CommsUnit.CoolerTemp.ToString("F1", CommsUnit.curCulture);
            labCoolerDrive.Text = CommsUnit.CoolerDrive.ToString("F1", CommsUnit.curCulture);
        }
    }
}
