using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DraroRio.Database;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Edits the details of a saved roll: report title, reel number, length and width. The report
    /// browser opens it for an existing roll (NewRoll and Live both false).
    /// </summary>
    public class frmRollInfo : Form
    {
        private static readonly string[] Fields = { DbSchema.tblRoll.ReportTitle.Name, DbSchema.tblRoll.ReelNo.Name, DbSchema.tblRoll.Length.Name, DbSchema.tblRoll.Width.Name };

        private long RollID;
        private DatabaseLite DB;
        private DataSet dsRoll = new DataSet();
        private TextBox[] txtFields = new TextBox[Fields.Length];
        private Button btnSave;
        private Button btnClose;

        public frmRollInfo(frmContainer Parent, long RollID, bool NewRoll, bool Live)
        {
            this.RollID = RollID;

            for (int i = 0; i < Fields.Length; i++)
            {
                Controls.Add(new Label { Text = Fields[i], Location = new Point(12, 16 + i * 32), Size = new Size(100, 24) });
                txtFields[i] = new TextBox { Name = "txt" + Fields[i], Location = new Point(116, 14 + i * 32), Size = new Size(300, 24) };
                Controls.Add(txtFields[i]);
            }
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(116, 150), Size = new Size(100, 28) };
            btnClose = new Button { Text = "Close", Location = new Point(224, 150), Size = new Size(100, 28) };
            btnSave.Click += btnSave_Click;
            btnClose.Click += (s, e) => Close();
            Controls.Add(btnSave);
            Controls.Add(btnClose);
            Text = "Roll Details";
            ClientSize = new Size(430, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Load += frmRollInfo_Load;
        }

        private void frmRollInfo_Load(object sender, EventArgs e)
        {
            DB = new DatabaseLite(Application.CompanyName, "frmRollInfo", null);
            DB.PopulateDataset(ref dsRoll, DbSchema.tblRoll.TableName,
                "SELECT " + DbSchema.tblRoll.RollID.Name + ", " + string.Join(", ", Fields) + " FROM " + DbSchema.tblRoll.TableName + " WHERE " + DbSchema.tblRoll.RollID.Name + " = " + RollID);
            if (dsRoll.Tables.Count == 0 || dsRoll.Tables[0].Rows.Count == 0)
            {
                btnSave.Enabled = false;
                return;
            }
            for (int i = 0; i < Fields.Length; i++)
            {
                txtFields[i].Text = dsRoll.Tables[0].Rows[0][Fields[i]].ToString();
            }
        }

        /// <summary>Writes the edited details back (the grid update sends them as parameters).</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DataRow Row = dsRoll.Tables[0].Rows[0];
            for (int i = 0; i < Fields.Length; i++)
            {
                Row[Fields[i]] = txtFields[i].Text;
            }
            if (DB.UpdateTable(new[] { Row }))
            {
                Close();
            }
            else
            {
                MessageBox.Show(Language.Translate("Unable to save the roll details."));
            }
        }
    }
}
