namespace DraroRio
{
    partial class frmVSKeyBoard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVSKeyBoard));
            this.txtValue = new System.Windows.Forms.TextBox();
            this.labMinTitle = new System.Windows.Forms.Label();
            this.labMin = new System.Windows.Forms.Label();
            this.labMaxTitle = new System.Windows.Forms.Label();
            this.labMax = new System.Windows.Forms.Label();
            this.btnEnter = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            this.txtValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // labMinTitle
            // 
            resources.ApplyResources(this.labMinTitle, "labMinTitle");
            this.labMinTitle.Name = "labMinTitle";
            // 
            // labMin
            // 
            resources.ApplyResources(this.labMin, "labMin");
            this.labMin.Name = "labMin";
            // 
            // labMaxTitle
            // 
            resources.ApplyResources(this.labMaxTitle, "labMaxTitle");
            this.labMaxTitle.Name = "labMaxTitle";
            // 
            // labMax
            // 
            resources.ApplyResources(this.labMax, "labMax");
            this.labMax.Name = "labMax";
            // 
            // btnEnter
            // 
            resources.ApplyResources(this.btnEnter, "btnEnter");
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmVSKeyBoard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.labMax);
            this.Controls.Add(this.labMaxTitle);
            this.Controls.Add(this.labMin);
            this.Controls.Add(this.labMinTitle);
            this.Controls.Add(this.txtValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmVSKeyBoard";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmVSKeyBoard_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label labMinTitle;
        private System.Windows.Forms.Label labMin;
        private System.Windows.Forms.Label labMaxTitle;
        private System.Windows.Forms.Label labMax;
        private System.Windows.Forms.Button btnEnter;
        private System.Windows.Forms.Button btnCancel;
    }
}
