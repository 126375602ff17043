using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// A small window with a title and a moving progress bar, shown while a background operation
    /// runs; the caller closes it when the operation ends. Marquee: the bar shows activity only.
    /// </summary>
    public class frmProgress : Form
    {
        public frmProgress(bool Marquee, string Title)
        {
            Label labTitle = new Label { Text = Title, Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
            ProgressBar prgBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 24 };
            if (Marquee)
            {
                prgBar.Style = ProgressBarStyle.Marquee;
            }
            Controls.Add(prgBar);
            Controls.Add(labTitle);
            Text = Title;
            ClientSize = new Size(320, 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
