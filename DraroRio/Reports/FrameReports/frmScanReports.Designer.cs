namespace DraroRio.Reports.FrameReports
{
	using System;
	using System.Windows.Forms;

	public partial class frmScanReports
	{
		private System.ComponentModel.IContainer components = null;
		private Button btnClose;
		private Button btnViewReport;
		private Button btnEditReport;
		private Button btnDelete;
		private TreeView trvReport;
		private CheckBox chkSortByDate;
		private Button btnViewRawData;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScanReports));
			this.btnClose = new System.Windows.Forms.Button();
			this.chkSortByDate = new System.Windows.Forms.CheckBox();
			this.trvReport = new System.Windows.Forms.TreeView();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnEditReport = new System.Windows.Forms.Button();
			this.btnViewReport = new System.Windows.Forms.Button();
			this.btnViewRawData = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// chkSortByDate
			// 
			resources.ApplyResources(this.chkSortByDate, "chkSortByDate");
			this.chkSortByDate.Name = "chkSortByDate";
			this.chkSortByDate.UseVisualStyleBackColor = true;
			this.chkSortByDate.Click += new System.EventHandler(this.chkSortByDate_Click);
			// 
			// trvReport
			// 
			resources.ApplyResources(this.trvReport, "trvReport");
			this.trvReport.Name = "trvReport";
			this.trvReport.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvReport_AfterSelect);
			this.trvReport.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvReport_NodeMouseDoubleClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnEditReport
			// 
			resources.ApplyResources(this.btnEditReport, "btnEditReport");
			this.btnEditReport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnEditReport.Name = "btnEditReport";
			this.btnEditReport.UseVisualStyleBackColor = true;
			this.btnEditReport.Click += new System.EventHandler(this.btnEditReport_Click);
			// 
			// btnViewReport
			// 
			resources.ApplyResources(this.btnViewReport, "btnViewReport");
			this.btnViewReport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnViewReport.Name = "btnViewReport";
			this.btnViewReport.UseVisualStyleBackColor = true;
			this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
			// 
			// btnViewRawData
			// 
			resources.ApplyResources(this.btnViewRawData, "btnViewRawData");
			this.btnViewRawData.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnViewRawData.Name = "btnViewRawData";
			this.btnViewRawData.UseVisualStyleBackColor = true;
			this.btnViewRawData.Click += new System.EventHandler(this.btnViewRawData_Click);
			// 
			// frmScanReports
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.btnViewRawData);
			this.Controls.Add(this.trvReport);
			this.Controls.Add(this.chkSortByDate);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnEditReport);
			this.Controls.Add(this.btnViewReport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.Name = "frmScanReports";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ApplicationSettings_FormClosing);
			this.Load += new System.EventHandler(this.ApplicationSettings_Load);
			this.Shown += new System.EventHandler(this.frmScanReports_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
