using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Jogs the frame of a connected unit (ConnectedUnits index ConIndex) left and right
    /// ("LEFT"/"RIGHT"; the frame moves only while it is idle) and shows its position. Opened with
    /// a grid of a recipe's positions, "Set" writes the position into the grid's current cell.
    /// </summary>
    public class frmJogFrame : Form
    {
        private readonly CommsInterface Unit;
        private readonly DataGridView Dgv;
        private readonly Label labPosition;
        private readonly Timer tmrPosition;

        /// <summary>
        /// True while the dialog is open.
        /// </summary>
        public bool FormShown { get; private set; }

        public frmJogFrame(int ConIndex, DataGridView prmDgv, int prmRecipe, string strMessage = "")
            : this(ConIndex, strMessage)
        {
            Dgv = prmDgv;
            Text += " - " + Language.Translate("Recipe") + " " + prmRecipe;
            Button btnSet = new Button { Text = Language.Translate("Set"), Location = new Point(230, 70), Size = new Size(100, 40) };
            btnSet.Click += (s, e) => { if (Dgv.CurrentCell != null) Dgv.CurrentCell.Value = Unit.Frame.DisplayData.Position; };
            Controls.Add(btnSet);
        }

        public frmJogFrame(int ConIndex, string strMessage = "")
        {
            Unit = ConnectedUnits.Items.Index(ConIndex);
            Text = Language.Translate("Jog Frame");
            ClientSize = new Size(340, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            Label labMessage = new Label { Text = strMessage, Location = new Point(10, 10), Size = new Size(320, 25) };
            labPosition = new Label { Location = new Point(10, 40), Size = new Size(320, 25) };
            Button btnLeft = new Button { Text = "<", Location = new Point(10, 70), Size = new Size(100, 40) };
            Button btnRight = new Button { Text = ">", Location = new Point(120, 70), Size = new Size(100, 40) };
            Button btnClose = new Button { Text = Language.Translate("Close"), Location = new Point(230, 115), Size = new Size(100, 35), DialogResult = DialogResult.OK };
            btnLeft.Click += (s, e) => Unit.WriteCmd(3, null, "LEFT", null, 0, Unit.CallBacks());
            btnRight.Click += (s, e) => Unit.WriteCmd(3, null, "RIGHT", null, 0, Unit.CallBacks());
            Controls.AddRange(new Control[] { labMessage, labPosition, btnLeft, btnRight, btnClose });
            AcceptButton = btnClose;

            tmrPosition = new Timer { Interval = 500 };
            tmrPosition.Tick += (s, e) => labPosition.Text = Language.Translate("Position") + ": " + Unit.Frame.DisplayData.Position.ToString("F1", CultureInfo.CurrentCulture);
            Shown += (s, e) => { FormShown = true; tmrPosition.Start(); };
            FormClosed += (s, e) => { FormShown = false; tmrPosition.Stop(); };
        }
    }
}
