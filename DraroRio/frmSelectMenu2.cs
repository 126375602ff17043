using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// The page after frmEngineering2 in the factory series (its right arrow). No file names the
    /// items of this menu, so the page holds only its title.
    /// </summary>
    public class frmSelectMenu2 : Form
    {
        frmContainer mn;
        frmSubContainer sb;

        private Label labTitle;

        public frmSelectMenu2(frmContainer Grandparent, frmSubContainer parent)
        {
            labTitle = new Label { Text = "Select Menu", Location = new Point(20, 20), Size = new Size(600, 30) };
            Controls.Add(labTitle);
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 400);
            Text = "Select Menu";
            Name = "frmSelectMenu2";
            Activated += frmSelectMenu2_Activated;

            MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            Dock = DockStyle.Fill;
        }

        private void frmSelectMenu2_Activated(object sender, EventArgs e)
        {
            sb.ResetPageTitle();
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(true);
        }
    }
}
