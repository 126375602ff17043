namespace DraroRio
{
    partial class frmInstallProduct_OLD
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInstallProduct_OLD));
            this.rad0 = new System.Windows.Forms.RadioButton();
            this.rad1 = new System.Windows.Forms.RadioButton();
            this.rad2 = new System.Windows.Forms.RadioButton();
            this.rad3 = new System.Windows.Forms.RadioButton();
            this.rad4 = new System.Windows.Forms.RadioButton();
            this.rad5 = new System.Windows.Forms.RadioButton();
            this.rad6 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.rad7 = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rad0
            // 
            resources.ApplyResources(this.rad0, "rad0");
            this.rad0.BackColor = System.Drawing.Color.Transparent;
            this.rad0.Checked = true;
            this.rad0.ForeColor = System.Drawing.Color.White;
            this.rad0.Name = "rad0";
            this.rad0.TabStop = true;
            this.rad0.Tag = "0";
            this.rad0.UseVisualStyleBackColor = false;
            this.rad0.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad1
            // 
            resources.ApplyResources(this.rad1, "rad1");
            this.rad1.BackColor = System.Drawing.Color.Transparent;
            this.rad1.ForeColor = System.Drawing.Color.White;
            this.rad1.Name = "rad1";
            this.rad1.TabStop = true;
            this.rad1.Tag = "1";
            this.rad1.UseVisualStyleBackColor = false;
            this.rad1.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad2
            // 
            resources.ApplyResources(this.rad2, "rad2");
            this.rad2.BackColor = System.Drawing.Color.Transparent;
            this.rad2.ForeColor = System.Drawing.Color.White;
            this.rad2.Name = "rad2";
            this.rad2.TabStop = true;
            this.rad2.Tag = "2";
            this.rad2.UseVisualStyleBackColor = false;
            this.rad2.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad3
            // 
            resources.ApplyResources(this.rad3, "rad3");
            this.rad3.BackColor = System.Drawing.Color.Transparent;
            this.rad3.ForeColor = System.Drawing.Color.White;
            this.rad3.Name = "rad3";
            this.rad3.TabStop = true;
            this.rad3.Tag = "3";
            this.rad3.UseVisualStyleBackColor = false;
            this.rad3.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad4
            // 
            resources.ApplyResources(this.rad4, "rad4");
            this.rad4.BackColor = System.Drawing.Color.Transparent;
            this.rad4.ForeColor = System.Drawing.Color.White;
            this.rad4.Name = "rad4";
            this.rad4.TabStop = true;
            this.rad4.Tag = "4";
            this.rad4.UseVisualStyleBackColor = false;
            this.rad4.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad5
            // 
            resources.ApplyResources(this.rad5, "rad5");
            this.rad5.BackColor = System.Drawing.Color.Transparent;
            this.rad5.ForeColor = System.Drawing.Color.White;
            this.rad5.Name = "rad5";
            this.rad5.TabStop = true;
            this.rad5.Tag = "5";
            this.rad5.UseVisualStyleBackColor = false;
            this.rad5.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // rad6
            // 
            resources.ApplyResources(this.rad6, "rad6");
            this.rad6.BackColor = System.Drawing.Color.Transparent;
            this.rad6.ForeColor = System.Drawing.Color.White;
            this.rad6.Name = "rad6";
            this.rad6.TabStop = true;
            this.rad6.Tag = "6";
            this.rad6.UseVisualStyleBackColor = false;
            this.rad6.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // rad7
            // 
            resources.ApplyResources(this.rad7, "rad7");
            this.rad7.BackColor = System.Drawing.Color.Transparent;
            this.rad7.ForeColor = System.Drawing.Color.White;
            this.rad7.Name = "rad7";
            this.rad7.TabStop = true;
            this.rad7.Tag = "7";
            this.rad7.UseVisualStyleBackColor = false;
            this.rad7.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // frmInstallProduct_OLD
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DraroRio.Properties.Resources.Panel;
            this.ControlBox = false;
            this.Controls.Add(this.rad7);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rad6);
            this.Controls.Add(this.rad5);
            this.Controls.Add(this.rad4);
            this.Controls.Add(this.rad3);
            this.Controls.Add(this.rad2);
            this.Controls.Add(this.rad1);
            this.Controls.Add(this.rad0);
            this.Name = "frmInstallProduct_OLD";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmInstallProduct_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rad0;
        private System.Windows.Forms.RadioButton rad1;
        private System.Windows.Forms.RadioButton rad2;
        private System.Windows.Forms.RadioButton rad3;
        private System.Windows.Forms.RadioButton rad4;
        private System.Windows.Forms.RadioButton rad5;
        private System.Windows.Forms.RadioButton rad6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.RadioButton rad7;
    }
}
