using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using DraroRio.Reports.General;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Shows one roll's report, rendered from its RollReportDisplay (rptDisplay); callers that only
    /// save the report use rptDisplay without showing the form. Save writes the report to its file
    /// in the report format of the settings (ScanLogReport's export of an existing roll).
    /// </summary>
    public class frmReportHolder : Form
    {
        private LocalReport rptLocal = new LocalReport();
        private PictureBox picReport;
        private Button btnSave;
        private Button btnClose;
        private Label labStatus;
        private ScanLogReport Report;
        private long RollID;

        public RollReportDisplay rptDisplay;

        public frmReportHolder(long RollID)
        {
            rptDisplay = new RollReportDisplay(RollID, rptLocal, string.Empty);

            picReport = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
            Panel pnlReport = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
            pnlReport.Controls.Add(picReport);
            labStatus = new Label { Dock = DockStyle.Bottom, Height = 40 };
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(8, 6), Size = new Size(100, 28) };
            btnClose = new Button { Text = "Close", Location = new Point(116, 6), Size = new Size(100, 28) };
            btnSave.Click += btnSave_Click;
            btnClose.Click += (s, e) => Close();
            Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Controls.Add(btnClose);
            Controls.Add(pnlReport);
            Controls.Add(labStatus);
            Controls.Add(pnlButtons);
            Text = "Roll Report";
            ClientSize = new Size(860, 700);
            StartPosition = FormStartPosition.CenterParent;
            this.RollID = RollID;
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

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (Report == null)
            {
                Report = new ScanLogReport(this, Application.CompanyName, RollID, ShowMessage);
            }
            Report.SaveReportFlag = true;
            Report.SaveToFile();
        }

        /// <summary>ScanLogReport's messages, from any thread; a leading '~' marks a notice.</summary>
        private void ShowMessage(string msg, byte level)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => ShowMessage(msg, level)));
                return;
            }
            labStatus.Text = msg.TrimStart('~').Trim();
        }
    }
}
