using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DraroRio.Reports.General;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Shows a saved roll's raw data, one tab per channel table, and saves it to files in the raw
    /// data format of the settings (ScanLogReport's export of an existing roll).
    /// </summary>
    public class frmRawDataHolder : Form
    {
        private ScanLogReport RawData;
        private TabControl tabTables;
        private Button btnSave;
        private Button btnClose;
        private Label labStatus;

        public frmRawDataHolder(long RollID)
        {
            tabTables = new TabControl { Dock = DockStyle.Fill };
            labStatus = new Label { Dock = DockStyle.Bottom, Height = 40 };
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(8, 6), Size = new Size(100, 28) };
            btnClose = new Button { Text = "Close", Location = new Point(116, 6), Size = new Size(100, 28) };
            btnSave.Click += btnSave_Click;
            btnClose.Click += (s, e) => Close();
            Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Controls.Add(btnClose);
            Controls.Add(tabTables);
            Controls.Add(labStatus);
            Controls.Add(pnlButtons);
            Text = "Raw Data";
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;

            RawData = new ScanLogReport(this, Application.CompanyName, RollID, ShowMessage);
            Load += frmRawDataHolder_Load;
        }

        private void frmRawDataHolder_Load(object sender, EventArgs e)
        {
            foreach (DataTable dt in RawData.LoadRawData().Tables)
            {
                TabPage Page = new TabPage(dt.TableName);
                Page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = dt, ReadOnly = true, AllowUserToAddRows = false });
                tabTables.TabPages.Add(Page);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            RawData.SaveRawDataFlag = true;
            RawData.SaveToFile();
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
