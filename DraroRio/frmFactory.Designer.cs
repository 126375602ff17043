namespace DraroRio
{
    partial class frmFactory
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFactory));
            this.labTitle = new System.Windows.Forms.Label();
            this.labEnterSetupTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labErrorMask = new System.Windows.Forms.Label();
            this.labGeneral = new System.Windows.Forms.Label();
            this.labHistory = new System.Windows.Forms.Label();
            this.pbxHistory = new System.Windows.Forms.PictureBox();
            this.pbxGeneral = new System.Windows.Forms.PictureBox();
            this.pbxErrorMask = new System.Windows.Forms.PictureBox();
            this.pbxFilters = new System.Windows.Forms.PictureBox();
            this.pbxTEC = new System.Windows.Forms.PictureBox();
            this.pbxAGC = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxErrorMask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTEC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAGC)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labEnterSetupTitle
            // 
            resources.ApplyResources(this.labEnterSetupTitle, "labEnterSetupTitle");
            this.labEnterSetupTitle.Name = "labEnterSetupTitle";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labErrorMask
            // 
            resources.ApplyResources(this.labErrorMask, "labErrorMask");
            this.labErrorMask.Name = "labErrorMask";
            // 
            // labGeneral
            // 
            resources.ApplyResources(this.labGeneral, "labGeneral");
            this.labGeneral.Name = "labGeneral";
            // 
            // labHistory
            // 
            resources.ApplyResources(this.labHistory, "labHistory");
            this.labHistory.Name = "labHistory";
            // 
            // pbxHistory
            // 
            resources.ApplyResources(this.pbxHistory, "pbxHistory");
            this.pbxHistory.Name = "pbxHistory";
            this.pbxHistory.TabStop = false;
            this.pbxHistory.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxHistory_MouseDown);
            this.pbxHistory.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxHistory.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxHistory.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxHistory_MouseUp);
            // 
            // pbxGeneral
            // 
            resources.ApplyResources(this.pbxGeneral, "pbxGeneral");
            this.pbxGeneral.Name = "pbxGeneral";
            this.pbxGeneral.TabStop = false;
            this.pbxGeneral.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxGeneral_MouseDown);
            this.pbxGeneral.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxGeneral.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxGeneral.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxGeneral_MouseUp);
            // 
            // pbxErrorMask
            // 
            resources.ApplyResources(this.pbxErrorMask, "pbxErrorMask");
            this.pbxErrorMask.Image = global::DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
            this.pbxErrorMask.Name = "pbxErrorMask";
            this.pbxErrorMask.TabStop = false;
            this.pbxErrorMask.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxErrorMask_MouseDown);
            this.pbxErrorMask.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxErrorMask.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxErrorMask.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxErrorMask_MouseUp);
            // 
            // pbxFilters
            // 
            resources.ApplyResources(this.pbxFilters, "pbxFilters");
            this.pbxFilters.Image = global::DraroRio.Properties.Resources.l3_Filter_Btn_Up__101_;
            this.pbxFilters.Name = "pbxFilters";
            this.pbxFilters.TabStop = false;
            this.pbxFilters.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxFilters_MouseDown);
            this.pbxFilters.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxFilters.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxFilters.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxFilters_MouseUp);
            // 
            // pbxTEC
            // 
            resources.ApplyResources(this.pbxTEC, "pbxTEC");
            this.pbxTEC.Name = "pbxTEC";
            this.pbxTEC.TabStop = false;
            this.pbxTEC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxTEC_MouseDown);
            this.pbxTEC.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxTEC.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxTEC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxTEC_MouseUp);
            // 
            // pbxAGC
            // 
            resources.ApplyResources(this.pbxAGC, "pbxAGC");
            this.pbxAGC.Image = global::DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
            this.pbxAGC.Name = "pbxAGC";
            this.pbxAGC.TabStop = false;
            this.pbxAGC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxAGC_MouseDown);
            this.pbxAGC.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.pbxAGC.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            this.pbxAGC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxAGC_MouseUp);
            // 
            // frmFactory
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.pbxHistory);
            this.Controls.Add(this.labHistory);
            this.Controls.Add(this.pbxGeneral);
            this.Controls.Add(this.labGeneral);
            this.Controls.Add(this.pbxErrorMask);
            this.Controls.Add(this.labErrorMask);
            this.Controls.Add(this.pbxFilters);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pbxTEC);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbxAGC);
            this.Controls.Add(this.labEnterSetupTitle);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmFactory";
            this.Activated += new System.EventHandler(this.frmFactory_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pbxHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxErrorMask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTEC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAGC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.PictureBox pbxAGC;
        private System.Windows.Forms.Label labEnterSetupTitle;
        private System.Windows.Forms.PictureBox pbxTEC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbxFilters;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pbxErrorMask;
        private System.Windows.Forms.Label labErrorMask;
        private System.Windows.Forms.PictureBox pbxGeneral;
        private System.Windows.Forms.Label labGeneral;
        private System.Windows.Forms.PictureBox pbxHistory;
        private System.Windows.Forms.Label labHistory;
    }
}
