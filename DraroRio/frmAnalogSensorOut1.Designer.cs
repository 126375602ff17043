namespace DraroRio
{
    partial class frmAnalogSensorOut1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnalogSensorOut1));
            this.labTitle = new System.Windows.Forms.Label();
            this.labDetected = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labSource = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labAnalogTitle = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.labMode = new System.Windows.Forms.Label();
            this.labCurrent = new System.Windows.Forms.Label();
            this.pbxAnalogSelect = new System.Windows.Forms.PictureBox();
            this.labAnalogHi = new System.Windows.Forms.Label();
            this.labAnalogLo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAnalogSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labDetected
            // 
            resources.ApplyResources(this.labDetected, "labDetected");
            this.labDetected.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labDetected.Name = "labDetected";
            this.labDetected.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labDetected.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labSource
            // 
            resources.ApplyResources(this.labSource, "labSource");
            this.labSource.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labSource.Name = "labSource";
            this.labSource.Click += new System.EventHandler(this.labSource_Click);
            this.labSource.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labSource.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labAnalogTitle
            // 
            resources.ApplyResources(this.labAnalogTitle, "labAnalogTitle");
            this.labAnalogTitle.Name = "labAnalogTitle";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // labMode
            // 
            resources.ApplyResources(this.labMode, "labMode");
            this.labMode.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labMode.Name = "labMode";
            this.labMode.Click += new System.EventHandler(this.labMode_Click);
            this.labMode.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labMode.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labCurrent
            // 
            resources.ApplyResources(this.labCurrent, "labCurrent");
            this.labCurrent.ForeColor = System.Drawing.Color.Red;
            this.labCurrent.Name = "labCurrent";
            // 
            // pbxAnalogSelect
            // 
            this.pbxAnalogSelect.Image = global::DraroRio.Properties.Resources.a9_40px_btn_U_arrow_Up_9_;
            resources.ApplyResources(this.pbxAnalogSelect, "pbxAnalogSelect");
            this.pbxAnalogSelect.Name = "pbxAnalogSelect";
            this.pbxAnalogSelect.TabStop = false;
            this.pbxAnalogSelect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxAnalogSelect_MouseDown);
            this.pbxAnalogSelect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxAnalogSelect_MouseUp);
            // 
            // labAnalogHi
            // 
            resources.ApplyResources(this.labAnalogHi, "labAnalogHi");
            this.labAnalogHi.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labAnalogHi.Name = "labAnalogHi";
            this.labAnalogHi.Click += new System.EventHandler(this.labAnalogHi_Click);
            this.labAnalogHi.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labAnalogHi.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labAnalogLo
            // 
            resources.ApplyResources(this.labAnalogLo, "labAnalogLo");
            this.labAnalogLo.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labAnalogLo.Name = "labAnalogLo";
            this.labAnalogLo.Click += new System.EventHandler(this.labAnalogLo_Click);
            this.labAnalogLo.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labAnalogLo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // frmAnalogSensorOut1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.labAnalogLo);
            this.Controls.Add(this.labAnalogHi);
            this.Controls.Add(this.pbxAnalogSelect);
            this.Controls.Add(this.labCurrent);
            this.Controls.Add(this.labMode);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.labAnalogTitle);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labSource);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labDetected);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmAnalogSensorOut1";
            this.Activated += new System.EventHandler(this.frmAnalogSensorOut1_Activated);
            this.Load += new System.EventHandler(this.frmAnalogSensorOut1_Load);
            this.VisibleChanged += new System.EventHandler(this.frmAnalogSensorOut1_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbxAnalogSelect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label labDetected;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labSource;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labAnalogTitle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label labMode;
        private System.Windows.Forms.Label labCurrent;
        private System.Windows.Forms.PictureBox pbxAnalogSelect;
        private System.Windows.Forms.Label labAnalogHi;
        private System.Windows.Forms.Label labAnalogLo;
    }
}
