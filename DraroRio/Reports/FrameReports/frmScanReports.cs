/*
 * Lists stored roll reports in a tree and lets the user view a report, view its raw data, edit it
 * or delete it. Load sets permissions and builds the tree manager over trvReport, then Shown fills
 * the tree from the database and reselects the node held in ReturnToNode. Each action reads
 * ReportSelected first, because that property sets lngRollID as a side effect. The sort checkbox
 * flips a shared setting, which is saved on closing only if it changed.
 */
namespace DraroRio.Reports.FrameReports
{
	using System;
	using System.Windows.Forms;
	using System.Data;
	
	public partial class frmScanReports : Form
	{
		frmContainer mn;
		RollReportTreeViewManager trvm;
		
		/// <summary>
		/// Set only by the sort toggle, so FormClosing saves settings only after a change.
		/// </summary>
		bool blSettingsChanged;
		
		/// <summary>
		/// Set by ReportSelected, and reset to -1 when no node with a numeric Name is selected.
		/// </summary>
		long lngRollID = -1;
		int intReportType = -1;
		
		public frmScanReports(frmContainer Parent)
		{
			InitializeComponent();

			if (GeneralSettings.TouchScreenMode) { new TouchScreenMode(this); }

			this.mn = Parent;
		}
		
		void ApplicationSettings_Load(object sender, EventArgs e)
		{
			SetPermissions();
			
			blSettingsChanged = false;

			// Built in Load so it exists before Shown calls LoadRollReportList, which uses it.
			trvm = new RollReportTreeViewManager(trvReport);
		}
		
		void ApplicationSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (blSettingsChanged) { GeneralSettings.Save(true, true); }
		}
		
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			FN.ClearHiddenTabPages();
			
			base.OnFormClosed(e);
		}
		
		void SetPermissions()
		{
			// Delete needs a privilege of 4 or higher, so a privilege of 3 leaves the button
			// disabled.
			bool blRes = (mn.Privilege >= 4);
			
			btnDelete.Enabled = blRes;
		}
		
		void frmScanReports_Shown(object sender, EventArgs e)
		{
			LoadRollReportList();
		}
		
		void LoadRollReportList()
		{
			// Keeps the checkbox matched to the setting, which the Click handler flips before
			// reloading.
			chkSortByDate.Checked = GeneralSettings.ReportDateTop;

			trvReport.Nodes.Clear();

			DraroRio.Database.Queries db = new DraroRio.Database.Queries(Application.CompanyName, "LoadRollReportList");

			DataTable dt = db.GetRollReportList();
			
			foreach (DataRow dr in dt.Rows)
			{
				trvm.AddData(dr, GeneralSettings.ReportDateTop);
			}
			
			trvm.SortByDate();

			if (trvm.ReturnToNode != null)
			{
				// Searches every level by node Name; if nothing matches, such as a deleted report,
				// the selection is left empty.
				TreeNode[] n = trvReport.Nodes.Find(trvm.ReturnToNode, true);

				if (n.Length > 0)
				{
					trvReport.SelectedNode = n[0];
				}
			}
		}
		
		void btnViewReport_Click(object sender, EventArgs e)
		{
			if (ReportSelected)
			{
				using (frmReportHolder frm = new frmReportHolder(lngRollID))
				{
					frm.ShowDialog();
				}
			}
		}
		
		void btnDelete_Click(object sender, EventArgs e)
		{
			if (ReportSelected)
			{
				// Keeps the parent's name so that, after the delete and reload, the parent is
				// selected instead of the removed node.
				if (trvReport.SelectedNode.Parent != null) { trvm.ReturnToNode = trvReport.SelectedNode.Parent.Name; }

				string msg = Language.Translate("Are you sure that you wish to permanently delete the selected report") + " " + Language.Translate("Y/N?");
				string cap = Language.Translate("Delete Report");

				DialogResult res = MessageBox.Show(msg, cap, MessageBoxButtons.YesNo);

				if (res == DialogResult.Yes)
				{
					DraroRio.Database.Queries db = new DraroRio.Database.Queries(Application.CompanyName, "btnDelete_Click");

					DraroRio.Database.DeleteInfo di = db.DeleteReport(lngRollID);
					
					// Reloads only if at least one report row was removed; otherwise the counts
					// are shown with a failure message.
					if (di.Reports > 0)
					{
						MessageBox.Show(Language.Translate("Reports deleted:") + " " + di.Reports.ToString() + System.Environment.NewLine + Language.Translate("Scans deleted:") + " " + di.Readings.ToString() + System.Environment.NewLine + Language.Translate("Zone Values deleted:") + " " + di.Zones.ToString());
						LoadRollReportList();
					}
					else
					{
						MessageBox.Show(Language.Translate("Unable to delete report.") + System.Environment.NewLine + Language.Translate("Reports deleted:") + " " + di.Reports.ToString() + System.Environment.NewLine + Language.Translate("Scans deleted:") + " " + di.Readings.ToString() + System.Environment.NewLine + Language.Translate("Zone Values deleted:") + " " + di.Zones.ToString());
					}
				}
				else
				{
					MessageBox.Show(Language.Translate("Operation aborted."));
				}
			}
		}
		
		void btnEditReport_Click(object sender, EventArgs e)
		{
			if (ReportSelected)
			{
				using (frmRollInfo frm = new frmRollInfo(mn, lngRollID, false, false))
				{
					frm.ShowDialog();
					
					// Reloads after the dialog closes so that edits appear in the tree.
					LoadRollReportList();
				}
			}
		}
		
		bool ReportSelected
		{
			get
			{
				// A node whose Name is not a whole number counts as no selection, and that case
				// also shows a message box.
				if (trvReport.SelectedNode != null && long.TryParse(trvReport.SelectedNode.Name, out lngRollID))
				{
					intReportType = trvm.GetReportType(trvReport.SelectedNode);

					return true;
				}

				MessageBox.Show(Language.Translate("No report selected!"));
				// A failed TryParse leaves 0 here, so the value is reset to -1.
				lngRollID = -1;
				return false;
			}
		}

		void chkSortByDate_Click(object sender, EventArgs e)
		{
			// Flips the setting rather than reading the checkbox, and LoadRollReportList copies
			// the new value back to it.
			GeneralSettings.ReportDateTop = !GeneralSettings.ReportDateTop;

			LoadRollReportList();

			blSettingsChanged = true;
		}
		
		void trvReport_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (ReportSelected)
			{
				using (frmRollInfo frm = new frmRollInfo(mn, lngRollID, false, false))
				{
					frm.ShowDialog();
					
					LoadRollReportList();
				}
			}
		}
		
		void trvReport_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Records every selection so that the next reload can select the same node again.
			trvm.ReturnToNode = trvReport.SelectedNode.Name;
		}
		
		void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		void btnViewRawData_Click(object sender, EventArgs e)
		{
			if (ReportSelected)
			{
				using (frmRawDataHolder frm = new frmRawDataHolder(lngRollID))
				{
					frm.ShowDialog();
				}
			}
		}
	}
}
