using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Shows one roll's report, rendered from its RollReportDisplay (rptDisplay); callers that only
    /// save the report use rptDisplay without showing the form.
    /// </summary>
    public class frmReportHolder : Form
    {
        private LocalReport rptLocal = new LocalReport();
        private PictureBox picReport;
        private Button btnClose;

        public RollReportDisplay rptDisplay;

        public frmReportHolder(long RollID)
        {
            rptDisplay = new RollReportDisplay(RollID, rptLocal, string.Empty);

            picReport = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
            Panel pnlReport = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
            pnlReport.Controls.Add(picReport);
            btnClose = new Button { Text = "Close", Dock = DockStyle.Bottom, Height = 32 };
            btnClose.Click += (s, e) => Close();
            Controls.Add(pnlReport);
            Controls.Add(btnClose);
            Text = "Roll Report";
            ClientSize = new Size(860, 700);
            StartPosition = FormStartPosition.CenterParent;
            Load += frmReportHolder_Load;
        }

        private void frmReportHolder_Load(object sender, EventArgs e)
        {
            rptDisplay.LoadReport(Application.CompanyName);
            using (MemoryStream ms = new MemoryStream(rptLocal.Render("IMAGE", "<DeviceInfo><OutputFormat>PNG</OutputFormat></DeviceInfo>")))
            {
                picReport.Image = new Bitmap(ms);
            }
        }
    }
}
