namespace DraroRio
{
    partial class frmConstants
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConstants));
            this.labTitle = new System.Windows.Forms.Label();
            this.radConst2 = new System.Windows.Forms.RadioButton();
            this.radConst1 = new System.Windows.Forms.RadioButton();
            this.radConst0 = new System.Windows.Forms.RadioButton();
            this.C1 = new System.Windows.Forms.Label();
            this.labConstName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.C2 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.C3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.C6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.C5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.C4 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.K6 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.K5 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.K4 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.K3 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.K2 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.K1 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // radConst2
            // 
            resources.ApplyResources(this.radConst2, "radConst2");
            this.radConst2.Name = "radConst2";
            this.radConst2.TabStop = true;
            this.radConst2.UseVisualStyleBackColor = true;
            this.radConst2.CheckedChanged += new System.EventHandler(this.radConst2_CheckedChanged);
            // 
            // radConst1
            // 
            resources.ApplyResources(this.radConst1, "radConst1");
            this.radConst1.Name = "radConst1";
            this.radConst1.TabStop = true;
            this.radConst1.UseVisualStyleBackColor = true;
            this.radConst1.CheckedChanged += new System.EventHandler(this.radConst1_CheckedChanged);
            // 
            // radConst0
            // 
            resources.ApplyResources(this.radConst0, "radConst0");
            this.radConst0.Name = "radConst0";
            this.radConst0.TabStop = true;
            this.radConst0.UseVisualStyleBackColor = true;
            this.radConst0.CheckedChanged += new System.EventHandler(this.radConst0_CheckedChanged);
            // 
            // C1
            // 
            resources.ApplyResources(this.C1, "C1");
            this.C1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C1.Name = "C1";
            this.C1.Click += new System.EventHandler(this.labConst_Click);
            this.C1.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // labConstName
            // 
            resources.ApplyResources(this.labConstName, "labConstName");
            this.labConstName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labConstName.Name = "labConstName";
            this.labConstName.UseMnemonic = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // C2
            // 
            resources.ApplyResources(this.C2, "C2");
            this.C2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C2.Name = "C2";
            this.C2.Click += new System.EventHandler(this.labConst_Click);
            this.C2.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // C3
            // 
            resources.ApplyResources(this.C3, "C3");
            this.C3.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C3.Name = "C3";
            this.C3.Click += new System.EventHandler(this.labConst_Click);
            this.C3.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // C6
            // 
            resources.ApplyResources(this.C6, "C6");
            this.C6.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C6.Name = "C6";
            this.C6.Click += new System.EventHandler(this.labConst_Click);
            this.C6.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // C5
            // 
            resources.ApplyResources(this.C5, "C5");
            this.C5.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C5.Name = "C5";
            this.C5.Click += new System.EventHandler(this.labConst_Click);
            this.C5.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // C4
            // 
            resources.ApplyResources(this.C4, "C4");
            this.C4.ForeColor = System.Drawing.Color.DodgerBlue;
            this.C4.Name = "C4";
            this.C4.Click += new System.EventHandler(this.labConst_Click);
            this.C4.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.C4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // K6
            // 
            resources.ApplyResources(this.K6, "K6");
            this.K6.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K6.Name = "K6";
            this.K6.Click += new System.EventHandler(this.labConst_Click);
            this.K6.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // K5
            // 
            resources.ApplyResources(this.K5, "K5");
            this.K5.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K5.Name = "K5";
            this.K5.Click += new System.EventHandler(this.labConst_Click);
            this.K5.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // K4
            // 
            resources.ApplyResources(this.K4, "K4");
            this.K4.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K4.Name = "K4";
            this.K4.Click += new System.EventHandler(this.labConst_Click);
            this.K4.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // K3
            // 
            resources.ApplyResources(this.K3, "K3");
            this.K3.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K3.Name = "K3";
            this.K3.Click += new System.EventHandler(this.labConst_Click);
            this.K3.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // K2
            // 
            resources.ApplyResources(this.K2, "K2");
            this.K2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K2.Name = "K2";
            this.K2.Click += new System.EventHandler(this.labConst_Click);
            this.K2.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // K1
            // 
            resources.ApplyResources(this.K1, "K1");
            this.K1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.K1.Name = "K1";
            this.K1.Click += new System.EventHandler(this.labConst_Click);
            this.K1.MouseLeave += new System.EventHandler(this.Gen_MouseLeave);
            this.K1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Gen_MouseMove);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // frmConstants
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.K6);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.K5);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.K4);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.K3);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.K2);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.K1);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.C6);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.C5);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.C4);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.C3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.C2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radConst2);
            this.Controls.Add(this.radConst1);
            this.Controls.Add(this.radConst0);
            this.Controls.Add(this.C1);
            this.Controls.Add(this.labConstName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmConstants";
            this.Activated += new System.EventHandler(this.frmConstants_Activated);
            this.Load += new System.EventHandler(this.frmConstants_Load);
            this.VisibleChanged += new System.EventHandler(this.frmConstants_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.RadioButton radConst2;
        private System.Windows.Forms.RadioButton radConst1;
        private System.Windows.Forms.RadioButton radConst0;
        private System.Windows.Forms.Label C1;
        private System.Windows.Forms.Label labConstName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label C2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label C3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label C6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label C5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label C4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label K6;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label K5;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label K4;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label K3;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label K2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label K1;
        private System.Windows.Forms.Label label25;
    }
}
