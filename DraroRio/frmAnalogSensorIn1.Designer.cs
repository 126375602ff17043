namespace DraroRio
{
    partial class frmAnalogSensorIn1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnalogSensorIn1));
            this.labTitle = new System.Windows.Forms.Label();
            this.labInput = new System.Windows.Forms.Label();
            this.labInputType = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labInputTypeTitle = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labOutput = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labZero = new System.Windows.Forms.Label();
            this.labDamp = new System.Windows.Forms.Label();
            this.labUnits = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labSpan = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labInput
            // 
            resources.ApplyResources(this.labInput, "labInput");
            this.labInput.ForeColor = System.Drawing.Color.Red;
            this.labInput.Name = "labInput";
            // 
            // labInputType
            // 
            resources.ApplyResources(this.labInputType, "labInputType");
            this.labInputType.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labInputType.Name = "labInputType";
            this.labInputType.Click += new System.EventHandler(this.labInputType_Click);
            this.labInputType.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labInputType.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labInputTypeTitle
            // 
            resources.ApplyResources(this.labInputTypeTitle, "labInputTypeTitle");
            this.labInputTypeTitle.Name = "labInputTypeTitle";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labOutput
            // 
            resources.ApplyResources(this.labOutput, "labOutput");
            this.labOutput.ForeColor = System.Drawing.Color.Red;
            this.labOutput.Name = "labOutput";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labZero
            // 
            resources.ApplyResources(this.labZero, "labZero");
            this.labZero.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labZero.Name = "labZero";
            this.labZero.Click += new System.EventHandler(this.labZero_Click);
            this.labZero.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labZero.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labDamp
            // 
            resources.ApplyResources(this.labDamp, "labDamp");
            this.labDamp.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labDamp.Name = "labDamp";
            this.labDamp.Click += new System.EventHandler(this.labDamp_Click);
            this.labDamp.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labDamp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labUnits
            // 
            resources.ApplyResources(this.labUnits, "labUnits");
            this.labUnits.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labUnits.Name = "labUnits";
            this.labUnits.Click += new System.EventHandler(this.labUnits_Click);
            this.labUnits.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labUnits.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // labSpan
            // 
            resources.ApplyResources(this.labSpan, "labSpan");
            this.labSpan.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labSpan.Name = "labSpan";
            this.labSpan.Click += new System.EventHandler(this.labSpan_Click);
            this.labSpan.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.labSpan.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // frmAnalogSensorIn1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.labSpan);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labUnits);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labDamp);
            this.Controls.Add(this.labZero);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labOutput);
            this.Controls.Add(this.labInput);
            this.Controls.Add(this.labInputType);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.labInputTypeTitle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmAnalogSensorIn1";
            this.Activated += new System.EventHandler(this.frmAnalogSensorIn1_Activated);
            this.Load += new System.EventHandler(this.frmAnalogSensorIn1_Load);
            this.VisibleChanged += new System.EventHandler(this.frmAnalogSensorIn1_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label labInput;
        private System.Windows.Forms.Label labInputType;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labInputTypeTitle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labOutput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labZero;
        private System.Windows.Forms.Label labDamp;
        private System.Windows.Forms.Label labUnits;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labSpan;
        private System.Windows.Forms.Label label8;
    }
}
